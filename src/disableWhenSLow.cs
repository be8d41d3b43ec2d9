/*
 * Switches this component off on its first managed update, and that also unregisters it through
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class disableWhenSLow : MonoBehaviour, IManagedUpdated
{
	private Image image;

	[SerializeField]
	private float disableWhenTimescaleSlowerThan = 0.8f;

	private void Awake()
	{
		image = GetComponent<Image>();
	}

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
		base.enabled = false;
	}
}
