// The menus, the campaign, a level played, cleared and lost, endless and the leaderboards, driven as the
// start's commands drive them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>Past the intro with any key, as the player does.</summary>
    internal static void PressAnyKey()
    {
        Run(0.2f);
        // After 0.2 s the intro already shows information; the key then opens the main menu.
        Host.PressAnyKey();
        Run(0.1f);
    }

    /// <summary>From the main menu into a stage (tutorial done): load it, choose mech 0, respawn.</summary>
    internal static MechPlayerController PlayStage(string menu, int level)
    {
        PressAnyKey();
        // Without this flag, SingleMenu loads the tutorial, level 20, first.
        PlayerPrefsX.SetBool("TutorialCompleted", true);
        Call(menu);
        Call("LoadLevel", level);
        Run(0.2f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        // 2.5 s covers the respawn, which lands between 1.9 s and 2.1 s after RespawnPlayer.
        Run(2.5f);
        return Manager.localPlayer;
    }

    [Fact]
    public void AnyKeyOpensTheMainMenuOffline()
    {
        Run(0.2f);
        Assert.NotEqual("", Info());
        Host.PressAnyKey();
        Run(0.1f);
        Assert.Equal("MENU_MAIN", Menu());
        Assert.Equal(PhotonNetworkManager.Mode.Offline, PhotonNetworkManager.ConnectionMode);
        Assert.Equal("", Info());
        Run(3f);
        // The camera glides to the menu position within 3 s, matched to 0.05 m.
        Assert.Equal(Touch_Camera.touchCamera.MenuPosition, Touch_Camera.touchCamera.transform.localPosition, new Vec3Near());
    }

    [Fact]
    public void EachMenuButtonShowsItsMenuAndPauseStopsTime()
    {
        PressAnyKey();
        // Each pair is a command and the menu it must show.
        foreach (string[] m in new[] { new[] { "MenuOptions", "MENU_OPTIONS" }, new[] { "MenuExit", "MENU_EXIT" }, new[] { "MenuDev", "MENU_DEV" },
            new[] { "RegionMenu", "MENU_REGION" }, new[] { "MenuScore", "MENU_SCORE" }, new[] { "CharacterMenu", "MENU_CHARACTER" } })
        {
            Call(m[0]);
            Assert.Equal(m[1], Menu());
        }
        PlayStage("SingleMenu", 1);
        GameObject gameplay = MenuObject("MENU_GAMEPLAY"), pause = MenuObject("MENU_PAUSE");
        Assert.Same(MenuObject("MENU_MAIN").transform.parent, gameplay.transform.parent);
        Call("PauseMenu");
        Run(0.1f);
        Assert.Equal("MENU_PAUSE", Menu());
        Assert.Equal(0f, Time.timeScale);
        // While paused, the gameplay menu is detached; GameMenu puts it back under the main menu's
        // parent.
        Assert.Null(gameplay.transform.parent);
        Assert.True(pause.transform.Find("Offline").gameObject.activeSelf);
        Assert.False(pause.transform.Find("Online").gameObject.activeSelf);
        Call("GameMenu");
        Run(0.1f);
        Assert.Equal("MENU_GAMEPLAY", Menu());
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(MenuObject("MENU_MAIN").transform.parent, gameplay.transform.parent);
    }

    [Fact]
    public void TheInformationPopUpGrowsHoldsForShowTimeAndCollapses()
    {
        PressAnyKey();
        Information info = Information.information;
        Transform box = info.transform;
        Image background = box.GetComponent<Image>();
        // The argument holds a backslash and an n; Info turns that pair into a real line break.
        info.Info("Line one\\nLine two");
        Assert.Equal("Line one\nLine two", Info());
        Assert.True(background.enabled);
        // The box grows from scale 0 to 1 within 1 s, holds through 3.5 s, and is back at 0, with
        // the component disabled, by 4.5 s.
        Assert.Equal(Vector3.zero, box.localScale);
        Run(1f);
        Assert.Equal(Vector3.one, box.localScale, new Vec3Near());
        Run(2.5f);
        Assert.Equal(Vector3.one, box.localScale, new Vec3Near());
        Run(1f);
        Assert.Equal(Vector3.zero, box.localScale);
        Assert.False(info.enabled);

        // An empty message hides the background; InfoPause enables the box without it.
        info.Info("");
        Assert.False(background.enabled);
        Assert.Equal("", Info());
        info.InfoPause("Paused");
        Assert.True(info.enabled);
        Assert.False(background.enabled);
        Run(1f);
        Assert.Equal(Vector3.one, box.localScale, new Vec3Near());
    }

    [Fact]
    public void QuitOnTheExitMenuEndsTheProgram()
    {
        PressAnyKey();
        Call("MenuExit");
        Assert.Equal("MENU_EXIT", Menu());
        Assert.False(Host.QuitRequested);
        Call("Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void CampaignOpensTheTutorialFirstThenTheStagesByProgress()
    {
        PressAnyKey();
        Call("SingleMenu");
        Run(0.3f);
        // Without TutorialCompleted, the campaign opens the tutorial, level 20.
        Assert.Equal(20, Manager.currentLevel);
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("level_20").isLoaded);
        Assert.Equal("MENU_GAMEPLAY", Menu());
        // 13 s driving forward reaches the goal, as on stage 1.
        Drive(0f, 1f, 13f);
        Run(4f);
        Assert.True(PlayerPrefsX.GetBool("TutorialCompleted"));
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("level_20").isLoaded);
        Assert.Equal("MENU_SINGLE", Menu());
        Assert.Equal(PhotonNetworkManager.Mode.SinglePlayer, PhotonNetworkManager.ConnectionMode);
        Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
        GameObject single = MenuObject("MENU_SINGLE");
        Assert.True(single.transform.Find("Intro").gameObject.activeSelf);
        Assert.False(single.transform.Find("Levels").gameObject.activeSelf);
        // The intro takes up to 19 s before the level buttons show.
        Run(19f);
        Assert.True(SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[0]);
        Assert.False(single.transform.Find("Intro").gameObject.activeSelf);
        Transform levels = single.transform.Find("Levels");
        Assert.True(levels.gameObject.activeSelf);
        Assert.True(levels.Find("Level_1").GetComponent<Button>().interactable);
        Assert.False(levels.Find("Level_2").GetComponent<Button>().interactable);
        // Pointing at an open level lights its map highlight alone; pointing at a locked one
        // lights none.
        Assert.True(Start.Point("MENU_SINGLE/Levels/Level_1"));
        Transform map = GameObject.Find("Island").transform.Find("Map");
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(1, 3).Select(i => map.Find("Highlight_" + i).gameObject.activeSelf));
        Assert.True(Start.Point("MENU_SINGLE/Levels/Level_2"));
        Assert.DoesNotContain(true, Enumerable.Range(1, 3).Select(i => map.Find("Highlight_" + i).gameObject.activeSelf));
    }

    [Fact]
    public void LoadingAStageOpensTheMechMenuAndSpawnsTheChosenMech()
    {
        PressAnyKey();
        PlayerPrefsX.SetBool("TutorialCompleted", true);
        Call("SingleMenu");
        Call("LoadLevel", 3);
        // Until the scene has loaded, the menu is empty and "Loading Level" shows.
        Assert.Equal("MENU_EMPTY", Menu());
        Assert.Equal("Loading Level", Info());
        Run(0.2f);
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("level_3").isLoaded);
        Assert.Equal("MENU_CHARACTER", Menu());
        Assert.Equal("Choose your mech", Info());
        Call("SelectCharacter", 1);
        MechPlayerController player = Manager.localPlayer;
        Assert.Equal(1, player.mechCharacterStats.characterIndex);
        // SelectCharacter already places the mech at the campaign spawn, before any respawn.
        Assert.Equal(Campaign_Spawn.instance.transform.position, player.transform.position);
        Call("RespawnPlayer");
        Assert.Equal("MENU_GAMEPLAY", Menu());
        Assert.Equal(0f, Sphere_Section.sphere_Section.lerp);
        // The respawn lands between 1.9 s and 2.1 s after RespawnPlayer.
        Run(1.9f);
        Assert.False(Manager.localPlayerAlive);
        Run(0.2f);
        Assert.True(Manager.localPlayerAlive);
        GameObject shield = Field<GameObject>(player, "shield");
        // The spawn shield is up after respawning and down within 3 s.
        Assert.True(shield.activeSelf);
        Run(3f);
        Assert.False(shield.activeSelf);
        Assert.True(Sphere_Section.sphere_Section.lerp > 0.5f);
    }

    [Fact]
    public void ReachingTheGoalClearsTheStageWithMedalsAndScore()
    {
        PlayStage("SingleMenu", 1);
        Drive(0f, 1f, 13f);
        Run(3f);
        Assert.Equal("MENU_LEVELCLEAR", Menu());
        Assert.Equal(0f, Time.timeScale);
        // Three per kill plus 250 for each of four medals: 5 kills give 15 + 1000 = 1015.
        int score = Stage_Clear.stageClear.killedEnemies * 3 + 250 * 4;
        foreach (string medal in new[] { "Completed", "NoRespawn", "TimeLimit", "Perfect" })
        {
            // One character per level: a '1' at index 1 marks the medal won on level 1.
            Assert.Equal("01000000", PlayerPrefs.GetString("CampaignScore" + medal));
        }
        Assert.Equal(score, PlayerPrefsX.GetIntArray("CampaignScoreScore")[1]);
        Assert.Equal(score.ToString(), MenuObject("MENU_LEVELCLEAR").transform.Find("Offline/Score").GetComponent<Text>().text);
        Assert.True(MenuObject("MENU_LEVELCLEAR").transform.Find("Offline/Medal_3").GetComponent<Image>().enabled);
    }

    [Fact]
    public void DeathShowsMechDestroyedThenTheMechMenuAgain()
    {
        MechPlayerController player = PlayStage("SingleMenu", 2);
        player.GetComponent<Player_SyncHealth>().TakeHit(1000f);
        Run(0.1f);
        Assert.Equal("Mech Destroyed", Info());
        Assert.Equal("MENU_EMPTY", Menu());
        Assert.False(player.enabled);
        Assert.Same(Manager.musicLost, Manager.musicSource.clip);
        Run(2f);
        Assert.Equal("MENU_CHARACTER", Menu());
        // One death counts one respawn.
        Assert.Equal(1, Stage_Clear.stageClear.respawns);
    }

    [Fact]
    public void EndlessShowsTheBoardAndDeathSavesTheBestKills()
    {
        PressAnyKey();
        Call("EndlessMenu");
        Assert.Equal("MENU_ENDLESS", Menu());
        Assert.True(PhotonNetwork.offlineMode && PhotonNetwork.inRoom);
        MechPlayerController player = PlayStage("EndlessMenu", 8);
        Stage_Clear.stageClear.killedEnemies = 7;
        player.GetComponent<Player_SyncHealth>().TakeHit(1000f);
        Run(3f);
        Assert.Equal("MENU_LEVELCLEAR", Menu());
        Assert.Equal(7, PlayerPrefs.GetInt("EndlessBest"));
        Assert.Equal("7", MenuObject("MENU_LEVELCLEAR").transform.Find("Endless/Kills").GetComponent<Text>().text);
        Call("EndlessMenu");
        Assert.Equal("MENU_ENDLESS", Menu());
        // A board line is the device name padded or cut to exactly 12 characters, a newline, then
        // the score: "Phone" becomes "Phone" plus seven spaces.
        Assert.StartsWith(SystemInfo.deviceName.PadRight(12).Substring(0, 12) + "\n7\n",
            MenuObject("MENU_ENDLESS").transform.Find("Scores1").GetComponent<Text>().text);
    }

    [Fact]
    public void TheScoreMenuShowsTheCampaignBoardThenTheMultiplayerOne()
    {
        PressAnyKey();
        Manager.WriteLeaderBoard("leaderboard", 1234f);
        Manager.WriteLeaderBoard("leaderboardMultiplayer", 300f);
        Call("MenuScore");
        Assert.Equal("MENU_SCORE", Menu());
        Text column = MenuObject("MENU_SCORE").transform.Find("Scores1").GetComponent<Text>();
        Assert.StartsWith(SystemInfo.deviceName.PadRight(12).Substring(0, 12) + "\n1234", column.text);
        // A second MenuScore switches the same column to the multiplayer board.
        Call("MenuScore");
        Assert.StartsWith(SystemInfo.deviceName.PadRight(12).Substring(0, 12) + "\n300", column.text);
    }

    /// <summary>
    /// Vectors within 0.05 m compare equal.
    /// </summary>
    sealed class Vec3Near : System.Collections.Generic.IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a, b) < 0.05f;
        }

        /// <summary>
        /// Every vector hashes alike, so near but unequal vectors still reach Equals.
        /// </summary>
        public int GetHashCode(Vector3 v)
        {
            return 0;
        }
    }
}
