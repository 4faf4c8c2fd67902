// Stand-in for the anti-cheat SDK (CodeStage.AntiCheat.ObscuredTypes): values are kept plainly, in PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keys and values go into PlayerPrefs as they are, unlike the anti-cheat SDK, which encrypts
    /// both.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;

        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);

        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);

        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public static void Save() => PlayerPrefs.Save();

        public static void DeleteAll() => PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Holds the plain int in memory, where the SDK keeps it encrypted.
    /// </summary>
    public struct ObscuredInt
    {
        readonly int value;

        ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);

        public static implicit operator int(ObscuredInt value) => value.value;

        public override string ToString() => value.ToString();
    }
}
