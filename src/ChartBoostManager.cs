using UnityEngine;
#if UNITY_IPHONE
using ChartBoostPlugin = ChartBoostPluginIOS;
#else
using ChartBoostPlugin = ChartBoostPluginDefault;
#endif

/// <summary>
/// Receives native Chartboost callbacks by method name. Renaming the GameObject or these handler
/// methods breaks the callbacks.
/// </summary>
public class ChartBoostManager : MonoBehaviour
{
    public delegate void OnInterstitialDimissed();

	public delegate void OnInterstitialClosed();

    public delegate void OnMoreGamesDimissed();

    public delegate void OnMoreGamesClosed();

    public static ChartBoostManager instance;
    
	public event OnInterstitialDimissed interstitialDimissedHandler;

	public event OnInterstitialClosed interstitialClosedHandler;

    public bool multipleInterstitial;
	public bool autoShow;

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
        // The handler is registered with this object's name before any caching, so callbacks reach
        // it.
        ChartBoostPlugin.SetChartBoostCallbackHandler(name);
        ChartBoostPlugin.ChartBoostCacheMoreGames();

		// If autoShow is off, an interstitial is cached so a later show can use it.
		if (autoShow) {
            ShowInterstitial();
		} else {
            ChartBoostPlugin.ChartBoostCacheInterstitial();
		}
        
	}

	void OnChartBoostInterstitialDimissed ()
	{
		// A new interstitial is cached after each dismissal only when more than one is wanted.
		if (multipleInterstitial) {
            ChartBoostPlugin.ChartBoostCacheInterstitial();
		}

		if (interstitialDimissedHandler != null) {
			interstitialDimissedHandler.Invoke();
		}
	}

	void OnChartBoostInterstitialClosed ()
	{
		if (interstitialClosedHandler != null) {
			interstitialClosedHandler.Invoke ();
		}
	}

    /// <summary>
    /// Caches the next more-games page as soon as one is dismissed.
    /// </summary>
    void OnChartBoostMoreGamesDimissed()
    {
        ChartBoostPlugin.ChartBoostCacheMoreGames();
    }

    public bool HasCachedInterstitial()
    {
        return ChartBoostPlugin.ChartBoostHasCachedInterstitial();
    }

    public void ShowInterstitial()
    {
        ChartBoostPlugin.ChartBoostShowInterstitial();
    }

    /// <summary>
    /// Shows an interstitial only when one is cached, and returns whether it was shown.
    /// </summary>
    public bool ShowInterstitial2()
    {
        if (HasCachedInterstitial())
        {
            ChartBoostPlugin.ChartBoostShowInterstitial();
            return true;
        }
        return false;
    }

    public void ShowMoreGames()
    {
        ChartBoostPlugin.ChartBoostShowMoreGames();
    }
}
