/*
 * Shop panel selling ad removal and two hint bundles by StoreManager product id. Refresh shows
 * prices for products the store has loaded and hides the remove-ads button once bought; any
 * finished purchase redraws it while visible.
 */
using UnityEngine;

public class Shop : Controller {

	public UISysFontLabel removeAdsLabel;

	public UISysFontLabel hintsLabel;
	public UISysFontLabel hintsLabel2;

	public GameObject removeAdsButton;

	protected override void OnStart() {
		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
	}

	public override void Refresh() {
		if (StoreManager.instance.IsPurchased("unblock.removeads")) {
			removeAdsButton.SetActive(false);
		} else {
			removeAdsButton.SetActive(true);
			Product p = StoreManager.instance.GetProduct("unblock.removeads");
			// When the product is not loaded the label keeps its previous text.
			if (p != null)
				removeAdsLabel.Text = p.price;
		}

		Product p2 = StoreManager.instance.GetProduct("unblock.hints35");
		if (p2 != null) {
			hintsLabel.Text = p2.price;
		}

		Product p3 = StoreManager.instance.GetProduct("unblock.hints145");
		if (p3 != null) {
			hintsLabel2.Text = p3.price;
		}
	}

	void OnPurchaseDone(string identifier, bool success) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();
		}
	}

	public void RemoveAdsAction() {
		// The result comes back through purchaseDoneHandler to OnPurchaseDone.
		StoreManager.instance.Purchase("unblock.removeads");
	}

	public void BuyHintsAction1() {
		StoreManager.instance.Purchase("unblock.hints35");
	}

	public void BuyHintsAction2() {
		StoreManager.instance.Purchase("unblock.hints145");
	}
}
