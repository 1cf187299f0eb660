/*
 * Scrolling list of stage cells for one pack. Refresh reuses existing StageController cells up to
 * the pack's capacity, instantiates any that are missing, hides the rest, and sums the saved stars
 * for the header. Play starts that stage in Game and opens the Play2 panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stages : Controller {

	public StageController stagePrefab;

	public int pack = 0;

	public UILabel starLabel;
	public Transform list;

	List<StageController> stages = new List<StageController>();

	public static Stages instance;

	protected override void OnInit() {
		instance = this;
	}

	public override void Refresh() {
		int i = 0;
		int stars = 0;
		Pack p = GameData.instance.packs[pack];

		// i carries over between the three loops: reuse, create, then hide.
		for (; i < stages.Count; i++) {
			if (i >= p.capacity) break;
			stages[i].gameObject.SetActive(true);
			stages[i].pack = pack;
			// Stage indexes start at 1.
			stages[i].index = i + 1;
			stages[i].Refresh();

			Record record = UserData.instance.GetRecord(pack, i + 1);
			stars += record.stars;
		}

		// Runs only when the pack holds more stages than cells exist; new cells are kept for later
		// refreshes.
		for (; i < p.capacity; i++) {
			StageController controller = Instantiate(stagePrefab) as StageController;
			controller.pack = pack;
			controller.index = i + 1;
			controller.name = string.Format("Stage-{0:000}", i + 1);
			controller.transform.parent = list;
			controller.transform.localScale = Vector3.one;
			controller.transform.localPosition = Vector3.zero;
			controller.Refresh();

			stages.Add(controller);

			Record record = UserData.instance.GetRecord(pack, i + 1);
			stars += record.stars;
		}

		// Surplus cells from a larger pack are hidden, not destroyed.
		for (; i < stages.Count; i++) {
			stages[i].gameObject.SetActive(false);
		}

		list.GetComponent<UIGrid>().Reposition();
		// ResetList waits one frame after Reposition before resetting the scroll position.
		StartCoroutine("ResetList");

		// Each stage can give 3 stars: 12 earned in a 20-stage pack shows "12/60".
		starLabel.text = string.Format("{0}/{1}", stars, p.capacity*3);
		
	}

	IEnumerator ResetList() {
		yield return null;
		GetComponentInChildren<UIDraggablePanel>().ResetPosition();
	}

	public void Play(int target) {
		Game.instance.pack = pack;
		Game.instance.index = target;
		Game.instance.NewGame();
		PanelManager.Open("Play2");
	}
}
