/*
 * Pack selection screen. Each PackButton forwards its pack number to Choose, which opens the stage
 * list only for unlocked packs. Refresh updates pack prices, then shows a lock and price for each
 * locked pack and hides both for unlocked ones. It redraws after a store purchase or Tapjoy
 * earning while visible.
 */
using UnityEngine;

public class PackButton : MonoBehaviour {
	public Package package;
	public int pack = 0;

	void OnClick() {
		package.Choose(pack);
	}
}

public class Package : Controller {

	public GameObject[] buttons;
	public GameObject[] locks;
	public UISysFontLabel[] priceLabels;

	public UILabel coinsLabel;
	public UILabel starsLabel;

	protected override void OnStart() {
		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
		TapjoyManager.instance.tapjoyEarnedHandler += OnTapjoyDone;
	}

	public override void Refresh() {
		GameData.instance.UpdatePacksPrice();

		// buttons, locks and priceLabels are indexed by pack number and need an entry for every
		// pack.
		for (int i = 0; i < GameData.instance.packs.Length; i++) {
			if (UserData.instance.IsPackUnlocked(GameData.instance.packs[i].identifier)) {
				buttons[i].SetActive(false);
				locks[i].SetActive(false);
			} else {
				buttons[i].SetActive(true);
				locks[i].SetActive(true);
				priceLabels[i].Text = GameData.instance.packs[i].price;
			}
		}

		coinsLabel.text = UserData.instance.GetCoins().ToString();
		starsLabel.text = UserData.instance.GetAllStars().ToString();
	}

	void OnPurchaseDone(string identifier, bool success) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();
		}
	}

	void OnTapjoyDone(int coins) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();
		}
	}

	public void Choose(int pack) {
		// A click on a locked pack does nothing here.
		if (UserData.instance.IsPackUnlocked(GameData.instance.packs[pack].identifier)) {
			// Stages is told the pack first so its list shows that pack.
			Stages.instance.pack = pack;
			PanelManager.Open("ShowStages");
		}
	}
}
