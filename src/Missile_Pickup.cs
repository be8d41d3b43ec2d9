/*
 * A missile refill pickup. On spawn it snaps to the ground below. A player or cloaked player
 * touching it gets their missiles reset, after which the pickup either despawns after a delay or
 * hides and returns five seconds after the player leaves. Enemies remove it at once in online
 * play.
 */
using UnityEngine;
using Lean;

public class Missile_Pickup : MonoBehaviour {

    AudioSource audioSource;

    Renderer thisRenderer;

    [SerializeField]
    LayerMask groundLayerMask;

    Collider collider;

    [SerializeField]
    bool destroyOnPickup = true;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        thisRenderer = GetComponent<Renderer>();
        collider = GetComponent<Collider>();
    }

    private void OnEnable()
    {
        thisRenderer.enabled = true;

        RaycastHit hit;
        // Casts from 0.2 units above the pivot, down along its own up axis, for 1 unit; with no
        // ground hit the pickup keeps its spawn pose.
        if (Physics.Raycast(this.transform.position + new Vector3(0, 0.2f, 0), -this.transform.up, out hit, 1, groundLayerMask))
        {
            this.transform.position = hit.point;
            this.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
        }

        // Unparented so later movement of its former parent does not carry it along.
        this.transform.parent = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Cloaked")
        {
            other.GetComponent<MechPlayerController>().ResetMissiles();
            audioSource.Play();
            thisRenderer.enabled = false;

            if(destroyOnPickup == true)
            {
                // The 2-second delay lets the pickup sound finish before the object is pooled.
                LeanPool.Despawn(this.gameObject, 2);
            }
        }

        if(other.tag == "Enemy" && PhotonNetwork.offlineMode == false)
        {
            LeanPool.Despawn(this.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Cloaked")
        {
            // The collider goes off at once, so the pickup cannot be collected again until
            // EnableMe runs 5 seconds later.
            Invoke("EnableMe", 5);
            collider.enabled = false;
        }
    }

    void EnableMe()
    {
        thisRenderer.enabled = true;
        collider.enabled = true;
    }
}
