// The start's MainMenu scene (host code, not the game's): the managers, menus, camera rig and pointer the game's
// scripts find, built from the game's own components and wired as an inspector would. Art and sound are blanks.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// Builds the MainMenu scene in code. The order of steps matters: ManagedUpdate comes first, then
/// the leaderboards and Information, then sounds and the camera rig, then PhotonNetworkManager with
/// its menus, and last the objects whose OnEnable reads that manager.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// These names are also PhotonNetworkManager field names, because Build pairs each name with
    /// its menu object in `fields`. Build also unpacks the objects by index (m[0] to m[17]), so
    /// reordering or inserting entries must be matched there. MENU_EMPTY (index 10) gets no local
    /// variable and no content.
    /// </summary>
    static readonly string[] Menus = { "MENU_MAIN", "MENU_SINGLE", "MENU_CHARACTER", "MENU_MULTI", "MENU_MULTI_WAIT",
        "MENU_MULTI_LEVEL", "MENU_HELP", "MENU_GAMEPLAY", "MENU_PAUSE", "MENU_LEVELCLEAR", "MENU_EMPTY", "MENU_EXIT",
        "MENU_DEV", "MENU_OPTIONS", "MENU_REGION", "MENU_SCORE", "MENU_INTRO", "MENU_ENDLESS" };

    public static void Build()
    {
        // Created first: every OnEnable below registers with it. Then what the menus' OnEnable calls reach.
        Obj("ManagedUpdate").AddComponent<ManagedUpdate>();
        // Three leaderboard components, each on its own object, which later components can look
        // up.
        Obj("dreamloPrefab").AddComponent<dreamloLeaderBoard>();
        Obj("dreamloMultiPrefab").AddComponent<dreamloLeaderMultiBoard>();
        Obj("dreamloEndlessPrefab").AddComponent<dreamloLeaderEndlessBoard>();
        GameObject info = Ui("Information");
        info.AddComponent<Image>();
        info.AddComponent<Text>();
        // Ui has already added the RectTransform, so Information is handed that same component,
        // along with a showTime of 3.
        Add<Information>(info, "rectTransform", info.GetComponent<RectTransform>(), "showTime", 3f);
        info.AddComponent<ParentToCameraRig>();

        GameObject sounds = Obj("UI_Sounds");
        // Two separate AudioSources: beeps on UI_Sounds itself and voice-over on a child, so one
        // doesn't cut off the other. Source turns off playOnAwake on both.
        UI_Sounds uiSounds = Add<UI_Sounds>(sounds, "audioSourceBeeps", Source(sounds), "audioSourceVoiceOver",
            Source(Obj("VoiceOver", sounds)), "soundPrefab", Prefabs.Sound);
        foreach (string clip in new[] { "audioHighlight", "audioSelect", "audioReturn", "selectUnit", "unitSelected",
            "selectArea", "areaSelected", "repairing", "damaged", "critical", "reloading", "missionCompleted", "ready",
            "abilityActivated", "abilityOffline", "objective", "objectiveDestroyed", "targetAcquired", "missileReady",
            "missileDepleted", "baseUnderAttack" })
        {
            // Set assigns by field name, so each string in the list must match a UI_Sounds field
            // exactly. The same string also names the clip.
            Set(uiSounds, clip, Clip(clip, 0.5f));
        }
        sounds.AddComponent<Match_Position>();

        // The CAMERA rig follows the player; its camera is the phone's view, the aim frustum and the pointer's origin.
        GameObject rig = Obj("CAMERA");
        rig.AddComponent<GameCameraRigTrack>();
        GameObject cam = Obj("Main Camera", rig);
        cam.tag = "MainCamera";
        // This matches the MenuClosePosition given to Touch_Camera below, so the camera starts
        // where the closed-menu pose puts it.
        cam.transform.localPosition = new Vector3(0f, 1f, -1.5f);
        cam.AddComponent<Camera>();
        // Both control groups are UI children of the camera. `touch` is also the object
        // Platform_Selection shows for MOBILE at the end of Build.
        GameObject touch = Ui("TouchControls", cam), rotate = Ui("RotateControls", cam);
        Add<Touch_Camera>(cam, "TouchControls", touch, "RotateControls", rotate,
            "MenuClosePosition", new Vector3(0f, 1f, -1.5f), "MenuCloseRotation", new Vector3(10f, 0f, 0f), "MenuCloseFOV", 50f,
            "MenuPosition", new Vector3(0f, 2f, -3f), "MenuRotation", new Vector3(20f, 0f, 0f), "MenuFOV", 60f,
            "GamePosition", new Vector3(0f, 4f, -4f), "GameRotation", new Vector3(45f, 0f, 0f), "GameFOV", 60f,
            "MapPosition", new Vector3(0f, 8f, -2f), "MapRotation", new Vector3(75f, 0f, 0f), "MapFOV", 60f);
        cam.AddComponent<AimFrustumTouch>();
        cam.AddComponent<CameraPosition>();
        cam.AddComponent<CullingLayers>();
        cam.AddComponent<EnableDepthBuffer>();
        cam.AddComponent<RenderDepth>();
        // Each control's UI_Scale_On_Enable and Image_HideTouch get the same controlName. Only
        // Special also gets a Button_EnableSpecial, which holds that button's scale component.
        foreach (string control in new[] { "ButtonR", "Special", "Reload" })
        {
            GameObject button = Ui(control, touch);
            button.AddComponent<Image>();
            UI_Scale_On_Enable scale = Add<UI_Scale_On_Enable>(button, "controlName", control);
            Add<Image_HideTouch>(button, "controlName", control);
            if (control == "Special")
            {
                Add<Button_EnableSpecial>(button, "button", scale);
            }
        }
        Ui("Rotate", rotate).AddComponent<Image>();
        GameObject pointer = Obj("RayCast_Pointer", cam);
        Obj("HitPoint", pointer);
        // A LayerMask of -1 has every bit set, so both aim masks cover all layers. TouchRightHand
        // is the camera itself.
        Add<RayCast_Pointer>(pointer, "aimLayerMask", (LayerMask)(-1), "aimLayerMaskNoGameObjects", (LayerMask)(-1), "TouchRightHand", cam.transform);
        // Created inactive. Both EnabledForGearVRRemote on the rig and Platform_Selection's GEARVR
        // list name it, so either can switch it on.
        GameObject remote = Obj("GearVRRemote", cam, false);
        remote.AddComponent<MoveRaycastPointer>();
        Add<EnabledForGearVRRemote>(rig, "gameObjects", new[] { remote });
        GameObject meshFps = Obj("FPS_Mesh", cam);
        meshFps.transform.localPosition = new Vector3(0.3f, 0.2f, 1f);
        Add<MeshFPSCounter>(meshFps, "text", meshFps.AddComponent<TextMesh>());
        Obj("RemoteDebug", cam).AddComponent<TextMesh>().gameObject.AddComponent<GearVRRemoteDebug>();
        GameObject fps = Ui("FPS", cam);
        fps.AddComponent<Text>();
        fps.AddComponent<FPS_Counter_NEW>();
        GameObject sphere = Obj("Sphere_Section", rig);
        // The sphere is parented to the rig, so it moves with the camera. The shield cylinder is a
        // child of the sphere.
        Add<Sphere_Section>(sphere, "shieldCylinder", Obj("ShieldCylinder", sphere).transform, "color", new Color(0f, 1f, 1f, 1f));
        // Sparks at the sphere's edge, held at their start while the sphere is under half open.
        GameObject sparks = Obj("Sparks", sphere);
        ParticleSystem sparkSystem = sparks.AddComponent<ParticleSystem>();
        // A single 0.5 s burst that doesn't repeat.
        sparkSystem.duration = 0.5f;
        sparkSystem.loop = false;
        sparks.AddComponent<StopParticleLerpLink>();
        GameObject light = Obj("Directional Light");
        light.AddComponent<Light>();
        // The light keeps a 10 m upward offset from the camera.
        Add<FollowCamera>(light, "OffSet", new Vector3(0f, 10f, 0f));
        GameObject events = Obj("EventSystem");
        events.AddComponent<EventSystem>();
        // The event system uses CurvedUI's input module in place of a standard one.
        events.AddComponent<CurvedUI.CurvedUIInputModule>();

        // PhotonNetworkManager and its menus (inactive here: its Awake switches each on once).
        AudioMixer mixer = new AudioMixer();
        // The manager object owns a PhotonView, the music source, the menu canvas and the avatar
        // positions.
        GameObject manager = Obj("PhotonNetworkManager");
        manager.AddComponent<PhotonView>();
        AudioSource music = Source(Obj("Music", manager));
        music.loop = true;
        GameObject canvas = Ui("MENUS", manager);
        canvas.AddComponent<Canvas>();
        // Kept in a variable because Platform_Selection receives it at the end of Build.
        GraphicRaycaster raycaster = canvas.AddComponent<GraphicRaycaster>();
        canvas.AddComponent<SetEventCamera>();
        // Two slots per menu, name then object: 18 menus give 36 entries, handed to
        // PhotonNetworkManager in one call.
        object[] fields = new object[Menus.Length * 2];
        GameObject[] m = new GameObject[Menus.Length];
        for (int i = 0; i < Menus.Length; i++)
        {
            fields[2 * i] = Menus[i];
            // Every menu starts inactive, so none of their components wake until something shows
            // the menu.
            fields[2 * i + 1] = m[i] = Ui(Menus[i], canvas, false);
        }
        // Unpacks by index, following the order of Menus; m[10] still reaches the manager through
        // `fields`.
        GameObject menuMain = m[0], single = m[1], character = m[2], multi = m[3], multiWait = m[4], multiLevel = m[5],
            help = m[6], gameplay = m[7], pause = m[8], levelClear = m[9], exit = m[11], dev = m[12], options = m[13],
            region = m[14], score = m[15], intro = m[16], endless = m[17];

        // MENU_INTRO: hidden on wake until MenuIntro shows it, which opens the section sphere; any key opens the main menu.
        intro.AddComponent<DisableOnStart>();
        // Intro_Scene and AnyKeyMainMenu sit beside DisableOnStart on the same inactive object.
        intro.AddComponent<Intro_Scene>();
        // Img creates and returns the two images that AnyKeyMainMenu swaps between.
        Add<AnyKeyMainMenu>(intro, "VRimage", Img("VR", intro), "imageControllerRequired", Img("ControllerRequired", intro));
        Img("PressAnyKey", intro).gameObject.AddComponent<Glow_Blink>();

        // MENU_MAIN: the mode buttons (a pointer on one beeps); holding Fire1 10 s on the hidden dev button opens the dev menu.
        GameObject panel = Ui("Panel", menuMain);
        panel.AddComponent<Transform_Scale_On_Enable>();
        // Each click comes from On, which reads PhotonNetworkManager.photonNetworkManager only
        // when clicked. That lets these buttons be wired before the manager is added further down.
        foreach ((string name, UnityAction click) in new (string, UnityAction)[] { ("Campaign", On(m => m.SingleMenu())),
            ("Online", On(m => m.MultiMenu())), ("Endless", On(m => m.EndlessMenu())), ("Options", On(m => m.MenuOptions())),
            ("Scores", On(m => m.MenuScore())), ("Help", On(m => m.HelpMenu())), ("Exit", On(m => m.MenuExit())) })
        {
            // Every mode button gets its own EventTrigger and Highlight_Noise_UI.
            GameObject b = Btn(name, panel, click).gameObject;
            b.AddComponent<EventTrigger>();
            b.AddComponent<Highlight_Noise_UI>();
        }
        // Placed directly on menuMain rather than inside Panel, so Panel's scale-on-enable doesn't
        // affect it.
        Btn("Dev", menuMain, On(m => m.MenuDev())).gameObject.AddComponent<Debug_Button>();
        Img("RemoteRequired", menuMain).gameObject.AddComponent<EnableDisableRemote>();

        // MENU_SINGLE: the campaign intro until stage 0 is done, then the level buttons (level n opens after stage n-1).
        GameObject levels = Ui("Levels", single), campaignIntro = Ui("Intro", single);
        campaignIntro.AddComponent<Map_Enable_Level1>();
        // ShowIntro receives both children and chooses which one to show.
        Add<ShowIntro>(single, "levels", levels, "intro", campaignIntro);
        single.AddComponent<Return_Main_Menu>();
        // A pointer on an open stage button highlights its marker on the island.
        for (int n = 1; n <= 7; n++)
        {
            // A per-iteration copy is needed because a for-loop variable is a single variable. If
            // the lambda captured n, every button would call LoadLevel(8), the value n holds when
            // the loop ends.
            int level = n;
            GameObject b = Btn("Level_" + n, levels, On(m => m.LoadLevel(level))).gameObject;
            // enableLevel is n - 1: Level_1 gets 0 and Level_7 gets 6. The four medal images and
            // the score text are children of the button.
            Stage_Status status = Add<Stage_Status>(b, "level", n, "enableLevel", n - 1, "CampaignScore_Completed", Img("Completed", b),
                "CampaignScore_TimeLimit", Img("TimeLimit", b), "CampaignScore_NoRespawn", Img("NoRespawn", b),
                "CampaignScore_Perfect", Img("Perfect", b), "CampaignScore_Score", Txt("Score", b),
                "selectedColor", Color.white, "deSelectedColor", new Color(0.5f, 0.5f, 0.5f, 1f));
            // HighlightStage sits beside Stage_Status, whose pointer handlers are wired next.
            b.AddComponent<HighlightStage>();
            // Pointer shares a single EventTrigger per button, so the enter and exit entries land
            // in the same list.
            Pointer(b, EventTriggerType.PointerEnter, status.PointerEnter);
            Pointer(b, EventTriggerType.PointerExit, status.PointerExit);
        }

        // MENU_CHARACTER: a button per mech (it lights up under the pointer), opened by campaign progress; a click picks
        // that mech and deploys it. Online, a countdown picks mech 0.
        for (int i = 0; i < 3; i++)
        {
            // The same loop-capture copy as for the level buttons, so each button keeps its own
            // mech index.
            int mech = i;
            // Both calls run on one click, SelectCharacter first because it is added first, then
            // RespawnPlayer.
            GameObject b = Btn("Mech_" + i, character, On(m => m.SelectCharacter(mech)), On(m => m.RespawnPlayer())).gameObject;
            // enableLevel is 2 * i, so the mechs open at progress 0, 2 and 4.
            Add<Character_Status>(b, "enableLevel", 2 * i);
            VRButton vr = Add<VRButton>(b, "enabledImage", new Sprite(), "disabledImage", new Sprite(), "highlightedImage", new Sprite());
            Pointer(b, EventTriggerType.PointerEnter, vr.PointerEnter);
            Pointer(b, EventTriggerType.PointerExit, vr.PointerLeave);
        }
        // The countdown's own AudioSource, with playOnAwake off.
        Add<MultiPlayer_Waiting_CharacterSelect>(character, "audioSource", Source(character));
        // Countdown fills countdown1 to countdown5 by name, so the component must have those
        // fields.
        Countdown(character.GetComponent<MultiPlayer_Waiting_CharacterSelect>());

        // MENU_MULTI: the lobby, its buttons shown once connected.
        GameObject connected = Ui("Connected", multi);
        Btn("Join", connected, On(m => m.JoinGame()));
        Btn("Create", connected, On(m => m.MultiLevelMenu()));
        Btn("Region", connected, On(m => m.RegionMenu()));
        // The Connecting text is the one disconnected object. The Connected group holds the Join,
        // Create and Region buttons.
        Add<Multiplayer_Only>(multi, "connectedObjects", new[] { connected }, "disconnectedObjects", new[] { Txt("Connecting", multi).gameObject });
        Txt("Region", multi).gameObject.AddComponent<GetRegion>();
        multi.AddComponent<Return_Main_Menu>();

        // MENU_MULTI_WAIT: the waiting room.
        Add<MultiPlayer_Waiting_Room>(multiWait, "audioSource", Source(multiWait), "reaminingStatus", Txt("Remaining", multiWait),
            "continueButton", Btn("Continue", multiWait, On(m => m.StartMatch())),
            "friendsButton", Btn("InviteFriends", multiWait, On(m => m.InviteFriends())),
            "pleaseWait", Txt("PleaseWait", multiWait).gameObject);
        // The waiting room uses the same five countdown clips as character select.
        Countdown(multiWait.GetComponent<MultiPlayer_Waiting_Room>());
        multiWait.AddComponent<Return_Multi_Menu>();

        // MENU_MULTI_LEVEL: match stages 9 and 10, player counts.
        Btn("Level_9", multiLevel, On(m => m.CreateNewMultiGame(9)));
        Btn("Level_10", multiLevel, On(m => m.CreateNewMultiGame(10)));
        for (int n = 2; n <= 4; n++)
        {
            // Copied for the same loop-capture reason, giving SetPlayers 2, 3 or 4.
            int players = n;
            Btn("Players_" + n, multiLevel, On(m => m.SetPlayers(players)));
        }
        multiLevel.AddComponent<Return_Multi_Menu>();

        // MENU_HELP (shown in the tutorial): controls for the connected devices.
        Add<EnabledForTouch>(help, "gameObjects", new[] { Img("TouchHelp", help).gameObject });
        // Only the touch help image is listed, switched by EnabledForTouch.
        help.AddComponent<Return_Main_Menu>();

        // MENU_GAMEPLAY: the in-game panel; Game_Menu_Parent (first) unparents it until it is shown.
        gameplay.AddComponent<Game_Menu_Parent>();
        // The Time text and the Leader text are separate children, and Time_Text holds the Leader
        // one.
        Add<Time_Text>(Txt("Time", gameplay).gameObject, "leader", Txt("Leader", gameplay));
        Add<TouchGameplayInfo>(Ui("TouchInfo", gameplay), "timeRemainingText", Txt("TimeRemaining", gameplay),
            "scoreText", Txt("Score", gameplay), "leaderText", Txt("LeaderName", gameplay));
        Txt("Players", gameplay).gameObject.AddComponent<Player_List>();
        Img("OnlineIcon", gameplay).gameObject.AddComponent<UI_Image_OnlineOnly>();
        Img("SlowIcon", gameplay).gameObject.AddComponent<disableWhenSLow>();

        // MENU_PAUSE: the buttons of the current mode (the level's map panel is the level's).
        pause.AddComponent<Return_GamePlay>();
        // Pause keeps the three groups that ModeGroups returns but adds nothing to them.
        ModeGroups(pause);

        // MENU_LEVELCLEAR: medals and score (campaign), won/lost/draw (online), kills and the top ten (endless).
        GameObject[] groups = ModeGroups(levelClear);
        // ModeGroups returns offline, online and endless in that order, so groups[0] holds the
        // campaign results.
        GameObject cleared = Img("LevelCleared", groups[0]).gameObject;
        cleared.AddComponent<Sprite_Scale_Animate>();
        // Multiplayer_Results holds both the offline LevelCleared image and the online won, lost
        // and draw images.
        Add<Multiplayer_Results>(levelClear, "levelCleared", cleared, "youWon", Img("YouWon", groups[1]).gameObject,
            "youLost", Img("YouLost", groups[1]).gameObject, "matchDraw", Img("MatchDraw", groups[1]).gameObject);
        // Medal_0 to Medal_3 are mapped in the next call to completed, noRespawn, timeLimit and
        // perfect, in that order.
        Image[] medals = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            medals[i] = Img("Medal_" + i, groups[0]);
            medals[i].gameObject.AddComponent<Sprite_Scale_On_Enable>();
        }
        Add<Level_Clear_Results>(levelClear, "completed", medals[0], "noRespawn", medals[1], "timeLimit", medals[2],
            "perfect", medals[3], "score", Txt("Score", groups[0]));
        Txt("Kills", groups[0]).gameObject.AddComponent<Score_Text>();
        // Only the endless group is switched off here, and the other two stay active.
        groups[2].SetActive(false);
        // The endless group has its own table and kills text, separate from the offline Kills
        // text.
        Add<Endless_Score_Table>(groups[2], "scores1to5", Txt("Scores1", groups[2]), "scores6to10", Txt("Scores2", groups[2]),
            "score", Txt("Kills", groups[2]));

        // MENU_EXIT, MENU_DEV, MENU_OPTIONS, MENU_REGION, MENU_SCORE, MENU_ENDLESS.
        Btn("Quit", exit, On(m => m.Quit()));
        exit.AddComponent<Return_Main_Menu>();
        Button aa = Btn("AntiAliasing", dev);
        // The dev buttons call components on themselves, not the manager. Set_AA_Dev is added
        // without field values.
        aa.onClick.AddListener(aa.gameObject.AddComponent<Set_AA_Dev>().Change);
        Button renderScale = Btn("RenderScale", dev);
        // Four render scales, given in the order 1, 1.25, 1.5 and 0.75.
        renderScale.onClick.AddListener(Add<Set_RenderScale_Dev>(renderScale.gameObject, "renderScale", new[] { 1f, 1.25f, 1.5f, 0.75f }).Change);
        Btn("MeshFPS", dev, () => meshFps.GetComponent<MeshFPSCounter>().Change());
        Btn("DebugReset", dev, On(m => m.DebugReset()));
        Btn("DebugUnlock", dev, On(m => m.DebugUnlock()));
        GameObject fpsText = Txt("FPS", dev).gameObject;
        fpsText.AddComponent<FPS_to_Text>();
        fpsText.AddComponent<FPSDisplay>();
        dev.AddComponent<Return_Main_Menu>();
        // Switch builds paired On and Off buttons whose component saves the named pref.
        Switch(options, "Voice", "VoiceDisabled").gameObject.AddComponent<Voice_EnabledDisable>();
        Switch(options, "Aim", "AimOption").gameObject.AddComponent<AimOptionEnableDisable>();
        // Both mute switches share one mixer and differ only in the channel name they mute.
        Add<MuteChannel>(Switch(options, "Music", "MusicMuted").gameObject, "audioMixer", mixer, "channelName", "Music_Volume");
        Add<MuteChannel>(Switch(options, "Effects", "EffectsMuted").gameObject, "audioMixer", mixer, "channelName", "FX_Volume");
        GameObject quality = Ui("Quality", options);
        // A local function, so each button's lambda captures its own `level` argument: Highest 4,
        // High 3, Medium 2, Low 1. It looks up RenderQualitySwitch at click time because that
        // component is added in the next statement.
        Button Level(string name, int level) => Btn(name, quality, () => quality.GetComponent<RenderQualitySwitch>().ChangeQuality(level));
        Add<RenderQualitySwitch>(quality, "highestButton", Level("Highest", 4), "highButton", Level("High", 3),
            "medButton", Level("Medium", 2), "lowButton", Level("Low", 1));
        options.AddComponent<Return_Main_Menu>();
        // Each region button carries its own SelectRegion holding its code, and its ChangeRegion
        // is bound as the click.
        foreach (CloudRegionCode code in new[] { CloudRegionCode.usw, CloudRegionCode.us, CloudRegionCode.eu, CloudRegionCode.asia, CloudRegionCode.jp, CloudRegionCode.au })
        {
            Button button = Btn("Region_" + code, region);
            button.onClick.AddListener(Add<SelectRegion>(button.gameObject, "regionCode", code).ChangeRegion);
        }
        // Created inactive. The Clear button only activates it, so whatever ClearRegionPrefs does
        // happens when it wakes.
        GameObject clearRegion = Ui("ClearRegion", region, false);
        clearRegion.AddComponent<ClearRegionPrefs>();
        Btn("Clear", region, () => clearRegion.SetActive(true));
        Txt("Region", region).gameObject.AddComponent<GetRegion>();
        region.AddComponent<Return_Multi_Menu>();
        // Four medal objects that Score_Table receives as its images array.
        GameObject[] scoreMedals = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            scoreMedals[i] = Img("Medal_" + i, score).gameObject;
        }
        Add<Score_Table>(score, "scores1to5", Txt("Scores1", score), "scores6to10", Txt("Scores2", score),
            "scores11to15", Txt("Scores3", score), "image", Img("Board", score), "images", scoreMedals,
            "campaignSprite", new Sprite(), "multiSprite", new Sprite());
        score.AddComponent<Return_Main_Menu>();
        // The endless menu's table lacks the score field given in MENU_LEVELCLEAR. Level_8 starts
        // the endless level.
        Add<Endless_Score_Table>(endless, "scores1to5", Txt("Scores1", endless), "scores6to10", Txt("Scores2", endless));
        Btn("Level_8", endless, On(m => m.LoadLevel(8)));
        endless.AddComponent<Return_Main_Menu>();

        // 21 music tracks named music_0 to music_20.
        AudioClip[] tracks = new AudioClip[21];
        for (int i = 0; i < tracks.Length; i++)
        {
            tracks[i] = Clip("music_" + i, 180f);
        }
        Transform[] avatars = new Transform[4];
        for (int i = 0; i < avatars.Length; i++)
        {
            avatars[i] = Obj("AvatarPosition_" + i, manager).transform;
            // Local x is i - 1.5, giving -1.5, -0.5, 0.5 and 1.5, 2 m in front of the manager.
            avatars[i].localPosition = new Vector3(i - 1.5f, 0f, 2f);
        }
        // The menu pairs from `fields` go into Add, and the rest through Set. The array sizes are
        // 5 player slots, 4 multiplayer slots and 15 scoreboard rows.
        Set(Add<PhotonNetworkManager>(manager, fields), "playerPrefab", Prefabs.Player, "avatarPrefab", Prefabs.Avatar,
            "voicePrefab", Prefabs.Voice, "musicSource", music, "musicTracks", tracks, "musicWon", Clip("musicWon", 30f),
            "musicLost", Clip("musicLost", 30f), "effectVolume", 1f, "musicVolume", 1f, "OculusID", "", "statusText", "", "avatorPositions", avatars,
            "GameSnapshot", mixer.FindSnapshot("Game"), "PauseSnapShot", mixer.FindSnapshot("Pause"),
            "VoiceOverSnapShot", mixer.FindSnapshot("VoiceOver"), "MenuSnapShot", mixer.FindSnapshot("Menu"),
            "playerNames", new string[5], "playerGameobjects", new GameObject[5], "multiplayers", new string[4],
            "multiplayerScores", new string[4], "scoreBoardSinglePlayer", new string[15], "scoreBoardMultiPlayer", new string[15]);

        // After the manager: their OnEnable reads it.
        Obj("SinglePlayer_Score").AddComponent<SinglePlayer_Score>();
        // Added after the manager, as the comment above requires.
        Obj("Device_Checker").AddComponent<Device_Checker>();
        Obj("OVR_Performance").AddComponent<OVR_Performance>();
        // The MOBILE show list holds the touch controls and the GEARVR list holds the remote. The
        // Rift lists and every MonoBehaviour list are empty.
        Add<Platform_Selection>(Obj("Platform_Selection"), "platform", Platform_Selection.Platforms.MOBILE, "graphicsRaycaster", raycaster,
            "GEARVRShowMonoBehaviours", new MonoBehaviour[0], "RIFTShowMonoBehaviours", new MonoBehaviour[0],
            "MOBILEShowMonoBehaviours", new MonoBehaviour[0], "GEARVRShowGameObjects", new[] { remote },
            "RIFTShowGameObjects", new GameObject[0], "MOBILEShowGameObjects", new[] { touch });
    }

    // ---- small builders ------------------------------------------------------------------------------------------

    static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        // Adding a RectTransform turns the object into a UI element. Img, Txt and Btn all build on
        // this.
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Image Img(string name, GameObject parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    static Text Txt(string name, GameObject parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    /// <summary>A button whose onClick makes these calls, as the scene's persistent calls do.</summary>
    static Button Btn(string name, GameObject parent, params UnityAction[] clicks)
    {
        // The Image added here gives the button a graphic to receive pointer hits.
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        foreach (UnityAction click in clicks)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    /// <summary>A call on the scene's PhotonNetworkManager, for a button.</summary>
    static UnityAction On(Action<PhotonNetworkManager> call)
    {
        // The lambda reads the static field each time it is invoked, not when On is called.
        return () => call(PhotonNetworkManager.photonNetworkManager);
    }

    /// <summary>An entry of the object's EventTrigger (added if absent) that makes this call.</summary>
    static void Pointer(GameObject go, EventTriggerType type, UnityAction call)
    {
        // A lookup first, so repeated calls on one object share a single EventTrigger instead of
        // adding one per entry.
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        // The event data is discarded; the call takes no arguments.
        entry.callback.AddListener(data => call());
        trigger.triggers.Add(entry);
    }

    static AudioSource Source(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // Keeps every source built here from playing when it wakes.
        source.playOnAwake = false;
        return source;
    }

    static UI_ON_OFF Switch(GameObject parent, string name, string pref)
    {
        GameObject go = Ui(name, parent);
        // Declared before the assignment so the two click lambdas can capture the variable. They
        // only read it at click time, after Add has returned.
        UI_ON_OFF onOff = null;
        // Each pref holds its feature's off state (MusicMuted, AimOption 1 = aim help off), so On saves false, Off true.
        onOff = Add<UI_ON_OFF>(go, "on", Btn("On", go, () => onOff.Click(false)), "off", Btn("Off", go, () => onOff.Click(true)), "playerPrefValue", pref);
        return onOff;
    }

    static void Countdown(MonoBehaviour countdown)
    {
        // Produces the field names countdown1 to countdown5, and clips of the same names.
        for (int i = 1; i <= 5; i++)
        {
            Set(countdown, "countdown" + i, Clip("countdown" + i, 0.8f));
        }
    }

    /// <summary>Offline, online and endless groups switched by EnableDisableOffline.</summary>
    static GameObject[] ModeGroups(GameObject menu)
    {
        // Each group is a UI child of the menu, returned in offline, online and endless order for
        // the callers to fill.
        GameObject[] g = { Ui("Offline", menu), Ui("Online", menu), Ui("Endless", menu) };
        Add<EnableDisableOffline>(menu, "offlineObjects", new[] { g[0] }, "onlineObjects", new[] { g[1] }, "endlessObjects", new[] { g[2] });
        return g;
    }
}
