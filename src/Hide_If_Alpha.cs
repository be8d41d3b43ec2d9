using UnityEngine;

/// <summary>
/// Culls child mesh renderers by the horizontal distance of their bounds centres from the
/// CustomShaders section point, hiding those beyond cullingOffset plus 5.5. Centres are cached once
/// in Start, so moving renderers are judged by where they started. Refresh checks all of them at
/// once, while the managed update checks a rolling batch of up to 50 per frame.
/// </summary>
public class Hide_If_Alpha : MonoBehaviour, IManagedUpdated {

    [SerializeField] private float dist;
    private Vector3[] centers;
    [SerializeField] private MeshRenderer[] renderers;
    public static Hide_If_Alpha hideIfAlpha;
    private int count;
    private int interval = 50;
    private int currentTarget;
    public float refreshInterval = 0.5f;

    private void Awake() {
        hideIfAlpha = this;
    }

    private void Start() {
        renderers = GetComponentsInChildren<MeshRenderer>();
        centers = new Vector3[renderers.Length];
        for (int i = 0; i < renderers.Length; i++) {
            centers[i] = renderers[i].bounds.center;
        }
    }
    
    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void Refresh() {
        float offset = CustomShaders.cullingOffset + 5.5f;
        for (int i = 0; i < renderers.Length; i++) {
            if (renderers[i] != null) {
                // dist holds the horizontal distance here.
                dist = (new Vector2(CustomShaders.sectionPoint.x, CustomShaders.sectionPoint.z) - new Vector2(centers[i].x, centers[i].z)).magnitude;
                if (dist > offset) {
                    renderers[i].enabled = false;
                }
                else {
                    renderers[i].enabled = true;
                }
            }
        }
    }

    public void ManageUpdate() {
        float offset = CustomShaders.cullingOffset + 5.5f;
        // count advances by one and wraps to 0 at the array length; the batch covers count to
        // count+49, and count is left at the last index processed. With 120 renderers, the first
        // frame handles 1 to 50, the next 51 to 100, then 101 to 119, then 0 to 49.
        count++;
        if (count >= renderers.Length) {
            count = 0;
        }
        currentTarget = count + interval;

        for (int i = count; i < currentTarget; i++) {
            if (i >= renderers.Length) {
                // Stops at the end of the array rather than wrapping, so the last batch may be
                // shorter.
                return;
            }
            if (renderers[i] != null) {
                dist = (new Vector2(CustomShaders.sectionPoint.x, CustomShaders.sectionPoint.z) - new Vector2(centers[i].x, centers[i].z)).magnitude;
                if (dist > offset) {
                    renderers[i].enabled = false;
                }
                else {
                    renderers[i].enabled = true;
                }
            }
            count = i;
        }
    }
}
