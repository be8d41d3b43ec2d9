// Option switches, quality, profiles, dev cycles and FPS counters from the MainMenu's options and dev
// menus, then their rules. Probe: small readers these tests share.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

static class Probe
{
    public static void Send(object target, string method)
    {
        // Searches only non-public instance methods, so a public method or a misspelled name
        // leaves GetMethod returning null, and the Invoke call then throws.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
    }

    /// <summary>
    /// Looks up the named menu object, finds the child by a slash-separated path below it, and
    /// returns that child's component of type T.
    /// </summary>
    public static T In<T>(string menu, string path) => GameTest.MenuObject(menu).transform.Find(path).GetComponent<T>();

    /// <summary>
    /// Returns NaN when the mixer has no parameter of that name, so an equality check against a dB
    /// value fails instead of passing on a default 0.
    /// </summary>
    public static float Mixer(AudioMixer mixer, string name) => mixer.GetFloat(name, out float value) ? value : float.NaN;

    /// <summary>
    /// Keeps the key down for exactly one Host.Frame and then releases it, so the game sees a
    /// single press.
    /// </summary>
    public static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.Frame();
        Host.SetKey(key, false);
    }
}

public class OptionsTests : GameTest
{
    /// <summary>
    /// The 0.2 s wait lets the intro appear, the key press leaves it, and the later waits let each
    /// menu switch settle before the test reads it.
    /// </summary>
    static void Open(string menu)
    {
        Run(0.2f);
        Host.PressAnyKey();
        Run(0.1f);
        Call(menu);
        Run(0.1f);
    }

    static UI_ON_OFF Switch(string name) => Probe.In<UI_ON_OFF>("MENU_OPTIONS", name);

    /// <summary>
    /// Reads the mixer stored in the private audioMixer field of the Music switch's MuteChannel, so
    /// every channel is read through that one mixer.
    /// </summary>
    static float Volume(string channel) => Probe.Mixer(GameTest.Field<AudioMixer>(Switch("Music").GetComponent<MuteChannel>(), "audioMixer"), channel);

    static RenderQualitySwitch Quality() => Probe.In<RenderQualitySwitch>("MENU_OPTIONS", "Quality");

    static Text Fps() => Camera.main.transform.Find("FPS").GetComponent<Text>();

    [Fact]
    public void OptionSwitchesSaveTheirValueAndDriveAimVoiceAndMixer()
    {
        Open("MenuOptions");
        Assert.Equal("MENU_OPTIONS", Menu());
        // Fresh prefs: every switch off, so aim help and voice on and both channels at 0 dB.
        Assert.False(Switch("Aim").value);
        Assert.True(AimOptionEnableDisable.aimOption && Voice_EnabledDisable.voiceEnabled);
        Assert.Equal(0f, Volume("Music_Volume"));
        // Start.Press must report true for each Off button; otherwise the switch was not found or
        // not pressed.
        foreach (string name in new[] { "Aim", "Voice", "Music" })
        {
            Assert.True(Start.Press("MENU_OPTIONS/" + name + "/Off"));
        }
        Run(0.1f);
        Assert.False(AimOptionEnableDisable.aimOption || Voice_EnabledDisable.voiceEnabled);
        // Muting music drops only Music_Volume to -80 dB; FX_Volume stays at 0 because each switch
        // drives its own channel.
        Assert.Equal((-80f, 0f), (Volume("Music_Volume"), Volume("FX_Volume")));
        // AimOption and VoiceDisabled store 1 when switched off, and EffectsMuted stays 0 because
        // its switch was not touched.
        Assert.Equal((1, 1, 1, 0), (PlayerPrefs.GetInt("AimOption"), PlayerPrefs.GetInt("VoiceDisabled"), PlayerPrefs.GetInt("MusicMuted"), PlayerPrefs.GetInt("EffectsMuted")));
        // The button for the current state is disabled, so after muting only On can be pressed.
        Assert.True(GameTest.Field<Button>(Switch("Music"), "on").interactable && !GameTest.Field<Button>(Switch("Music"), "off").interactable);
        Assert.Equal("audioSelect", GameTest.Field<AudioSource>(UI_Sounds.uiSounds, "audioSourceBeeps").clip.name);
        Assert.True(Start.Press("MENU_OPTIONS/Music/On"));
        Run(0.1f);
        // Switching music back on writes 0 and restores 0 dB.
        Assert.Equal((0, 0f), (PlayerPrefs.GetInt("MusicMuted"), Volume("Music_Volume")));
    }

    [Fact]
    public void SwitchesReloadTheirSavedValueEachTimeTheOptionsOpen()
    {
        // These prefs are written before opening, so the switches show the values they load rather
        // than their defaults.
        PlayerPrefs.SetInt("EffectsMuted", 1);
        PlayerPrefs.SetInt("AimOption", 1);
        Open("MenuOptions");
        Assert.True(Switch("Effects").value && GameTest.Field<Button>(Switch("Effects"), "on").interactable);
        // A stored AimOption of 1 turns aim help off.
        Assert.Equal((-80f, false), (Volume("FX_Volume"), AimOptionEnableDisable.aimOption));
        Call("MenuDev");
        // Changing the pref while another menu is open, then reopening, shows that the switch
        // reloads it on every open and keeps no cached value.
        PlayerPrefs.SetInt("EffectsMuted", 0);
        Call("MenuOptions");
        Run(0.1f);
        Assert.Equal((false, 0f), (Switch("Effects").value, Volume("FX_Volume")));
    }

