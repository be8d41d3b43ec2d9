/*
 * Hides a character whose 3D distance from the CustomShaders section point exceeds cullingOffset,
 * switching its extra scripts, renderers, colliders and lights together. Awake gathers child
 * renderers except those on objects named MAP_INDICATOR or Muzzle and starts a repeating Refresh
 * every 0.25 s, and the managed update also refreshes every frame while time scale is below 0.5.
 */
using UnityEngine;

public class Hide_If_Alpha_Character : MonoBehaviour, IManagedUpdated {

    [SerializeField] private float dist;
    [SerializeField] private Renderer[] renderers;
    [SerializeField] private MonoBehaviour[] extraObject;
    [SerializeField] private Collider[] colliders;
    [SerializeField] private Light[] lights;
    private float updateFrequency = 0.25f;

    private void Awake() {

        // The first pass counts matches to size the array, and the second fills it in the same
        // order; any renderers set in the Inspector are replaced.
        int count = 0;
        foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
            if (r.gameObject.name != "MAP_INDICATOR" && r.gameObject.name != "Muzzle") {
                count++;
            }
        }
        renderers = new Renderer[count];

         count = 0;
        foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
            if (r.gameObject.name != "MAP_INDICATOR" && r.gameObject.name != "Muzzle") {
                renderers[count] = r;
                count++;
            }
        }
        InvokeRepeating("Refresh",0,updateFrequency);
    }
    
    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    private void Refresh() {
        dist = Vector3.Distance(CustomShaders.sectionPoint, transform.position);
        // Beyond the offset, disabled colliders also drop the character out of physics contacts
        // and raycasts.
        if (dist > CustomShaders.cullingOffset) {
            for (int i = 0; i < extraObject.Length; i++) {
                extraObject[i].enabled = false;
            }
            for (int i = 0; i < renderers.Length; i++) {
                renderers[i].enabled = false;
            }
            for (int i = 0; i < colliders.Length; i++) {
                colliders[i].enabled = false;
            }
            for (int i = 0; i < lights.Length; i++) {
                lights[i].enabled = false;
            }
        }
        else {
            for (int i = 0; i < extraObject.Length; i++) {
                extraObject[i].enabled = true;
            }
            for (int i = 0; i < renderers.Length; i++) {
                renderers[i].enabled = true;
            }
            for (int i = 0; i < colliders.Length; i++) {
                colliders[i].enabled = true;
            }
            for (int i = 0; i < lights.Length; i++) {
                lights[i].enabled = true;
            }
        }
    }

    public void ManageUpdate() {
        // Covers slowed time, when the scaled InvokeRepeating timer runs slowly.
        if (Time.timeScale < 0.5f) {
            Refresh();
        }
    }
}
