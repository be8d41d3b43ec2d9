/*
 * Mirrors a UI_ON_OFF switch into the static aimOption flag as its inverse: the switch off means
 * aimOption is true. The value is read on enable and again on each managed update while
 * registered.
 */
using UnityEngine;

public class AimOptionEnableDisable : MonoBehaviour, IManagedUpdated {
    UI_ON_OFF switchUI;
    public static bool aimOption;
	void OnEnable()
	{
        switchUI = GetComponent<UI_ON_OFF>();
        ManagedUpdate.Instance.Register(this);
        CheckValue();
	}

	void OnDisable()
	{ 
        ManagedUpdate.Instance.Unregister(this);
    }

    private void CheckValue() {
        if(!switchUI.value) {
            // key aim help
            aimOption = true;
        } else {
            aimOption = false;
        }
    }

    public void ManageUpdate() {
        CheckValue();
    }
}
