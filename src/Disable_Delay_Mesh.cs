/*
 * Hides its MeshRenderer on enable. Whenever other code turns the renderer on, this component
 * turns it back off after delay seconds, using the visible flag to mark when that showing began.
 */
using UnityEngine;

public class Disable_Delay_Mesh : MonoBehaviour, IManagedUpdated
{
	private float lastEnabled;

	[SerializeField]
	private float delay = 0.1f;

	private MeshRenderer mesh;

	private bool visible;

	private void OnEnable()
	{
		ManagedUpdate.Instance.Register(this);
		mesh = GetComponent<MeshRenderer>();
		mesh.enabled = false;
		visible = false;
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		if (mesh.enabled)
		{
			if (!visible)
			{
				visible = true;
				lastEnabled = Time.time;
			}
			// For example, with delay 0.1, a renderer shown at time 5.0 is hidden on the first
			// update after time 5.1.
			if (visible && Time.time > lastEnabled + delay)
			{
				visible = false;
				mesh.enabled = false;
			}
		}
	}
}
