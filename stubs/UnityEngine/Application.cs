// Stand-in for the engine's statics: Application (scenes, URLs), Time (simulated frames of 1/30 s),
// Screen, Input, Debug (a printed line), PlayerPrefs (kept in a JSON file: env GAME_PREFS, default
// PlayerPrefs.json in the working folder) and Resources (texts from Resources/JSON beside the binary,
// prefabs as the scene list describes them, else blank placeholder objects).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public enum SystemLanguage {
		English,
		Korean,
	}

	public static class Application {
		internal static string level = "";

		public static string loadedLevelName { get { return level; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
		}

		/// <summary>
		/// The scene loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("url: " + url);
		}
	}

	public static class Time {
		static float scale = 1f;

		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float deltaTime { get { return Engine.FrameTime * scale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
	}

	public static class Screen {
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Input {
		internal static GameObject tapped;	// the 3D object the host's "tap" names

		/// <summary>
		/// Always the zero vector in this stub, unlike Unity, which gives the pointer's screen
		/// position.
		/// </summary>
		public static Vector3 mousePosition { get { return new Vector3(); } }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> prefs;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.json"; }
		}

		static Dictionary<string, JsonElement> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				}
				return prefs;
			}
		}

		static void Set(string key, object value) {
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			// The whole file is rewritten on each set here, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}

		public static bool HasKey(string key) {
			return Prefs.ContainsKey(key);
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
		}

		public static float GetFloat(string key) {
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue) {
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
		}

		public static string GetString(string key) {
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static void SetFloat(string key, float value) {
			Set(key, value);
		}

		public static void SetString(string key, string value) {
			Set(key, value);
		}
	}

	public class TextAsset : Object {
		string text;

		internal TextAsset(string text) {
			this.text = text;
		}

		public override string ToString() {
			return text;
		}
	}

	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) {
			Object obj;
			if (loaded.TryGetValue(path, out obj)) return obj;
			// A path with no file and no described prefab gives a blank GameObject here, where
			// Unity's Resources.Load gives null.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".json")) obj = new TextAsset(File.ReadAllText(file + ".json"));
			else if (File.Exists(file + ".txt")) obj = new TextAsset(File.ReadAllText(file + ".txt"));
			else obj = Engine.Prefab(path) ?? new GameObject(Path.GetFileName(path), true);
			return loaded[path] = obj;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			// The type argument is ignored in this stub, unlike Unity, which returns only an asset
			// of that type.
			return Load(path);
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path) as T;
		}
	}
}
