// Camera, section sphere, UI behaviours, effects and tools, run from the start's menus, levels and
// Test scene. Then their rules.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : GameTest
{
    /// <summary>
    /// Passes when the straight-line distance between the two vectors is below the tolerance, so
    /// the error is shared across all three axes: an error of 0.04 on each axis gives about 0.069,
    /// which fails at the default of 0.05. On failure the message prints both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) => Assert.True((expected - actual).magnitude < tolerance, expected + " vs " + actual);

    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, and reading .transform then
    /// throws. Checks that expect an object to be gone therefore call GameObject.Find directly and
    /// compare with null.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;

    /// <summary>
    /// Transform.Find takes a path below the main camera, so "TouchControls/ButtonR" reaches a
    /// grandchild. It also finds inactive children, which lets the tests read activeSelf on
    /// controls that are hidden.
    /// </summary>
    static Transform Cam(string child) => Camera.main.transform.Find(child);

    /// <summary>
    /// Reads the global shader value that scripts set with Shader.SetGlobalFloat, not any value on
    /// a material.
    /// </summary>
    static float G(string name) => Shader.GetGlobalFloat(name);

    /// <summary>
    /// Sets the left stick on both axes. The tests call Move(0f, 0f) to stop the mech, so a move is
    /// ended explicitly rather than running out.
    /// </summary>
    static void Move(float x, float z)
    {
        Host.SetAxis("HorizontalL", x);
        Host.SetAxis("VerticalL", z);
    }

    /// <summary>
    /// eulerAngles.y lies in [0, 360). Folding values above 180 gives a signed angle, so 324
    /// becomes -36, the value compared at the right-stick check.
    /// </summary>
    static float Yaw(Transform t) => t.eulerAngles.y > 180f ? t.eulerAngles.y - 360f : t.eulerAngles.y;

    /// <summary>
    /// Leaves the intro for the main menu: 0.2 s lets the intro come up, the key press moves on,
    /// and 0.1 s lets the switch happen.
    /// </summary>
    static void ToMain()
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
    }

    /// <summary>
    /// Expects to start from the intro; SingleMenu is then called from the main menu. With
    /// TutorialCompleted set, the campaign map opens instead of the tutorial. A value of 0 returns
    /// straight after the call, so the caller can wait on its own condition.
    /// </summary>
    static void Tutorial(float seconds)
    {
        ToMain();
        Call("SingleMenu");
        Run(seconds);
    }

    /// <summary>An online match in level 9 (the local room) with mech 0 spawned.</summary>
    static void EnterArena()
    {
        // Expects the main menu to be showing, which callers reach with ToMain first. Each Run
        // gives the previous step time to settle, and SelectCharacter comes before RespawnPlayer,
        // the same order the campaign steps use.
        Call("MultiMenu");
        Run(2f);
        Call("CreateNewMultiGame", 9);
        Run(3f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        Run(3f);
    }

    /// <summary>Another player's mech as far as its culling goes: body, map marker, collider, light.</summary>
    static (Renderer body, Renderer marker, Collider box, Light light) Character(Vector3 position)
    {
        // Builds the mech by hand at the given position instead of spawning a prefab, so only
        // these four parts are subject to the culling.
        GameObject go = Wiring.Obj("Character");
        go.transform.position = position;
        Renderer body = Wiring.Obj("Body", go).AddComponent<MeshRenderer>(), marker = Wiring.Obj("MAP_INDICATOR", go).AddComponent<MeshRenderer>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        Light light = go.AddComponent<Light>();
        // Wiring.Add fills the named fields in pairs: "extraObject" gets an empty array, and the
        // box collider and light go into the lists the culling switches together with the body.
        Wiring.Add<Hide_If_Alpha_Character>(go, "extraObject", new MonoBehaviour[0], "colliders", new Collider[] { box }, "lights", new[] { light });
        return (body, marker, box, light);
    }

    [Fact]
    public void CameraEasesToEachModeFollowsAndSnapsToAMatchedRotationAfterHalfASecond()
    {
        Transform cam = Camera.main.transform, rig = Find("CAMERA");
        GameObject touch = Cam("TouchControls").gameObject, rotate = Cam("RotateControls").gameObject;
        // After 3 s of the intro the camera has eased to (0, 1, -1.5) with neither control set
        // shown; the main menu then uses (0, 2, -3) and shows the rotate controls.
        Run(3f);
        Near(new Vector3(0f, 1f, -1.5f), cam.localPosition);
        Assert.False(touch.activeSelf || rotate.activeSelf);
        Host.PressAnyKey();
        Run(3f);
        Near(new Vector3(0f, 2f, -3f), cam.localPosition);
        Assert.True(rotate.activeSelf);
        // The tutorial's view sits at (0, 4, -4) with a 45° pitch and a 60° field of view.
        // Rounding absorbs what is left of the ease.
        Call("SingleMenu");
        Run(3f);
        Near(new Vector3(0f, 4f, -4f), cam.localPosition);
        Assert.Equal((45f, 60f), ((float)Math.Round(cam.localEulerAngles.x), (float)Math.Round(Camera.main.fieldOfView)));
        Assert.True(touch.activeSelf && !rotate.activeSelf);
        // One second of full right stick turns the rig from 0° to 60°, a turn rate of 60° per
        // second.
        Host.SetAxis("HorizontalR", 1f);
        Run(1f);
        Host.SetAxis("HorizontalR", 0f);
        Assert.Equal(60f, Yaw(rig), 0);
        // Driving (camera-relative: straight ahead in the world) into the first objective matches its rotation:
        // a slow ease, then a snap once half a second has passed.
        Move(-0.866f, 0.5f);
        Until(() => GameCameraRigTrack.instance.autotarget);
        Run(0.4f);
        // 0.4 s after autotarget is set, less than 10° of the 60° has been eased off. By 0.6 s the
        // yaw is 0 and the flag is cleared.
        Assert.True(Yaw(rig) > 50f);
        Run(0.2f);
        Assert.Equal(0f, Yaw(rig), 1);
        Assert.False(GameCameraRigTrack.instance.autotarget);
        Move(0f, 0f);
        Run(1f);
        // Once the mech stops, the rig sits on the player. The sun stays 10 m above the rig, and
        // both UI_Sounds and CameraPosition follow the camera itself.
        Near(Manager.localPlayer.transform.position, rig.position);
        Near(rig.position + new Vector3(0f, 10f, 0f), Find("Directional Light").position);
        Near(cam.position, Find("UI_Sounds").position);
        Near(cam.position, CameraPosition.cameraPosition);
        Assert.True(Find("Information").parent == rig && Find("Level_HUD").parent == rig);
        // Unity keeps one cull distance per layer, 32 in all; layers 0, 5 and 21 are set to 6, 150
        // and 550.
        float[] cull = Camera.main.layerCullDistances;
        Assert.Equal((32, 6f, 150f, 550f), (cull.Length, cull[0], cull[5], cull[21]));
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
        Assert.Same(Camera.main, Find("MENUS").GetComponent<Canvas>().worldCamera);
    }

    [Fact]
    public void RightStickTurnsOnlyHorizontallyPastItsDeadZoneAndCancelsMatching()
    {
        Tutorial(1f);
        Transform rig = Find("CAMERA");
        // A horizontal value of 0.05 falls inside the dead zone, and vertical input does not turn
        // the rig, so the yaw stays 0 to two places.
        Host.SetAxis("HorizontalR", 0.05f);
        Host.SetAxis("VerticalR", 1f);
        Run(0.5f);
        Assert.Equal(0f, Yaw(rig), 2);
        // Starting a match sets autotarget. A full left stick for 0.6 s then cancels it and turns
        // the rig by 60° × 0.6 = 36° the other way, giving -36.
        GameCameraRigTrack.instance.MatchRotation(Campaign_Spawn.instance.matchSpawns[0]);
        Host.SetAxis("HorizontalR", -1f);
        Run(0.6f);
        Assert.False(GameCameraRigTrack.instance.autotarget);
        Assert.Equal(-36f, Yaw(rig), 0);
    }

    [Fact]
    public void SectionSphereFadesInAroundThePlayerAndHidesWhatLiesBeyond()
    {
        // The mech is built before Tutorial is called, and its parts are still checked after the
        // scene change.
        var mech = Character(new Vector3(1.5f, 0f, 6f));
        Tutorial(0.5f);
        Assert.Equal(0f, G("_Radius"));
        // Seven seconds after the first check the fade has finished (lerp 1). At that point both
        // radii are 2 and the culling offset is 3.
        Run(7f);
        Assert.Equal(1f, Sphere_Section.sphere_Section.lerp);
        Assert.Equal((2f, 2f, 3f), (G("_Radius"), G("_MaxRadius"), CustomShaders.cullingOffset));
        Assert.True(Shader.IsKeywordEnabled("CLIP_SPHERE") && !Manager.respawning);
        Renderer ground = Find("Environment").Find("Ground").GetComponent<Renderer>();
        // Shown within 8.5 m of the section point (its culling offset 3 plus 5.5): the rock 6.7 m off, not the tree 9 m off.
        Renderer rock = Find("Environment").Find("Rock_0").GetComponent<Renderer>();
        Assert.True(ground.enabled && rock.enabled && !Find("Environment").Find("Tree_20").GetComponent<Renderer>().enabled);
        Assert.False(Find("Hut_Group").Find("Hut").gameObject.activeSelf || Find("Fire").GetComponent<ParticleSystem>().isPlaying);
        // The body, collider and light are culled together, while the map marker stays on.
        Assert.False(mech.body.enabled || mech.box.enabled || mech.light.enabled);
        Assert.True(mech.marker.enabled);
        Move(0f, 1f);
        // Stopping past z 5.5 lets the section point catch up with the player's z. The mech then
        // comes into range and the rock drops out.
        Until(() => Manager.localPlayer.transform.position.z > 5.5f);
        Move(0f, 0f);
        Run(0.5f);
        Assert.Equal(Manager.localPlayer.transform.position.z, CustomShaders.sectionPoint.z, 1);
        Assert.True(mech.body.enabled && mech.box.enabled && mech.light.enabled && ground.enabled && !rock.enabled);
    }

    [Fact]
    public void TheIntroOpensTheSphereItsSparksWaitForHalfAndTheShaderTesterTakesOver()
    {
        // The intro opens the section sphere; the sparks at its edge start over each frame until it is half open.
        Sphere_Section sphere = Sphere_Section.sphere_Section;
        ParticleSystem sparks = Find("Sparks").GetComponent<ParticleSystem>();
        // At 0.6 s the sphere is between a fifth and half open and the sparks play. After four
        // more seconds it is over 0.9 open and the sparks have stopped.
        Run(0.6f);
        Assert.True(sphere.lerp > 0.2f && sphere.lerp < 0.5f && sparks.isPlaying);
        Run(4f);
        Assert.True(sphere.lerp > 0.9f && sparks.isStopped);
        // Fading out snaps the sphere shut, clearing the culling after the delay; disabled, it cuts nothing.
        sphere.FadeOut(0.5f);
        // The radius drops to 0 straight away, but the culling offset only falls to 1 at first. It
        // reaches 0 once the 0.5 s delay has passed, checked here at 0.6 s.
        Assert.Equal((0f, 1f), (G("_Radius"), CustomShaders.cullingOffset));
        Run(0.6f);
        Assert.Equal(0f, CustomShaders.cullingOffset);
        sphere.gameObject.SetActive(false);
        // When disabled, the sphere sets the radii to 1000 and 1001 and turns the clip keyword
        // off.
        Assert.Equal((1000f, 1001f, false), (G("_Radius"), G("_MaxRadius"), Shader.IsKeywordEnabled("CLIP_SPHERE")));

        // The Test scene's shader tester drives the sphere from its point, which the axes move.
        Start.OpenScene("Test");
        Host.SetAxis("Horizontal", 1f);
        // One second of full Horizontal input moves the point to x = 1, one unit per second. The
        // tester uses radii of 2 and 3 and a culling offset of 4.
        Run(1f);
        Assert.Equal((2f, 3f, 4f, true), (G("_Radius"), G("_MaxRadius"), CustomShaders.cullingOffset, Shader.IsKeywordEnabled("CLIP_SPHERE")));
        Assert.Equal(1f, Shader.GetGlobalVector("_SectionPoint").x, 1);
        Find("Shader_Tester").gameObject.SetActive(false);
        // Disabling the tester restores the 1000 radius, just as disabling the sphere does.
        Assert.Equal(1000f, G("_Radius"));
    }

    [Fact]
    public void HideIfAlphaHidesInBatchesOfFiftyAndARefreshDoesAll()
    {
        Tutorial(0f);
        // Tree_59 is the last of the 60 trees, so once it exists the whole set can be collected.
        Until(() => GameObject.Find("Tree_59") != null);
        Renderer[] trees = Enumerable.Range(0, 60).Select(i => Find("Tree_" + i).GetComponent<Renderer>()).ToArray();
        // The environment's ground, six rocks, radar and water come first: the first 50 take in 42 trees.
        Until(() => trees.Any(t => !t.enabled));
        Assert.Equal(42, trees.Count(t => !t.enabled));
        // The next frame's batch covers the remaining 60 - 42 = 18 trees.
        Host.Frame();
        Assert.All(trees, t => Assert.False(t.enabled));
        // An offset of 2000 puts every tree in range. Refresh re-evaluates them all in one call
        // rather than one batch per frame, so no frame needs to pass.
        CustomShaders.cullingOffset = 2000f;
        Find("Environment").GetComponent<Hide_If_Alpha>().Refresh();
        Assert.All(trees, t => Assert.True(t.enabled));
        Camera camera = MapBG.mapBG.GetComponent<Camera>();
        int renders = camera.RenderCount;
        // Raising RefreshImage makes the map camera render exactly once, into its BG texture. The
        // flag is then cleared and targetTexture left null, so the camera does not keep drawing
        // into the texture.
        Wiring.Set(MapBG.mapBG, "RefreshImage", true);
        Run(0.1f);
        Assert.Equal((renders + 1, 1, false), (camera.RenderCount, MapBG.mapBG.BGRenderTexture.RenderCount, GameTest.Field<bool>(MapBG.mapBG, "RefreshImage")));
        Assert.Null(camera.targetTexture);
    }

    [Fact]
    public void PausedHidersRefreshEveryFrameAndSmokeIsSteppedByHand()
    {
        Tutorial(6f);
        var mech = Character(new Vector3(1.5f, 0f, 6f));
        ParticleSystem smoke = Find("GreenSmoke").GetComponent<ParticleSystem>(), fire = Find("Fire").GetComponent<ParticleSystem>();
        Run(0.5f);
        Assert.True(smoke.isPlaying);
        // After one frame the pause has set timeScale to 0. Smoke and fire have stopped and the
        // mech's body is culled.
        Call("PauseMenu");
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(smoke.isPlaying || mech.body.enabled || fire.isPlaying);
        // No timer runs now, yet a wider culling shows at the next frame.
        CustomShaders.cullingOffset = 100f;
        Host.Frame();
        Assert.True(mech.body.enabled && fire.isPlaying && Find("Hut_Group").Find("Hut").gameObject.activeSelf);
        // Returning to GameMenu starts the smoke again on the next frame.
        Call("GameMenu");
        Host.Frame();
        Assert.True(smoke.isPlaying);
    }

    [Fact]
    public void MenuAndHudBehaviours()
    {
        Run(0.2f);
        Image glow = Probe.In<Image>("MENU_INTRO", "PressAnyKey");
        // Samples the glow's alpha over 60 frames: it pulses from below 0.55 up to a peak between
        // 0.75 and 0.8.
        float[] alpha = Enumerable.Range(0, 60).Select(i => { Host.Frame(); return glow.color.a; }).ToArray();
        Assert.True(alpha.Min() < 0.55f && alpha.Max() > 0.75f && alpha.Max() <= 0.8f);
        Host.PressAnyKey();
        Host.Frame();
        Transform panel = GameTest.MenuObject("MENU_MAIN").transform.Find("Panel");
        // The main panel opens from under 0.2 scale and reaches 1 within a second.
        Assert.True(panel.localScale.x < 0.2f);
        Run(1f);
        Assert.Equal(1f, panel.localScale.x, 2);
        // No touch controller or remote: "remote required" shows; the remote's objects and the touch help don't.
        Assert.True(Probe.In<Image>("MENU_MAIN", "RemoteRequired").enabled);
        Assert.False(Cam("GearVRRemote").gameObject.activeSelf || GameTest.MenuObject("MENU_HELP").transform.Find("TouchHelp").gameObject.activeSelf);
        // Pointing at a button beeps, unless it can't be pressed; a VR button also lights up until the pointer leaves.
        AudioSource beeps = GameTest.Field<AudioSource>(UI_Sounds.uiSounds, "audioSourceBeeps");
        Start.Point("MENU_MAIN/Panel/Campaign");
        Assert.True(beeps.isPlaying && beeps.clip.name == "audioHighlight");
        // Stopping the beep means the next check can only see a new beep.
        beeps.Stop();
        // A button that cannot be pressed stays silent when pointed at.
        panel.Find("Campaign").GetComponent<Button>().interactable = false;
        Start.Point("MENU_MAIN/Panel/Campaign");
        Assert.False(beeps.isPlaying);
        Call("CharacterMenu");
        VRButton mech = Probe.In<VRButton>("MENU_CHARACTER", "Mech_0");
        Start.Point("MENU_CHARACTER/Mech_0");
        // The VR button swaps to its highlighted sprite while pointed at. Moving the pointer to
        // Mech_1 swaps it back to its enabled sprite.
        Assert.True(beeps.isPlaying && mech.GetComponent<Image>().sprite == GameTest.Field<Sprite>(mech, "highlightedImage"));
        Start.Point("MENU_CHARACTER/Mech_1");
        Assert.Same(GameTest.Field<Sprite>(mech, "enabledImage"), mech.GetComponent<Image>().sprite);
        Call("MainMenuShow");
        Button options = panel.Find("Options").GetComponent<Button>();
        // With Options selected, holding Submit for one frame opens MENU_OPTIONS.
        Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(options.gameObject);
        Host.SetButton("Submit", true);
        Host.Frame();
        Host.SetButton("Submit", false);
        Assert.Equal("MENU_OPTIONS", Menu());
        // Announcements: a pooled player each, some delayed; StopAudio stops only the latest; finished ones return.
        UI_Sounds sounds = UI_Sounds.uiSounds;
        sounds.MissionCompleted();
        // audioObject holds the player taken by the latest announcement, so reading it after each
        // call captures that call's player.
        GameObject completed = GameTest.Field<GameObject>(sounds, "audioObject");
        sounds.Damaged();
        GameObject damaged = GameTest.Field<GameObject>(sounds, "audioObject");
        sounds.StopAudio();
        // StopAudio turned off only the damaged player. The completed announcement is still
        // pending and is heard at 1.2 s.
        Assert.True(completed.activeSelf && !damaged.activeSelf);
        Run(1.2f);
        Assert.True(completed.GetComponent<AudioSource>().isPlaying);
        Run(0.6f);
        // By 1.8 s it has finished and its player has been deactivated back to the pool. The next
        // announcement reuses one of the two.
        Assert.False(completed.activeSelf);
        sounds.Objective();
        Assert.Contains(GameTest.Field<GameObject>(sounds, "audioObject"), new[] { completed, damaged });
        // Tutorial HUD: the held fire button hides (aim help on); the special stays shrunk without missiles.
        Call("SingleMenu");
        Run(3f);
        Transform fire = Cam("TouchControls/ButtonR"), special = Cam("TouchControls/Special");
        // The fire button starts at full size and visible, and the special button starts at scale
        // 0 with its scale-on-enable component off.
        Assert.True(fire.localScale.x == 1f && fire.GetComponent<Image>().enabled);
        Assert.True(special.localScale.x == 0f && !special.GetComponent<UI_Scale_On_Enable>().enabled);
        Host.SetButton("ButtonR", true);
        Run(0.1f);
        Assert.False(fire.localScale.x > 0f || fire.GetComponent<Image>().enabled);
        Host.SetButton("ButtonR", false);
        // After release the image is back and the button is partway through growing again, between
        // 0.1 and 0.9 of its size after 0.1 s.
        Run(0.1f);
        Assert.True(fire.GetComponent<Image>().enabled);
        Assert.InRange(fire.localScale.x, 0.1f, 0.9f);
        // Offline, the online icon stays off, and so does the slow icon's component.
        Assert.False(Probe.In<Image>("MENU_GAMEPLAY", "OnlineIcon").enabled || Probe.In<disableWhenSLow>("MENU_GAMEPLAY", "SlowIcon").enabled);
    }

    [Fact]
    public void CampaignMapEasesInAndLevelClearScalesIn()
    {
        PlayerPrefsX.SetBool("TutorialCompleted", true);
        // Runs for a sixtieth of a second, about one frame, so the map is caught at the very start
        // of its ease.
        Tutorial(1f / 60f);
        Transform map = Find("Island").Find("Map");
        float start = map.position.z;
        Assert.True(map.gameObject.activeSelf && start < -0.4f);
        Run(1f);
        // The map starts below z = -0.4 and eases toward 0: after a second it has gained at least
        // 0.2 without passing 0.
        Assert.InRange(map.position.z, start + 0.2f, 0f);
        Run(2f);
        // Once settled, the map view puts the camera at (0, 8, -2).
        Near(new Vector3(0f, 8f, -2f), Camera.main.transform.localPosition, 0.1f);
        Call("LoadLevel", 1);
        Run(1f);
        Call("SelectCharacter", 0);
        Call("RespawnPlayer");
        Run(3f);
        Move(0f, 1f);
        // Driving straight ahead clears level 1; up to 40 s are allowed for this.
        Until(() => Menu() == "MENU_LEVELCLEAR", 40f);
        Transform clear = GameTest.MenuObject("MENU_LEVELCLEAR").transform.Find("Offline"), medal = clear.Find("Medal_0"), cleared = clear.Find("LevelCleared");
        Assert.Equal(Stage_Clear.stageClear.killedEnemies.ToString(), clear.Find("Kills").GetComponent<Text>().text);
        // The medal grows from under half size and the "cleared" label shrinks from over 5. Both
        // settle at 1 within 6 s.
        Assert.True(medal.localScale.x < 0.5f && cleared.localScale.x > 5f);
        Run(6f);
        Assert.Equal((1f, 1f), ((float)Math.Round(medal.localScale.x, 2), (float)Math.Round(cleared.localScale.x, 1)));
    }

    [Fact]
    public void DeviceCheckerPollsEachFrameInMenusElseEveryFiveSeconds()
    {
        ToMain();
        DetectHeadset.HostHeadsetConnected = true;
        // In a menu the headset state is read on the very next frame.
        Host.Frame();
        Assert.True(Device_Checker.instance.headsetConnected && Device_Checker.instance.voiceEnabled);
        EnterArena();
        DetectHeadset.HostHeadsetConnected = false;
        // In the arena the state is only polled every 5 s, so up to 5.1 s are allowed to see the
        // disconnect.
        Until(() => !Device_Checker.instance.headsetConnected, 5.1f);
        DetectHeadset.HostHeadsetConnected = true;
        Run(4.5f);
        // The reconnect 4.5 s after the last poll is not seen yet. Opening the pause menu makes
        // the next frame pick it up.
        Assert.False(Device_Checker.instance.headsetConnected);
        Call("PauseMenu");
        Host.Frame();
        Assert.True(Device_Checker.instance.headsetConnected);
    }

    [Fact]
    public void LevelAndMechEffects()
    {
        Assert.DoesNotContain("MENU_INTRO", Menu());
        Assert.Same(Cam("RemoteDebug").GetComponent<TextMesh>(), GearVRRemoteDebug.instance.textMesh);
        Tutorial(0.1f);
        Call("SelectCharacter", 1);
        Transform radar = Find("Radar"), flyer = Find("Flyer"), path = Find("Flyer_Path"), dome = Find("Extraction_Dome");
        // One second of spinning turns the radar by 90°, a rate of 90° per second. The +360 and %
        // 360 keep the difference in range across the wrap.
        float yaw = radar.eulerAngles.y;
        Run(1f);
        Assert.Equal(90f, (radar.eulerAngles.y - yaw + 360f) % 360f, 0);
        // The flyer bobs at 2 ± 0.5 m, following the sine of the current time.
        Assert.Equal(Mathf.Sin(Time.time) * 0.5f + 2f, flyer.localPosition.y, 3);
        // The path object has moved from (3, 0, 10), but by less than a metre.
        Assert.InRange((path.position - new Vector3(3f, 0f, 10f)).magnitude, 0.001f, 1f);
        AudioSource ambient = Find("Ambient").GetComponent<AudioSource>();
        Assert.True(ambient.isPlaying && (ambient.clip.name == "wind_20" || ambient.clip.name == "birds"));
        Run(3f);
        // The extraction dome pulses: it grows as it fades out, then starts over, updated once a frame.
        Until(() => dome.localScale.x > 1f, 2f);
        Until(() => dome.localScale.x < 0.4f, 1f);
        // Near the small end of its pulse the dome is still more than half opaque.
        Assert.True(dome.GetComponent<MeshRenderer>().material.GetColor("_TintColor").a > 0.5f);
        // The dome is registered in the managed update list exactly once, so it moves once per
        // frame.
        Assert.Single(ManagedUpdate.Instance._managedUpdates, u => ReferenceEquals(u, dome.GetComponent<Energy_Dome>()));
        // The water is queued with the transparent objects; the designer's spawn marker is gone.
        Assert.Equal(3000, Find("Water").GetComponent<Renderer>().materials[0].renderQueue);
        Assert.Null(Campaign_Spawn.instance.transform.Find("Spawn_Marker"));
        Assert.True(Find("GreenSmoke").GetComponent<ParticleSystem>().isPlaying && GameObject.Find("Help_Overlay") != null);
        // The fire's start delay lies between 0.1 and 3.2 s.
        Assert.InRange(Find("Fire").GetComponent<ParticleSystem>().startDelay, 0.1f, 3.2f);
        // Driving scrolls the tracks; at the soldier the gun fires (flashes hide 0.1 s later); its bar faces the camera.
        Material tracks = GameTest.Field<Material>(Manager.localPlayer.GetComponentsInChildren<Scroll_Tracks>()[0], "materialName");
        Renderer[] flashes = Manager.localPlayer.GetComponentsInChildren<Muzzle>().Select(m => m.GetComponent<Renderer>()).ToArray();
        Move(0f, 1f);
        // Driving forward reaches the soldier; up to 12 s are allowed for the first muzzle flash.
        Until(() => flashes.Any(f => f.enabled), 12f);
        Renderer flash = flashes.First(f => f.enabled);
        float shown = Time.time;
        Transform bar = Manager.localPlayer.lockIcon.currentTarget.transform.Find("UI");
        Until(() => !flash.enabled, 1f);
        // The flash hides about 0.1 s after it shows. The range allows for frame steps.
        Assert.InRange(Time.time - shown, 0.09f, 0.15f);
        Until(() => bar.gameObject.activeInHierarchy, 1f);
        // A dot product above 0.99 puts the bar's forward within about 8° of the line from the
        // camera.
        Assert.True(Vector3.Dot(bar.forward, (bar.position - CameraPosition.cameraPosition).normalized) > 0.99f);
        Assert.True(tracks.GetTextureOffset("_MainTex").y < -1f);
        // UpdateList gathers the scene's objects first, and DestroySceneObjects removes them: the
        // level's Environment goes, while CAMERA stays.
        SceneTracker.instance.UpdateList();
        SceneTracker.instance.DestroySceneObjects();
        Host.Frame();
        Assert.True(GameObject.Find("Environment") == null && GameObject.Find("CAMERA") != null);
    }

    static void InTempProject(Action edit)
    {
        // The "N" format gives the folder a 32-digit hex name with no hyphens, so separate runs do
        // not collide.
        string dir = Path.Combine(Path.GetTempPath(), "platform_" + Guid.NewGuid().ToString("N")), cwd = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(Path.Combine(dir, "Assets"));
        try
        {
            // Relative paths such as "Assets" now resolve inside the temporary project.
            Directory.SetCurrentDirectory(dir);
            edit();
        }
        finally
        {
            // The finally block runs even when an assertion in edit throws. It restores play mode
            // and the working directory before deleting the tree, so the folder being removed is
            // no longer the current directory.
            Host.IsPlaying = true;
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void PlatformSelectionDebugButtonAndTheTestScenesBenchmarkAndMoveTest()
    {
        Platform_Selection selection = Find("Platform_Selection").GetComponent<Platform_Selection>();
        GraphicRaycaster raycaster = Find("MENUS").GetComponent<GraphicRaycaster>();
        GameObject remote = Cam("GearVRRemote").gameObject, touch = Cam("TouchControls").gameObject;
        Transform pointerParent = RayCast_Pointer.raycastPointer.transform.parent;
        // Edited in the editor (not playing), it writes the chosen platform's define files and shows its objects.
        InTempProject(() =>
        {
            // While playing, OnValidate writes nothing into Assets.
            Probe.Send(selection, "OnValidate");
            Assert.Empty(Directory.GetFiles("Assets"));
            Host.IsPlaying = false;
            // Each choice rewrites all four compilers' define files.
            foreach (var (platform, written) in new[] { (Platform_Selection.Platforms.GEARVR, "cscGEARVR gmcsGEARVR mcsGEARVR smcsGEARVR"),
                (Platform_Selection.Platforms.RIFT, "cscRIFT gmcsRIFT mcsRIFT smcsRIFT"), (Platform_Selection.Platforms.MOBILE, "cscIOS_MOBILE gmcsIOS_MOBILE mcsIOS_MOBILE smcsIOS_MOBILE"),
                (Platform_Selection.Platforms.GEARVR, "cscGEARVR gmcsGEARVR mcsGEARVR smcsGEARVR") })
            {
                selection.platform = platform;
                Probe.Send(selection, "OnValidate");
                // Each entry is a .rsp file's name without its extension, followed by its text
                // from the ninth character on, in name order. The four files therefore read as
                // four words.
                Assert.Equal(written, string.Join(" ", Directory.GetFiles("Assets", "*.rsp").OrderBy(f => f).Select(f => Path.GetFileNameWithoutExtension(f) + File.ReadAllText(f).Substring(8))));
                Assert.True(File.Exists("Assets/empty.cs"));
                // GEARVR shows the remote; MOBILE shows the touch controls and enables the menu
                // raycaster; RIFT shows neither. Ending on GEARVR checks that switching back from
                // MOBILE undoes this.
                Assert.Equal((platform == Platform_Selection.Platforms.GEARVR, platform == Platform_Selection.Platforms.MOBILE, platform == Platform_Selection.Platforms.MOBILE), (remote.activeSelf, touch.activeSelf, raycaster.enabled));
                // The remote carries the pointer while shown and hands it back to its own parent when hidden.
                Assert.Same(remote.activeSelf ? remote.transform : pointerParent, RayCast_Pointer.raycastPointer.transform.parent);
            }
        });
        ToMain();
        Host.SetButton("Fire1", true);
        // Holding Fire1 on the main menu opens the dev menu between 9.8 s and 10.1 s of holding.
        Run(9.8f);
        Assert.Equal("MENU_MAIN", Menu());
        Run(0.3f);
        Assert.Equal("MENU_DEV", Menu());
        Host.SetButton("Fire1", false);

        Start.OpenScene("Test");
        Host.SetAxis("Vertical", 1f);
        Run(0.05f);
        Animator animator = Find("Move_Test").GetComponent<Animator>();
        Font font = Find("Benchmark_Legacy").GetComponent<TMPro.Examples.Benchmark03>().TheFont;
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // The scene has twelve TextMeshPro roots reading "@" at size 96, plus three TextMesh roots
        // drawn with the benchmark font's material.
        Assert.Equal(12, roots.Count(g => g.GetComponent<TMPro.TextMeshPro>() is TMPro.TextMeshPro t && t.text == "@" && t.fontSize == 96f));
        Assert.Equal(3, roots.Count(g => g.GetComponent<TextMesh>() is TextMesh t && t.text == "@" && t.GetComponent<Renderer>().sharedMaterial == font.material));
        Vector3 forward = Camera.main.transform.forward;
        // With full Vertical input the animator gets a MAG of 1, X = -forward.z and Z = forward.x,
        // built from the camera's forward.
        Near(new Vector3(1f, -forward.z, forward.x), new Vector3(animator.GetFloat("MAG"), animator.GetFloat("X"), animator.GetFloat("Z")), 0.001f);
    }

    [Fact]
    public void TheTestScenesGunProjectileAndTracerHitTheMechAtTheSpawnAndItsQueueHolds()
    {
        Player_SyncHealth health = CombatTests.Play(1).GetComponent<Player_SyncHealth>();
        float before = health.health;
        Start.OpenScene("Test");
        // The gun's sphere cast takes 60 a second; the projectile flying back at the mech hits it once (10) and goes,
        // as the tracer does on reaching it.
        Run(1f);
        // In the first second the mech loses 60 to the sphere cast plus 10 to the projectile,
        // about 70. In the next second it loses the 60 alone.
        Assert.InRange(before - health.health, 65f, 75f);
        Assert.True(GameObject.Find("Projectile") == null && GameObject.Find("Tracer") == null);
        before = health.health;
        Run(1f);
        Assert.InRange(before - health.health, 55f, 65f);
        Renderer queued = Find("Render_Queue_Debug").GetComponent<Renderer>();
        // Lowering the queue to 2000 is undone on the next frame, which puts it back at 3000.
        queued.materials[0].renderQueue = 2000;
        Host.Frame();
        Assert.Equal(3000, queued.materials[0].renderQueue);
    }

    [Fact]
    public void TheArenasSpawnPointsListThemselvesAndItsPadLoadsLevel1()
    {
        ToMain();
        EnterArena();
        // The first four spawn locations sit on the match spawns and are inactive.
        Assert.Equal(Campaign_Spawn.instance.matchSpawns.Select(t => t.position), Player_Spawn.spawnLocations.Take(4).Select(g => g.transform.position));
        Assert.DoesNotContain(Player_Spawn.spawnLocations.Take(4), g => g.activeSelf);
        Assert.Null(GameObject.Find("Help_Overlay"));
        // The pad lies 20 m behind the arena: drive there (camera-relative; the rig faces the middle).
        Move(0.819f, -0.573f);
        Until(() => SceneManager.GetSceneByName("level_1").isLoaded, 30f);
        // Loading level_1 from the pad also unloads the MainMenu scene.
        Assert.False(SceneManager.GetSceneByName("MainMenu").isLoaded);
    }
}
