using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends analytics events to Flurry, with optional parameters encoded as JSON.
/// </summary>
public class FlurryManager : MonoBehaviour
{
	public static FlurryManager instance;
	
	void Awake()
	{
		instance = this;
	}

	public void LogEvent(string eventName)
	{
		FlurryPluginIOS.LogEvent (eventName, null);
	}
	
	/// <summary>
	/// The dictionary is serialized to one JSON string because the native call only takes strings.
	/// </summary>
	public void LogEvent(string eventName, Dictionary<string, string> dict)
	{
		FlurryPluginIOS.LogEvent (eventName, MiniJSON.Json.Serialize (dict));
	}
}
