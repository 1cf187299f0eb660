/*
 * One cell of the stage list: Refresh shows the stage thumbnail, number, best move count, stars
 * and an alternating background, and a click passes the index to Stages.Play.
 */
using UnityEngine;

public class StageController : Controller {

	public int pack, index;

	public LocalizeNode stageLabel;
	public LocalizeNode recordLabel;
	public UISprite[] stars;
	public UISprite sprite;

	public GameObject evenBg, oddBg;

	public override void Refresh() {
		Record record = UserData.instance.GetRecord(pack, index);

		// Zero-padded name: pack 1, index 12 gives "s-001012".
		sprite.spriteName = string.Format("s-{0:000}{1:000}", pack, index);
		stageLabel.UpdateFormatText(index);
		// A best of 0 means no result yet, so the record label is hidden.
		if (record.bestmoves == 0)
			recordLabel.gameObject.SetActive(false);
			
		else {
			recordLabel.gameObject.SetActive(true);
			recordLabel.UpdateFormatText(record.bestmoves);
		}

		for (int i = 0; i < stars.Length; i++) {

			if (i >= record.stars) {
				stars[i].spriteName = "star-bg";

			} else {
				stars[i].spriteName = "star";
			}
		}

		// Odd indexes use oddBg, even ones evenBg.
		if (index % 2 == 1) {
			evenBg.SetActive(false);
			oddBg.SetActive(true);
		} else {
			evenBg.SetActive(true);
			oddBg.SetActive(false);
		}
	}

	void OnClick() {
		Stages.instance.Play(index);
	}
}
