// Stand-in for Unity (UnityEngine.Application, RuntimePlatform, SystemLanguage, SystemInfo, PlayerPrefs, Random):
// the host sets the folders (Application.persistentDataPath, dataPath); Quit sends OnApplicationQuit and raises
// Application.isQuitRequested, which the host's loop reads; PlayerPrefs live in memory and are written to
// <persistentDataPath>/PlayerPrefs.json on each change and on Save; Random is seeded (0, or InitState).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, LinuxPlayer }
    public enum SystemLanguage { English }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "zaltanix-persistent");
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static bool isEditor => false;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isQuitRequested { get; private set; }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            if (isQuitRequested) return;
            isQuitRequested = true;
            PlayerLoop.SendToAll("OnApplicationQuit");
        }
        internal static void Reset() { isQuitRequested = false; targetFrameRate = -1; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || f != file)
                {
                    file = f;
                    values = File.Exists(f) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, char kind) => Values.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;
        static void Set(string key, char kind, string value) { Values[key] = kind + ":" + value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save()
        {
            var json = JsonConvert.SerializeObject(Values);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }
        internal static void Reset() => values = null;
    }

    public static class Random
    {
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
