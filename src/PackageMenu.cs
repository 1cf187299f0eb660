/*
 * Shared menu frame showing the hint count and the board style, where Style 0 shows the candy
 * object and any other value shows solid. Back picks its transition by whether the stage list is
 * on screen. Purchases and Tapjoy earnings redraw it and play a coin sound on success or when
 * coins were earned.
 */
using UnityEngine;

public class PackageMenu : Controller {

	public UILabel hintLabel;

	public GameObject candy;
	public GameObject solid;

	public AudioClip coinClip;

	protected override void OnStart() {
		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
		TapjoyManager.instance.tapjoyEarnedHandler += OnTapjoyDone;
	}

	protected override void OnEnter() {
		base.OnEnter();
	}

	public override void Refresh() {
		hintLabel.text = "x" + UserData.instance.GetHints();

		if (UserData.instance.Style == 0) {
			candy.SetActive(true);
			solid.SetActive(false);
		} else {
			candy.SetActive(false);
			solid.SetActive(true);
		}
	}

	public void BackAction() {
		// While the stage list is active, back leaves the stage list; otherwise it leaves the pack
		// menu.
		if (Stages.instance.gameObject.activeInHierarchy) {
			PanelManager.Open("ShowStagesBack");
		} else {
			PanelManager.Open("ShowPackageMenuBack");
		}
	}


	void OnPurchaseDone(string identifier, bool success) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();

			if (success) AM.sfx.PlayOneShot(coinClip);
		}
	}

	void OnTapjoyDone(int coins) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();

			if (coins != 0) AM.sfx.PlayOneShot(coinClip);
		}
	}

	public void ToggleStyleAction() {
		// Flips Style between 0 and 1; Game.Refresh reads the same value for its board layout.
		UserData.instance.Style = 1 - UserData.instance.Style;
		Refresh();
	}

	public void HintsAction() {
		Transform t = PanelManager.Open("Popup");
		t.GetComponent<TransitionPanelPopup>().SetTarget("Shop");
	}

}
