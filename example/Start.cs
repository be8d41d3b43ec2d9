// The start's entry points (host code, not the game's): registers the prefabs and every scene the game loads by
// name, boots the MainMenu, reads back what the console and the tests show (menu, Information, state), and clicks and
// points at the menus' buttons as the player does.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Start
{
    static EventTrigger pointed;

    public static void Register()
    {
        Prefabs.Build();
        Host.RegisterScene("MainMenu", MainMenuScene.Build);
        Host.RegisterScene("Island", IslandScene.Build);
        for (int n = 1; n <= 10; n++)
        {
            int level = n;
            Host.RegisterScene("level_" + n, () => LevelScene.Build(level));
        }
        Host.RegisterScene("level_20", () => LevelScene.Build(20));
        Host.RegisterScene("Test", TestScene.Build);
    }

    public static void Boot()
    {
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    /// <summary>A developer opens a scene beside the game's (the start's `scene NAME`).</summary>
    public static void OpenScene(string name)
    {
        SceneManager.LoadScene(name, LoadSceneMode.Additive);
    }

    /// <summary>The active MENU_* objects of PhotonNetworkManager, comma-separated.</summary>
    public static string Menus()
    {
        PhotonNetworkManager manager = PhotonNetworkManager.photonNetworkManager;
        return manager == null ? "" : string.Join(",", typeof(PhotonNetworkManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.Name.StartsWith("MENU_") && ((GameObject)f.GetValue(manager)).activeInHierarchy).Select(f => f.Name));
    }

    public static string Info()
    {
        return Information.information == null ? "" : Information.information.GetComponent<Text>().text;
    }

    public static string State()
    {
        PhotonNetworkManager manager = PhotonNetworkManager.photonNetworkManager;
        MechPlayerController player = manager.localPlayer;
        string mech = player == null ? "no mech" : string.Format("health {0:0} at ({1:0.0}, {2:0.0}, {3:0.0})",
            player.GetComponent<Player_SyncHealth>().health, player.transform.position.x, player.transform.position.y, player.transform.position.z);
        bool online = PhotonNetwork.inRoom && !PhotonNetwork.offlineMode;
        return string.Format("mode {0}, level {1}, {2}, kills {3}, score {4}", PhotonNetworkManager.ConnectionMode, manager.currentLevel, mech,
            Stage_Clear.stageClear != null ? Stage_Clear.stageClear.killedEnemies : 0, online ? PhotonNetwork.player.GetScore() : manager.totalScore);
    }

    /// <summary>A public PhotonNetworkManager method by name, its arguments parsed to the parameter types.</summary>
    public static void Call(string method, params string[] args)
    {
        MethodInfo m = typeof(PhotonNetworkManager).GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
        {
            throw new ArgumentException("no command or PhotonNetworkManager method " + method + " with " + args.Length + " argument(s)");
        }
        m.Invoke(PhotonNetworkManager.photonNetworkManager, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>Clicks the button at that path under the menus as a player does (only a live, interactable one acts);
    /// false when there is no button there.</summary>
    public static bool Press(string path)
    {
        Button button = UnderMenus<Button>(path);
        if (button == null)
        {
            return false;
        }
        button.Press();
        return true;
    }

    /// <summary>The pointer moves onto the object at that path under the menus: it leaves the one pointed at before
    /// and enters this one. False when nothing shown there takes pointer events.</summary>
    public static bool Point(string path)
    {
        EventTrigger trigger = UnderMenus<EventTrigger>(path);
        if (trigger == null || !trigger.gameObject.activeInHierarchy)
        {
            return false;
        }
        if (pointed != null)
        {
            pointed.OnPointerExit(new PointerEventData());
        }
        pointed = trigger;
        trigger.OnPointerEnter(new PointerEventData());
        return true;
    }

    static T UnderMenus<T>(string path) where T : Component
    {
        Transform t = PhotonNetworkManager.photonNetworkManager.transform.Find("MENUS/" + path);
        return t == null ? null : t.GetComponent<T>();
    }
}
