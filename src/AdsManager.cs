using UnityEngine;
#if UNITY_IPHONE
using AdsPlugin = AdsPluginIOS;
#else
using AdsPlugin = AdsPluginDefault;
#endif

/// <summary>
/// Shows the banner unless the ad-removal product has been bought, and hides it when that purchase
/// succeeds.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	public bool autoShow;
	public string identifier;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		if (autoShow) {
			if(!IsAdFree()) 
				Add();
		}

		// Subscribes in Start, not Awake, because StoreManager.instance has to be assigned first.
		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
	}

    public void Add()
    {
        AdsPlugin.AdsAdd();
    }

    public void Remove()
    {
        AdsPlugin.AdsRemove();
    }

	void OnPurchaseDone (string id, bool success)
	{
		if (id == identifier && success)
			Remove ();
	}

	public bool IsAdFree()
	{
        
		return StoreManager.instance.IsPurchased (identifier);
	}
}
