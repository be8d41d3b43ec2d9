/*
 * Exposes the local player's voice recorder through a static reference, set when this component is
 * enabled on a Photon view the local client owns.
 */
using UnityEngine;

public class Voice_Automatic_Switch : Photon.MonoBehaviour {

    #region Singleton

    public static Voice_Automatic_Switch voiceAutomaticSwitch;

    #endregion Singleton

    public PhotonVoiceRecorder voiceRecorder;

    #region MonoBehaviour CallBacks

    void OnEnable ()
    {
        if (photonView.isMine)
        {
            // This is only assigned, never cleared, so it keeps the last owned instance that was
            // enabled.
            voiceAutomaticSwitch = this;
        }
    }

    #endregion MonoBehaviour CallbBacks
}
