/*
 * Main menu: shows the GameCenter rank with a silver or gold badge, the player name and the total
 * stars, redrawing whenever GameCenter refreshes while the panel is visible. PlayAction resumes
 * the stage that UserData last saved.
 */
using UnityEngine;

public class MainMenu : Controller {

	public UILabel rankLabel;
	public UISysFontLabel nameLabel;
	public UILabel starLabel;
	public LocalizeNode descLabel;

	public GameObject silver;
	public GameObject gold;

	protected override void OnStart() {
		GameCenter.instance.refreshHandler += GameCenterUpdated;
	}

	void GameCenterUpdated() {
		if (this.gameObject.activeInHierarchy) {
			Refresh();
		}
	}

	public override void Refresh() {
		// Rank 0 means no rank: silver badge with text; rank 1 gets the gold badge without a
		// number; any other rank shows silver with the number.
		if (GameCenter.instance.rank == 0) {
			rankLabel.text = "no rank";
			silver.SetActive(true);
			gold.SetActive(false);
			rankLabel.gameObject.SetActive(true);
			
		} else if (GameCenter.instance.rank != 1) {
			rankLabel.gameObject.SetActive(true);
			silver.SetActive(true);
			gold.SetActive(false);
			rankLabel.text = GameCenter.instance.rank.ToString();
			
		} else {
			rankLabel.gameObject.SetActive(false);
			silver.SetActive(false);
			gold.SetActive(true);
			
		}
		
		// Falls back to a fixed name when GameCenter has none.
		if (string.IsNullOrEmpty(GameCenter.instance.playerName)) {
			nameLabel.Text = "Hello Kitty";
			
		} else {
			nameLabel.Text = GameCenter.instance.playerName;
		}
		
		starLabel.text = UserData.instance.GetAllStars().ToString();
		
		// The percentile line appears only when a rank exists.
		if (GameCenter.instance.rank != 0) {
			descLabel.gameObject.SetActive(true);
			descLabel.UpdateFormatText(GameCenter.instance.GetRankPercent());
			
		} else {
			descLabel.gameObject.SetActive(false);
		}
	}

	public void PuzzlesAction() {
		PanelManager.Open("ShowPackageMenu");
	}

	/// <summary>
	/// CurrentPack and CurrentStage are written by Game.NewGame and GameWin.Refresh.
	/// </summary>
	public void PlayAction() {
		int pack = UserData.instance.CurrentPack;
		int index = UserData.instance.CurrentStage;

		Game.instance.pack = pack;
		Game.instance.index = index;
		Game.instance.NewGame();
		PanelManager.Open("Play1");
	}
}
