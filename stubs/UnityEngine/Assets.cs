// Stand-in for the Unity engine: renderers, text, sound, assets, the web request and the saved
// preferences, with only the members the game's scripts call. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        /// <summary>
        /// The property name is ignored and the one color is always set; Unity sets only the named
        /// shader property.
        /// </summary>
        public void SetColor(string propertyName, Color value) { color = value; }
    }

    public class Renderer : Component
    {
        private Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }

        internal override Component CloneFor(GameObject owner)
        {
            Renderer r = (Renderer)base.CloneFor(owner);
            r.mat = new Material { color = material.color };
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Sounds are printed: the clip's name and the volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() => Say(clip, volume);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Say(clip, volume);

        private static void Say(AudioClip clip, float volume) =>
            Engine.Out.WriteLine("sound: " + (clip ? clip.name : "none") + " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Resources/ beside the built program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A path under Resources/ without its extension, as in Unity.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
                return null;
            // Any file matching the name, whatever its extension, is read as text and returned
            // only when T accepts a TextAsset, otherwise null; Unity loads the asset of type T
            // built from a Resources folder.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return new TextAsset(Path.GetFileName(path), File.ReadAllText(file)) as T;
            return null;
        }

        /// <summary>
        /// Does nothing here; Unity's returns an AsyncOperation and frees assets no longer
        /// referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// A real HTTP GET, made when the request is created. The setting WORDGAME_SERVER replaces
    /// http://www.wordgame.example in the address; without it the request fails with an error.
    /// </summary>
    public class WWW
    {
        public const string Site = "http://www.wordgame.example";
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = "";
        public string error { get; }
        /// <summary>
        /// Always true here, since the constructor waits for the response; in Unity it turns true
        /// only when the download finishes.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            string server = Environment.GetEnvironmentVariable("WORDGAME_SERVER");
            if (!string.IsNullOrEmpty(server))
                url = url.Replace(Site, server.TrimEnd('/'));
            if (url.StartsWith(Site))
            {
                error = "no word server: WORDGAME_SERVER is not set";
                return;
            }
            try
            {
                HttpResponseMessage response = http.GetAsync(url).Result;
                if (response.IsSuccessStatusCode)
                    text = response.Content.ReadAsStringAsync().Result;
                else
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    /// <summary>
    /// Kept in a file, so a later run reads what an earlier one saved: the setting WORDGAME_PREFS
    /// names it, by default ~/.config/wordgame/playerprefs.txt. One "key TAB value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string File =>
            Environment.GetEnvironmentVariable("WORDGAME_PREFS") is string f && f != "" ? f
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "wordgame", "playerprefs.txt");

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] kv = line.Split('\t', 2);
                        if (kv.Length == 2)
                            prefs[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                    }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static void Save()
        {
            if (prefs == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in prefs)
                lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            System.IO.File.WriteAllLines(File, lines);
        }
    }
}

namespace Boo.Lang
{
    public static class Builtins
    {
        /// <summary>Runs the program with its arguments and gives back what it printed.</summary>
        public static string shell(string filename, string arguments)
        {
            UnityEngine.Engine.Out.WriteLine("shell: " + filename + " " + arguments);
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(filename, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
