// Stand-in for the Tapjoy offer-wall SDK's TapjoyPlugin. Callbacks arrive on a later frame. The
// points balance starts at 0; only a test's own AwardTapPoints adds to it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TapjoyViewType { OFFERWALL }

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getDailyRewardAdSucceeded;
	public static event Action<TapjoyViewType> viewClosed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action<int> spendTapPointsSucceeded;

	static int points;

	static TapjoyPlugin()
	{
		// The handlers of a torn-down scene go with it.
		Driver.unloading += () => {
			connectCallSucceeded = getFullScreenAdSucceeded = getDailyRewardAdSucceeded = null;
			viewClosed = null;
			getTapPointsSucceeded = spendTapPointsSucceeded = null;
		};
	}

	public static void EnableLogging(bool enable) { }

	public static void RequestTapjoyConnect(string appId, string secret, Dictionary<string, string> flags)
	{
		Driver.Later(() => { if (connectCallSucceeded != null) connectCallSucceeded(); });
	}

	/// <summary>The wall opens; its user closes it on the next frame.</summary>
	public static void ShowOffers()
	{
		Debug.Log("Offer wall shown");
		Driver.Later(() => { if (viewClosed != null) viewClosed(TapjoyViewType.OFFERWALL); });
	}

	public static void GetTapPoints()
	{
		Driver.Later(() => { if (getTapPointsSucceeded != null) getTapPointsSucceeded(points); });
	}

	public static int QueryTapPoints() { return points; }

	public static void SpendTapPoints(int amount)
	{
		points -= amount;
		Driver.Later(() => { if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(points); });
	}

	/// <summary>Points earned on the wall; only a test calls this.</summary>
	public static void AwardTapPoints(int amount) { points += amount; }

	public static void ShowFullScreenAd() { }
	public static void ShowDailyRewardAd() { }
}
