// Stand-in for the Unity engine's PlayerPrefs: the saved keys of the game, kept as JSON in a file
// so that they outlast the run. The file is $PLAYERPREFS_PATH, or playerprefs.json in the user's
// application-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> keys;

        public static string path =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != ""
                ? p
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "zombie-game", "playerprefs.json");

        static Dictionary<string, JsonElement> Keys
        {
            get
            {
                if (keys == null)
                    keys = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                        : new Dictionary<string, JsonElement>();
                return keys;
            }
        }

        static void Set(string key, object value)
        {
            // Each Set writes the whole file at once, whereas Unity keeps changes in memory until
            // Save is called or the game quits.
            Keys[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Keys.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            Keys.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Keys.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static bool HasKey(string key) => Keys.ContainsKey(key);

        public static void DeleteAll()
        {
            Keys.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Keys));
        }
    }
}
