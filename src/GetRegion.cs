/*
 * Writes the Photon cloud region to the attached Text each time the object is enabled.
 */
using UnityEngine;

public class GetRegion : MonoBehaviour {

	private void OnEnable() {
        GetComponent<UnityEngine.UI.Text>().text = PhotonNetwork.networkingPeer.CloudRegion.ToString();
    }
}
