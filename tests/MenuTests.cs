/*
 * Boots the game scene and drives the main menu, pack menu, stage list, shop, coin purchases and
 * offer wall through host commands, checking the screen text each step returns along with saved
 * data and the log. Each test starts from its own Boot, so values such as three starting hints and
 * zero coins hold at the start of every test. Store and Game Center results are pushed in by
 * setting plugin state or PlayerPrefs and then sending the matching message to the scene object
 * that receives it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Scenario
{
	[Fact]
	public void BootShowsTheMainMenuWithEveryPanelPooled()
	{
		string screen = Boot();

		Assert.StartsWith("[MainMenu]", screen);
		// Before any Game Center data is cached, the player line shows "no rank" with the local
		// user's name and a score of 0.
		Assert.Contains("\"no rank\" \"" + Social.localUser.userName + "\" \"0\"", screen);
		Assert.Equal(3, UserData.instance.GetHints());
		// Every panel's prefab must already be registered in the pool by name, so the first open
		// of any panel needs no new load.
		foreach (Panel panel in PanelManager.instance.panels)
			Assert.True(PanelManager.instance.pool.prefabs.ContainsKey(panel.prefab.name), panel.prefab.name);
		Assert.Contains("RefreshStore", log);
		NoErrors();
	}

	/// <summary>
	/// Sends the refresh message and returns the redrawn screen, so a test can change the cached
	/// PlayerPrefs and see them applied. RequireReceiver turns a missing handler into an error
	/// instead of a silent no-op.
	/// </summary>
	string Refreshed()
	{
		Host.Find("GameCenter").SendMessage("OnGameCenterRrefreshed", null, SendMessageOptions.RequireReceiver);
		return Host.Describe();
	}

	[Fact]
	public void ThePlayerLineShowsNameRankAndPercentFromTheCache()
	{
		Boot();
		Assert.Equal(Social.localUser.userName, PlayerPrefs.GetString("gc_player_name"));

		PlayerPrefs.SetInt("gc_rank", 1);
		PlayerPrefs.SetInt("gc_total_players", 50);
		string screen = Refreshed();
		// Rank 1 of 50 gives 1 - (1 - 1) / 50 = 100%, and only rank 1 gets the gold badge.
		Assert.Contains("<rank-gold> \"" + Social.localUser.userName + "\" \"0\" \"Better than " + string.Format("{0:P0}", 1f) + " of players\"", screen);
		Assert.DoesNotContain("rank-silver", screen);

		PlayerPrefs.SetInt("gc_rank", 7);
		PlayerPrefs.SetInt("gc_best_score", 12);
		Assert.Contains("<rank-silver> \"7\"", Refreshed());
		// Rank 7 of 50 traces as 1 - 6 / 50 = 0.88, shown as 88%.
		Assert.Contains("\"Better than " + string.Format("{0:P0}", 1 - 6f / 50) + " of players\"", Host.Describe());
		Assert.Equal(new[] { 7, 50, 12 }, new[] { GameCenter.instance.rank, GameCenter.instance.totalPlayers, GameCenter.instance.bestScore });

		// The stage list later shows (0, 2, 7, 2) as Stage 2 with Best 7 and two stars, so this
		// record gives a star total of 3 for the leaderboard.
		UserData.instance.UpdateRecord(0, 1, 3, 3);
		Do("tap LeaderboardButton");
		Assert.Contains("Leaderboard stars: " + Social.localUser.userName + " 3", log);
	}

	[Fact]
	public void ThePackMenuShowsLocksPricesCoinsStarsAndHints()
	{
		Boot();
		UserData.instance.UpdateRecord(0, 2, 5, 2);

		string screen = Do("send MainMenu PuzzlesAction");
		// After the pack list come the coin count "0" and the star total "2" from the record
		// above. Paid packs show a lock and a price.
		Assert.StartsWith("[PackageMenu] \"x3\" <style-candy>\n[Package] \"basic\" \"advance\" <lock> \"$0.99\" \"hard\" <lock> \"$1.99\" \"exp\" <lock> \"$2.99\" \"0\" \"2\"", screen);
		Assert.DoesNotContain("[MainMenu]", screen);

		Assert.StartsWith("[MainMenu]", Do("send PackageMenu BackAction"));
	}

	[Fact]
	public void PacksAreUnlockedWhenFreeOrBoughtAndNeverWhenUnknown()
	{
		Boot();
		Assert.True(UserData.instance.IsPackUnlocked("unblock.basic"));
		Assert.False(UserData.instance.IsPackUnlocked("unblock.hard"));
		Assert.False(UserData.instance.IsPackUnlocked("unblock.nothing"));

		// Store slot 1 is the hard pack here. UpdatePurchasedPacks must run before the unlock is
		// seen.
		StorePluginDefault.instance.purchases[1] = true;
		UserData.instance.UpdatePurchasedPacks();
		Assert.True(UserData.instance.IsPackUnlocked("unblock.hard"));
	}

	/// <summary>
	/// Returns the StageController of each child of the list in child order, including inactive
	/// children, so reuse and hiding can be checked.
	/// </summary>
	static StageController[] Entries()
	{
		Transform list = Stages.instance.list;
		return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<StageController>()).ToArray();
	}

	[Fact]
	public void TheStageListShowsEachStageAndReusesItsEntries()
	{
		Boot();
		UserData.instance.UpdateRecord(0, 2, 7, 2);
		Do("send MainMenu PuzzlesAction");

		string screen = Do("tap Pack-basic");
		// The header is stars earned over stars possible: the basic pack has four stages at three
		// stars each, 4 × 3 = 12. Backgrounds alternate odd and even, and a stage with no record
		// shows three empty star slots.
		Assert.Contains("[Stages] \"2/12\" <stage-odd> <s-000001> \"Stage 1\" <star-bg> <star-bg> <star-bg> <stage-even> <s-000002> \"Stage 2\" \"Best 7\" <star> <star> <star-bg>", screen);
		Assert.Contains("<stage-even> <s-000004> \"Stage 4\"", screen);
		Assert.DoesNotContain("[Package]", screen);
		StageController[] basic = Entries();

		Assert.Contains("[Package]", Do("send PackageMenu BackAction"));
		// A locked pack does not open its stage list.
		Assert.DoesNotContain("[Stages]", Do("tap Pack-advance"));

		UserData.instance.AddCoins(300);
		Do("tap Buy-advance");
		Do("send Confirm CoinAction");
		screen = Do("tap Pack-advance");
		// The advance pack has three stages, so 3 × 3 = 9 stars are possible.
		Assert.Contains("[Stages] \"0/9\" <stage-odd> <s-001001>", screen);
		Assert.Contains("<s-001003>", screen);
		Assert.DoesNotContain("<s-001004>", screen);
		// The same entry objects are reused across packs. The fourth one, unused by the
		// three-stage pack, is hidden rather than destroyed.
		Assert.Equal(basic, Entries());
		Assert.False(basic[3].gameObject.activeSelf);
	}

	[Fact]
	public void TheShopShowsPricesAndARemoveAdsPurchaseRewardsOnce()
	{
		Boot();
		Do("send MainMenu PuzzlesAction");

		Assert.Contains("[Shop] \"$1.99\" \"$0.99\" \"$2.99\"", Do("send PackageMenu HintsAction"));
		Do("tap Hints35");
		Do("tap Hints145");
		Assert.Contains("[Shop] \"$1.99\"", Do("tap RemoveAds"));
		// Tapping a shop item does not grant anything; only a store success message does.
		Assert.Equal(3, UserData.instance.GetHints());

		StorePluginDefault.instance.purchases[3] = true;
		GameObject store = Host.Find("StoreManager");
		store.SendMessage("OnPurchaseSuccess", "unblock.removeads", SendMessageOptions.RequireReceiver);
		// The success message arrives twice, yet hints go from 3 to 23 and not 43, so the reward
		// is granted once. The remove-ads price also leaves the shop.
		store.SendMessage("OnPurchaseSuccess", "unblock.removeads", SendMessageOptions.RequireReceiver);
		Assert.Contains("[Shop] \"$0.99\" \"$2.99\"", Host.Describe());
		Assert.Contains("\"x23\"", Host.Describe());
		Assert.True(AdsManager.instance.IsAdFree());
		NoErrors();
	}

	[Fact]
	public void APackIsBoughtWithEnoughCoinsAndNotWithTooFew()
	{
		Boot();
		Do("send MainMenu PuzzlesAction");

		Assert.Contains("[Confirm] \"Unlock this pack?\" \"$0.99\"", Do("tap Buy-advance"));
		// Confirming the money price closes the dialog, but the pack stays locked until the store
		// reports a purchase.
		Assert.DoesNotContain("[Confirm]", Do("send Confirm BuyAction"));
		Assert.False(UserData.instance.IsPackUnlocked("unblock.advance"));

		UserData.instance.AddCoins(400);
		Do("tap Buy-advance");
		// The advance pack costs 300 coins here: 400 - 300 = 100.
		Assert.Contains("\"basic\" \"advance\" \"hard\" <lock> \"$1.99\" \"exp\" <lock> \"$2.99\" \"100\"", Do("send Confirm CoinAction"));

		Do("tap Buy-hard");
		string screen = Do("send Confirm CoinAction");
		// With 100 coins the hard pack fails with an alert, and the coin count and lock are left
		// unchanged.
		Assert.Contains("[Alert] \"Not enough coins\"", screen);
		Assert.Contains("\"hard\" <lock> \"$1.99\"", screen);
		Assert.Equal(100, UserData.instance.GetCoins());
	}

	[Fact]
	public void OfferWallPointsBecomeCoinsWithSoundMutedWhileItIsOpen()
	{
		Boot();
		Do("send MainMenu PuzzlesAction");
		TapjoyPlugin.AwardTapPoints(250);

		UICamera.Tap(Host.Find("TapjoyButton"));
		// Both music and effects are muted as soon as the offer wall opens.
		Assert.True(AM.bgm.audio.mute && AM.sfx.audio.mute);

		// Once the host settles, the wall has closed, sound is back, all 250 points have been
		// spent into 250 coins, and the coin sound was the last effect played.
		Driver.Run(Host.settle);
		Assert.False(AM.bgm.audio.mute || AM.sfx.audio.mute);
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());
		Assert.Equal(250, UserData.instance.GetCoins());
		Assert.Contains("\"250\"", Host.Describe());
		Assert.Equal("coin", AM.sfx.audio.played.Last().name);
	}
}
