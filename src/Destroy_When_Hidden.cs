/*
 * On each managed update, returns the object to the Lean pool once it is farther from
 * CustomShaders.sectionPoint than the stage's spawnDistance.
 */
using Lean;
using UnityEngine;

public class Destroy_When_Hidden : MonoBehaviour, IManagedUpdated
{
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
		// With no Stage_Clear instance there is no spawnDistance to compare against, so the object
		// is only deactivated.
		if (Stage_Clear.stageClear == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		float distance = Vector3.Distance(CustomShaders.sectionPoint, base.transform.position);
		if (distance > Stage_Clear.stageClear.spawnDistance)
		{
			LeanPool.Despawn(base.gameObject, 0f);
		}
	}
}
