/*
 * Shows this object's renderer only while the parent's PhotonVoiceRecorder is transmitting,
 * checked every frame. Start disables the component if the parent recorder or this object's
 * renderer is missing, which stops Update from running.
 */
using UnityEngine;

/// @cond NO_DOC
/// <summary>
/// This class is used internally by Photon Voice.
/// </summary>
public class HighlightRecorder : MonoBehaviour
{
    PhotonVoiceRecorder recorder;
    Renderer rendererComp;

    void Start()
    {
        this.recorder = this.transform.parent.GetComponent<PhotonVoiceRecorder>();
        if (this.recorder == null)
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
        if (this.recorder != null)
        {
            this.rendererComp.enabled = this.recorder.IsTransmitting;
        }
    }
}
/// @endcond
