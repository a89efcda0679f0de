// Stand-in for the rest of UnityEngine the game touches (not the real Unity engine): prefs, app, resources, small components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept as JSON at Host.PrefsPath; values are stored as "i:5", "f:0.5", "s:text".
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> data;

        private static Dictionary<string, string> Data => data ??= File.Exists(Host.PrefsPath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsPath))
            : new Dictionary<string, string>();

        private static string Get(string key, char kind) => Data.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(2) : null;

        private static void Set(string key, char kind, string value)
        {
            Data[key] = kind + ":" + value;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or a normal quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save() => File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(Data));
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, Android, IPhonePlayer }

    public static class Application
    {
        private static string streaming;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static string dataPath => AppContext.BaseDirectory + "Assets";

        public static string streamingAssetsPath
        {
            get => streaming ?? dataPath + "/StreamingAssets";
            // Assigning a value replaces the derived path, while Unity's property has no setter.
            set => streaming = value;
        }

        public static void Quit() => Host.Quitting = true;
    }

    public static class Resources
    {
        // A Sprite named after the file when <dataPath>/Resources/<path>.<any extension> exists.
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            // Only requests that a Sprite satisfies can succeed, and every other asset type gives
            // null, while Unity loads any asset type found under Resources.
            if (!typeof(T).IsAssignableFrom(typeof(Sprite)) || !Directory.Exists(dir) || Directory.GetFiles(dir, file + ".*").Length == 0)
            {
                return null;
            }
            return (T)(Object)new Sprite(file);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Animator : Behaviour
    {
    }

    public class TrailRenderer : Component
    {
        public float time = 5f;
        public float startWidth = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName) => menuItem = itemName;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types) => this.types = types;
    }
}

namespace UnityEngine.Animations
{
    public class PositionConstraint : Behaviour
    {
        public bool constraintActive;
    }
}
