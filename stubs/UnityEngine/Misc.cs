// Stand-in for the Unity engine's camera, preferences, application, renderer and Android bridge
// (Camera, PlayerPrefs, Application, Renderer, MeshRenderer, Material, AndroidJavaClass, AndroidJavaObject).
// The Android bridge is a stand-in for the activity's ad service: it shows no ad, it logs each call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - pixelWidth / 2f) * unitsPerPixel, at.y + (position.y - pixelHeight / 2f) * unitsPerPixel, at.z + position.z);
        }
    }

    /// <summary>Ints held in memory, read from a key=value file at first use and written back by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "battle-game", "playerprefs.txt");
        static Dictionary<string, int> loaded;

        /// <summary>The file the preferences live in; the host may point it elsewhere, and they are read from there.</summary>
        public static string FilePath { get => path; set { path = value; loaded = null; } }

        static Dictionary<string, int> values
        {
            get
            {
                if (loaded != null) return loaded;
                loaded = new Dictionary<string, int>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int at = line.LastIndexOf('=');
                        if (at > 0 && int.TryParse(line.Substring(at + 1), out int v)) loaded[line.Substring(0, at)] = v;
                    }
                return loaded;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
            PlayerPrefs.Save();
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AndroidJavaObject
    {
        /// <summary>Every call made through the bridge, as "method(arguments)".</summary>
        public static readonly List<string> Calls = new List<string>();

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(",", args) + ")";
            Calls.Add(call);
            Debug.Log("AndroidJavaObject: " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
