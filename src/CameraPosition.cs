/*
 * Publishes this object's world position to the static cameraPosition on every managed update, so
 * other code can read it without a transform reference. The value stops changing while the
 * component is disabled.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour, IManagedUpdated {
	public static Vector3 cameraPosition;

	private Transform thisTransform;

	void OnEnable(){
		ManagedUpdate.Instance.Register(this);
	}

	void OnDisable(){
        ManagedUpdate.Instance.Unregister(this);
    }

	void Awake(){
		thisTransform = GetComponent<Transform> ();
	}

	public void ManageUpdate(){
		cameraPosition = thisTransform.position;
	}
}
