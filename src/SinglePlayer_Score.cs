/*
 * Holds per-stage campaign results in six arrays of length stages, loaded from and saved to
 * PlayerPrefsX under fixed keys. Every load sums the stored scores into the network manager's
 * totalScore, posts that total to the leaderboard, and counts completed stages into
 * Island.currentUnlockedStage. Save writes all six arrays and then reloads through OnEnable.
 */
using UnityEngine;

public class SinglePlayer_Score : MonoBehaviour
{
    public bool[] CampaignScore_Completed;

    public bool[] CampaignScore_Cleared;

    public bool[] CampaignScore_NoRespawn;

    public bool[] CampaignScore_TimeLimit;

    public bool[] CampaignScore_Perfect;

    public int[] CampaignScore_Score;

    /// <summary>
    /// Set in Awake to the instance that woke last; other code reads the arrays through it.
    /// </summary>
    public static SinglePlayer_Score singlePlayer_Score;

    public bool debug;

    public int stages = 8;

    private void Awake()
    {
        singlePlayer_Score = this;
    }

    private void OnEnable()
    {
        CampaignScore_Completed = PlayerPrefsX.GetBoolArray("CampaignScoreCompleted");
        // A stored array of another length is replaced by a fresh all-false one and written back,
        // so changing stages from 8 to 10 resets that saved progress.
        if (CampaignScore_Completed.Length != stages)
        {
            CampaignScore_Completed = new bool[stages];
            PlayerPrefsX.SetBoolArray("CampaignScoreCompleted", CampaignScore_Completed);
        }
        CampaignScore_Cleared = PlayerPrefsX.GetBoolArray("CampaignScoreCleared");
        if (CampaignScore_Cleared.Length != stages)
        {
            CampaignScore_Cleared = new bool[stages];
            PlayerPrefsX.SetBoolArray("CampaignScoreCleared", CampaignScore_Cleared);
        }
        CampaignScore_NoRespawn = PlayerPrefsX.GetBoolArray("CampaignScoreNoRespawn");
        if (CampaignScore_NoRespawn.Length != stages)
        {
            CampaignScore_NoRespawn = new bool[stages];
            PlayerPrefsX.SetBoolArray("CampaignScoreNoRespawn", CampaignScore_NoRespawn);
        }
        CampaignScore_TimeLimit = PlayerPrefsX.GetBoolArray("CampaignScoreTimeLimit");
        if (CampaignScore_TimeLimit.Length != stages)
        {
            CampaignScore_TimeLimit = new bool[stages];
            PlayerPrefsX.SetBoolArray("CampaignScoreTimeLimit", CampaignScore_TimeLimit);
        }
        CampaignScore_Perfect = PlayerPrefsX.GetBoolArray("CampaignScorePerfect");
        if (CampaignScore_Perfect.Length != stages)
        {
            CampaignScore_Perfect = new bool[stages];
            PlayerPrefsX.SetBoolArray("CampaignScorePerfect", CampaignScore_Perfect);
        }
        CampaignScore_Score = PlayerPrefsX.GetIntArray("CampaignScoreScore");
        if (CampaignScore_Score.Length != stages)
        {
            CampaignScore_Score = new int[stages];
            PlayerPrefsX.SetIntArray("CampaignScoreScore", CampaignScore_Score);
        }
        // Reset before summing so that repeated loads, such as those from Save, do not keep adding
        // up.
        PhotonNetworkManager.photonNetworkManager.totalScore = 0;
        for (int i = 0; i < CampaignScore_Score.Length; i++)
        {
            PhotonNetworkManager.photonNetworkManager.totalScore += CampaignScore_Score[i];
        }
        PhotonNetworkManager.photonNetworkManager.WriteLeaderBoard("leaderboard", PhotonNetworkManager.photonNetworkManager.totalScore);
        Island.currentUnlockedStage = 0;
        // Counts completed stages rather than finding the first gap: the flags true, false, true
        // give 2.
        for (int j = 0; j < CampaignScore_Completed.Length; j++)
        {
            if (CampaignScore_Completed[j])
            {
                Island.currentUnlockedStage++;
            }
        }
        // This runs after the count and only in memory, so the stage 0 flag is stored only by a
        // later Save; it also needs stages to be at least 2.
        if (CampaignScore_Completed[1])
        {
            CampaignScore_Completed[0] = true;
        }
    }

    public void Save()
    {
        PlayerPrefsX.SetBoolArray("CampaignScoreCompleted", CampaignScore_Completed);
        PlayerPrefsX.SetBoolArray("CampaignScoreCleared", CampaignScore_Cleared);
        PlayerPrefsX.SetBoolArray("CampaignScoreNoRespawn", CampaignScore_NoRespawn);
        PlayerPrefsX.SetBoolArray("CampaignScoreTimeLimit", CampaignScore_TimeLimit);
        PlayerPrefsX.SetBoolArray("CampaignScorePerfect", CampaignScore_Perfect);
        PlayerPrefsX.SetIntArray("CampaignScoreScore", CampaignScore_Score);
        // Reloads so that totalScore, the leaderboard and the unlocked stage count reflect the
        // saved arrays.
        OnEnable();
    }

    private void Update()
    {
        // Ticking debug in the inspector saves once, clears PhotonNetworkManager.initialised and
        // returns to the main menu; the flag then clears itself.
        if (debug)
        {
            Save();
            debug = false;
            PhotonNetworkManager.initialised = false;
            PhotonNetworkManager.photonNetworkManager.MainMenu();
        }
    }
}
