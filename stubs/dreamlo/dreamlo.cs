// Stand-in for the dreamlo leaderboard scripts (dreamloLeaderBoard, dreamloLeaderMultiBoard,
// dreamloLeaderEndlessBoard). The outside web service is replaced by an in-memory store, emptied by Host.Reset.
// AddScore keeps each name's best; LoadScores writes the board, best first, into PhotonNetworkManager's array for
// that board in the format of its Oculus leaderboard callbacks (name padded and cut to 12, newline, score), and the
// multiplayer board then refreshes MENU_SCORE's Score_Table as GetLeaderboardMultiCallback does. The game's types are
// reached by reflection because the stand-ins are a separate assembly (in Unity the scripts compile with the game).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public static dreamloLeaderBoard GetSceneDreamloLeaderboard()
    {
        return DreamloStore.FindInScene<dreamloLeaderBoard>();
    }

    public void AddScore(string playerName, int totalScore)
    {
        DreamloStore.Add("campaign", playerName, totalScore);
    }

    public void LoadScores()
    {
        DreamloStore.Load("campaign", "scoreBoardSinglePlayer", false);
    }
}

public class dreamloLeaderMultiBoard : MonoBehaviour
{
    public static dreamloLeaderMultiBoard GetSceneDreamloLeaderboard()
    {
        return DreamloStore.FindInScene<dreamloLeaderMultiBoard>();
    }

    public void AddScore(string playerName, int totalScore)
    {
        DreamloStore.Add("multiplayer", playerName, totalScore);
    }

    public void LoadScores()
    {
        DreamloStore.Load("multiplayer", "scoreBoardMultiPlayer", true);
    }
}

public class dreamloLeaderEndlessBoard : MonoBehaviour
{
    public static dreamloLeaderEndlessBoard GetSceneDreamloLeaderboard()
    {
        return DreamloStore.FindInScene<dreamloLeaderEndlessBoard>();
    }

    public void AddScore(string playerName, int totalScore)
    {
        DreamloStore.Add("endless", playerName, totalScore);
    }

    public void LoadScores()
    {
        DreamloStore.Load("endless", "scoreBoardEndlessPlayer", false);
    }
}

internal static class DreamloStore
{
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Dictionary<string, Dictionary<string, int>> boards = new Dictionary<string, Dictionary<string, int>>();

    static void HostReset()
    {
        boards.Clear();
    }

    /// <summary>The board script on an active object of the loaded scenes, or null.</summary>
    internal static T FindInScene<T>() where T : Component
    {
        foreach (GameObject go in Host.LiveObjects)
        {
            T board = go.activeInHierarchy ? go.GetComponent<T>() : null;
            if (board != null)
            {
                return board;
            }
        }
        return null;
    }

    internal static void Add(string boardName, string playerName, int score)
    {
        Dictionary<string, int> board;
        if (!boards.TryGetValue(boardName, out board))
        {
            boards[boardName] = board = new Dictionary<string, int>();
        }
        int best;
        if (!board.TryGetValue(playerName, out best) || score > best)
        {
            board[playerName] = score;
        }
    }

    internal static void Load(string boardName, string arrayField, bool refreshScoreTable)
    {
        Type managerType = Type.GetType("PhotonNetworkManager, Assembly-CSharp");
        UnityEngine.Object manager = managerType == null ? null : managerType.GetField("photonNetworkManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null) as UnityEngine.Object;
        if (manager == null)
        {
            return;
        }
        string[] lines = (string[])managerType.GetField(arrayField, AnyInstance).GetValue(manager);
        Dictionary<string, int> board;
        if (lines != null && boards.TryGetValue(boardName, out board))
        {
            int i = 0;
            foreach (KeyValuePair<string, int> entry in board.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).Take(lines.Length))
            {
                lines[i++] = entry.Key.PadRight(12).Substring(0, 12) + "\n" + entry.Value.ToString();
            }
        }
        if (refreshScoreTable)
        {
            GameObject menuScore = (GameObject)managerType.GetField("MENU_SCORE", AnyInstance).GetValue(manager);
            Component scoreTable = menuScore.GetComponents<Component>().First(c => c.GetType().Name == "Score_Table");
            Host.InvokeMessage(scoreTable, "UpdateScores", new object[0]);
        }
    }
}
