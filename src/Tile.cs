/*
 * Drives one movable block on the board: it picks its sprites from its length, direction and
 * style, and lets the player drag it along its single axis. Board decides through CanMove whether
 * the tile may move, gets DragTile on press and DropTile on release, and supplies the clamp range
 * in bound. Start sets mStarted and then calls OnEnable itself, because Unity runs OnEnable before
 * Start, when setup is not yet done.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	public UISprite sprite;
	public UISprite avatarSprite;
	public int length;
	public int dir;
	public int x;
	public int y;
	public int index;
	public bool isPrimary;
	public Vector2 bound;
	public int avatar;
	public int style;

	bool mStarted;

	Vector3 startPos;

	public Transform cachedTransform;

	bool isDown;

	/// <summary>
	/// Each tile depth uses two sprite depths so the avatar always draws just above the body: depth
	/// 3 gives the body 6 and the avatar 7, and the getter halves the body depth back to 3.
	/// </summary>
	public int Depth {
		get {
			return sprite.depth / 2;
		}
		set {
			sprite.depth = value * 2;
			avatarSprite.depth = value * 2 + 1;

			// Rebuilds the collider only after Start, once the sprites are set up.
			if (mStarted) {
				NGUITools.AddWidgetCollider(gameObject);
			}
		}
	}
	
	public GameObject[] particles;

	void Start () {
		mStarted = true;
		cachedTransform = transform;
		OnEnable();

		foreach (var prt in particles) {
			prt.SetActive(true);
		}
	}
	
	void OnEnable () {
		if (!mStarted) {
			return;
		}
		Refresh();
	}

	void Refresh() {
		if (!mStarted) {
			return;
		}

		// For non-primary tiles, the sprite number combines direction and length: dir 1, length 3
		// gives 1 + 2 + 2 = 5, so "block-005-02" with style 2.
		int i = 1;
		if (!isPrimary) {
			i = i + dir * 2 + length - 1;
		}

		if (!isPrimary) {
			if (style != 5) {
				sprite.spriteName = string.Format("block-{0:000}-{1:00}", i, style);
			}
			else {
				// Style 5 uses a separate sprite range 10 higher with a fixed suffix, so the same
				// tile gives "block-015-01".
				sprite.spriteName = string.Format("block-{0:000}-01", i+10);
			}

			avatarSprite.gameObject.SetActive(false);
			avatarSprite.spriteName = string.Format("block-ico-{0:000}", avatar);
		}
		else {
			avatarSprite.gameObject.SetActive(false);
			if (style != 5) {
				sprite.spriteName = "block-001";
			}
			else{
				sprite.spriteName = "block-011";
			}
		}

		// Scales the cell size by the tile's length along its axis and flips y, so half of it
		// places the avatar at the tile's middle from its local origin.
		var pos = Board.instance.cellSize;
		if (dir == 0) {
			pos.x *= length;
		}
		else {
			pos.y *= length;
		}
		pos.y = -pos.y;
		avatarSprite.transform.localPosition = pos / 2f;
		avatarSprite.MakePixelPerfect();

		sprite.MakePixelPerfect();
		NGUITools.AddWidgetCollider(gameObject);
	}

	bool firstDrag;

	void OnDrag(Vector2 delta) {
		if (!Board.instance.CanMove(this)) {
			return;
		}
		if (!isDown) {
			return;
		}

		var pos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos); 
		// Pointer offset from the tile's position, in the parent's space; subtracting the offset
		// taken at press keeps the grabbed point under the finger.
		pos = cachedTransform.parent.InverseTransformPoint(pos) - cachedTransform.localPosition;
		pos.z = 0.0f;

		var newPos = cachedTransform.localPosition + (pos - startPos);
		if (dir == 0) {
			newPos.y = cachedTransform.localPosition.y;
			// Horizontal tiles move only in x, within bound.x to bound.y.
			newPos.x = Mathf.Clamp(newPos.x, bound.x, bound.y);
			cachedTransform.localPosition = newPos;
		}
		else {
			newPos.x = cachedTransform.localPosition.x;
			// Vertical tiles move only in y, with bound.y as the lower limit and bound.x as the
			// upper one.
			newPos.y = Mathf.Clamp(newPos.y, bound.y, bound.x);
			cachedTransform.localPosition = newPos;
		}

		// Plays the click only on the first move after a press.
		if (firstDrag) {
			AM.sfx.ClickSound();
			firstDrag = false;
		}
	}

	void OnPress(bool down) {
		if (!Board.instance.CanMove(this)) {
			return;
		}

		var pos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos); 
		pos = cachedTransform.parent.InverseTransformPoint(pos);
		pos.z = 0.0f;

		startPos = pos - cachedTransform.localPosition;

		// A release drops the tile only if a press was tracked; isDown is updated last, so this
		// check sees the earlier state.
		if (!down) {
			if (isDown) {
				Board.instance.DropTile(this);
			}
		}
		else {
			Board.instance.DragTile(this);
			firstDrag = true;
		}
		isDown = down;
	}
}
