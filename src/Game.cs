/*
 * Runs one puzzle stage. NewGame parses the stage's number list into a board, Hit records each
 * tile drag as a Move, UndoAction springs the last one back, and DoWin scores and saves the result
 * before handing off to the win popup. A hint asks the Resolver for a solving sequence, then walks
 * it with hintIndex: the guide advances when a drop lands on hintMove's target and steps back on
 * undo. Refresh redraws the HUD from moves, the saved record and the pack's capacity, so most
 * actions call it after changing state. Other panels reach this object through the static instance
 * set in OnInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One tile shift from cell (x1,y1) to (x2,y2); used both for the player's history and for the
/// solver's guide.
/// </summary>
public class Move {
	public int x1, y1, x2, y2;
	public Tile tile;
}

public class Game : Controller {
	public static Game instance;

	/// <summary>
	/// index counts from 1: Refresh hides the previous button at 1 and the next button at the
	/// pack's capacity.
	/// </summary>
	public int pack = 0, index;
	/// <summary>
	/// Set by DoWin and read by GameWin to decide whether the award is shown.
	/// </summary>
	public bool firstPerfect;
	/// <summary>
	/// Stars from the last win, 0 to 3; GameWin.ShowStars animates this many.
	/// </summary>
	public int stars;

	public Stage stage;

	public List<Move> moves = new List<Move>();
	
	public LocalizeNode stageLabel;
	public UILabel packageLabel, movesLabel, recordLabel;
	public UISprite[] starSprites;
	public GameObject nextButton;
	public GameObject prevButton;
	public UILabel hintsLabel;
	public GameWin gameWin;

	public List<Move> guide;
	public Move hintMove;

	/// <summary>
	/// Stays true from the first hint until NewGame, so a second hint is refused and undo follows
	/// the guide.
	/// </summary>
	bool hinted;
	/// <summary>
	/// Position in guide; DoHint sets it to -1 so the first NextGuide lands on step 0.
	/// </summary>
	int hintIndex;

	public AudioClip startClip, moveOutClip, undoClip, coinClip;

	public Transform offset;
	public Transform backSprite;

	protected override void OnInit() {
		instance = this;
	}

	protected override void OnStart() {
		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
	}

	public void NewGame() {
		hinted = false;
		Board.instance.ClearBoard();
		stage = GameData.instance.GetStage(pack, index);

		// Every token must parse as an integer, since int.Parse throws on anything else.
		string[] tokens = stage.data.Split(new char[]{' ', ','});
		int[] values = new int[tokens.Length];
		for (int i = 0; i < tokens.Length; i++) {
			values[i] = int.Parse(tokens[i]);
		}

		Board.instance.NewBoard(values);
		// DoWin locks the board, so a new or replayed stage has to unlock it.
		Board.instance.locked = false;
		moves.Clear();
		guide = null;
		hintMove = null;

		if (this.gameObject.activeInHierarchy)
			Refresh();

		AM.sfx.PlayOneShot(startClip);

		// Saved so MainMenu.PlayAction can resume at this stage.
		UserData.instance.CurrentPack = pack;
		UserData.instance.CurrentStage = index;
	}

	public override void Refresh() {
		if (!this.packageLabel.gameObject.activeInHierarchy) return;
		
		// Capitalises only the first letter, e.g. "basic" becomes "Basic".
		packageLabel.text = char.ToUpper(stage.pack[0]) + stage.pack.Substring(1);
		stageLabel.UpdateFormatText(index);

		movesLabel.text = moves.Count.ToString();

		Record record = UserData.instance.GetRecord(pack, index);

		for (int i = 0; i < starSprites.Length; i++) {
			// The first record.stars sprites are filled and the rest show the background; 2 stars
			// over 3 sprites gives star, star, star-bg.
			if (i >= record.stars)
				starSprites[i].spriteName = "star-bg";
			else
				starSprites[i].spriteName = "star";
		}

		// A best of 0 means the stage has no saved result yet.
		if (record.bestmoves == 0)
			recordLabel.text = "--";
		else
			recordLabel.text = record.bestmoves.ToString();

		Pack p = GameData.instance.packs[pack];

		if (index == 1) {
			prevButton.SetActive(false);
			nextButton.SetActive(true);

		} else if (index == p.capacity) {
			prevButton.SetActive(true);
			nextButton.SetActive(false);

		} else {
			prevButton.SetActive(true);
			nextButton.SetActive(true);
		}

		hintsLabel.text = "x" + UserData.instance.GetHints();

		// PackageMenu flips Style between 0 and 1; each value has its own backing size and board
		// offset.
		if (UserData.instance.Style == 0) {
			backSprite.localScale = new Vector3(650, 650, 1);
			offset.localPosition = new Vector3(0, -20.16f, 0);
		} else {
			backSprite.localScale = new Vector3(678, 677, 1);
			offset.localPosition = new Vector3(-18.77924f, 0, 0);
		}
	}

	public void ResetAction() {
		NewGame();
	}

	public void UndoAction() {
		if (moves.Count == 0) return;

		Move move = moves[moves.Count-1];
		// With a hint active and the guide still on its first step, only a move of the hinted tile
		// can be undone.
		if (hinted && hintIndex == 0 && move.tile != hintMove.tile) return;

		Board.instance.SpringTile(move.tile, move.x1, move.y1);
		moves.RemoveAt(moves.Count-1);
		Refresh();
		AM.sfx.PlayOneShot(undoClip);

		// Undoing a move of some other tile means a completed guide step is being taken back, so
		// the guide steps back too; the arrow is then redrawn from the restored cell to the
		// target.
		if (hinted) {
			if (move.tile != hintMove.tile) {
				PrevGuide();
			}

			Board.instance.ShowHint(move.x1, move.y1, hintMove.x2, hintMove.y2);
		}
	}

	public void Hit(Tile tile, int x1, int y1, int x2, int y2) {
		if (hintMove != null) {
			// Progress is judged by the drop cell alone; a miss redraws the arrow from where the
			// tile landed.
			if (x2 == hintMove.x2 && y2 == hintMove.y2) {
				NextGuide();
			} else {
				Board.instance.ShowHint(x2, y2, hintMove.x2, hintMove.y2);
			}
		}

		// A drag that ends where it started is not counted as a move, though the hint check above
		// still ran.
		if (x1 != x2 || y1 != y2) {
			Move move = new Move();
			move.tile = tile;
			move.x1 = x1;
			move.y1 = y1;
			
			move.x2 = x2;
			move.y2 = y2;
			
			moves.Add(move);
		}

		Refresh();
	}

	public void Win() {
		StartCoroutine(DoWin());
	}

	IEnumerator DoWin() {
		Board.instance.locked = true;
		Board.instance.redTile.transform.Find("Amazing").gameObject.SetActive(true);

		AM.sfx.PlayOneShot(moveOutClip);
		
		// The red tile's exit plays for one second, the wall panel for two more, and only then is
		// the score computed.
		yield return new WaitForSeconds(1f);

		Board.instance.redTile.animation.Play();
		PanelManager.Open("Wall");

		yield return new WaitForSeconds(2f);

		Record record = UserData.instance.GetRecord(pack, index);
		int oldHinted = record.hinted;

		stars = 0;
		// Zero moves gives 0 stars; otherwise with minmoves 10, 10 moves earns 3, 11 to 15 earn 2
		// and 16 or more earn 1.
		if (moves.Count != 0) {
			if (moves.Count == stage.minmoves) {
				stars = 3;
			} else if (moves.Count <= (stage.minmoves + 5)) {
				stars = 2;
			} else {
				stars = 1;
			}
		}

		UserData.instance.UpdateRecord(pack, index, moves.Count, stars, true);

		// Read again because UpdateRecord may have changed the hinted flag.
		record = UserData.instance.GetRecord(pack, index);
		// When this save turns record.hinted from 0 to 1 without a hint used this round, the
		// player gets one free hint and GameWin shows the award.
		if (oldHinted == 0 && record.hinted == 1 && !hinted) {
			firstPerfect = true;
			UserData.instance.AddHints(1);
		} else {
			firstPerfect = false;
		}

		Transform t = PanelManager.Open("Popup");
		t.GetComponent<TransitionPanelPopup>().SetTarget("GameWin");
	}

	public void BackAction() {
		Panel p = PanelManager.instance.GetPanel("Game");

		// The back transition depends on whether the game was opened from the main menu or from
		// the stage list.
		if (p.lastPanel == "MainMenu") {
			PanelManager.Open("Play1Back");
		} else {
			PanelManager.Open("Play2Back");
		}
	}

	public void NextAction() {
		index ++;
		NewGame();
	}

	public void PrevAction() {
		index --;
		NewGame();
	}

	public void HintAction() {
		// One hint per play; with none left the popup opens the shop instead.
		if (hinted) return;
		if (UserData.instance.GetHints() > 0) {
			StartCoroutine(DoHint());
		} else {
			Transform t = PanelManager.Open("Popup");
			t.GetComponent<TransitionPanelPopup>().SetTarget("Shop");
		}
	}

	IEnumerator DoHint() {
		hinted = true;
		PJUtils.ShowProgressHUD();
		// Waits one frame so the progress HUD is drawn before the search runs.
		yield return null;

		UserData.instance.AddHints(-1);
		Resolver.instance.Search();
		// guide refers to the Resolver's own list, so the next Search changes it.
		guide = Resolver.instance.moves;
		
		hintIndex = -1;
		NextGuide();
		Refresh();
		PJUtils.HideProgressHUD();
	}

	void NextGuide() {
		// Stops at the final step, leaving hintMove on it.
		if (hintIndex >= guide.Count - 1) return;
		hintIndex++;
		hintMove = guide[hintIndex];
		Board.instance.hintTile = hintMove.tile;
		Board.instance.ShowHint(hintMove.x1, hintMove.y1, hintMove.x2, hintMove.y2);
	}

	void PrevGuide() {
		// Never goes below step 0.
		if (hintIndex <= 0) return;
		hintIndex--;
		hintMove = guide[hintIndex];
		Board.instance.hintTile = hintMove.tile;
		Board.instance.ShowHint(hintMove.x1, hintMove.y1, hintMove.x2, hintMove.y2);
	}

	void OnPurchaseDone(string identifier, bool success) {
		if (this.gameObject.activeInHierarchy) {
			Refresh();
			if (success) AM.sfx.PlayOneShot(coinClip);
		}
	}

	public void HelpAction() {
		PanelManager.Open("Help");
	}
}
