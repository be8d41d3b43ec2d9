// Online play against the in-process server stand-in; other phones are the stand-in's remote players.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    static Transform M(string path)
    {
        return Manager.transform.Find("MENUS/" + path);
    }

    static string T(string path)
    {
        return M(path).GetComponent<Text>().text;
    }

    /// <summary>Past the intro, MultiMenu, connected to the server's lobby.</summary>
    static void Lobby()
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
        Call("MultiMenu");
        // 3 s allows for the connection to the lobby.
        Run(3f);
    }

    /// <summary>Lobby, then a new match on level 9 (our room, we are master), in its waiting room.</summary>
    static void Created()
    {
        Lobby();
        Call("CreateNewMultiGame", 9);
        Run(0.5f);
    }

    [Fact]
    public void MultiMenuConnectsAndShowsRegionMatchesPlayersAndLobbyButtons()
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
        // Ann's match makes "Matches : 1" in the status line.
        PhotonNetwork.HostAddPlayer("Ann", "Ann's match");
        Call("MultiMenu");
        Run(0.1f);
        Assert.Equal("Please Wait...", Info());
        Assert.False(M("MENU_MULTI/Connected").gameObject.activeSelf);
        // The line's last number, less 2, must be the day of the month; the day is read before and
        // after the wait, so a change of day between them still passes.
        int day = DateTime.Now.Day;
        Run(3f);
        Assert.StartsWith("usw server     Matches : 1     Players : ", Info());
        Assert.Contains(int.Parse(Info().Substring(Info().LastIndexOf(' ') + 1)) - 2, new[] { day, DateTime.Now.Day });
        Assert.True(M("MENU_MULTI/Connected").gameObject.activeSelf);
        Assert.False(M("MENU_MULTI/Connecting").gameObject.activeSelf);
        Call("RegionMenu");
        // The region defaults to usw; pressing Region_jp reconnects to jp.
        Assert.Equal("usw", T("MENU_REGION/Region"));
        Start.Press("MENU_REGION/Region_jp");
        Run(3f);
        Assert.StartsWith("jp server", Info());
        Call("RegionMenu");
        Assert.Equal("jp", T("MENU_REGION/Region"));
    }

    [Fact]
    public void ConnectionFailedOrLostInformsAndReturnsToMainMenu_RegionKeptUntilCleared()
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
        // Failing before MultiMenu makes the first connect fail.
        PhotonNetwork.HostFailConnection();
        Call("MultiMenu");
        Run(1f);
        Assert.Equal("Server connection failed, please try again later", Info());
        // The failure leaves MENU_MULTI up at 4.5 s and the main menu by 7.5 s.
        Run(3.5f);
        Assert.Equal("MENU_MULTI", Menu());
        Run(3f);
        Assert.Equal("MENU_MAIN", Menu());

        Call("MultiMenu");
        Run(1.5f);
        Assert.StartsWith("usw server", Info());
        // Losing a live connection reports at once and returns to the main menu within 2.5 s.
        PhotonNetwork.HostFailConnection();
        Assert.Equal("Disconnected from server", Info());
        Run(2.5f);
        Assert.Equal("MENU_MAIN", Menu());

        Call("RegionMenu");
        // Clear deletes the stored best region, so the next connect lands on eu instead of usw.
        Start.Press("MENU_REGION/Clear");
        Run(0.1f);
        Assert.False(PlayerPrefs.HasKey("PUNCloudBestRegion"));
        Run(2f);
        Call("MultiMenu");
        Run(3f);
        Assert.StartsWith("eu server", Info());
    }

    [Fact]
    public void NoOpenRoomOpensStageMenu_CreateNewMultiGameMakesRoomLoadsLevelAndWaits()
    {
        Lobby();
        Call("FindRandomMultiGame");
        Run(0.1f);
        // With no open room to join, random join falls through to choosing a stage.
        Assert.Equal("MENU_MULTI_LEVEL", Menu());
        Assert.Equal("Select stage for match", Info());
        Call("CreateNewMultiGame", 9);
        Run(0.5f);
        Room room = PhotonNetwork.room;
        // Room property "l" holds the level as a byte, "r" the region; a match holds up to 4.
        Assert.Equal((byte)9, room.CustomProperties["l"]);
        Assert.Equal(CloudRegionCode.usw, room.CustomProperties["r"]);
        Assert.Equal(4, room.MaxPlayers);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("level_9").isLoaded);
        Assert.Equal("MENU_MULTI_WAIT", Menu());
        Assert.Same(PhotonNetwork.player, GameObject.Find("Avatar(Clone)").GetPhotonView().owner);
        Assert.Same(PhotonNetwork.player, Device_Checker.instance.localVoicePrefab.GetPhotonView().owner);
    }

    [Fact]
    public void JoinPaths_FailedInviteFallsBackToRandom_RandomRetriesWhileTheRoomIsFull()
    {
        // Four remote players fill Ann's match to its 4-player limit.
        PhotonPlayer[] remotes = new PhotonPlayer[4];
        for (int i = 0; i < 4; i++)
        {
            remotes[i] = PhotonNetwork.HostAddPlayer("P" + i, "Ann's match");
        }
        Lobby();
        // An invited room that doesn't exist fails the join, clears photonRoom and falls back to
        // random join.
        PhotonNetworkManager.photonRoom = "Gone";
        Call("JoinGame");
        Assert.Equal("Trying to join match", Info());
        Run(0.1f);
        Assert.Equal("Failed to join invited game...", Info());
        Assert.Equal("", PhotonNetworkManager.photonRoom);
        Run(1f);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal("MENU_EMPTY", Menu());
        // Freeing one slot lets the random retry get in within 4 s, as a joiner, not master.
        PhotonNetwork.HostRemovePlayer(remotes[3]);
        Run(4f);
        Assert.Equal("Ann's match", PhotonNetwork.room.Name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal("MENU_MULTI_WAIT", Menu());
    }

    [Fact]
    public void WaitingRoomShowsRemainingAndContinue_CountdownsSpawnMech0AtOwnMatchSpawn()
    {
        Created();
        // Remaining is 4 less the players in the room; Continue shows only once another has
        // joined.
        Assert.Equal("3", T("MENU_MULTI_WAIT/Remaining"));
        Assert.False(M("MENU_MULTI_WAIT/Continue").gameObject.activeSelf);
        PhotonNetwork.HostAddPlayer("Bob");
        Run(4f);
        Assert.Equal("2", T("MENU_MULTI_WAIT/Remaining"));
        Assert.True(M("MENU_MULTI_WAIT/Continue").gameObject.activeSelf);
        Call("StartMatch");
        // A 5 s count before the mech menu, then a 10 s count to choose.
        Until(() => Info() == "Starting Match in..", 4f);
        Run(1f);
        Assert.Equal("5", Info());
        Until(() => Menu() == "MENU_CHARACTER", 5f);
        Assert.Equal("Choose Mech", Info());
        Run(1.05f);
        Assert.Equal("10", Info());
        Run(10f);
        // With no choice made, the count ends in gameplay with mech 0.
        Assert.Equal("MENU_GAMEPLAY", Menu());
        Assert.Equal(0, Manager.localPlayer.mechCharacterStats.characterIndex);
        Run(2f);
        // The master spawns at match spawn 0; the joiner below at spawn 1.
        Assert.Equal(Campaign_Spawn.instance.matchSpawns[0].position, Manager.localPlayer.transform.position);
    }

    [Fact]
    public void RemainingPlayers_AFullRoomStartsTheMatchByItself()
    {
        Lobby();
        // With 2 players set, one join fills the room, which closes and starts the match unasked.
        Call("SetPlayers", 2);
        Call("CreateNewMultiGame", 9);
        Run(0.5f);
        Assert.Equal("1", T("MENU_MULTI_WAIT/Remaining"));
        PhotonNetwork.HostAddPlayer("Bob");
        Run(4f);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.True(Manager.matchStarted);
        Assert.Equal("0", T("MENU_MULTI_WAIT/Remaining"));
    }

    [Fact]
    public void AJoinerWaitsForTheHost_SeesNoContinue_StartsOnItsSignalAndSpawnsSecond()
    {
        PhotonNetwork.HostAddPlayer("Ann", "Ann's match");
        Lobby();
        Call("FindRandomMultiGame");
        Run(0.1f);
        Assert.Equal("MENU_MULTI_WAIT", Menu());
        // A joiner stays in the waiting room after loading until the host's signal.
        Call("LoadLevel", 9);
        Run(0.5f);
        Assert.Equal("MENU_MULTI_WAIT", Menu());
        Assert.Equal("2", T("MENU_MULTI_WAIT/Remaining"));
        Assert.False(M("MENU_MULTI_WAIT/Continue").gameObject.activeSelf);
        // The host's start signal, as a joiner receives it.
        Call("ClientMatchStatus", true);
        Until(() => Menu() == "MENU_CHARACTER", 10f);
        Run(13f);
        Assert.Equal(Campaign_Spawn.instance.matchSpawns[1].position, Manager.localPlayer.transform.position);
    }

    static Transform Hud(string name)
    {
        return Manager.MENU_GAMEPLAY.transform.Find(name);
    }

    /// <summary>Our room with Bob (score 7), a 40 s match started.</summary>
    static PhotonPlayer Started()
    {
        Created();
        PhotonPlayer bob = PhotonNetwork.HostAddPlayer("Bob");
        bob.SetScore(7);
        // After StartMatch, matchTime reads 55 against startingTime 40, 15 s more.
        Manager.startingTime = 40;
        Call("StartMatch");
        return bob;
    }

    /// <summary>After the countdown, our mech 0 on the field.</summary>
    static void Spawned()
    {
        Until(() => Menu() == "MENU_CHARACTER", 10f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        Run(2.5f);
    }

    [Fact]
    public void MatchClosesRoomRunsClock_DeathScoresTheClosestEnemy_HudAndResultsShowTheLeader()
    {
        PhotonPlayer bob = Started();
        Assert.False(PhotonNetwork.room.IsOpen);
        // Starting the match resets Bob's 7 to 0.
        Assert.Equal(0, bob.GetScore());
        Assert.Equal(55f, Manager.matchTime);
        Spawned();
        // Bob's mech 1 m to the right is the closest enemy when we die.
        PhotonNetwork.HostInstantiate(bob, "Player", Manager.localPlayer.transform.position + Vector3.right, Quaternion.identity);
        // The drop ship's bot (a scene object) dying is no death of ours.
        GameObject.Find("EnemyMech(Clone)").GetComponent<Player_SyncHealth>().TakeHit(1000f);
        Run(0.1f);
        Assert.Equal("MENU_GAMEPLAY", Menu());
        Assert.Equal(0, bob.GetScore());
        Manager.localPlayer.GetComponent<Player_SyncHealth>().TakeHit(1000f);
        Run(0.1f);
        Assert.Equal("Mech Destroyed", Info());
        Assert.Equal(0, PhotonNetwork.player.GetScore());
        int score = bob.GetScore();
        // Our death leaves our score at 0 and gives Bob between 52 and 58.
        Assert.InRange(score, 52, 58);
        Until(() => Menu() == "MENU_GAMEPLAY", 15f);
        Run(5f);
        string[] clock = Hud("Time").GetComponent<Text>().text.Split(':', '\n');
        // The clock shows minutes:seconds of matchTime, which may run up to a second ahead of the
        // truncated value.
        Assert.InRange(int.Parse(clock[0]) * 60 + int.Parse(clock[1]), (int)Manager.matchTime, (int)Manager.matchTime + 1);
        Assert.EndsWith("\n\n", Hud("Time").GetComponent<Text>().text);
        Assert.Equal("Bob", Hud("Leader").GetComponent<Text>().text);
        Assert.Equal("Leader: Bob", Hud("LeaderName").GetComponent<Text>().text);
        Assert.Equal("Time: " + clock[0] + ":" + clock[1], Hud("TimeRemaining").GetComponent<Text>().text);
        string list = Hud("Players").GetComponent<Text>().text;
        Assert.Contains(PhotonNetwork.player.NickName.ShortUserName() + "\n Score: 0\nBob\n Score: " + score + "\n", list);
        // Up to 300 s of play pass before the results show.
        Until(() => Menu() == "MENU_LEVELCLEAR", 300f);
        Assert.True(M("MENU_LEVELCLEAR/Online/YouLost").gameObject.activeSelf);
        // A lost match stores a MultiScore of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("MultiScore"));
    }

    [Fact]
    public void Results_DrawWithNoScores_TieGoesToTheFirstListed_OnlyTheLeaderSaves_MasterSwitchKeepsAClosedMatch()
    {
        PhotonPlayer bob = Started();
        // All scores at 0 make a draw, and nothing is stored.
        Call("LevelClear");
        Assert.True(M("MENU_LEVELCLEAR/Online/MatchDraw").gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("MultiScore"));
        Call("GameMenu");
        // At 10 each, we are listed first and win; a score of 10 stores 100.
        PhotonNetwork.player.SetScore(10);
        bob.SetScore(10);
        Call("LevelClear");
        Assert.True(M("MENU_LEVELCLEAR/Online/YouWon").gameObject.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("MultiScore"));
        dreamloLeaderMultiBoard.GetSceneDreamloLeaderboard().LoadScores();
        Assert.Equal(SystemInfo.deviceName.PadRight(12).Substring(0, 12) + "\n100", Manager.scoreBoardMultiPlayer[0]);
        // A master switch on the results keeps MENU_LEVELCLEAR, only informing.
        PhotonNetwork.HostSetMasterClient(bob);
        Run(0.5f);
        Assert.Equal("Host has changed", Info());
        Assert.Equal("MENU_LEVELCLEAR", Menu());
    }

    [Fact]
    public void JoinLeaveInviteMasterSwitchAndLeavingTheRoom()
    {
        Created();
        PhotonPlayer bob = PhotonNetwork.HostAddPlayer("Bob");
        // Bob's join leaves exactly one Untagged Avatar(Clone).
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Avatar(Clone)");
        Call("InviteFriends");
        Run(0.1f);
        // oculusRoom is private and static, so it is read by reflection.
        ulong oculusRoom = (ulong)typeof(PhotonNetworkManager).GetField("oculusRoom", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        string description = null;
        Oculus.Platform.Rooms.Leave(oculusRoom).OnComplete(m => description = m.GetRoom().Description);
        Oculus.Platform.Request.RunCallbacks();
        // The invite room's description carries the Photon room name.
        Assert.Equal(PhotonNetwork.room.Name, description);
        PhotonNetwork.HostRemovePlayer(bob);
        Assert.Equal("Bob left the match", Info());
        // When Ann becomes master, level 9 unloads and we are back in the waiting room within 2.5
        // s.
        PhotonNetwork.HostSetMasterClient(PhotonNetwork.HostAddPlayer("Ann"));
        Run(2.5f);
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("level_9").isLoaded);
        Assert.Equal("MENU_MULTI_WAIT", Menu());
        Call("SelectCharacter", 0);
        // Leaving the room returns to the main menu within 2.5 s.
        PhotonNetwork.LeaveRoom();
        Run(2.5f);
        Assert.Equal("MENU_MAIN", Menu());
    }

    [Fact]
    public void AnotherPlayersMechIsARedEnemy_EnabledAfterHalfASecond_WithItsIdNameCharacterAndNameTag()
    {
        PhotonPlayer bob = Started();
        GameObject mech = PhotonNetwork.HostInstantiate(bob, "Player", new Vector3(3f, 0f, -3f), Quaternion.identity);
        // Another player's mech is tagged Enemy on layer 18.
        Assert.Equal("Enemy", mech.tag);
        Assert.Equal(18, mech.layer);
        PhotonView view = mech.GetPhotonView();
        MechPlayerController controller = mech.GetComponent<MechPlayerController>();
        // What Bob's phone sends: its Start (id, name; disabled), SelectCharacter(2), then SpawnPlayer.
        view.RPC("SetPlayerId", PhotonTargets.All, bob.ID, bob.NickName);
        view.RPC("disableClientPlayer", PhotonTargets.All);
        view.RPC("InitCharacter", PhotonTargets.All, 2);
        view.RPC("enableClientPlayer", PhotonTargets.All);
        Run(0.1f);
        // The mech and name are stored under Bob's player ID.
        Assert.Same(mech, Manager.playerGameobjects[bob.ID]);
        Assert.Equal("Bob", Manager.playerNames[bob.ID]);
        Assert.True(mech.transform.Find("PlayerRotation/Mech2").gameObject.activeSelf);
        Assert.False(mech.transform.Find("PlayerRotation/Mech0").gameObject.activeSelf);
        Assert.Equal(Color.red, mech.transform.Find("PlayerRotation/Mech2/Body").GetComponent<Renderer>().material.color);
        Assert.True(mech.transform.Find("RedIndicator").gameObject.activeSelf);
        Assert.Equal("Bob", mech.transform.Find("NameTag").GetComponent<TextMesh>().text);
        // The controller stays disabled for 0.5 s after enableClientPlayer.
        Assert.False(controller.enabled);
        Run(0.5f);
        Assert.True(controller.enabled);
        Assert.True(mech.transform.Find("UI").gameObject.activeSelf);
    }

    [Fact]
    public void HeadsetVoiceSwitchAndOnlinePlayTurnTheRecorderOnAndOff_HighlightsFollow()
    {
        Created();
        GameObject voice = Device_Checker.instance.localVoicePrefab;
        PhotonVoiceRecorder recorder = voice.GetComponent<PhotonVoiceRecorder>();
        Renderer talk = voice.transform.Find("RecorderHighlight").GetComponent<Renderer>();
        Renderer listen = voice.transform.Find("SpeakerHighlight").GetComponent<Renderer>();
        // The recorder stays off until a headset is connected.
        Assert.False(recorder.Transmit);
        DetectHeadset.HostHeadsetConnected = true;
        Run(0.1f);
        Assert.True(recorder.Transmit);
        Assert.Equal("Voice Chat Enabled", Info());
        Assert.True(talk.enabled);
        Assert.False(listen.enabled);
        // The speaker highlight follows whether voice is playing.
        voice.GetComponent<PhotonVoiceSpeaker>().IsPlaying = true;
        Run(0.1f);
        Assert.True(listen.enabled);
        Call("MenuOptions");
        // Voice Off in the options turns the recorder and its highlight off.
        Start.Press("MENU_OPTIONS/Voice/Off");
        Run(0.1f);
        Assert.False(recorder.Transmit);
        Assert.Equal("Voice Chat Disabled", Info());
        Assert.False(talk.enabled);
    }

    [Fact]
    public void ToneAudioReaderWrites440HzStereoPacedByTheAudioClockAndResyncsWhenFarOff()
    {
        // ToneAudioReader is not public, so it is created by reflection with nonPublic true.
        var reader = (ExitGames.Client.Photon.Voice.IAudioReader<float>)Activator.CreateInstance(typeof(PhotonNetworkManager).Assembly.GetType("ToneAudioReader"), true);
        Assert.Equal(2, reader.Channels);
        float[] buf = new float[960];
        // With no audio time elapsed, no buffer is ready.
        Assert.False(reader.Read(buf));
        Run(0.1f);
        int reads = 0;
        while (reader.Read(buf))
        {
            reads++;
        }
        // Each read fills 480 stereo frames, 960 floats, at 24000 frames per second: a dspTime of
        // 0.1 gives 2400 frames, 5 reads.
        Assert.Equal((int)(AudioSettings.dspTime * 24000) / 480, reads);
        // The last buffer starts at frame (reads - 1) × 480, and each frame is 0.2 · sin(2π · 440
        // · n / 24000) on both interleaved channels.
        long first = (reads - 1) * 480;
        for (int i = 0; i < 480; i += 37)
        {
            float expected = (float)Math.Sin((first + i) * 440 * 2 * Math.PI / 24000) * 0.2f;
            Assert.Equal(expected, buf[2 * i], 5);
            Assert.Equal(expected, buf[2 * i + 1], 5);
        }
        // 1 s behind is 50 buffers, yet only one read succeeds: the reader resyncs rather than
        // catching up.
        Run(1f);
        Assert.True(reader.Read(buf));
        Assert.False(reader.Read(buf));
    }
}
