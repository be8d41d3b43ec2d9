/*
 * Drives a camera rig that eases toward a target plus an offset, can be told to swing to a
 * transform's forward direction, and yaws under right-stick input. A static instance lets other
 * code call MatchRotation and ResetCamera.
 */
using UnityEngine;

public class GameCameraRigTrack : MonoBehaviour, IManagedUpdated {

    [SerializeField] Vector3 offset;
    public Transform target;
    public MechPlayerController player;
    private Vector3 currentDirectionTarget;
    public bool autotarget;
    public float cameraMoveSpeed = 10;
    [SerializeField] private float cameraRotateSpeed = 60;
    [SerializeField] private float autoRotateSpeed = 0.1f;
    [SerializeField] private float turnTrigger = 30;
    private float timeAutoTarget;
    /// <summary>
    /// Assigned in Awake, so the last rig to wake is the one referenced.
    /// </summary>
    public static GameCameraRigTrack instance;
    [SerializeField] private Vector2 rightInput;
    private float cameraY;
    private Transform myTransform;
    public bool disableMe;

    private void Awake() {
        instance = this;
        myTransform = transform;
    }

    /// <summary>
    /// Starts a half-second auto-turn toward the given transform's forward direction, timed in
    /// unscaled seconds.
    /// </summary>
    public void MatchRotation(Transform transformTarget) {
        autotarget = true;
        timeAutoTarget = Time.unscaledTime;
        currentDirectionTarget = transformTarget.forward;
    }

    public void ResetCamera() {
        myTransform.rotation = Quaternion.identity;
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        if (target != null) {
            // Position keeps following even when disableMe is set; only rotation and input are
            // skipped.
            myTransform.position = Vector3.Lerp(myTransform.position, target.position + offset, Time.unscaledDeltaTime * cameraMoveSpeed);
        }
        if (disableMe) {
            return;
        }
        if (autotarget) {
            // The small lerp factor blends only partway each frame; once 0.5 s has passed, the
            // rotation snaps exactly to the stored direction.
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(currentDirectionTarget), Time.unscaledDeltaTime * autoRotateSpeed);
            if (Time.unscaledTime > timeAutoTarget + 0.5f) {
                myTransform.rotation = Quaternion.LookRotation(currentDirectionTarget);
                // While a Gear VR remote is reported connected, autotarget stays on, so the rig
                // keeps locking to the stored direction.
                if (!Device_Checker.instance.gearVrRemoteConnected)
                    autotarget = false;
            }
        }
        // Assigning to a Vector2 drops the z component, so only the horizontal axis survives and
        // the magnitude depends on it alone.
        rightInput = new Vector3(CnControls.CnInputManager.GetAxis(StaticStrings.Strings.HorizontalR), 0, CnControls.CnInputManager.GetAxis(StaticStrings.Strings.VerticalR));
        // Stick input beyond 0.1 cancels the auto-turn and yaws the rig at cameraRotateSpeed
        // degrees per second; at full deflection with the default 60, that is 60 degrees per
        // second.
        if (rightInput.magnitude > 0.1f) {
            autotarget = false;
            myTransform.Rotate(0,cameraRotateSpeed * rightInput.x * Time.unscaledDeltaTime,0);
        }
    }
}
