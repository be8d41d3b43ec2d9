/*
 * Keeps the map's objective marker on this object while it is enabled and a local player exists.
 * The first LateUpdate after enabling also moves the campaign spawn to the local player in offline
 * mode and asks the map to take an objective texture; later frames only re-show and reposition the
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class Active_Objective : MonoBehaviour {
	private bool activated = false;
	private bool firstrun = false;

	void OnEnable () {
		activated = true;
		firstrun = true;
		// Without a local player, LateUpdate stays idle until the next enable, because the
		// first-run step reads that player's transform.
		if (PhotonNetworkManager.photonNetworkManager.localPlayer == null) {
			activated = false;
		}
	}

	void OnDisable () {
		activated = false;
	}

	// Update is called once per frame
	void LateUpdate () {
		if (!activated) {
			return;
		}
		if (firstrun == true) {
			firstrun = false;
			if (PhotonNetwork.offlineMode && Campaign_Spawn.instance != null) {
				Campaign_Spawn.instance.transform.position = PhotonNetworkManager.photonNetworkManager.localPlayer.transform.position;
				Campaign_Spawn.instance.transform.rotation = PhotonNetworkManager.photonNetworkManager.localPlayer.transform.rotation;
			}
			if(Map_Refresh.mapRefresh != null){
				Map_Refresh.mapRefresh.objective.transform.position = transform.position;
				Map_Refresh.mapRefresh.objective.SetActive(true);
				Map_Refresh.mapRefresh.TakeObjectiveTexture();
			}
		} else if (Map_Refresh.mapRefresh != null) {
				// The marker is re-shown and moved every frame, so it follows this object and
				// reappears if something hides it.
				Map_Refresh.mapRefresh.objective.SetActive(true);
				Map_Refresh.mapRefresh.objective.transform.position = transform.position;
		}
	}
}
