/*
 * Shows the endless-mode leaderboard and the current kill count. On enable, and then every two
 * seconds of unscaled time, it has the network manager refresh its endless scores. It then writes
 * entries 0–4 and 5–9 of scoreBoardEndlessPlayer as newline-separated columns, and the stage's
 * killedEnemies, into whichever Text fields are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Endless_Score_Table : MonoBehaviour, IManagedUpdated
{
	[SerializeField]
	private Text scores1to5;

	[SerializeField]
	private Text scores6to10;

	[SerializeField]
	private Text score;

	private float lastRan;

	private void OnEnable()
	{
		ManagedUpdate.Instance.Register(this);
		PhotonNetworkManager.photonNetworkManager.UpdateEndlessScores();
		EndlessPlayerScore();
	}

	private void OnDisable()
	{
		ManagedUpdate.Instance.Unregister(this);
	}

	public void ManageUpdate()
	{
		// Unscaled time keeps the refresh running while the game's time scale is slowed or zero.
		if (Time.unscaledTime > lastRan + 2f)
		{
			lastRan = Time.unscaledTime;
			EndlessPlayerScore();
		}
	}

	private void EndlessPlayerScore()
	{
		PhotonNetworkManager.photonNetworkManager.UpdateEndlessScores();
		// The score array must hold at least ten entries for both columns to fill.
		string[] scoreBoardEndlessPlayer = PhotonNetworkManager.photonNetworkManager.scoreBoardEndlessPlayer;
		if (scores1to5 != null)
		{
			scores1to5.text = scoreBoardEndlessPlayer[0] + "\n" + scoreBoardEndlessPlayer[1] + "\n" + scoreBoardEndlessPlayer[2] + "\n" + scoreBoardEndlessPlayer[3] + "\n" + scoreBoardEndlessPlayer[4];
		}
		if (scores6to10 != null)
		{
			scores6to10.text = scoreBoardEndlessPlayer[5] + "\n" + scoreBoardEndlessPlayer[6] + "\n" + scoreBoardEndlessPlayer[7] + "\n" + scoreBoardEndlessPlayer[8] + "\n" + scoreBoardEndlessPlayer[9];
		}
		if (score != null)
		{
			score.text = Stage_Clear.stageClear.killedEnemies.ToString();
		}
	}
}
