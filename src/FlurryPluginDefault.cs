/*
 * An event logger that does nothing, used by FlurryManager outside iOS builds.
 */
using UnityEngine;

public class FlurryPluginDefault : MonoBehaviour
{
	public static void LogEvent(string eventName, string eventParams)
	{
		
	}
}
