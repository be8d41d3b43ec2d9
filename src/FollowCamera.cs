/*
 * Each managed update places the object at the position of the scene object named CAMERA plus a
 * fixed offset, without copying its rotation.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour, IManagedUpdated {
    [SerializeField] private Vector3 OffSet;

    private Transform cameraDirection;
    private void Start() {
        // Looked up once, so CAMERA must exist when Start runs.
        cameraDirection = GameObject.Find("CAMERA").transform;
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        transform.position = cameraDirection.position + OffSet;
    }
}
