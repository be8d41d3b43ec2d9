/*
 * While enabled, polls through ManagedUpdate and opens the main menu through the network manager
 * on any key or button pressed down that frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnyKeyMainMenu : MonoBehaviour, IManagedUpdated {
    [SerializeField]
    private Image VRimage;
    [SerializeField]
    private Image imageControllerRequired;

	void OnEnable () {
        ManagedUpdate.Instance.Register(this);
    }

    void OnDisable () {
        ManagedUpdate.Instance.Unregister(this);
    }

	// Update is called once per frame
	public void ManageUpdate () {
		if (Input.anyKeyDown) {
			PhotonNetworkManager.photonNetworkManager.MainMenuShow ();
		}
	}
}
