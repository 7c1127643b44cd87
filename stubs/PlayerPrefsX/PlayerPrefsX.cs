// Replacement for PlayerPrefsX (the ArrayPrefs2 community script; GetBool/SetBool): a bool kept in PlayerPrefs as the int 1 or 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false) => PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}
