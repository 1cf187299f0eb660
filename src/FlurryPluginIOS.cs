/*
 * Starts the native Flurry session with the Inspector key in Awake, only on an iPhone player. It
 * forwards each event name and JSON parameter string to native code.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class FlurryPluginIOS : MonoBehaviour
{
	public string key;
	
	[DllImport ("__Internal")]
	public static extern void FlurryLogEvent(string eventName, string eventParams);
	
	[DllImport ("__Internal")]
	public static extern void FlurryStart(string key);
	
	void Awake()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive(false);
			return;
		}
		
		FlurryStart (key);
	}

	public static void LogEvent(string eventName, string eventParams)
	{
		FlurryLogEvent (eventName, eventParams);
	}
}
