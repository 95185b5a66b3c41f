// Stand-in for the PlayerPrefsX helper: int arrays kept in PlayerPrefs as comma-separated strings.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return value == string.Empty ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
    }
}
