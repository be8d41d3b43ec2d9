/*
 * Each frame, Update moves this object to CustomShaders.sectionPoint, and then the managed late
 * update turns it to look along the offset from sectionPoint to its own position.
 */
using UnityEngine;

public class Enemy_3D_Indicator : MonoBehaviour, IManagedLateUpdated
{
	private void Update()
	{
		base.transform.position = CustomShaders.sectionPoint;
	}

	private void OnEnable()
	{
		ManagedUpdate.Instance.RegisterLate(this);
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.UnregisterLate(this);
	}

	public void ManageLateUpdate()
	{
		base.transform.rotation = Quaternion.LookRotation(base.transform.position - CustomShaders.sectionPoint);
	}
}
