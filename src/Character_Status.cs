/*
 * When enabled, sets whether this object's Button is clickable: offline it follows the campaign
 * completion flag at enableLevel, while online it is always clickable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character_Status : MonoBehaviour
{
	[SerializeField]
	private int enableLevel;

	private void OnEnable()
	{
		if (PhotonNetwork.offlineMode)
		{
			if (SinglePlayer_Score.singlePlayer_Score != null)
			{
				GetComponent<Button>().interactable = SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[enableLevel];
			}
			// Level 0 is forced clickable even when its flag is false or no score object exists.
			if (enableLevel == 0)
			{
				GetComponent<Button>().interactable = true;
			}
		}
		else
		{
			GetComponent<Button>().interactable = true;
		}
	}
}
