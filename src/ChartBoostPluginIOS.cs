/*
 * Binds the native Chartboost calls that ChartBoostManager uses on iOS. On an iPhone player, Awake
 * passes the Inspector key and secret to native setup once.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ChartBoostPluginIOS : MonoBehaviour
{
	public string key;
	public string secret;

    [DllImport ("__Internal")]
    public static extern void SetChartBoostCallbackHandler(string target);

    [DllImport ("__Internal")]
    public static extern void ChartBoostCacheMoreGames();

	[DllImport ("__Internal")]
	public static extern void ChartBoostCacheInterstitial();

	[DllImport ("__Internal")]
	public static extern bool ChartBoostHasCachedInterstitial();
	
	[DllImport ("__Internal")]
	public static extern void ChartBoostShowInterstitial();
    
    [DllImport ("__Internal")]
    public static extern void ChartBoostShowMoreGames();

	[DllImport ("__Internal")]
	public static extern void ChartBoostSetup(string key, string secret);

	void Awake()
	{
		// Off the iPhone player the object deactivates itself, and no native setup is called.
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive(false);
			return;
		}

		ChartBoostSetup (key, secret);
	}
}
