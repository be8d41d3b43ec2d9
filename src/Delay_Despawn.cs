/*
 * Returns the object to the Lean pool only after delay seconds of fixed time pass with no
 * ManageUpdate call. Each call pushes the deadline forward to the current time plus delay.
 */
using Lean;
using UnityEngine;

public class Delay_Despawn : MonoBehaviour, IManagedUpdated
{
	public float delay = 3f;

	private float limit;

	private void OnEnable()
	{
		ManagedUpdate.Instance.Register(this);
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		limit = Time.fixedTime + delay;
	}

	private void Update()
	{
		if (Time.fixedTime > limit)
		{
			LeanPool.Despawn(base.gameObject, 0f);
		}
	}
}
