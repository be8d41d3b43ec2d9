/*
 * Displays the stage-clear background image on a RawImage. It is set once on enable and refreshed
 * on each managed update while in an open multiplayer room.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BG_Status_Texture : MonoBehaviour, IManagedUpdated {
    private RawImage image;

    public void ManageUpdate () {
        // In single-player mode the texture set on enable is kept.
        if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.SinglePlayer)
            return;
        if (PhotonNetwork.inRoom && PhotonNetwork.room.IsOpen && Stage_Clear.stageClear != null)
            image.texture = Stage_Clear.stageClear.levelBGImage;
    }

	void OnEnable () {
        ManagedUpdate.Instance.Register(this);
        image = GetComponent<RawImage>();
		if(Stage_Clear.stageClear != null)
			image.texture = Stage_Clear.stageClear.levelBGImage;
	}

	void OnDisable () {
        ManagedUpdate.Instance.Unregister(this);
    }
}
