/*
 * On every managed update, sets each listed object active exactly when Device_Checker reports that
 * a Gear VR remote is connected.
 */
using UnityEngine;

public partial class EnabledForGearVRRemote : MonoBehaviour, IManagedUpdated
{
	[SerializeField]
	private GameObject[] gameObjects;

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
		for (int i = 0; i < gameObjects.Length; i++)
		{
			gameObjects[i].SetActive(Device_Checker.instance.gearVrRemoteConnected);
		}
	}
}
