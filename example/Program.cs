// The start (host code, not the game's): builds the game's scenes, runs its frame loop and feeds it the player's
// commands, from the arguments or else one a line from standard input, printing what each one shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Maps the three shorthand commands to the input button names they hold. `release` looks names
    /// up here too, so `release fire` frees the same button that `fire` held, while any other name
    /// is released as written.
    /// </summary>
    static readonly Dictionary<string, string> Buttons = new Dictionary<string, string> { { "fire", "ButtonR" }, { "special", "Special" }, { "reload", "Reload" } };

    public static void Main(string[] args)
    {
        // The scenes must be registered before Boot loads scene 0. The short Run then lets the
        // loop advance (in the same unit as the `wait` command) before the first state is printed.
        Host.Reset();
        Host.PrefsFile = "playerprefs.txt";
        Start.Register();
        Start.Boot();
        Host.Run(0.2f);
        Print("(start)");
        // Each command-line argument is one whole command, so a multi-word command must be quoted.
        // Without arguments, standard input is read lazily, one command per line.
        IEnumerable<string> commands = args.Length > 0 ? args : Lines();
        foreach (string command in commands)
        {
            // Checked before each command, so the commands that follow a quit request are not run.
            if (Host.QuitRequested)
            {
                break;
            }
            Run(command.Trim());
            Print(command.Trim());
        }
    }

    static IEnumerable<string> Lines()
    {
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Blank lines are skipped, and the loop ends when ReadLine returns null at the end of
            // input.
            if (line.Trim().Length > 0)
            {
                yield return line;
            }
        }
    }

    static void Run(string command)
    {
        string[] p = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        KeyCode key = KeyCode.Escape;
        try
        {
            // A command with too few words, such as `move 1`, throws IndexOutOfRangeException. A
            // blank argument splits to an empty array and throws here too. Both are caught below
            // and printed as errors.
            switch (p[0])
            {
                // Enum.Parse is case-sensitive, and an unknown key name throws an
                // ArgumentException, which is reported like any other failure.
                case "key": if (p.Length > 1) Host.SetKey(key = Enum.Parse<KeyCode>(p[1]), true); else Host.PressAnyKey(); break;
                case "move": Host.SetAxis("HorizontalL", F(p[1])); Host.SetAxis("VerticalL", F(p[2])); break;
                case "aim": Host.SetAxis("HorizontalR", F(p[1])); Host.SetAxis("VerticalR", F(p[2])); break;
                case "fire": case "special": case "reload": Host.SetButton(Buttons[p[0]], true); break;
                case "hold": Host.SetButton(p[1], true); break;
                case "axis": Host.SetAxis(p[1], F(p[2])); break;
                case "release": Host.SetButton(Buttons.TryGetValue(p[1], out string b) ? b : p[1], false); break;
                case "back": Host.SetKey(KeyCode.Escape, true); break;
                case "wait": Host.Run(F(p[1])); break;
                // When the local player is in an online room, the new player gets a null second
                // argument. Otherwise it gets a match named after the player, e.g. "ann's match".
                case "remote": PhotonNetwork.HostAddPlayer(p[1], PhotonNetwork.inRoom && !PhotonNetwork.offlineMode ? null : p[1] + "'s match"); break;
                case "leave": case "master": Player(p[0], p[1]); break;
                case "fail": PhotonNetwork.HostFailConnection(); break;
                case "headset": DetectHeadset.HostHeadsetConnected = p[1] == "on"; break;
                case "press": if (!Start.Press(p[1])) Console.WriteLine("  no button " + p[1]); break;
                case "scene": Start.OpenScene(p[1]); break;
                case "point": if (!Start.Point(p[1])) Console.WriteLine("  no button " + p[1]); break;
                // Any other first word is treated as a PhotonNetworkManager method name, and the
                // remaining words are passed as its arguments.
                default: Start.Call(p[0], p[1..]); break;
            }
        }
        catch (Exception e)
        {
            // Start.Call invokes the method through reflection, which wraps that method's own
            // exception. Unwrapping it prints the real error type and message.
            Exception inner = e is TargetInvocationException t ? t.InnerException : e;
            Console.WriteLine("  error: " + inner.GetType().Name + ": " + inner.Message);
        }
        // This runs after every command, including failed ones, so each command gets a short run
        // before its state is printed. A key set down by `key` is lifted after that run, while
        // buttons stay held until `release`.
        Host.Run(0.1f);
        Host.SetKey(key, false);
    }

    /// <summary>That phone leaves the local room, or the server makes it the room's host.</summary>
    static void Player(string command, string name)
    {
        // Array.Find returns the first player with that exact nickname, or null when there is
        // none.
        PhotonPlayer player = Array.Find(PhotonNetwork.playerList, x => x.NickName == name);
        if (player == null)
        {
            Console.WriteLine("  no player " + name);
        }
        else if (command == "leave")
        {
            PhotonNetwork.HostRemovePlayer(player);
        }
        else
        {
            PhotonNetwork.HostSetMasterClient(player);
        }
    }

    static float F(string s)
    {
        // The invariant culture makes "0.5" parse the same on any machine locale, while "0,5"
        // throws.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Print(string command)
    {
        Console.WriteLine("> " + command);
        // The Information text's newlines are replaced so that each command's report keeps its
        // fixed three lines.
        Console.WriteLine("  menu: " + Start.Menus() + "  |  info: " + Start.Info().Replace("\n", " / "));
        Console.WriteLine("  " + Start.State());
    }
}
