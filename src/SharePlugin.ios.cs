/*
 * Binds native iOS share and rating functions linked into the player; Awake starts the rating
 * prompt with appID only on an iPhone player and deactivates this object elsewhere.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class SharePluginIOS : MonoBehaviour
{
	[DllImport ("__Internal")]
	public static extern void SetShareManagerCallbackHandler(string target);

	[DllImport ("__Internal")]
	public static extern void Share(string text, string url);

	[DllImport ("__Internal")]
	public static extern void StartAppirater(string appID);

	public string url;
	public static SharePluginIOS instance;

	public string appID;

	void Awake()
	{
		instance = this;

		if (Application.platform == RuntimePlatform.IPhonePlayer) StartAppirater(appID);
		else gameObject.SetActive(false);
	}

	public static void ShareWithURL(string text)
	{
		// Uses the instance set in Awake and its inspector url.
		Share(text, instance.url);
	}
}
