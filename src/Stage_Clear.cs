/*
 * Tracks one stage's elapsed time, kills and respawns, and on completion eases Time.timeScale down
 * before recording results. Endless mode stores a best kill count and writes a leaderboard entry,
 * while campaign stages set per-stage medal flags and a best score in SinglePlayer_Score, then
 * save. The static stageClear is set to the last enabled instance, and the HUD scripts read its
 * time, timetarget and kill count. Completed is the entry point, and the slow-down has to finish
 * before any result is written.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_Clear : MonoBehaviour, IManagedUpdated
{
    public static Stage_Clear stageClear;
    public int currentStage;
    public float time;
    public float timetarget = 180;
    public int killedEnemies;
    public int score; 
    public int multiplier;
    [HideInInspector]
    public float spawnDistance;
    [SerializeField]
    Color mechColor = Color.white;
    public int respawns;
    public Texture levelBGImage;
    public static int endLessBest;
    public GameObject[] spawnableEnemies;

    void OnEnable()
    {
        Shader.SetGlobalColor("_ColorAmbient", mechColor);
        ManagedUpdate.Instance.Register(this);
        time = 0;
        stageClear = this;
        killedEnemies = 0;
        respawns = 0;
        spawnDistance = 4;
        // Outside offline mode the component disables itself, and OnDisable unregisters it, so
        // time stays at zero online.
        if (!PhotonNetwork.offlineMode)
        {
            enabled = false;
        }
    }

    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        // Uses scaled time, so the clock slows along with SlowTime's easing.
        time += Time.deltaTime;
    }

    public void Completed()
    {
        // The guard keeps a second completion from starting another slow-down; one that comes while
        // time is still slowing takes over the running slow-down.
        if (Time.timeScale > .1f)
        {
            StopAllCoroutines();
            StartCoroutine(SlowTime());
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Each frame multiplies timeScale by (1 - unscaledDeltaTime). At 60 fps, going from 1 to 0.1
    /// takes about 137 frames, roughly 2.3 seconds. timeScale is left near 0.1 here.
    /// </summary>
    System.Collections.IEnumerator SlowTime()
    {
        while (Time.timeScale > .1)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0, Time.unscaledDeltaTime);
            yield return null;
        }
        if (PhotonNetworkManager.ConnectionMode == PhotonNetworkManager.Mode.Endless)
        {
            CompletedEndless();
        }
        else
        {
            CompletedStage();
        }
    }

    void CompletedEndless()
    {
        UI_Sounds.uiSounds.MissionCompleted();
        PhotonNetworkManager.photonNetworkManager.LevelClear();

        // The best count is written to PlayerPrefs only when it improves. The leaderboard entry
        // uses totalScore, not the kill count.
        if (killedEnemies > endLessBest)
        {
            endLessBest = killedEnemies;
            PlayerPrefs.SetInt("EndlessBest", endLessBest);
            Debug.Log("Wrote to player prefs for endlessbest:" + endLessBest);
        }

        PhotonNetworkManager.photonNetworkManager.WriteLeaderBoard("LeaderboardEndless", PhotonNetworkManager.photonNetworkManager.totalScore);
        
    }

    void CompletedStage()
    {
        UI_Sounds.uiSounds.MissionCompleted();
        // Level 20 only records the tutorial flag and moves to the next game, skipping the medals,
        // score and save below.
        if (PhotonNetworkManager.photonNetworkManager.currentLevel == 20)
        {
            PlayerPrefsX.SetBool("TutorialCompleted", true);
            PhotonNetworkManager.photonNetworkManager.NextGame();
            return;
        }

        SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[currentStage] =true;
        // One point for completing, plus one each for no respawns, beating timetarget, and both
        // together. For example, 10 kills, no respawns and 120 s against 180 s give scoreInt 4 and
        // a score of 30 + 1000 = 1030.
        int scoreInt = 1;
        if (respawns == 0)
        {
            SinglePlayer_Score.singlePlayer_Score.CampaignScore_NoRespawn[currentStage] = true;
            scoreInt++;
        }
        if (time < timetarget)
        {
            SinglePlayer_Score.singlePlayer_Score.CampaignScore_TimeLimit[currentStage] = true;
            scoreInt++;
        }
        if (respawns == 0 && time < timetarget)
        {
            SinglePlayer_Score.singlePlayer_Score.CampaignScore_Perfect[currentStage] = true;
            scoreInt++;
        }

        score = (killedEnemies * 3 + 250 * (scoreInt));
        // Only a higher score replaces the stored best for this stage.
        if (score > SinglePlayer_Score.singlePlayer_Score.CampaignScore_Score[currentStage])
        {
            SinglePlayer_Score.singlePlayer_Score.CampaignScore_Score[currentStage] = score;
        }




        SinglePlayer_Score.singlePlayer_Score.Save();
        PhotonNetworkManager.photonNetworkManager.LevelClear();
        Level_Clear_Results.instance.UpdateIcons();
    }




}
