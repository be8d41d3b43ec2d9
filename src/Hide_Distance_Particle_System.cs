/*
 * Stops the child particle system when it is horizontally farther than cullingOffset plus 0.5 from
 * the section point, and plays it otherwise. Checks run every refreshInterval seconds via
 * InvokeRepeating, and every managed update while time scale is below 0.25.
 */
using UnityEngine;

public class Hide_Distance_Particle_System : MonoBehaviour, IManagedUpdated {

    [SerializeField] private float dist;
    private ParticleSystem particleSystem;
    [SerializeField] private float refreshInterval = 0.5f;
    private void Start() {
        particleSystem = GetComponentInChildren<ParticleSystem>();
        InvokeRepeating("Refresh", refreshInterval, refreshInterval);
    }
    
    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    private void Refresh() {
        dist = Vector2.Distance(new Vector2(CustomShaders.sectionPoint.x, CustomShaders.sectionPoint.z), new Vector2(transform.position.x, transform.position.z));
        if (dist > (CustomShaders.cullingOffset + 0.5f)) {
            particleSystem.Stop();
        }
        else {
            particleSystem.Play();
        }
    }
    
    public void ManageUpdate() {
        // InvokeRepeating follows scaled time, so with slowed or paused time the periodic check
        // lags; this covers that case.
        if (Time.timeScale < 0.25f) {
            Refresh();
        }
    }
}
