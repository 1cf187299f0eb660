/*
 * Keeps preferences in one static dictionary shared across the app, read from and written to a
 * plain JSON file under the persistent data path; the secret argument is taken but not used.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class SecurityPluginDefault : MonoBehaviour
{
	public static Dictionary<string, object> datas = new Dictionary<string, object>();

	public static void LoadPrefs(string file, string secret)
	{
		string path = Path.Combine(Application.persistentDataPath, file);
		if (File.Exists(path))
		{
			string jsonString = File.ReadAllText(path);
			// A file whose content is not a JSON object leaves an empty dictionary.
			datas = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object> ?? new Dictionary<string, object>();
		}
		else
		{
			// With no file, entries from an earlier load are dropped.
			datas.Clear();
		}
	}

	public static object GetValue(string key)
	{
		if (datas.ContainsKey(key) == false) return null;
		return datas[key];
	}

	public static void SetValue(string key, object value)
	{
		datas[key] = value;
	}

	public static void Save(string file, string secret)
	{
		string path = Path.Combine(Application.persistentDataPath, file);
		File.WriteAllText(path, MiniJSON.Json.Serialize(datas));
	}
}
