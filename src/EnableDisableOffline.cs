using UnityEngine;

public partial class EnableDisableOffline : MonoBehaviour
{
	[SerializeField]
	private GameObject[] onlineObjects, offlineObjects, endlessObjects;

	/// <summary>
	/// Shows only the object group for the current connection mode; other modes leave every group
	/// unchanged.
	/// </summary>
	private void OnEnable()
	{
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.SinglePlayer)
		{
			for (int i = 0; i < onlineObjects.Length; i++)
			{
				// In each mode the other groups are turned off before its own group is turned on.
				onlineObjects[i].SetActive(value: false);
			}
			for (int j = 0; j < endlessObjects.Length; j++)
			{
				endlessObjects[j].SetActive(value: false);
			}
			for (int k = 0; k < offlineObjects.Length; k++)
			{
				offlineObjects[k].SetActive(value: true);
			}
		}
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.MultiPlayer)
		{
			for (int l = 0; l < offlineObjects.Length; l++)
			{
				offlineObjects[l].SetActive(value: false);
			}
			for (int m = 0; m < endlessObjects.Length; m++)
			{
				endlessObjects[m].SetActive(value: false);
			}
			for (int n = 0; n < onlineObjects.Length; n++)
			{
				onlineObjects[n].SetActive(value: true);
			}
		}
		if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.Endless)
		{
			for (int num = 0; num < onlineObjects.Length; num++)
			{
				onlineObjects[num].SetActive(value: false);
			}
			for (int num2 = 0; num2 < offlineObjects.Length; num2++)
			{
				offlineObjects[num2].SetActive(value: false);
			}
			for (int num3 = 0; num3 < endlessObjects.Length; num3++)
			{
				endlessObjects[num3].SetActive(value: true);
			}
		}
	}
}
