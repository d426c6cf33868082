// Stand-in for the PlayerPrefsX helper script: a long is kept as two ints in PlayerPrefs, and
// reads 0 when unset.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetInt(key + "_lowBits", (int)value);
        PlayerPrefs.SetInt(key + "_highBits", (int)(value >> 32));
    }

    public static long GetLong(string key)
    {
        return ((long)PlayerPrefs.GetInt(key + "_highBits") << 32) | (uint)PlayerPrefs.GetInt(key + "_lowBits");
    }
}
