/*
 * On each managed update, hides this Image while Device_Checker reports touch or Gear VR remote
 * input, and shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableDisableRemote : MonoBehaviour, IManagedUpdated
{
	private Image image;

	private void Start()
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
		// Reads the shared Device_Checker instance, which must exist before this component's first
		// managed update.
		if (Device_Checker.instance.touchConnected || Device_Checker.instance.gearVrRemoteConnected)
		{
			image.enabled = false;
		}
		else
		{
			image.enabled = true;
		}
	}
}
