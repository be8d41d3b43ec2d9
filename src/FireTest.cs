/*
 * Each managed update sphere-casts up to 10 units forward and drains health from a Player- or
 * Enemy-tagged collider that it hits.
 */
using UnityEngine;

public class FireTest : MonoBehaviour, IManagedUpdated {
    [SerializeField] private float sphereCastSize = 1f;
    [SerializeField] private float hitAmount = 1f;

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate() {
        RaycastHit hit;
        // Only the first hit is considered, and sphereCastSize sets the cast radius.
        if (Physics.SphereCast(transform.position, sphereCastSize, transform.forward, out hit, 10)) {
            Collider other = hit.collider;
            if (other.tag == "Player") {
                Debug.Log("Hit " + other.gameObject.name);
                // Multiplying by Time.deltaTime makes the damage a rate of hitAmount per second
                // while the target stays in the cast; both tags expect a Player_SyncHealth on the
                // hit object.
                other.gameObject.GetComponent<Player_SyncHealth>().TakeHit(hitAmount * Time.deltaTime);
            }
            if (other.tag == "Enemy") {
                Debug.Log("Hit " + other.gameObject.name);
                other.gameObject.GetComponent<Player_SyncHealth>().TakeHit(hitAmount * Time.deltaTime);
            }
        }
    }
}
