/*
 * Deactivates its GameObject once delay seconds of fixed time have passed since it was last
 * enabled. Each enable resets the deadline.
 */
using UnityEngine;

public class Disable_Delay : MonoBehaviour, IManagedUpdated
{
	public float delay = 0.1f;

	private float limit;

	private void OnEnable()
	{
		ManagedUpdate.Instance.Register(this);
		limit = Time.fixedTime + delay;
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		if (Time.fixedTime > limit)
		{
			base.gameObject.SetActive(false);
		}
	}
}
