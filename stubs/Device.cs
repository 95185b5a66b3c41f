// Stand-in for Unity's device and application services (UnityEngine): PlayerPrefs kept in a file under
// persistentDataPath, Application, SystemInfo, QualitySettings, Debug, Random, and audio and particles
// that make no sound and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static int GetInt(string key) => Data.ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => Data.ints[key] = value;

        public static string GetString(string key) => Data.strings.TryGetValue(key, out string value) ? value : string.Empty;

        public static void SetString(string key, string value) => Data.strings[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        internal static void Unload()
        {
            store = null;
        }
    }

    public static class Application
    {
        public const string DataPathSetting = "SLIDING_BLOCKS_DATA";
        public static int targetFrameRate = -1;
        public static bool quitting;

        public static string persistentDataPath => Environment.GetEnvironmentVariable(DataPathSetting) is string path && path != string.Empty
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SlidingBlocks");

        /// <summary>
        /// Saves and sets a flag, but the program carries on, unlike Unity, which closes the
        /// application.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed value here, unlike Unity, which reports the device's graphics memory.
        /// </summary>
        public static int graphicsMemorySize = 1024;
        public static int processorCount => Environment.ProcessorCount;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds
        /// differently each run.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>
        /// This never returns max, unlike Unity's float Range, whose max is inclusive.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        internal static void Reset()
        {
            generator = new System.Random(0);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        private bool playing;
        private float startedAt;

        public bool isPlaying => playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
