using UnityEngine;

/// <summary>
/// While enabled, the back key (Escape, also the phone's and headset's back button) returns
/// to the online menu.
/// </summary>
public class Return_Multi_Menu : MonoBehaviour, IManagedUpdated
{
    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PhotonNetworkManager.photonNetworkManager.MultiMenu();
            // Played after the menu change, whose own select beep would cut it off.
            UI_Sounds.uiSounds.Return();
        }
    }
}
