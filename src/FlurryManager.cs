using UnityEngine;
using System.Collections.Generic;
#if UNITY_IPHONE
using FlurryPlugin = FlurryPluginIOS;
#else
using FlurryPlugin = FlurryPluginDefault;
#endif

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
		FlurryPlugin.LogEvent (eventName, null);
	}
	
	/// <summary>
	/// The dictionary is serialized to one JSON string because the native call only takes strings.
	/// </summary>
	public void LogEvent(string eventName, Dictionary<string, string> dict)
	{
		FlurryPlugin.LogEvent (eventName, MiniJSON.Json.Serialize (dict));
	}
}
