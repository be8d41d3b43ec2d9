/*
 * Shows this object's renderer only while the parent's PhotonVoiceSpeaker is playing, updated
 * every frame. Start disables the component if the parent speaker or this object's renderer is
 * missing, which stops Update from running.
 */
using UnityEngine;

/// @cond NO_DOC
/// <summary>
/// This class is used internally by Photon Voice.
/// </summary>
public class HighlightSpeaker : MonoBehaviour
{
    PhotonVoiceSpeaker speaker;
    Renderer rendererComp;

    void Start()
    {
        this.speaker = this.transform.parent.GetComponent<PhotonVoiceSpeaker>();
        if (this.speaker == null)
        {
            this.enabled = false;
            return;
        }

        this.rendererComp = this.GetComponent<Renderer>();
        if (this.rendererComp == null)
        {
            this.enabled = false;
            return;
        }
    }

    void Update()
    {
        if (this.speaker != null)
        {
            this.rendererComp.enabled = this.speaker.IsPlaying;
        }
    }
}
/// @endcond
