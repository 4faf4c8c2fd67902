// Stand-in for the Unity engine: Debug, Application, PlayerPrefs (a file), Resources, Time and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string itemName) { } }

    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public static class Time
    {
        public static float time => (float)PlayerLoop.time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime => PlayerLoop.FrameTime;
        /// <summary>
        /// Fixed at 0.02 and read-only here, while Unity's fixedDeltaTime can be set (0.02 is only
        /// its default).
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Log lines go to standard output, warnings and errors marked, and to every log callback.</summary>
    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(message, LogType.Log, "");

        public static void LogWarning(object message, Object context = null) => Write(message, LogType.Warning, "WARNING: ");

        public static void LogError(object message, Object context = null) => Write(message, LogType.Error, "ERROR: ");

        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception, "ERROR: ");

        /// <summary>Pauses the editor; nothing in a build.</summary>
        public static void Break() { }

        /// <summary>
        /// Callbacks always get an empty stack trace, whereas Unity passes one with errors and
        /// exceptions.
        /// </summary>
        static void Write(object message, LogType type, string mark)
        {
            Console.WriteLine(mark + message);
            foreach (Application.LogCallback callback in Application.logCallbacks.ToArray())
                callback(message?.ToString(), "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static readonly List<LogCallback> logCallbacks = new List<LogCallback>();

        /// <summary>
        /// Always false here, whereas Unity answers true when running inside the editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>The save folder, set by the host.</summary>
        public static string persistentDataPath { get; internal set; }

        public static void RegisterLogCallback(LogCallback handler) => logCallbacks.Add(handler);

        /// <summary>The host stops and saves the prefs.</summary>
        public static void Quit() => PlayerLoop.quitRequested = true;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Kept in PlayerPrefs.json in the save folder: read on first use, written by Save and when the host stops.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        internal static void Reload() => values = null;

        static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = "i:" + value;

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetString(string key, string value) => Values[key] = "s:" + value;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>For the host: what Unity would find under Assets/Resources/path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }
}
