/*
 * Every managed update shows connectedObjects and hides disconnectedObjects while the client is
 * connected, inside the lobby and not in offline mode, and does the reverse otherwise.
 */
using UnityEngine;

public partial class Multiplayer_Only : MonoBehaviour, IManagedUpdated
{
    bool enableMe;
    [SerializeField]
    GameObject[] connectedObjects, disconnectedObjects;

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
        // All three conditions must hold; if any one fails, the disconnected set is shown.
        if (PhotonNetwork.connected == true && PhotonNetwork.insideLobby == true && PhotonNetwork.offlineMode == false)
        {
            enableMe = true;
        }
        else
        {
            enableMe = false;
        }

        for (int i = 0; i < connectedObjects.Length; i++)
        {
            connectedObjects[i].SetActive(enableMe);
        }
        for (int i = 0; i < disconnectedObjects.Length; i++)
        {
            disconnectedObjects[i].SetActive(!enableMe);
        }
    }
}
