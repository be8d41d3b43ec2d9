/*
 * A health pickup that snaps to the ground when enabled and heals a Player- or Cloaked-tagged
 * collider on contact, playing a sound, hiding, and returning to the pool after 2 s. In online
 * play, an enemy touching it removes it at once. When the player leaves the trigger, the collider
 * turns off and comes back with the renderer 5 s later.
 */
using Lean;
using UnityEngine;

public class Health_Pickup : MonoBehaviour {

    [SerializeField] private LayerMask groundLayerMask;
    private Renderer thisRenderer;
    [SerializeField] private float healthPickup = 1000;
    private AudioSource audioSource;
    private Collider collider;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
        thisRenderer = GetComponent<Renderer>();
        collider = GetComponent<Collider>();
    }
    
    private void OnEnable() {
        thisRenderer.enabled = true;
        RaycastHit hit;
        // Casts 1 unit down from 0.2 above the pivot, so ground up to 0.8 below it is found, and
        // the pickup is tilted to match the surface normal.
        if (Physics.Raycast(transform.position + new Vector3(0,0.2f,0), -transform.up, out hit, 1, groundLayerMask)) {
            transform.position = hit.point;
            transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
        }
        // Detaching from any parent keeps the pickup in place if the spawner moves.
        transform.parent = null;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" || other.tag == "Cloaked") {
            other.GetComponent<Player_SyncHealth>().Heal(healthPickup);
            audioSource.Play();
            thisRenderer.enabled = false;
            LeanPool.Despawn(gameObject, 2);
        }
        if (other.tag == "Enemy" && !PhotonNetwork.offlineMode) {
            LeanPool.Despawn(gameObject, 0);
        }
    }
    
    private void OnTriggerExit(Collider other) {
        if (other.tag == "Player" || other.tag == "Cloaked") {
            Invoke("EnableMe",5);
            collider.enabled = false;
        }
    }

    private void EnableMe() {
        thisRenderer.enabled = true;
        collider.enabled = true;
    }
}
