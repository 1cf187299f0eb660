/*
 * Binds the native banner calls, and on an iPhone player passes the Inspector key, secret and
 * offsets to native setup once in Awake. On other platforms the GameObject deactivates itself and
 * skips setup.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AdsPluginIOS : MonoBehaviour
{
	public static AdsPluginIOS instance;
    
    public string key;
    public string secret;
	
    public float offsetX = 0.5f;
    public float offsetY = 0.5f;
    
	[DllImport ("__Internal")]
	public static extern void AdsAdd();
	
	[DllImport ("__Internal")]
	public static extern void AdsRemove();
	
	[DllImport ("__Internal")]
	public static extern void AdsSetup(string key, string secret, float offsetX, float offsetY);
	
    void Awake()
    {
        instance = this;

		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive (false);
			return;
		}

		// instance was just set to this, so these are this object's own offsets.
		AdsSetup (key, secret, instance.offsetX, instance.offsetY);
    }
}