    [Fact]
    public void QualityProfilesDevCyclesAndFpsCounters()
    {
        Run(0.2f);
        // At boot: unsaved quality gives level 3, the medium profile, AA from the dev cycle, render scale 1 said.
        Assert.Equal((3, 3, 2, 0), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("Quality"), OVRPlugin.cpuLevel, QualitySettings.antiAliasing));
        Assert.Equal("RenderScale set to:1", Info());
        Open("MenuOptions");
        // Level 3 belongs to the High button, so that is the disabled one.
        Assert.False(GameTest.Field<Button>(Quality(), "highButton").interactable);
        Start.Press("MENU_OPTIONS/Quality/Highest");
        // Highest sets level 4 and also saves it as Quality.
        Assert.Equal((4, 4), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("Quality")));
        Assert.True(!GameTest.Field<Button>(Quality(), "highestButton").interactable && GameTest.Field<Button>(Quality(), "highButton").interactable);

        Call("MenuDev");
        Start.Press("MENU_DEV/AntiAliasing");
        // From AA 0, one dev press moves to 2, and the Info line reports the new value.
        Assert.Equal((2, "Antialiasing set to:2"), (QualitySettings.antiAliasing, Info()));
        Start.Press("MENU_DEV/RenderScale");
        Assert.Equal((1.25f, "RenderScale set to:1.25"), (XRSettings.eyeTextureResolutionScale, Info()));
        // F shows the FPS reading (and blanks it again); the dev text smooths frame times.
        Probe.Press(KeyCode.F);
        Run(0.6f);
        Assert.Equal(("60.00 FPS", Color.green), (Fps().text, Fps().color));
        // The second line of the dev text starts with a whole-number rate, which should be near 60
        // at this frame rate.
        Assert.InRange(int.Parse(Probe.In<Text>("MENU_DEV", "FPS").text.Split('\n')[1].Split(' ')[0]), 55, 65);
        Probe.Press(KeyCode.F);
        Run(0.6f);
        Assert.Equal("", Fps().text);
        // The mesh counter, hidden at enable, shows only once made visible and enabled again, facing away from the eye.
        GameObject mesh = Camera.main.transform.Find("FPS_Mesh").gameObject;
        Start.Press("MENU_DEV/MeshFPS");
        Assert.Equal("FPS Counter Visible: True", Info());
        Run(0.1f);
        // Pressing MeshFPS reports the counter as visible, but the mesh object stays inactive
        // until the test turns it on.
        Assert.False(mesh.activeSelf);
        mesh.SetActive(true);
        Run(0.6f);
        Assert.Equal(("60.00 FPS", Color.green), (mesh.GetComponent<TextMesh>().text, mesh.GetComponent<TextMesh>().color));
        // A dot product above 0.99 means the mesh's forward axis points along the camera-to-mesh
        // line, that is, away from the eye.
        Assert.True(Vector3.Dot(mesh.transform.forward, (mesh.transform.position - CameraPosition.cameraPosition).normalized) > 0.99f);
    }

    [Fact]
    public void DevCyclesWrapAroundProfilesSetCpuAndGpuAndAStoredQualityOfZeroCountsAsUnset()
    {
        PlayerPrefs.SetInt("Quality", 2);
        Open("MenuOptions");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(GameTest.Field<Button>(Quality(), "medButton").interactable);
        Call("MenuDev");
        // A stored 0 is treated as unset: the default level 3 is applied and written back.
        PlayerPrefs.SetInt("Quality", 0);
        Call("MenuOptions");
        Assert.Equal((3, 3), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("Quality")));

        Call("MenuDev");
        // Five presses each go through a full cycle and one step into the next.
        int[] seenAA = new int[5];
        float[] seenScale = new float[5];
        for (int i = 0; i < 5; i++)
        {
            Start.Press("MENU_DEV/AntiAliasing");
            seenAA[i] = QualitySettings.antiAliasing;
            Start.Press("MENU_DEV/RenderScale");
            seenScale[i] = XRSettings.eyeTextureResolutionScale;
        }
        // AA cycles 0→2→4→8→0, so the fifth press is back at 2; render scale cycles
        // 1→1.25→1.5→0.75→1.
        Assert.Equal(new[] { 2, 4, 8, 0, 2 }, seenAA);
        Assert.Equal(new[] { 1.25f, 1.5f, 0.75f, 1f, 1.25f }, seenScale);
        OVR_Performance profiles = GameObject.Find("OVR_Performance").GetComponent<OVR_Performance>();
        profiles.HighProfile();
        // AA reads 4 after either profile, even though the last dev press left it at 2. Only CPU
        // and GPU levels differ: 3 for High, 0 for Low.
        Assert.Equal((3, 3, 4), (OVRPlugin.cpuLevel, OVRPlugin.gpuLevel, QualitySettings.antiAliasing));
        profiles.LowProfile();
        Assert.Equal((0, 0, 4), (OVRPlugin.cpuLevel, OVRPlugin.gpuLevel, QualitySettings.antiAliasing));
    }
}
