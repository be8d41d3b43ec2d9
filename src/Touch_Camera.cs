/*
 * Eases the camera toward one of four preset poses (menu close, menu, game, map), each with a
 * position, Euler rotation and field of view. The mode methods only set targets and toggle the
 * touch and rotate controls, while ManageUpdate moves the camera a little each frame. The static
 * touchCamera points at the last enabled instance.
 */
using UnityEngine;

public partial class Touch_Camera : MonoBehaviour, IManagedUpdated
{
    public static Touch_Camera touchCamera;

    public Vector3 MenuClosePosition;
    public Vector3 MenuCloseRotation;
    public float MenuCloseFOV;

    public Vector3 MenuPosition;
    public Vector3 MenuRotation;
    public float MenuFOV;

    public Vector3 GamePosition;
    public Vector3 GameRotation;
    public float GameFOV;

    public Vector3 MapPosition;
    public Vector3 MapRotation;
    public float MapFOV;

    Quaternion targetRotation;
    float targetFOV;
    Vector3 targetPos;

    Camera camera;
    [SerializeField]
    GameObject TouchControls, RotateControls;

    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
        camera = GetComponent<Camera>();
        // Capturing the current pose as the target keeps the camera still until a mode method is
        // called.
        targetFOV = camera.fieldOfView;
        targetRotation = transform.localRotation;
        targetPos = transform.localPosition;
        // Touch controls start hidden, and only GameMode shows them.
        TouchControls.SetActive(false);
        touchCamera = this;
    }

    
    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // Uses unscaled time, so the camera keeps moving while Stage_Clear slows timeScale.
        // Rotation and position close 2 * unscaledDeltaTime of the gap per frame, and FOV half
        // that rate. For example, at 60 fps position moves about 1/30 of the gap each frame.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, Time.unscaledDeltaTime * 2);
        camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, targetFOV, Time.unscaledDeltaTime);
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.unscaledDeltaTime * 2);
    }

    public void MenuCloseMode()
    {
        targetPos = MenuClosePosition;
        TouchControls.SetActive(false);
        RotateControls.SetActive(false);
        // The serialized rotations are Euler angles in degrees, turned into a quaternion target
        // here.
        targetRotation = Quaternion.Euler(MenuCloseRotation);
        targetFOV = MenuCloseFOV;
    }
    public void MenuMode()
    {
        targetPos = MenuPosition;
        TouchControls.SetActive(false);
        // Only menu mode shows the rotate controls.
        RotateControls.SetActive(true);
        targetRotation = Quaternion.Euler(MenuRotation);
        targetFOV = MenuFOV;
    }
    public void GameMode()
    {
        targetPos = GamePosition;
        TouchControls.SetActive(true);
        RotateControls.SetActive(false);
        targetRotation = Quaternion.Euler(GameRotation);
        targetFOV = GameFOV;
    }
    public void MapMode()
    {
        targetPos = MapPosition;
        TouchControls.SetActive(false);
        RotateControls.SetActive(false);
        targetRotation = Quaternion.Euler(MapRotation);
        targetFOV = MapFOV;
    }
}
