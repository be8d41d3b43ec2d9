/*
 * Runs the game's menu flow, session mode and Photon networking from one scene object. Each menu
 * method switches the UI by turning one menu object on and the rest off, and most of them also set
 * the camera mode, audio snapshot, music and time scale. Single player, tutorial and endless play
 * create a one-player room in Photon offline mode. Multiplayer goes through the ServerConnect
 * coroutine, random or invited joins, and a buffered LoadLevel RPC that every client runs, after
 * which LevelLoaded sends the player to character choice, the tutorial spawn or the lobby. During
 * a match the master client counts matchTime down and broadcasts LevelClear at zero, while kills
 * award scores through RPCs sent to the master.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Oculus.Platform;
using Oculus.Platform.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Photon;

public partial class PhotonNetworkManager : PunBehaviour, IManagedUpdated
{
    /// <summary>
    /// Static, so it survives scene reloads: Start reads it to tell the first launch, which shows
    /// the intro, from a return to the menu scene, which reopens the menu for the current mode.
    /// </summary>
    public static bool initialised;
    /// <summary>
    /// The session kind the menus and callbacks branch on. Offline means no mode is chosen yet, and
    /// SinglePlayer also covers the tutorial.
    /// </summary>
    public enum Mode
    {
        Offline,
        SinglePlayer,
        MultiPlayer,
        Endless

    };

    /// <summary>
    /// Every menu method sets each of these explicitly, so a new menu must be added to each method,
    /// or it stays in whatever state the last method left it.
    /// </summary>
    [SerializeField]
    private GameObject MENU_MAIN, MENU_SINGLE, MENU_CHARACTER, MENU_MULTI, MENU_MULTI_WAIT, MENU_MULTI_LEVEL, MENU_HELP, MENU_PAUSE,
        MENU_LEVELCLEAR, MENU_EMPTY, MENU_EXIT, MENU_DEV, MENU_OPTIONS, MENU_REGION, MENU_SCORE, MENU_INTRO, MENU_ENDLESS;
    public GameObject MENU_GAMEPLAY;

    /// <summary>
    /// Static, so the mode chosen before MainMenu or NextGame reloads the scene is still set when
    /// Start runs in the new scene.
    /// </summary>
    [Header("NETWORK")]
    public static Mode ConnectionMode;
    public string statusText;
    public int maxPlayers = 4;
    public string[] multiplayers;
    public string[] multiplayerScores;
    /// <summary>
    /// Seconds left in the running match. The master client counts it down in ManageUpdate and
    /// sends it through OnPhotonSerializeView, and every other client overwrites its copy with the
    /// received value.
    /// </summary>
    public float matchTime;
    public bool matchStarted;
    public static string OculusUserID;
    [SerializeField] private string OculusID;
    public static ulong OculusDataID;
    public Transform[] avatorPositions;
    /// <summary>
    /// Never read in this file.
    /// </summary>
    static bool entitlementCheckOK;

    /// <summary>
    /// Match length in seconds. StartMatch adds 15 to it, so the default of 300 gives a 315 second
    /// countdown.
    /// </summary>
    public int startingTime = 300;
    [Header("SCORE")]
    public int totalScore;

    [Header("PLAYER")]
    [SerializeField] string version = "2";
    /// <summary>
    /// Delay in seconds between RespawnPlayer starting the sphere fade and SpawnPlayer enabling the
    /// mech. Both the fade and the Invoke use this value, so they finish together.
    /// </summary>
    [SerializeField] float respawnTime = 2f;
    [SerializeField] GameObject playerPrefab;
    [SerializeField] GameObject avatarPrefab;
    [SerializeField] GameObject voicePrefab;
    /// <summary>
    /// The networked lobby avatar this client owns. CreateAvatar makes it only while it is null,
    /// and NextGame destroys it.
    /// </summary>
    GameObject localAvatar;
    public MechPlayerController localPlayer;
    public bool localPlayerAlive;
    public string[] playerNames;
    public GameObject[] playerGameobjects;
    Transform SpawnPoint;

    string currentScene = string.Empty;

    [Header("SOUND")]
    public float effectVolume;
    public float musicVolume;
    public AudioClip musicWon;
    public AudioClip musicLost;
    public AudioClip[] musicTracks;
    public AudioSource musicSource;

    PhotonPlayer[] otherPlayersList;
    /// <summary>
    /// Static name of a Photon room to join, such as one from an invite. Empty means JoinGame falls
    /// back to a random join, and a failed join clears it.
    /// </summary>
    public static string photonRoom = string.Empty;

    /// <summary>
    /// Stops RespawnPlayer from scheduling a second spawn while one is already pending.
    /// </summary>
    public bool respawning;
    public int currentLevel;
    public bool paused;

    /// <summary>
    /// Static handle to the live instance, set in Awake, so other scripts can reach the manager
    /// without searching the scene.
    /// </summary>
    public static PhotonNetworkManager photonNetworkManager;
    [SerializeField]
    [Header("Audio")]
    private AudioMixerSnapshot GameSnapshot;
    [SerializeField]
    private AudioMixerSnapshot PauseSnapShot;
    [SerializeField]
    private AudioMixerSnapshot VoiceOverSnapShot;
    [SerializeField]
    private AudioMixerSnapshot MenuSnapShot;

    public string[] scoreBoardSinglePlayer;
    public string[] scoreBoardMultiPlayer;
    public string[] scoreBoardEndlessPlayer;
    /// <summary>
    /// Static fields below keep their values when the menu scene reloads.
    /// </summary>
    public static string oculusChallenger;
    /// <summary>
    /// Id of the private Oculus room made for invites. Zero means none, and InviteFriends leaves
    /// any earlier room before it makes a new one.
    /// </summary>
    static ulong oculusRoom;
    float lastCheckedForNotifications;
    /// <summary>
    /// Multiplayer win total, loaded from and saved to PlayerPrefs under MultiScore in LevelClear.
    /// </summary>
    static int mobileMultiScore;
    dreamloLeaderBoard mobileLeaderBoard;
    dreamloLeaderMultiBoard mobileMultiBoard;
    dreamloLeaderEndlessBoard mobileEndlessBoard;

    /// <summary>
    /// Each of these four applies its mixer snapshot at once (transition time 0) instead of
    /// blending into it over time.
    /// </summary>
    public void AudioGameMode()
    {
        GameSnapshot.TransitionTo(0f);
    }
    public void AudioPauseMode()
    {
        PauseSnapShot.TransitionTo(0f);
    }
    public void AudioVoiceOverMode()
    {
        VoiceOverSnapShot.TransitionTo(0f);
    }
    public void AudioMenuMode()
    {
        MenuSnapShot.TransitionTo(0f);
    }

    /// <summary>
    /// Runs before any Start, so the boards and the static instance are ready when other scripts'
    /// Start methods look for them.
    /// </summary>
    void Awake()
    {
        mobileLeaderBoard = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
        mobileMultiBoard = dreamloLeaderMultiBoard.GetSceneDreamloLeaderboard();
        mobileEndlessBoard = dreamloLeaderEndlessBoard.GetSceneDreamloLeaderboard();
        // Ten slots. GetLeaderboardEndlessCallback writes one slot per returned entry.
        scoreBoardEndlessPlayer = new string[10];

        // store this script in the photonNetworkManager
        photonNetworkManager = this;

        // Clears the spawn guard, since the menu scene reloads between games and each load makes a
        // new instance.
        respawning = false;

        // MENUS - Ensure all are active for FindObject option on various scripts
        MENU_MAIN.SetActive(true);
        MENU_SINGLE.SetActive(true);
        MENU_CHARACTER.SetActive(true);
        MENU_MULTI.SetActive(true);
        MENU_MULTI_WAIT.SetActive(true);
        MENU_MULTI_LEVEL.SetActive(true);
        MENU_HELP.SetActive(true);
        MENU_GAMEPLAY.SetActive(true);
        MENU_PAUSE.SetActive(true);
        MENU_LEVELCLEAR.SetActive(true);
        MENU_EMPTY.SetActive(true);
        MENU_EXIT.SetActive(true);
        MENU_DEV.SetActive(true);
        MENU_OPTIONS.SetActive(true);
        MENU_REGION.SetActive(true);
        MENU_SCORE.SetActive(true);
        MENU_INTRO.SetActive(true);
        MENU_ENDLESS.SetActive(true);
    }


    void Start()
    {
        // A global shader value, so every material that reads _ColorAmbient starts from plain
        // white.
        Shader.SetGlobalColor("_ColorAmbient", Color.white);

        paused = true;
        // The time scale is set to 0 and back to 1 within this method, so the game leaves Start
        // unpaused while paused stays true.
        Time.timeScale = 0;



        // With this on, clients in a room follow the master client's scene loads.
        PhotonNetwork.automaticallySyncScene = true;
        PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;

        Time.timeScale = 1f;

        Stage_Clear.endLessBest = PlayerPrefs.GetInt("EndlessBest");

        // Runs once per install: the first launch pins the cloud region to US West and stores a
        // flag so later launches keep whatever region was chosen since.
        if (!PlayerPrefsX.GetBool("FirstRun_ver2"))
        {
            PhotonNetwork.OverrideBestCloudServer(CloudRegionCode.usw);
            Debug.Log("First run, setting region to US");
            PlayerPrefsX.SetBool("FirstRun_ver2", true);
        }

        // When the scene reloads after a game, the static mode picks which menu to reopen after
        // one second. Invoke finds the method by name, so each string must match a method on this
        // class.
        if (ConnectionMode == Mode.Offline && initialised)
        {
            Invoke(StaticStrings.Strings.MainMenuShow, 1f);
        }

        if (ConnectionMode == Mode.SinglePlayer && initialised)
        {
            Invoke(StaticStrings.Strings.SingleMenu, 1f);
        }

        if (ConnectionMode == Mode.MultiPlayer && initialised)
        {
            Invoke(StaticStrings.Strings.MultiMenu, 1f);
        }

        if (ConnectionMode == Mode.Endless && initialised)
        {
            Invoke(StaticStrings.Strings.MenuEndless, 1f);
        }

        // First launch in the process: the device name becomes both the player id and the Photon
        // nickname, and the intro menu appears shortly after.
        if (!initialised)
        {
            initialised = true;

            OculusUserID = SystemInfo.deviceName;
            OculusID = OculusUserID;
            PhotonNetwork.playerName = OculusUserID;

            Invoke("MenuIntro", 0.1f);

        }

        // Menu music is always the first track. RespawnPlayer picks level tracks by index, so
        // index 0 belongs to the menu.
        musicSource.clip = musicTracks[0];
        musicSource.Play();
        AudioMenuMode();


        // make sure island exists so that it always responds to raycast
        if (Island.instance == null)
        {
            // Loaded additively, so the island is added to the current scene without replacing it.
            SceneManager.LoadScene("Island", LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// ManagedUpdate calls ManageUpdate on every registered object, so registration must follow
    /// enable and disable to avoid calls on a disabled manager.
    /// </summary>
    void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    /// <summary>
    /// Hides every menu except the intro. Awake turned them all on, so this is the step that takes
    /// them out of view.
    /// </summary>
    public void MenuIntro()
    {
        Touch_Camera.touchCamera.MenuCloseMode();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        // Turning options on and off in one call runs its enable and disable handlers once and
        // leaves it hidden.
        MENU_OPTIONS.SetActive(true);
        MENU_OPTIONS.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_INTRO.SetActive(true);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// Starts both board loads before showing the score menu. The Score_Table fills in once the
    /// loads finish.
    /// </summary>
    public void MenuScore()
    {
        Touch_Camera.touchCamera.MenuCloseMode();

        mobileLeaderBoard.LoadScores();
        mobileMultiBoard.LoadScores();

        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(true);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// Writes a multiplayer entry 100 above the first entry in the message list, so a top score of
    /// 300 writes 400, and an empty list writes 100. A failed request writes 50.
    /// </summary>
    void WriteMultiLeaderBoard(Message msg)
    {
        long _tempScore = 0;
        if (!msg.IsError)
        {
            LeaderboardEntryList list = msg.GetLeaderboardEntryList();
            _tempScore = list.Count > 0 ? list[0].Score : 0;
            _tempScore += 100;
            Leaderboards.WriteEntry("leaderboardMultiplayer", _tempScore);
        }
        else
        {
            Leaderboards.WriteEntry("leaderboardMultiplayer", 50);
        }


    }

    /// <summary>
    /// Fills the campaign board, then starts the multiplayer request, so the score table is
    /// refreshed only once both lists have arrived, through GetLeaderboardMultiCallback.
    /// </summary>
    void GetLeaderboardCampaignCallback(Message msg)
    {
        if (!msg.IsError)
        {
            LeaderboardEntryList list = msg.GetLeaderboardEntryList();
            for (int i = 0; i < list.Count; i++)
            {
                // Each name is padded and cut to exactly 12 characters, so Bob becomes Bob plus
                // nine spaces and longer ids are cut short. The score goes on the next line.
                scoreBoardSinglePlayer[i] = list[i].User.OculusID.ToString().PadRight(12).Substring(0, 12) + "\n" + list[i].Score.ToString();
            }

            Leaderboards.GetEntries("leaderboardMultiplayer", 15, LeaderboardFilterType.None, LeaderboardStartAt.Top).OnComplete(GetLeaderboardMultiCallback);
        }
        else
        {
            Information.information.Info("Failed to get campaign leaderboard");
        }
    }

    /// <summary>
    /// Same flow as the campaign callback, writing into the ten-slot endless board and then
    /// chaining the multiplayer request.
    /// </summary>
    void GetLeaderboardEndlessCallback(Message msg)
    {
        if (!msg.IsError)
        {
            LeaderboardEntryList list = msg.GetLeaderboardEntryList();
            for (int i = 0; i < list.Count; i++)
            {
                scoreBoardEndlessPlayer[i] = list[i].User.OculusID.ToString().PadRight(12).Substring(0, 12) + "\n" + list[i].Score.ToString();
            }

            Leaderboards.GetEntries("leaderboardMultiplayer", 10, LeaderboardFilterType.None, LeaderboardStartAt.Top).OnComplete(GetLeaderboardMultiCallback);
        }
        else
        {
            Information.information.Info("Failed to get campaign leaderboard");
        }
    }

    /// <summary>
    /// Last link of the chain: it fills the multiplayer board and tells the score menu to redraw
    /// from all three arrays.
    /// </summary>
    void GetLeaderboardMultiCallback(Message msg)
    {
        if (!msg.IsError)
        {
            LeaderboardEntryList list = msg.GetLeaderboardEntryList();
            for (int i = 0; i < list.Count; i++)
            {
                scoreBoardMultiPlayer[i] = list[i].User.OculusID.ToString().PadRight(12).Substring(0, 12) + "\n" + list[i].Score.ToString();
            }

            MENU_SCORE.GetComponent<Score_Table>().UpdateScores();
        }
        else
        {
            Information.information.Info("Failed to get multiplayer leaderboard");
        }
    }

    /// <summary>
    /// Sends a score to one of three boards chosen by name. A zero score is posted as 50 under
    /// OculusID, while any other score is rounded to whole points under the device name, so 123.6
    /// posts 124. Any other name posts nothing.
    /// </summary>
    public void WriteLeaderBoard(string leaderboardName, float score)
    {
        if (leaderboardName == "leaderboard")
        {
            if (score == 0)
            {
                mobileLeaderBoard.AddScore(OculusID, 50);
            }
            else
            {
                mobileLeaderBoard.AddScore(SystemInfo.deviceName, Mathf.RoundToInt(score));
            }
        }

        if (leaderboardName == "leaderboardMultiplayer")
        {
            if (score == 0)
            {
                mobileMultiBoard.AddScore(OculusID, 50);
            }
            else
            {
                mobileMultiBoard.AddScore(SystemInfo.deviceName, Mathf.RoundToInt(score));
            }
        }

        if (leaderboardName == "LeaderboardEndless")
        {
            // The endless board ignores the score argument and posts the best endless result
            // stored in Stage_Clear.
            mobileEndlessBoard.AddScore(SystemInfo.deviceName, Stage_Clear.endLessBest);
        }

    }

    public void MenuDev()
    {
        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(true);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    public void MenuOptions()
    {
        UI_Sounds.uiSounds.Select();
        AudioGameMode();
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(true);
        MENU_SCORE.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    public void MenuExit()
    {
        UI_Sounds.uiSounds.Select();
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(true);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }


    /// <summary>
    /// Hides all menus behind the empty menu, which is used during loading and while joining games.
    /// </summary>
    public void MenuHide()
    {
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(true);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);

    }

    /// <summary>
    /// Returns to the main menu without reloading the scene. Only single player drops the Photon
    /// session here, while the mode itself is reset to Offline for every mode.
    /// </summary>
    public void MainMenuShow()
    {
        // stop any coroutines in progress
        StopAllCoroutines();

        // make sure player knows they are going to the main menu
        Information.information.Info(string.Empty);

        // make sure disconnected from photon
        if (ConnectionMode == Mode.SinglePlayer)
        {
            if (PhotonNetwork.inRoom)
            {
                PhotonNetwork.LeaveRoom();
            }
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }
        }

        UI_Sounds.uiSounds.StopAudio();
        Touch_Camera.touchCamera.MenuMode();
        if (Island.instance != null)
        {
            Island.instance.Disable();
        }
        AudioMenuMode();
        ConnectionMode = Mode.Offline;
        UI_Sounds.uiSounds.Select();
        MENU_INTRO.SetActive(false);
        MENU_MAIN.SetActive(true);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_INTRO.SetActive(false);
        MENU_ENDLESS.SetActive(false);

        // Only the owner may destroy a networked object, so the mech is removed only when this
        // client owns its view.
        if (localPlayer != null && localPlayer.gameObject.GetPhotonView().isMine)
        {
            PhotonNetwork.Destroy(localPlayer.gameObject);
        }

        // Undoes any pause that PauseMenu, CharacterMenu or LevelClear set.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Fully resets by reloading the menu scene. ManagedUpdate.loading is raised before the load.
    /// </summary>
    public void MainMenu()
    {
        // make sure player knows they are going to the main menu
        Information.information.Info(string.Empty);

        // clear the current scene
        currentScene = string.Empty;

        // stop any coroutines in progress
        StopAllCoroutines();

        // set the current game mode to offline
        ConnectionMode = Mode.Offline;

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        ManagedUpdate.loading = true;
        SceneManager.LoadScene(SceneManager.GetSceneByName("MainMenu").buildIndex);
    }

    /// <summary>
    /// Runs as a local call and as an RPC. The master clears its buffered RPCs so that late joiners
    /// do not replay the old match's LoadLevel, then tells the others to run it. They are not
    /// master, so they do not send it again.
    /// </summary>
    [PunRPC]
    public void NextGame()
    {
        // Each of the avatar, voice and mech objects is destroyed only by its owner, so each
        // client removes just its own.
        if (localAvatar != null && localAvatar.GetPhotonView().isMine)
        {
            PhotonNetwork.Destroy(localAvatar);
        }

        /// VOICE
        if (Device_Checker.instance.localVoicePrefab != null && Device_Checker.instance.localVoicePrefab.GetPhotonView().isMine)
        {
            PhotonNetwork.Destroy(Device_Checker.instance.localVoicePrefab);
        }

        if (localPlayer != null && localPlayer.gameObject.GetPhotonView().isMine)
        {
            PhotonNetwork.Destroy(localPlayer.gameObject);
        }

        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.RemoveRPCs(PhotonNetwork.masterClient);
            photonView.RPC("NextGame", PhotonTargets.Others);
        }

        Information.information.Info(string.Empty);
        currentScene = string.Empty;
        StopAllCoroutines();

        ManagedUpdate.loading = true;
        SceneManager.LoadScene(SceneManager.GetSceneByName("MainMenu").buildIndex);
    }

    /// <summary>
    /// Time stops only offline. In a networked match the other players keep playing, so the local
    /// game must keep running.
    /// </summary>
    public void PauseMenu()
    {
        paused = true;
        Touch_Camera.touchCamera.MenuMode();
        AudioPauseMode();
        Information.information.Info(string.Empty);
        UI_Sounds.uiSounds.Select();
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(true);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
        if (PhotonNetwork.offlineMode)
        {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// The reverse of PauseMenu: it shows the gameplay HUD and restarts time only in offline mode.
    /// </summary>
    public void GameMenu()
    {
        paused = false;
        Touch_Camera.touchCamera.GameMode();
        AudioGameMode();
        UI_Sounds.uiSounds.Select();
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(true);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
        if (PhotonNetwork.offlineMode)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Shows mech selection with the win music and pauses offline time until a mech is chosen.
    /// </summary>
    public void CharacterMenu()
    {
        paused = true;
        Touch_Camera.touchCamera.MenuMode();
        UI_Sounds.uiSounds.Select();
        UI_Sounds.uiSounds.SelectUnit();
        musicSource.clip = musicWon;
        musicSource.Play();
        AudioMenuMode();
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(true);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);

        if (PhotonNetwork.offlineMode)
        {
            Time.timeScale = 0.0f;
        }
    }

    /// <summary>
    /// Makes the networked mech on first use, and on later calls reuses it and only changes its
    /// stats. PhotonNetwork.Instantiate loads the prefab by name from a Resources folder.
    /// </summary>
    public void SelectCharacter(int charID)
    {
        Information.information.Info(string.Empty);

        if (localPlayer == null)
        {
            GameObject _PlayerObject = PhotonNetwork.Instantiate(playerPrefab.name, transform.position, Quaternion.identity, 0);
            localPlayer = _PlayerObject.GetComponent<MechPlayerController>();
        }
        if (localPlayer != null)
        {
            UI_Sounds.uiSounds.UnitSelected();
            localPlayer.mechCharacterStats.SelectCharacter(charID);
            ResetSpawnPosition();
        }
        else
        {
            CharacterMenu();
        }

    }

    /// <summary>
    /// Shows the campaign map inside a one-player offline room. Players who have not finished the
    /// tutorial are sent into it first.
    /// </summary>
    public void SingleMenu()
    {
        Touch_Camera.touchCamera.MapMode();

        if (Island.instance != null)
        {
            Island.instance.Enable();
        }

        // tutorial has priority
        if (!PlayerPrefsX.GetBool("TutorialCompleted"))
        {
            HelpMenu();
            return;
        }

        ConnectionMode = Mode.SinglePlayer;
        // A background timeout of 0 is passed for offline play. MultiMenu passes 30 instead.
        PhotonNetwork.BackgroundTimeout = 0;

        // Any online room and connection are dropped before offline mode is switched on.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        // create the single player environment
        PhotonNetwork.offlineMode = true;
        RoomOptions _RoomOptions = new RoomOptions();
        _RoomOptions.MaxPlayers = 1;
        // A null name lets Photon pick the room name. Offline, the room is made locally at once,
        // so networked Instantiate and RPCs work the same way as online.
        PhotonNetwork.CreateRoom(null, _RoomOptions, null);

        if (SinglePlayer_Score.singlePlayer_Score.CampaignScore_Completed[0])
        {
            UI_Sounds.uiSounds.SelectArea();
            UI_Sounds.uiSounds.Select();
        }
        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        // Turned off and on again, which runs the single player menu's enable handler each time it
        // is shown.
        MENU_SINGLE.SetActive(true);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    public void UpdateEndlessScores()
    {
        mobileEndlessBoard.LoadScores();
    }

    /// <summary>
    /// Same offline one-player setup as SingleMenu, ending on the endless menu, with no tutorial
    /// check.
    /// </summary>
    public void EndlessMenu()
    {
        Touch_Camera.touchCamera.MenuMode();

        ConnectionMode = Mode.Endless;
        PhotonNetwork.BackgroundTimeout = 0;

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        // create the single player environment
        PhotonNetwork.offlineMode = true;
        RoomOptions _RoomOptions = new RoomOptions();
        _RoomOptions.MaxPlayers = 1;
        PhotonNetwork.CreateRoom(null, _RoomOptions, null);
        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(true);
    }

    /// <summary>
    /// Drives the multiplayer connection. It leaves offline mode, resumes the lobby if already in a
    /// room, keeps retrying the best cloud server every 2 seconds, and then shows server status
    /// until a room is joined.
    /// </summary>
    IEnumerator ServerConnect()
    {
        Information.information.Info("Please Wait...");
        WaitForSeconds waitForSecondslong = new WaitForSeconds(2.0f);
        WaitForSeconds waitForSecondsshort = new WaitForSeconds(0.5f);

        // Disconnect is called every 2 seconds for as long as the offline session still reports
        // itself as connected.
        while (PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
            yield return waitForSecondslong;
        }

        yield return waitForSecondsshort;

        // Already in a room: a guest rejoins the waiting flow and the host goes back to stage
        // selection, and the coroutine ends.
        if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
        {
            OnJoinedRoom();
        }

        if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
        {
            MultiLevelMenu();
        }

        if (PhotonNetwork.inRoom)
        {
            yield break;
        }

        while (!PhotonNetwork.connected)
        {
            Information.information.Info("Trying to connect...");
            PhotonNetwork.ConnectToBestCloudServer(version);
            yield return waitForSecondslong;
        }

        yield return waitForSecondsshort;

        // The stored user id is reapplied as the Photon nickname before the player can join a
        // room, so other players see it.
        OculusID = OculusUserID;
        PhotonNetwork.playerName = OculusUserID;

        // Refreshes the status line about every 6 seconds, across three 2-second waits, until a
        // room is joined. The joins themselves start from the menu buttons.
        while (!PhotonNetwork.inRoom)
        {
            Information.information.Info(PhotonNetwork.networkingPeer.CloudRegion.ToString() + " server     Matches : " + PhotonNetwork.countOfRooms.ToString() + "     Players : " + (int.Parse(PhotonNetwork.countOfPlayers.ToString()) + DateTime.Now.Day));
            yield return waitForSecondslong;
            yield return waitForSecondslong;
            yield return waitForSecondslong;
        }

    }

    public void RegionMenu()
    {
        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(true);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// A 30-second background timeout keeps the connection alive for a while after the app is
    /// suspended. Stopping all coroutines first keeps two ServerConnect loops from running at once.
    /// </summary>
    public void MultiMenu()
    {
        ConnectionMode = Mode.MultiPlayer;

        PhotonNetwork.BackgroundTimeout = 30;

        StopAllCoroutines();
        StartCoroutine(ServerConnect());
        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(true);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    public void MultiWaitMenu()
    {

        CreateAvatar();
        Information.information.Info("Waiting for players...");
        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(true);
        MENU_MULTI_LEVEL.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// Host stage selection. If not connected it first restarts the connect flow, then reopens the
    /// room so that new players can join before the match.
    /// </summary>
    public void MultiLevelMenu()
    {
        if (!PhotonNetwork.connected)
        {
            MultiMenu();
        }
        if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = true;
        }

        CreateAvatar();

        Information.information.Info("Select stage for match");

        UI_Sounds.uiSounds.Select();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_MULTI_WAIT.SetActive(false);
        MENU_MULTI_LEVEL.SetActive(true);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_REGION.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// Starts the tutorial, which is stage 20, in a one-player offline room. LevelLoaded treats
    /// stage 20 as a special case and spawns the first mech without asking.
    /// </summary>
    public void HelpMenu()
    {
        UI_Sounds.uiSounds.StopAudio();
        ConnectionMode = Mode.SinglePlayer;

        PhotonNetwork.BackgroundTimeout = 0;

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        // create the single player environment
        PhotonNetwork.offlineMode = true;
        RoomOptions _RoomOptions = new RoomOptions();
        _RoomOptions.MaxPlayers = 1;
        PhotonNetwork.CreateRoom(null, _RoomOptions, null);

        Information.information.Info(string.Empty);
        UI_Sounds.uiSounds.Select();

        currentLevel = 20;
        LoadLevel(currentLevel);

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(false);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);
    }

    /// <summary>
    /// Also sent by the master to all clients when matchTime runs out. Only the client with the top
    /// score adds 100 to its saved multiplayer total, for example from 200 to 300, and posts it.
    /// </summary>
    [PunRPC]
    public void LevelClear()
    {
        paused = true;


        if ((!PhotonNetwork.offlineMode) && (PhotonNetwork.player == ScoreExtensions.GetLeader()))
        {
            mobileMultiScore = PlayerPrefs.GetInt("MultiScore");
            mobileMultiScore += 100;
            PlayerPrefs.SetInt("MultiScore", mobileMultiScore);
            WriteLeaderBoard("leaderboardMultiplayer", mobileMultiScore);
        }


        Touch_Camera.touchCamera.MenuMode();
        musicSource.clip = musicWon;
        musicSource.Play();
        AudioMenuMode();

        MENU_MAIN.SetActive(false);
        MENU_SINGLE.SetActive(false);
        MENU_CHARACTER.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_HELP.SetActive(false);
        MENU_GAMEPLAY.SetActive(false);
        MENU_PAUSE.SetActive(false);
        MENU_LEVELCLEAR.SetActive(true);
        MENU_EMPTY.SetActive(false);
        MENU_EXIT.SetActive(false);
        MENU_DEV.SetActive(false);
        MENU_OPTIONS.SetActive(false);
        MENU_SCORE.SetActive(false);
        MENU_ENDLESS.SetActive(false);

        // Freezes time everywhere, including online, since the match is over.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Sent buffered by OnCreatedRoom, so every client, including late joiners, loads the same
    /// stage. Online, the room's MaxPlayers is copied so maxPlayers matches the host.
    /// </summary>
    [PunRPC]
    public void LoadLevel(int level)
    {
        MenuHide();

        if (!PhotonNetwork.offlineMode)
        {
            currentLevel = level;

            maxPlayers = int.Parse(PhotonNetwork.room.MaxPlayers.ToString());
        }

        if (Island.instance != null)
        {
            Island.instance.Disable();
        }

        currentLevel = level;

        // Level 0 does not exist, so the load is refused and the connect menu returns after 2
        // seconds.
        if (currentLevel == 0)
        {
            Invoke(StaticStrings.Strings.MultiMenu, 2f);
            Information.information.Info("Loading Level Failed");
            return;
        }
        else
        {
            Information.information.Info("Loading Level");
        }


        UI_Sounds.uiSounds.AreaSelected();
        // Scene names follow level_ plus the number, so level 3 loads level_3.
        currentScene = "level_" + level;
        ManagedUpdate.loading = true;
        StartCoroutine(AsynchronousLoad(currentScene));

        MENU_SINGLE.SetActive(false);
        MENU_MULTI.SetActive(false);
        MENU_HELP.SetActive(false);
    }

    /// <summary>
    /// Waits one frame, then loads the level additively with activation held back. Unity stops an
    /// async load at 0.9 progress until activation is allowed, so the check releases it at that
    /// point. One more frame passes after isDone so the new scene's Start methods have run before
    /// LevelLoaded.
    /// </summary>
    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            yield return null;
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
            }
        }

        yield return null;
        LevelLoaded();
    }

    /// <summary>
    /// Runs once a level scene is active. It removes any owned mech from the last stage, then sends
    /// the tutorial straight to a spawn, other offline stages to mech choice, and online players to
    /// the lobby wait menu.
    /// </summary>
    public void LevelLoaded()
    {
        // delete old player
        if (localPlayer != null && localPlayer.gameObject.GetPhotonView().isMine)
        {
            PhotonNetwork.Destroy(localPlayer.gameObject);
        }

        // Next Stage
        if (PhotonNetwork.offlineMode)
        {
            if (currentLevel == 20)
            {
                SelectCharacter(0);
                RespawnPlayer();
            }
            else
            {
                Information.information.Info("Choose your mech");
                CharacterMenu();
            }
        }
        else
        {
            MultiWaitMenu();
        }

    }

    /// <summary>
    /// Shows the error only in multiplayer, but the full reset to the main menu follows in 5
    /// seconds in every mode.
    /// </summary>
    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        if (ConnectionMode == Mode.MultiPlayer)
        {
            Information.information.Info("Server connection failed, please try again later");
        }

        Invoke(StaticStrings.Strings.MainMenu, 5f);
    }

    /// <summary>
    /// Clears the invited room name so the random join that follows in 1 second is not sent back to
    /// the same room.
    /// </summary>
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        photonRoom = string.Empty;
        Information.information.Info("Failed to join invited game...");
        Invoke(StaticStrings.Strings.FindRandomMultiGame, 1f);

    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        if (ConnectionMode == Mode.MultiPlayer)
        {
            Information.information.Info("Disconnected from server");
        }

        Invoke(StaticStrings.Strings.MainMenu, 1f);
    }

    /// <summary>
    /// Creates this client's avatar and voice object once per room, and only in multiplayer.
    /// ResetSpawnPosition reads the avatar's player number, so online spawns need this to have run
    /// first.
    /// </summary>
    private void CreateAvatar()
    {
        if ((ConnectionMode == Mode.MultiPlayer) && (localAvatar == null) && PhotonNetwork.inRoom)
        {
            localAvatar = PhotonNetwork.Instantiate(avatarPrefab.name, transform.position, Quaternion.identity, 0);
            Device_Checker.instance.localVoicePrefab = PhotonNetwork.Instantiate(voicePrefab.name, transform.position, Quaternion.identity, 0);
        }

        iPhoneSpeaker.ForceToSpeaker();
    }

    /// <summary>
    /// Guests go to the waiting menu. The host also gets this callback after OnCreatedRoom, where
    /// it shows the same menu until the level loads.
    /// </summary>
    public override void OnJoinedRoom()
    {
        if (ConnectionMode == Mode.MultiPlayer)
        {
            Information.information.Info("Waiting for Host...");
            MultiWaitMenu();
        }
    }

    /// <summary>
    /// Reloads the menu scene only for multiplayer players who already had a mech. A player leaving
    /// from the lobby stays on the menus.
    /// </summary>
    public override void OnLeftRoom()
    {
        // kick back to main menu if disconnected from a multiplayer game
        if (ConnectionMode == Mode.MultiPlayer && localPlayer != null)
        {
            MainMenu();
        }
    }

    /// <summary>
    /// Each new arrival makes existing players check their own avatar, which CreateAvatar makes
    /// only if it is missing.
    /// </summary>
    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        CreateAvatar();
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Information.information.Info(otherPlayer.NickName + " left the match");
    }

    /// <summary>
    /// If the room is still open, so the match has not started, everyone is sent back through
    /// NextGame to set up a new game under the new host.
    /// </summary>
    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        Information.information.Info("Host has changed");

        // start a new game
        if (PhotonNetwork.room.IsOpen)
        {
            NextGame();
        }
    }

    public void SetPlayers(int players)
    {
        maxPlayers = players;
    }

    /// <summary>
    /// Hosts a match on the given stage. The room stores the stage as a byte under l and the region
    /// under r, and uses maxPlayers as its size. Convert.ToByte throws for values above 255.
    /// </summary>
    public void CreateNewMultiGame(int level)
    {
        currentLevel = level;

        if (!PhotonNetwork.connected)
        {
            // tell player to go back, not connected to server
            Information.information.Info("Not connected, please wait");
            return;
        }

        Information.information.Info("Creating new match");

        if (!PhotonNetwork.inRoom)
        {
            Information.information.Info("Creating match...");
            RoomOptions _RoomOptions = new RoomOptions();
            _RoomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
            _RoomOptions.CustomRoomProperties.Add("l", Convert.ToByte(level));
            _RoomOptions.CustomRoomProperties.Add("r", PhotonNetwork.networkingPeer.CloudRegion);
            _RoomOptions.MaxPlayers = Convert.ToByte(maxPlayers);
            PhotonNetwork.CreateRoom(null, _RoomOptions, null);
        }
        else
        {
            // Already in a room: the created-room step is called directly so the same LoadLevel
            // broadcast goes out.
            OnCreatedRoom();
        }

        MenuHide();
    }

    /// <summary>
    /// Buffered and routed through the server, so the host loads along with the others, and players
    /// who join later still get the stage number.
    /// </summary>
    public override void OnCreatedRoom()
    {
        if (ConnectionMode == Mode.MultiPlayer)
        {
            photonView.RPC("LoadLevel", PhotonTargets.AllBufferedViaServer, currentLevel);
            Information.information.Info("Match Created");
        }

    }

    /// <summary>
    /// Joins the invited room when one is set, otherwise any open room. A failed invited join falls
    /// back to a random one.
    /// </summary>
    public void JoinGame()
    {
        MenuHide();
        if (!PhotonNetwork.connected)
        {
            // tell player to go back, not connected to server
            Information.information.Info("Not connected, please wait");
            MultiMenu();
            return;
        }

        if (photonRoom != string.Empty)
        {
            PhotonNetwork.JoinRoom(photonRoom);
            Information.information.Info("Trying to join match");
        }
        else
        {
            FindRandomMultiGame();
        }

    }

    public void FindRandomMultiGame()
    {
        MenuHide();

        if (!PhotonNetwork.connected)
        {
            // tell player to go back, not connected to server
            Information.information.Info("Not connected, please wait");
            MultiMenu();
            return;
        }
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// With no rooms at all, this player becomes a host and picks a stage. Otherwise it retries
    /// every 4 seconds, since rooms may be full or closed.
    /// </summary>
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {

        if (PhotonNetwork.countOfRooms == 0)
        {
            MultiLevelMenu();
        }
        else
        {
            Invoke(StaticStrings.Strings.FindRandomMultiGame, 4f);
        }

    }

    /// <summary>
    /// Called by name through Invoke when the respawn fade ends.
    /// </summary>
    public void SpawnPlayer()
    {
        if (localPlayer != null)
        {
            ResetSpawnPosition();
            localPlayer.enablePlayer();
        }
    }

    /// <summary>
    /// Offline, the mech goes to the single campaign spawn. Online, it goes to the match spawn at
    /// the avatar's player number, so player 2 uses matchSpawns[2], and the camera rig turns to
    /// face that spawn.
    /// </summary>
    public void ResetSpawnPosition()
    {
        if (localPlayer != null)
        {
            if (PhotonNetwork.offlineMode)
            {
                localPlayerAlive = false;

                localPlayer.transform.position = Campaign_Spawn.instance.transform.position;
                localPlayer.transform.rotation = Quaternion.identity;
            }
            else
            {
                int _playerNumber = localAvatar.GetComponent<PUNAvatar>().localPlayerNumber;
                localPlayer.transform.position = Campaign_Spawn.instance.matchSpawns[_playerNumber].transform.position;
                localPlayer.transform.rotation = Quaternion.identity;
                GameCameraRigTrack.instance.MatchRotation(Campaign_Spawn.instance.matchSpawns[_playerNumber]);

            }

        }
    }

    /// <summary>
    /// Shows the gameplay HUD first even while a spawn is pending, then schedules at most one spawn
    /// after the fade. The music track is picked by level number, so musicTracks needs an entry for
    /// each level used, including 20.
    /// </summary>
    public void RespawnPlayer()
    {
        GameMenu();

        if (respawning)
        {
            return;
        }

        Sphere_Section.sphere_Section.lerp = 0f;
        Sphere_Section.sphere_Section.FadeIn(respawnTime);
        UI_Sounds.uiSounds.Ready();
        Invoke(StaticStrings.Strings.SpawnPlayer, respawnTime);

        musicSource.clip = musicTracks[currentLevel];
        musicSource.Play();
        respawning = true;
    }

    /// <summary>
    /// Online, the master is asked to give 50 points to the owner of the nearest Enemy-tagged
    /// object and a small random amount to everyone else. Endless ends the run, while other modes
    /// go back to mech choice after 2 seconds.
    /// </summary>
    public void KillPlayer()
    {
        if (!PhotonNetwork.offlineMode)
        {
            Vector3 _PlayerPosition = localPlayer.transform.position;
            GameObject[] _Enemies = GameObject.FindGameObjectsWithTag(StaticStrings.Strings.Enemy);
            if (_Enemies.Length > 0)
            {
                GameObject _ClosestGameObject = _Enemies[0];
                // A linear scan with a strict comparison, so when two enemies are the same
                // distance away the one found first is kept.
                foreach (GameObject _Enemy in _Enemies)
                {
                    if (Vector3.Distance(_PlayerPosition, _Enemy.transform.position) < Vector3.Distance(_PlayerPosition, _ClosestGameObject.transform.position))
                    {
                        _ClosestGameObject = _Enemy;
                    }
                }


                photonView.RPC("AddScoreClosest", PhotonTargets.MasterClient, _ClosestGameObject.GetComponent<PhotonView>().owner);
            }
            photonView.RPC("AddScoreOthers", PhotonTargets.MasterClient, PhotonNetwork.player);

        }

        MenuHide();
        Information.information.Info("Mech Destroyed");
        localPlayer.disablePlayer();
        musicSource.clip = musicLost;
        musicSource.Play();

        if (ConnectionMode == Mode.Endless)
        {
            Stage_Clear.stageClear.Completed();
        }
        else
        {
            Invoke(StaticStrings.Strings.Restart, 2f);
        }

    }

    [PunRPC]
    public void AddScoreOthers(PhotonPlayer ignorePlayer)
    {
        ScoreExtensions.AddScoreOthers(ignorePlayer, UnityEngine.Random.Range(2, 9));
    }

    [PunRPC]
    public void AddScoreClosest(PhotonPlayer closestPlayer)
    {
        ScoreExtensions.AddScore(closestPlayer, 50);
    }

    /// <summary>
    /// Counts the respawn for the stage results before reopening mech choice.
    /// </summary>
    public void Restart()
    {
        if (Stage_Clear.stageClear != null)
        {
            Stage_Clear.stageClear.respawns++;
        }
        CharacterMenu();
    }

    /// <summary>
    /// Opens a private Oculus room that only invited users can join, with room for 4, replacing any
    /// room made earlier.
    /// </summary>
    public void InviteFriends()
    {
        if (oculusRoom != 0)
        {
            Oculus.Platform.Rooms.Leave(oculusRoom);
            oculusRoom = 0;
        }
        Oculus.Platform.Rooms.CreateAndJoinPrivate(RoomJoinPolicy.InvitedUsers, 4, false).OnComplete(OculusRoomCreated);

    }

    private void OculusRoomCreated(Message msg)
    {
        // The Photon room name goes into the Oculus room description, which lets invited players
        // find the match. A Photon room must already exist at this point.
        oculusRoom = msg.GetRoom().ID;
        Oculus.Platform.Rooms.SetDescription(oculusRoom, PhotonNetwork.room.Name);
        Oculus.Platform.Rooms.LaunchInvitableUserFlow(oculusRoom);
    }

    [PunRPC]
    public void ClientMatchStatus(bool status)
    {
        matchStarted = status;
    }

    /// <summary>
    /// Runs on the master only, and only once per match. It closes the room to new players, resets
    /// scores, starts the clock with 15 extra seconds, and sends the started flag buffered so late
    /// arrivals see it.
    /// </summary>
    public void StartMatch()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (!matchStarted)
            {
                PhotonNetwork.room.IsOpen = false;
                ScoreExtensions.ResetScores();
                matchTime = startingTime + 15;
                matchStarted = true;
                photonView.RPC("ClientMatchStatus", PhotonTargets.AllBufferedViaServer, matchStarted);
            }
        }

    }

    /// <summary>
    /// Called by Photon on the observed view. The owner writes matchTime and the others read it in
    /// the same order, so the two branches must stay in step.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(matchTime);
        }
        else
        {
            matchTime = (float)stream.ReceiveNext();
        }
    }

    /// <summary>
    /// Called every frame by ManagedUpdate. Oculus Platform OnComplete callbacks fire only when
    /// Request.RunCallbacks is pumped, so the leaderboard and room callbacks depend on this call.
    /// </summary>
    public void ManageUpdate()
    {
        Request.RunCallbacks();

        if (PhotonNetwork.isMasterClient)
        {
            if (matchStarted)
            {
                // The countdown subtracts frame time and stops at 0. On the next frame it takes
                // the else branch, ends the match for everyone and broadcasts LevelClear.
                if (matchTime > 0 && matchStarted)
                {
                    matchTime -= 1f * Time.deltaTime;
                    if (matchTime < 0)
                    {
                        matchTime = 0;
                    }
                }
                else
                {
                    matchStarted = false;
                    photonView.RPC("ClientMatchStatus", PhotonTargets.AllBufferedViaServer, matchStarted);
                    photonView.RPC("LevelClear", PhotonTargets.AllBufferedViaServer);
                }
            }

        }

    }

    void FailEntitlement()
    {
        UnityEngine.Application.Quit();
    }

    public void Quit()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Deletes every saved preference, including tutorial progress, scores and the first-run region
    /// flag, then reloads the menu.
    /// </summary>
    public void DebugReset()
    {
        PlayerPrefs.DeleteAll();
        MainMenu();
    }

    /// <summary>
    /// Marks the tutorial and every campaign stage as completed. The array length comes from the
    /// stage count so that it matches what SinglePlayer_Score reads.
    /// </summary>
    public void DebugUnlock()
    {
        PlayerPrefsX.SetBool("TutorialCompleted", true);


        bool[] _CampaignScoreBoard = new bool[SinglePlayer_Score.singlePlayer_Score.stages];
        for (int cpt = 0; cpt < _CampaignScoreBoard.Length; cpt++)
        {
            _CampaignScoreBoard[cpt] = true;
        }
        PlayerPrefsX.SetBoolArray("CampaignScoreCompleted", _CampaignScoreBoard);

        MainMenu();
    }
}
