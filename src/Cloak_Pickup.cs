/*
 * A cloak pickup that settles onto the ground when enabled and, when a player or cloaked player
 * touches it, cloaks that player, plays its sound and hides itself. Leaving the trigger turns the
 * collider off, and EnableMe restores the collider and renderer five seconds later. With
 * destroyOnPickup set, the object returns to the Lean pool two seconds after pickup.
 */
using Lean;
using UnityEngine;

public class Cloak_Pickup : MonoBehaviour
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
		// The ray starts 0.2 units above the pivot and runs 1 unit along the object's own down
		// axis, so only ground close beneath the pickup moves it and tilts it to the surface
		// normal.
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
			other.GetComponent<MechPlayerController>().EnableCloak();
			audioSource.Play();
			thisRenderer.enabled = false;
			if (destroyOnPickup)
			{
				LeanPool.Despawn(base.gameObject, 2f);
			}
		}
		// In online play an enemy touching the pickup returns it to the pool at once.
		if (other.tag == "Enemy" && !PhotonNetwork.offlineMode)
		{
			LeanPool.Despawn(base.gameObject);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" || other.tag == "Cloaked")
		{
			// The collider stays off until EnableMe runs, which stops the same pickup from being
			// collected again straight away.
			Invoke("EnableMe", 5f);
			collider.enabled = false;
		}
	}

	private void EnableMe()
	{
		thisRenderer.enabled = true;
		collider.enabled = true;
	}
}
