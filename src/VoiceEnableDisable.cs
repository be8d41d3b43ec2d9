/*
 * On each managed update, the locally owned Photon view turns the voice recorder's Transmit on or
 * off to follow Device_Checker.instance.voiceEnabled. Registration with ManagedUpdate follows
 * enable and disable.
 */
using UnityEngine;

public class VoiceEnableDisable : Photon.MonoBehaviour, IManagedUpdated {

    #region Private Variables

    [SerializeField]
    PhotonVoiceRecorder voiceRecorder;

    #endregion Private Variables

    #region MonoBehaviour Callbacks

    void OnEnable ()
    {
        ManagedUpdate.Instance.Register(this);
    }

    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    #endregion MonoBehaviour Callbacks

    #region MonoBehaviour Callbacks

    public void ManageUpdate()
    {
        // Remote copies of the player return here, so only the owner's recorder is changed.
        if (!photonView.isMine)
        {
            return;
        }

        // Comparing with the current Transmit value means the change and its info message happen
        // only once per switch, not every frame.
        if (Device_Checker.instance.voiceEnabled && voiceRecorder.Transmit == false)
        {
            voiceRecorder.Transmit = true;
            Information.information.Info("Voice Chat Enabled");
        }

        if (!Device_Checker.instance.voiceEnabled && voiceRecorder.Transmit == true)
        {
            voiceRecorder.Transmit = false;
            Information.information.Info("Voice Chat Disabled");
        }
	}

    #endregion MonoBehaviour Callbacks
}
