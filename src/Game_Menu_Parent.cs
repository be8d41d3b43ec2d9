/*
 * Detaches the object from its parent and deactivates it on wake. Each time it is enabled, it
 * schedules a zero-delay call to reattach to the remembered parent, and on disable it schedules a
 * call to detach again.
 */
using UnityEngine;

public class Game_Menu_Parent : MonoBehaviour {
	
	private Transform myParent;
	private bool visibleOnStart;

	private void Awake() {
		myParent = transform.parent;
		transform.SetParent(null, false);
		gameObject.SetActive(false);
	}
	
	private void OnEnable() {
		Invoke(StaticStrings.Strings.SetParentOriginal, 0);	
    }

	private void OnDisable() {
		Invoke(StaticStrings.Strings.SetParentClear, 0);
	}

	void SetParentOriginal () {
		transform.SetParent(myParent, false);
	}
	
	void SetParentClear () {
		transform.SetParent(null, false);
	}
}
