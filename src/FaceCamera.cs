/*
 * Each frame, turns the object so its forward axis points away from the camera position.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    private void LateUpdate()
    {
        this.transform.rotation = Quaternion.LookRotation(transform.position - CameraPosition.cameraPosition);
    }
}
