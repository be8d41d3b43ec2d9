/*
 * Drops any live Photon connection, pins the cloud region to regionCode, then opens the online
 * menu.
 */
using UnityEngine;

public class SelectRegion : MonoBehaviour
{
    public CloudRegionCode regionCode;

    public void ChangeRegion()
    {
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        PhotonNetwork.OverrideBestCloudServer(regionCode);
        PhotonNetworkManager.photonNetworkManager.MultiMenu();
    }
}
