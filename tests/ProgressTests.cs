// Progress, and the rules the campaign, scoring and progress rest on: medals and best score, arrays of the wrong length
// reset, endless best kept, unlock by progress.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Shorthand for the static SinglePlayer_Score instance that holds the per-stage campaign
    /// arrays.
    /// </summary>
    static SinglePlayer_Score Progress
    {
        get { return SinglePlayer_Score.singlePlayer_Score; }
    }

    /// <summary>The start run again with its prefs file, past the intro.</summary>
    static void Restart(string prefsFile)
    {
        Boot(prefsFile);
        MenuTests.PressAnyKey();
    }

    /// <summary>MainMenu loaded again (the game's own MainMenu call): SinglePlayer_Score reads the prefs.</summary>
    static void Reload()
    {
        Call("MainMenu");
        Run(1.2f);
    }

    static Button Level(int n)
    {
        // Level_n is a child of Levels under MENU_SINGLE; n is used as given, with no range check.
        return MenuObject("MENU_SINGLE").transform.Find("Levels/Level_" + n).GetComponent<Button>();
    }

    [Fact]
    public void ProgressIsSavedSurvivesARestartAndTheDevButtonsResetOrUnlockIt()
    {
        // A temporary prefs file lets progress persist across Restart. The finally block resets
        // Host so later tests do not keep using this file.
        string file = Path.GetTempFileName();
        try
        {
            Host.PrefsFile = file;
            MenuTests.PlayStage("SingleMenu", 3);
            // In this stage, destroying the object named Reactor is enough to reach
            // MENU_LEVELCLEAR.
            Object.Destroy(GameObject.Find("Reactor"));
            Run(3f);
            Assert.Equal("MENU_LEVELCLEAR", Menu());
            int score = Progress.CampaignScore_Score[3];
            // At least 1000 because a perfect clear earns four 250 awards before any kill points.
            Assert.True(score >= 1000);

            Restart(file);
            // This is the only stage with a score, so the total equals it.
            Assert.Equal(score, Manager.totalScore);
            Assert.Equal(1, Island.currentUnlockedStage);
            Assert.True(Progress.CampaignScore_Completed[3] && Progress.CampaignScore_Perfect[3]);
            Call("SingleMenu");
            Assert.Equal("MENU_SINGLE", Menu());

            Call("DebugUnlock");
            Run(1.2f);
            Call("SingleMenu");
            // DebugUnlock sets the unlocked stage to 8, which opens every level from 1 to 7.
            Assert.Equal(8, Island.currentUnlockedStage);
            Assert.True(Level(1).interactable && Level(7).interactable);

            Call("DebugReset");
            Restart(file);
            // After DebugReset and a restart, all eight completion flags are stored as zeros and
            // the total is 0.
            Assert.Equal("00000000", PlayerPrefs.GetString("CampaignScoreCompleted"));
            Assert.Equal(0, Manager.totalScore);
            Call("SingleMenu");
            Run(0.3f);
            Assert.Equal(20, Manager.currentLevel);
        }
        finally
        {
            Host.Reset();
            File.Delete(file);
        }
    }

    [Fact]
    public void MedalsFollowRespawnsAndTimeAndOnlyAHigherScoreReplacesTheBest()
    {
        MenuTests.PlayStage("SingleMenu", 2);
        Stage_Clear stage = Stage_Clear.stageClear;
        stage.respawns = 1;
        stage.time = stage.timetarget + 1;
        stage.killedEnemies = 10;
        stage.Completed();
        Run(3f);
        Assert.Equal(new[] { true, false, false, false }, new[] { Progress.CampaignScore_Completed[2], Progress.CampaignScore_NoRespawn[2],
            Progress.CampaignScore_TimeLimit[2], Progress.CampaignScore_Perfect[2] });
        // One respawn and going over the time target leave only the completion award: 10 kills × 3
        // + 250 = 280.
        Assert.Equal(10 * 3 + 250, Progress.CampaignScore_Score[2]);

        Call("GameMenu");
        stage.respawns = 0;
        stage.time = 0;
        stage.Completed();
        Run(3f);
        Assert.True(Progress.CampaignScore_Perfect[2] && Progress.CampaignScore_NoRespawn[2] && Progress.CampaignScore_TimeLimit[2]);
        // No respawns and time 0 earn all four awards: 30 + 4 × 250 = 1030.
        Assert.Equal(10 * 3 + 250 * 4, Progress.CampaignScore_Score[2]);

        Call("GameMenu");
        stage.respawns = 2;
        stage.killedEnemies = 0;
        stage.Completed();
        Run(3f);
        // The worse run (2 respawns, no kills) scores 250, so both the saved and the in-memory
        // best stay at 1030, and earned medals stay set.
        Assert.Equal(1030, Progress.CampaignScore_Score[2]);
        Assert.Equal(1030, PlayerPrefsX.GetIntArray("CampaignScoreScore")[2]);
        Assert.True(Progress.CampaignScore_Perfect[2]);
    }

    [Fact]
    public void StoredArraysOfTheWrongLengthAreResetAndStageOneImpliesStageZero()
    {
        // "1111" has 4 entries and "010000001" has 9, so both are reset to eight zeros. The score
        // array already has eight entries, so it is kept and totals 8 × 5 = 40.
        PlayerPrefs.SetString("CampaignScoreCompleted", "1111");
        PlayerPrefs.SetString("CampaignScoreScore", "5,5,5,5,5,5,5,5");
        PlayerPrefs.SetString("CampaignScorePerfect", "010000001");
        Reload();
        Assert.Equal("00000000", PlayerPrefs.GetString("CampaignScoreCompleted"));
        Assert.Equal("00000000", PlayerPrefs.GetString("CampaignScorePerfect"));
        Assert.Equal(8, Progress.CampaignScore_Completed.Length);
        Assert.Equal(40, Manager.totalScore);
        Assert.Equal(0, Island.currentUnlockedStage);

        PlayerPrefs.SetString("CampaignScoreCompleted", "01000000");
        Reload();
        // Completing only stage 1 marks stage 0 as completed in memory, but the stored string is
        // left as it was.
        Assert.True(Progress.CampaignScore_Completed[0]);
        Assert.Equal(1, Island.currentUnlockedStage);
        Assert.Equal("01000000", PlayerPrefs.GetString("CampaignScoreCompleted"));
    }

    [Fact]
    public void AWorseEndlessRunKeepsTheBest()
    {
        PlayerPrefs.SetInt("EndlessBest", 10);
        Reload();
        MechPlayerController player = MenuTests.PlayStage("EndlessMenu", 8);
        Stage_Clear.stageClear.killedEnemies = 4;
        // A 1000-point hit ends the endless run with 4 kills, which is below the stored best of
        // 10.
        player.GetComponent<Player_SyncHealth>().TakeHit(1000f);
        Run(3f);
        Assert.Equal("MENU_LEVELCLEAR", Menu());
        Assert.Equal(10, PlayerPrefs.GetInt("EndlessBest"));
        Manager.UpdateEndlessScores();
        // The player's endless scoreboard entry ends with the kept best.
        Assert.EndsWith("\n10", Manager.scoreBoardEndlessPlayer[0]);
    }

    [Fact]
    public void StageAndMechButtonsOpenByProgressAndShowMedalsAndBest()
    {
        PlayerPrefs.SetString("CampaignScoreCompleted", "11100000");
        PlayerPrefs.SetString("CampaignScoreTimeLimit", "01000000");
        PlayerPrefs.SetString("CampaignScoreScore", "0,530,0,0,0,0,0,0");
        Reload();
        PlayerPrefsX.SetBool("TutorialCompleted", true);
        Call("SingleMenu");
        // With stages 0 to 2 completed, Levels 1 to 3 open, while Levels 4 and 7 stay shut.
        Assert.Equal(new[] { true, true, true, false, false }, new[] { Level(1).interactable, Level(2).interactable,
            Level(3).interactable, Level(4).interactable, Level(7).interactable });
        Stage_Status one = Level(1).GetComponent<Stage_Status>();
        Assert.True(one.CampaignScore_Completed.enabled && one.CampaignScore_TimeLimit.enabled);
        Assert.False(one.CampaignScore_NoRespawn.enabled || one.CampaignScore_Perfect.enabled);
        Assert.True(one.CampaignScore_Score.enabled);
        Assert.Equal("530", one.CampaignScore_Score.text);
        // Stage 2's stored score is 0, so its score text stays hidden, while Level 1 shows 530.
        Assert.False(Level(2).GetComponent<Stage_Status>().CampaignScore_Score.enabled);

        Call("CharacterMenu");
        Transform mechs = MenuObject("MENU_CHARACTER").transform;
        Assert.Equal(new[] { true, true, false }, new[] { mechs.Find("Mech_0").GetComponent<Button>().interactable,
            mechs.Find("Mech_1").GetComponent<Button>().interactable, mechs.Find("Mech_2").GetComponent<Button>().interactable });
    }
}
