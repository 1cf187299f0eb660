/*
 * The win panel. Refresh fills in the stage, move count, best record and award flag from
 * Game.instance, and saves the next stage as the resume point when one exists. Next and Replay may
 * show an interstitial first; the chosen action is kept in action and carried out by
 * OnInterstitialClosed. OnEnter hides every star sprite, and ShowStars, started when the enter
 * transition ends, pops in one star per level earned.
 */
using UnityEngine;
using System.Collections;

public class GameWin : Controller {

	public UILabel stageLabel, movesLabel, recordsLabel;
	public UISprite[] stars;
	public GameObject nextButton;
	public GameObject award;
	public UISprite[] star1Sprites, star2Sprites, star3Sprites;

	public AudioClip calcClip;

	/// <summary>
	/// Holds "next" or "replay"; any other value, including null, makes OnInterstitialClosed
	/// replay.
	/// </summary>
	string action;

	protected override void OnStart() {
		ChartBoostManager.instance.interstitialClosedHandler += OnInterstitialClosed;
	}

	public override void Refresh() {
		stageLabel.text = string.Format("Stage {0}", Game.instance.index);

		movesLabel.text = Game.instance.moves.Count.ToString();

		// The pack's last stage has no next button.
		if (Game.instance.index >= GameData.instance.packs[Game.instance.pack].capacity) {
			nextButton.SetActive(false);

		} else {
			nextButton.SetActive(true);
			// Moves the resume point forward now, even if the player leaves through BackAction.
			UserData.instance.CurrentStage = Game.instance.index + 1;
		}

		Record record = UserData.instance.GetRecord(Game.instance.pack, Game.instance.index);
		recordsLabel.text = record.bestmoves.ToString();

		if (Game.instance.firstPerfect) {
			award.SetActive(true);
		} else {
			award.SetActive(false);
		}
	}

	public void BackAction() {
		PanelManager.Close("GameWin");
		PanelManager.Close("Game");
		PanelManager.Open("MainMenu");
	}

	public void NextAction() {
		// The ad is shown only when ads are not removed and one is cached; otherwise the action
		// runs at once.
		if (!AdsManager.instance.IsAdFree() && ChartBoostManager.instance.HasCachedInterstitial()) {
			ChartBoostManager.instance.ShowInterstitial();
			action = "next";
		} else {
			Next();
		}
	}

	void Next() {
		Game.instance.index ++;
		Game.instance.NewGame();
		PanelManager.Close("GameWin");
	}

	/// <summary>
	/// Runs whenever ChartBoostManager raises the close event and acts on the last stored action.
	/// </summary>
	void OnInterstitialClosed() {
		if (action == "next") {
			Next();
		} else {
			Replay();
		}
	}

	public void ReplayAction() {
		if (!AdsManager.instance.IsAdFree() && ChartBoostManager.instance.HasCachedInterstitial()) {
			ChartBoostManager.instance.ShowInterstitial();
			action = "replay";
		} else {
			Replay();
		}
	}

	void Replay() {
		Game.instance.NewGame();
		PanelManager.Close("GameWin");
	}

	void OnEnterTransitionFinish() {
		StartCoroutine(ShowStars());
	}

	protected override void OnEnter() {
		base.OnEnter();

		// In each pair, [0] is the resting star and [1] the overlay that zooms in over it.
		star1Sprites[0].alpha = 0;
		star1Sprites[1].alpha = 0;
		star2Sprites[0].alpha = 0;
		star2Sprites[1].alpha = 0;
		star3Sprites[0].alpha = 0;
		star3Sprites[1].alpha = 0;
	}

	IEnumerator ShowStars() {
		AM.sfx.PlayOneShot(
			calcClip
		);

		star1Sprites[0].alpha = 0;
		star1Sprites[1].alpha = 1;
		// The overlay starts at 678x684, shrinks to 113x114 over 0.3 s, then the resting star
		// appears and the overlay fades out over 0.5 s. The first star always plays; the second
		// and third need at least 2 and 3 stars.
		star1Sprites[1].transform.localScale = new Vector3(678, 684, 1);
		TweenScale.Begin(star1Sprites[1].gameObject, 0.3f, new Vector3(113, 114, 1));
		yield return new WaitForSeconds(0.3f);
		star1Sprites[0].alpha = 1;
		TweenAlpha.Begin(star1Sprites[1].gameObject, 0.5f, 0);

		int stars = Game.instance.stars;
		if (stars >= 2) {
			star2Sprites[0].alpha = 0;
			star2Sprites[1].alpha = 1;
			star2Sprites[1].transform.localScale = new Vector3(678, 684, 1);
			TweenScale.Begin(star2Sprites[1].gameObject, 0.3f, new Vector3(113, 114, 1));
			yield return new WaitForSeconds(0.3f);
			star2Sprites[0].alpha = 1;
			TweenAlpha.Begin(star2Sprites[1].gameObject, 0.5f, 0);

		} else {
			star2Sprites[0].alpha = 0;
			star2Sprites[1].alpha = 0;
		}

		if (stars >= 3) {
			star3Sprites[0].alpha = 0;
			star3Sprites[1].alpha = 1;
			star3Sprites[1].transform.localScale = new Vector3(678, 684, 1);
			TweenScale.Begin(star3Sprites[1].gameObject, 0.3f, new Vector3(113, 114, 1));
			yield return new WaitForSeconds(0.3f);
			star3Sprites[0].alpha = 1;
			TweenAlpha.Begin(star3Sprites[1].gameObject, 0.5f, 0);

		} else {
			star3Sprites[0].alpha = 0;
			star3Sprites[1].alpha = 0;
		}
	}
}
