using UnityEngine;

/// <summary>
/// While enabled, the back key (Escape, also the phone's and headset's back button) returns
/// to the main menu.
/// </summary>
public class Return_Main_Menu : MonoBehaviour, IManagedUpdated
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
            UI_Sounds.uiSounds.Return();
            PhotonNetworkManager.photonNetworkManager.MainMenu();
        }
    }
}
