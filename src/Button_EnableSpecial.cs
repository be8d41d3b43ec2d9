/*
 * On each managed update, enables the special-weapon button when the local player's secondary
 * weapon value is above zero. For the Mortars special the button is enabled only while the lock
 * icon is locked; otherwise it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_EnableSpecial : MonoBehaviour, IManagedUpdated {
	[SerializeField]
	private UI_Scale_On_Enable button;

	public void ManageUpdate(){
		if (PhotonNetworkManager.photonNetworkManager.localPlayer == null)
			return;
		if (PhotonNetworkManager.photonNetworkManager.localPlayer.secondaryWeapon > 0) {
			if (PhotonNetworkManager.photonNetworkManager.localPlayer.mechCharacterStats.characterSpec.special == Character_Spec.Power.Mortars) {
				if (PhotonNetworkManager.photonNetworkManager.localPlayer.lockIcon.locked == true) {
					EnableButton ();
				} else {
					DisableButton ();
				}
			} else {
				EnableButton ();
			}
		} else {
			DisableButton ();
		}
	}

	void EnableButton(){
		// The guard runs the button's OnEnable only on the change from disabled, not every frame.
		if (button.enabled == false) {
			button.OnEnable ();
			button.enabled = true;
		}
	}

	void DisableButton(){
		// Unlike enabling, this runs every frame the condition fails: it disables the button first
		// and then invokes OnEnable directly.
		button.enabled = false;
		button.OnEnable ();
	}

	void OnEnable(){
		ManagedUpdate.Instance.Register (this);
	}

	void OnDisable(){
        ManagedUpdate.Instance.Unregister(this);
    }
}
