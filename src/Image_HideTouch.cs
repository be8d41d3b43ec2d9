/*
 * Each managed update ties the Image's visibility to whether the named CnControls button is held:
 * when AimOptionEnableDisable.aimOption is set, the image hides while the button is pressed;
 * otherwise it shows only while the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Image_HideTouch : MonoBehaviour, IManagedUpdated {

    [SerializeField] string controlName;
    private Image image;
    
    private void Awake() {
        // Cached in Awake, so the Image must be on the same object.
        image = GetComponent<Image>();
    }

    public void ManageUpdate() {
        if (AimOptionEnableDisable.aimOption) {
            if (CnControls.CnInputManager.GetButton(controlName)) {
                image.enabled = false;
            }
            else {
                image.enabled = true;
            }
        }
        else {
            if (CnControls.CnInputManager.GetButton(controlName)) {
                image.enabled = true;
            }
            else {
                image.enabled = false;
            }
        }
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }
}
