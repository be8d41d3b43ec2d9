// Stand-in for the PlayerPrefsX script (array and bool preferences over PlayerPrefs; the original is not available
// here): bools are stored as ints 0/1, arrays as strings ("1011" for bools, "5,0,-3" for ints). A missing key reads
// as false or as an empty array.
using System;
using UnityEngine;

public class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool SetBoolArray(string key, bool[] boolArray)
    {
        char[] chars = new char[boolArray.Length];
        for (int i = 0; i < boolArray.Length; i++)
        {
            chars[i] = boolArray[i] ? '1' : '0';
        }
        PlayerPrefs.SetString(key, new string(chars));
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        bool[] values = new bool[stored.Length];
        for (int i = 0; i < stored.Length; i++)
        {
            values[i] = stored[i] == '1';
        }
        return values;
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored.Length == 0 ? new int[0] : Array.ConvertAll(stored.Split(','), int.Parse);
    }
}
