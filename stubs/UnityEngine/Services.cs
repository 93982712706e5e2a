// Stand-in for the Unity engine (not Unity): resources, input, time, screen, log, prefs and system facts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// reads <folder>/<path>.<ext>; the same path gives the same object
		public static Object Load(string path)
		{
			Object o;
			if (!cache.TryGetValue(path, out o)) {
				o = read(Path.Combine(Engine.resourcesFolder, path));
				if (o != null) { o.name = Path.GetFileName(path); cache[path] = o; }
			}
			return o;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (type == typeof(Material) && o is Font) { return ((Font)o).material; }
			return type.IsInstanceOfType(o) ? o : null;
		}

		static Object read(string path)
		{
			string dir = Path.GetDirectoryName(path);
			if (!Directory.Exists(dir)) { return null; }
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files) {
				switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".txt":
					TextAsset text = new TextAsset();
					text.text = File.ReadAllText(file);
					return text;
				case ".png":
					// width and height from the IHDR chunk
					byte[] head = new byte[24];
					using (FileStream fs = File.OpenRead(file)) { fs.ReadExactly(head, 0, 24); }
					return new Texture2D(bigEndian(head, 16), bigEndian(head, 20));
				case ".ttf": case ".otf":
					return new Font();
				case ".wav": case ".ogg": case ".mp3":
					return new AudioClip();
				case ".prefab":
					// A prefab gives an empty GameObject with only a Transform, unlike Unity,
					// which loads its saved components and children.
					return new GameObject(false);
				}
			}
			return null;
		}

		static int bigEndian(byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}

		/// <summary>
		/// This frees nothing, so every loaded asset stays in the cache until Engine.reset.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Input
	{
		// set by the host between frames: buttons and keys held by name, axes, the mouse in screen pixels
		public static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> last = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		/// <summary>
		/// This stub never reports touches, and GetTouch throws for any index.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !last.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && last.Contains(buttonName); }
		public static bool GetKey(string name) { return GetButton(name); }
		public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetKeyUp(string name) { return GetButtonUp(name); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280x720, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor;
		public static bool showCursor = true;

		public static Resolution[] resolutions
		{
			get { Resolution r = new Resolution(); r.width = width; r.height = height; r.refreshRate = 60; return new Resolution[] { r }; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class PlayerPrefs
	{
		// kept in memory; Save() writes them to this file, which the next start reads
		public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Hisyo", "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> all()
		{
			if (prefs == null) {
				prefs = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int tab = line.IndexOf('\t');
						if (0 < tab) { prefs[line.Substring(0, tab)] = line.Substring(tab + 1); }
					}
				}
			}
			return prefs;
		}

		internal static void reload() { prefs = null; }

		public static void SetInt(string key, int value) { all()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { all()[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { all()[key] = value; }

		public static int GetInt(string key, int defaultValue)
		{
			string s; int v;
			return all().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s; float v;
			return all().TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key)
		{
			string s;
			return all().TryGetValue(key, out s) ? s : "";
		}

		public static void DeleteKey(string key) { all().Remove(key); }
		public static void DeleteAll() { all().Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in all()) { lines.Add(kv.Key + "\t" + kv.Value); }
			File.WriteAllLines(file, lines);
		}
	}

	// what .NET knows of this machine; no graphics device here
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; } }
		public static int maxTextureSize { get { return 0; } }
	}

	public static class Application
	{
		/// <summary>
		/// This always reports LinuxPlayer, whatever system the host actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// the language of this machine's user interface
		public static SystemLanguage systemLanguage
		{
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				SystemLanguage lang;
				if (culture.Name == "") { return SystemLanguage.Unknown; }
				string english = CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(english, out lang) ? lang : SystemLanguage.Unknown;
			}
		}

		// the host ends the run
		public static void Quit() { }
	}
}
