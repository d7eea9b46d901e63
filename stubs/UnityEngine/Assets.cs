// Stand-in for Unity's assets and platform services: Application (the build output is the data
// folder), Resources (prefabs the host registered, XML text under <dataPath>/Resources), PlayerPrefs
// (kept in PlayerPrefs.json in the working directory), WWW (reads file:// URLs and paths), art and
// sound assets (blank; a one-shot prints its clip's name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static string dataPath
        {
            // Unlike Unity, where this is the project's Assets folder in the editor or the
            // player's data folder, here it is the directory the host program runs from, with no
            // trailing slash.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static RuntimePlatform platform
        {
            // This is always LinuxPlayer, whatever the machine, while Unity reports the platform
            // it actually runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string identifier
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name; }
        }

        public static string version
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version.ToString(); }
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// The host's stand-in for a prefab saved under Assets/Resources: it leaves the scene.
        /// </summary>
        public static void Register(string path, GameObject prefab)
        {
            Engine.MarkAsset(prefab);
            assets[path] = prefab;
        }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset))
            {
                return asset;
            }
            string file = Path.Combine(Application.dataPath, "Resources", path + ".xml");
            // Only registered prefabs and .xml text files are found here, while Unity loads any
            // asset type saved under a Resources folder.
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.json";

        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static Store Prefs
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FileName) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FileName)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs.Ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs.Strings[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(FileName, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>
    /// Reads the whole file when made, so it is done at once; a coroutine that yields it resumes on
    /// the next frame.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text { get; }
        public string error { get; }

        public bool isDone
        {
            get { return true; }
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            // Prints the clip's name instead of playing it, as Unity would.
            Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
