// Stand-in for the PlayerPrefsX script (bool and array prefs over PlayerPrefs), which is not in
// this repository: a small working replacement, the arrays kept as JSON strings.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
    public static bool GetBool(string name, bool defaultValue) { return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue; }

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<int[]>(PlayerPrefs.GetString(key)) : new int[0];
    }

    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
        return true;
    }

    public static string[] GetStringArray(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
    }
}
