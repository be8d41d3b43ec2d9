using UnityEngine;

/// <summary>
/// Shares the camera it sits on; enemies inside its view can be locked on.
/// </summary>
public class AimFrustumTouch : MonoBehaviour
{
    public static Camera frustumCamera;

    private void OnEnable()
    {
        frustumCamera = GetComponent<Camera>();
    }
}
