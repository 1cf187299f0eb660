/*
 * Connects to Tapjoy in Awake and turns earned tap points into coins. After connecting, and
 * whenever an offer view closes, it asks for the point balance; when no offer wall is showing,
 * Charge spends the whole balance, and once the spend succeeds tapjoyEarnedHandler receives the
 * spent amount. charging holds the amount in flight, so a second Charge does nothing until the
 * spend callback clears it. Sound and music are muted while offers show and restored when the view
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapjoyManager : MonoBehaviour 
{
	public delegate void OnTapjoyEarned(int coins);

	public static TapjoyManager instance;

	public event OnTapjoyEarned tapjoyEarnedHandler;

	public string iOS_appId;
	public string iOS_secret;
	public string android_appId;
	public string android_secret;

	int charging = 0;
	bool showingOffer = false;

	void Awake()
	{
		instance = this;
		TapjoyPlugin.connectCallSucceeded += TapjoyConnectSuccess;
		TapjoyPlugin.getFullScreenAdSucceeded += FullScreenAdLoaded;
		TapjoyPlugin.viewClosed += TapjoyViewClosed;
		TapjoyPlugin.getDailyRewardAdSucceeded += DailyRewardAdLoaded;

        TapjoyPlugin.getTapPointsSucceeded += TapPointsLoaded;
        TapjoyPlugin.spendTapPointsSucceeded += TapPointsSpent;

        TapjoyPlugin.EnableLogging(true);
        var userIDs = new Dictionary<string, string>();
		userIDs.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");

        // Connects with the iOS app id and secret.
        TapjoyPlugin.RequestTapjoyConnect(iOS_appId, iOS_secret, userIDs);
	}

	public void ShowOffers()
	{
        TapjoyPlugin.ShowOffers();
        showingOffer = true;
        AM.sfx.Mute();
        AM.bgm.Mute();
    }

    private void TapjoyConnectSuccess()
    {
		TapjoyPlugin.GetTapPoints();
    }

    private void FullScreenAdLoaded()
    {
        TapjoyPlugin.ShowFullScreenAd();
    }

    private void TapjoyViewClosed(TapjoyViewType type)
    {
        showingOffer = false;
        TapjoyPlugin.GetTapPoints();

        AM.sfx.Refresh();
        AM.bgm.Refresh();
    }

    private void DailyRewardAdLoaded()
    {
        TapjoyPlugin.ShowDailyRewardAd();
    }

    private void TapPointsLoaded(int points)
    {
		Debug.Log("Tap Points: " + TapjoyPlugin.QueryTapPoints());
        // Points loaded while an offer view is open are not spent; closing the view fetches them
        // again.
        if(showingOffer == false) Charge();
    }

    private void TapPointsSpent(int points)
    {
        if(tapjoyEarnedHandler != null)
        {
            tapjoyEarnedHandler(charging);
        }
        charging = 0;
        // Charges again right away to pick up points earned during the spend.
        Charge();
    }

    private void Charge()
    {
        if(charging == 0)
        {
            charging = TapjoyPlugin.QueryTapPoints();
            // A zero balance leaves charging at zero, so the next balance load can try again.
            if(charging != 0) TapjoyPlugin.SpendTapPoints(charging);
        }
    }
}
