// Stand-in for Unity's Application, PlayerPrefs, Debug and Screen on this machine's player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		static string mDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "slide-puzzle");

		/// <summary>Settable so each test and run can keep its own files.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(mDataPath); return mDataPath; }
			set { PlayerPrefs.Forget(); mDataPath = value; }
		}

		/// <summary>
		/// Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the player
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// The system language comes from the environment: LANG zh* is Chinese.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}
	}

	/// <summary>Preferences kept in a JSON file under persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static string GetString(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		/// <summary>Every line logged, for whoever watches the console.</summary>
		public static event Action<string> logged;

		public static void Log(object message) { Write(Convert.ToString(message)); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }

		static void Write(string line)
		{
			Console.WriteLine(line);
			if (logged != null) logged(line);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Writable fields with fixed defaults here; in Unity these are read-only properties that
		/// report the current window or display size.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}
}
