/*
 * A pickup that snaps to the ground when enabled and gives a shield to a Player or Cloaked
 * collider that enters it. Afterwards it either despawns to the Lean pool or returns 5 seconds
 * after that collider leaves.
 */
using Lean;
using UnityEngine;

public class Shield_Pickup : MonoBehaviour
{
    private Renderer thisRenderer;

    private AudioSource audioSource;

    [SerializeField]
    private LayerMask groundLayerMask;

    private Collider collider;

    [SerializeField]
    private bool destroyOnPickup = true;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        thisRenderer = GetComponent<Renderer>();
        collider = GetComponent<Collider>();
    }

    private void OnEnable()
    {
        thisRenderer.enabled = true;
        // Casts 1 unit along its own down axis from 0.2 above the pivot, so it finds ground up to
        // 0.8 below; the pickup moves there and tilts to the surface normal.
        if (Physics.Raycast(base.transform.position + new Vector3(0f, 0.2f, 0f), -base.transform.up, out RaycastHit hitInfo, 1f, groundLayerMask))
        {
            base.transform.position = hitInfo.point;
            base.transform.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
        }
        base.transform.parent = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Cloaked")
        {
            other.GetComponent<MechPlayerController>().EnableShield();
            audioSource.Play();
            thisRenderer.enabled = false;
            if (destroyOnPickup)
            {
                // Despawned after 2 s, during which the hidden pickup's sound can still play.
                LeanPool.Despawn(base.gameObject, 2f);
            }
        }
        if (other.tag == "Enemy" && !PhotonNetwork.offlineMode)
        {
            LeanPool.Despawn(base.gameObject, 0f);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Cloaked")
        {
            Invoke("EnableMe", 5f);
            // The trigger is off until EnableMe runs 5 s later and shows the pickup again.
            collider.enabled = false;
        }
    }

    private void EnableMe()
    {
        thisRenderer.enabled = true;
        collider.enabled = true;
    }
}
