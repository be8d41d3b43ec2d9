/*
 * On enable, activates only the group of objects that matches PhotonNetworkManager.ConnectionMode
 * and deactivates the other two groups. Single player uses offlineObjects, multiplayer uses
 * onlineObjects and endless uses endlessObjects. In each branch the other groups are turned off
 * before the chosen group is turned on, so an object listed in two groups ends up active. A mode
 * matching none of the three leaves every object as it was.
 */
using UnityEngine;

public partial class EnableDisableOffline : MonoBehaviour
{
	[SerializeField]
	private GameObject[] onlineObjects, offlineObjects, endlessObjects;

	private void OnEnable()
	{
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.SinglePlayer)
		{
			for (int i = 0; i < onlineObjects.Length; i++)
			{
				onlineObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < endlessObjects.Length; i++)
			{
				endlessObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < offlineObjects.Length; i++)
			{
				offlineObjects[i].SetActive(value: true);
			}
		}
		// These are separate checks, but a single mode value can match only one of them.
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.MultiPlayer)
		{
			for (int i = 0; i < offlineObjects.Length; i++)
			{
				offlineObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < endlessObjects.Length; i++)
			{
				endlessObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < onlineObjects.Length; i++)
			{
				onlineObjects[i].SetActive(value: true);
			}
		}
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.Endless)
		{
			for (int i = 0; i < onlineObjects.Length; i++)
			{
				onlineObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < offlineObjects.Length; i++)
			{
				offlineObjects[i].SetActive(value: false);
			}
			for (int i = 0; i < endlessObjects.Length; i++)
			{
				endlessObjects[i].SetActive(value: true);
			}
		}
	}
}
