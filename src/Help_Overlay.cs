/*
 * Destroys this object at start unless the current level is number 20.
 */
using UnityEngine;

public class Help_Overlay : MonoBehaviour {

	private void Start () {
		if (PhotonNetworkManager.photonNetworkManager.currentLevel != 20) {
			Destroy(gameObject);
		}
	}
}
