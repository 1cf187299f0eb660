/*
 * Lays out a sliding-block puzzle on a rows-by-columns grid: NewBoard builds tiles from packed
 * level data, and grids maps each cell to the tile covering it, rebuilt by UpdateMarks. While a
 * tile is dragged, DragTile rebuilds that map, marks the span the tile can slide over and
 * recomputes draw depths. On drop the tile snaps to the nearest cell, the move goes to Game.Hit,
 * and a spring animation locks input until it ends and checks for a win. Tile positions are local
 * to anchor, with x growing right and y growing downward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Board : MonoBehaviour 
{
    /// <summary>
    /// Set while a tile springs into place; CanMove refuses every tile until the spring finishes.
    /// </summary>
    public bool locked;

	public Vector2 cellSize;
	public Transform anchor;

	public int rows = 6;
	public int columns = 6;

	public Tile redTile;

	public Tile redTilePrefab;
	public Tile tilePrefab;

	public Tile hintTile;
	public static Board instance;

	public UISprite arrow;

	/// <summary>
	/// Indexed [x, y]; each covered cell holds its tile, empty cells are null.
	/// </summary>
	private Tile[,] grids;
	/// <summary>
	/// A tile's index is its position in this list, and UpdateDepths uses it as a row and column of
	/// its relation matrix.
	/// </summary>
	public List<Tile> tiles = new List<Tile>();

	void Awake()
	{
		instance = this;
		
		// Puts the anchor at the board's top-left corner so the grid is centred on this object;
		// e.g. cellSize (100, 100) on 6x6 gives (-300, 300).
		anchor.localPosition = new Vector3(- cellSize.x * columns / 2, cellSize.y * rows / 2);
	}

	void Start () 
	{
	}

	public void NewBoard(int[] data)
	{
		// data holds five ints per tile (x, y, orientation flag, primary flag, length); its length
		// must be a multiple of five or data[i + 4] runs past the end.
		for(int i = 0; i < data.Length; i += 5)
		{
			int x = data[i];
			int y = data[i + 1];
			// Flips the flag: input 1 gives dir 0 (laid along x), input 0 gives dir 1 (laid along
			// y), as UpdateMarks reads it.
			int dir = 1 - data[i + 2];
			int isP = data[i + 3];
			int length = data[i + 4];

			var tile = NewTile(x, y, dir, isP, length);
			// If several entries are primary, the last one becomes redTile.
			if(isP == 1) redTile = tile;
		}

		// The grid must be built first, since UpdateDepths reads grids.
		UpdateMarks();
		UpdateDepths();

        HideHint();
	}

	public void ClearBoard()
	{
		foreach(var tile in tiles)
		{
			NGUITools.Destroy(tile.gameObject);
		}
		// grids keeps its old contents; the next UpdateMarks replaces it.
		redTile = null;
		hintTile = null;
		tiles.Clear();
	}
	
	public Tile NewTile(int x, int y, int dir, int isP, int length)
	{
		Tile t = Instantiate(isP == 1 ? redTilePrefab : tilePrefab) as Tile;
		t.transform.parent = anchor;
		t.transform.localScale = Vector3.one;
		t.transform.localPosition = GetPosition(x, y);

		t.dir = dir;
		t.length = length;
		t.isPrimary = (isP == 1);
		t.x = x;
		t.y = y;
		t.avatar = NGUITools.RandomRange(1, 30);
		// Style 0 gives every tile style 5; otherwise each tile gets a random style.
		if(UserData.instance.Style == 0)
		{
			t.style = 5;
		}
		else
		{
			t.style = NGUITools.RandomRange(1, 4);
		}

		tiles.Add(t);
		// Set right after Add so index always equals the tile's list position.
		t.index = tiles.Count - 1;
		return t;
	}

	public Vector3 GetPosition(int x, int y)
	{
		// Top-left of cell (x, y) in anchor space; y is negated because rows run downward.
		return new Vector3(x * cellSize.x, -y * cellSize.y);
	}

    public int GetNearestX(Vector3 p)
    {
        // Truncates to a column, then takes the next one when p.x is nearer its edge; e.g.
        // cellSize.x 100, p.x 160: x starts at 1, distances 40 against 60, so 2.
        int x = (int)(p.x / cellSize.x);
        if(((x+1)*cellSize.x - p.x) < p.x - x*cellSize.x)
        {
            x++;
        }
        return x;
    }

    public int GetNearestY(Vector3 p)
    {
        // Same rounding with y's sign flipped; e.g. cellSize.y 100, p.y -160: y starts at 1,
        // distances 40 against 60, so 2.
        int y = (int)(-p.y / cellSize.y);
        if (((y + 1) * cellSize.y + p.y) < -p.y - y * cellSize.y)
        {
            y++;
        }
        return y;
    }

	public void DropTile(Tile tile)
	{
        int x = GetNearestX(tile.cachedTransform.localPosition);
        int y = GetNearestY(tile.cachedTransform.localPosition);

        // Called before SpringTile, so Hit still receives the old tile.x and tile.y as its first
        // pair.
        Game.instance.Hit(tile,tile.x,tile.y,x, y);

        SpringTile(tile, x, y);
	}

	public void DragTile(Tile tile)
	{
		// UpdateBound overwrites cells of the fresh map with the dragged tile's slide range, and
		// UpdateDepths then orders tiles using that widened footprint.
		UpdateMarks();
		UpdateBound(tile);
		UpdateDepths();
    }

    public void SpringTile(Tile tile, int x, int y)
    {        
        // The logical cell changes at once; only the visual position animates.
        tile.x = x;
        tile.y = y;

        Vector3 pos = GetPosition(x, y);

        SpringPosition spring = SpringPosition.Begin(tile.gameObject, pos, 16);
        spring.onFinished += OnTileSpringDone;

        locked = true;
    }

    void OnTileSpringDone(SpringPosition spring)
    {
        locked = false;

        // The win test looks only at the red tile's column: x equal to 4 on any row.
        if(redTile.x == 4)
        {
            Debug.Log("Game Win");
            Game.instance.Win();
            HideHint();
        }
    }

	/// <summary>
	/// Assigns Depth in layers: a tile touching another's cells from the right or from below comes
	/// after it. Each round gives every tile with no remaining predecessor the round number and
	/// releases its successors; itemp gathers the changes so all tiles freed in one round share a
	/// depth. Example: A left of B and B above C gives depths 0, 1, 2. Tiles whose count never
	/// reaches zero keep their previous Depth.
	/// </summary>
	private void UpdateDepths()
	{
		int[,] relations = new int[tiles.Count, tiles.Count];
		int[] countSmaller = new int[tiles.Count];

		for(int x = 0; x < columns; x++)
		{
			for(int y = 0; y < rows; y++)
			{
				Tile tile = grids[x, y];

				if(tile != null)
				{
					if(x - 1 >= 0)
					{
						Tile t = grids[x - 1, y];
						// The relations check counts a pair once even when the two tiles border
						// each other along several cells.
						if(t != null && tile != t && relations[t.index, tile.index] == 0)
						{
							relations[t.index, tile.index] = 1;
							countSmaller[tile.index]++;
						}
					}

					if(y - 1 >= 0)
					{
						Tile t = grids[x, y - 1];
						if(t != null && tile != t && relations[t.index, tile.index] == 0)
						{
							relations[t.index, tile.index] = 1;
							countSmaller[tile.index]++;
						}
					}
				}
			}
		}

		int iteration = 0;

		int[] itemp = new int[tiles.Count];

		while(true)
		{
			bool finish = false;

			for(int i = 0; i < tiles.Count; i++)
			{
				itemp[i] = countSmaller[i];
            }

			for(int i = 0; i < tiles.Count; i++)
			{
				if(countSmaller[i] == 0)
				{
					for(int j = 0; j < tiles.Count; j++)
					{
						if(relations[i, j] != 0 && countSmaller[j] > 0)
						{
							itemp[j]--;
                        }
                    }

					tiles[i].Depth = iteration;
					// -1 keeps this tile out of later rounds.
					itemp[i] = -1;
					finish = true;
                }
            }

			for(int i = 0; i < tiles.Count; i++)
			{
				countSmaller[i] = itemp[i];
			}

			// Stops when a round frees no tile, which also happens once every tile is done.
			if(finish == false)
			{
				break;
			}

			iteration++;
		}
	}

	/// <summary>
	/// Rebuilds grids from every tile: dir 0 fills length cells rightward from (x, y), otherwise
	/// length cells downward; a tile reaching past the board throws.
	/// </summary>
	private void UpdateMarks()
	{
		grids = new Tile[columns, rows];

		for(int i = 0; i < tiles.Count; i++)
		{
			Tile t = tiles[i];
			if(t.dir == 0)
			{
				int y = t.y;
				for(int x = 0; x < t.length; x++)
				{
					grids[x + t.x, y] = t;
				}
			}
			else
			{
				int x = t.x;
				for(int y = 0; y < t.length; y++)
				{
					grids[x, y + t.y] = t;
				}
			}
		}
	}

	/// <summary>
	/// Finds how far the tile can slide along its axis, stopping at the board edge or the first
	/// occupied cell, at most four cells each way. Example: a horizontal tile of length 2 at x 1 on
	/// 6 empty columns gives x1 0 and x2 4.
	/// </summary>
	private void UpdateBound(Tile tile)
	{
		int dx = 0;
		int dy = 1;

		int x = tile.x;
		int y = tile.y;

		int x1 = x;
		int x2 = x;
		int y1 = y;
		int y2 = y;

		if(tile.dir == 0)
		{
			dx = 1;
			dy = 0;
		}

		for(int i = 1; i < 5; i ++)
		{
			// Stops when the tile moved i cells would pass the edge; the next check tests the cell
			// its leading end would then enter.
			if((i + tile.length) * dx + x > columns || (i + tile.length) * dy + y > rows) break;
			if(grids[x + dx * (i + tile.length - 1), y + dy * (i + tile.length - 1)] != null) break;
			x2 = x + dx * i;
			y2 = y + dy * i;
		}

		for(int i = 1; i < 5; i++)
		{
			if(-i * dx + x < 0 || -i * dy + y < 0) break;
			if(grids[x - dx * i, y - dy * i] != null) break;
			x1 = x - dx * i;
			y1 = y - dy * i;
		}

		// Marks every cell the tile can sweep, from x1 or y1 through its far end at x2 or y2 plus
		// length - 1, as this tile; the other axis spans one cell.
		for(int ix = x1; ix < x2 + (dx == 0 ? 1 : dx * tile.length); ix++)
		{
			for(int iy = y1; iy < y2 + (dy == 0 ? 1 : dy * tile.length); iy++)
			{
				grids[ix, iy] = tile;
			}
		}

		Vector3 p1 = GetPosition(x1, y1);
		Vector3 p2 = GetPosition(x2, y2);

		// bound holds the two extreme local positions; for a vertical tile y is negated, so
		// bound.x is the higher one.
		if(dx == 1) tile.bound = new Vector2(p1.x, p2.x);
		else tile.bound = new Vector2(p1.y, p2.y);
	}

	public bool CanMove(Tile tile)
	{
		if(locked) return false;

		// With no hint shown any tile may move; with a hint only hintTile may.
		if(hintTile == null) return true;
		if(hintTile == tile) return true;

		return false;
	}

    /// <summary>
    /// (x1, y1) and (x2, y2) are the hinted tile's start and end cells; hintTile must be set first
    /// because its length is read. For rightward or downward moves both points shift to the tile's
    /// far end so the arrow starts at its leading cell.
    /// </summary>
    public void ShowHint(int x1, int y1, int x2, int y2)
    {
        arrow.gameObject.SetActive(true);

        if (x1 < x2)
        {
            x1 += hintTile.length - 1;
            x2 += hintTile.length - 1;
            arrow.spriteName = "hint-right";
        }
            
        if (x1 > x2) arrow.spriteName = "hint-left";
        if (y1 < y2)
        {
            y1 += hintTile.length - 1;
            y2 += hintTile.length - 1;
            arrow.spriteName = "hint-down";
        }
            
        if (y1 > y2) arrow.spriteName = "hint-up";

        arrow.MakePixelPerfect();

        // Half a cell is added to centre the arrow, subtracted in y because rows run downward.
        arrow.transform.localPosition = GetPosition(x1,y1) + new Vector3(cellSize.x / 2, -cellSize.y / 2);

        TweenPosition tween = TweenPosition.Begin(arrow.gameObject, 1, GetPosition(x2, y2) + new Vector3(cellSize.x / 2, -cellSize.y / 2));
        // The arrow keeps looping from start to end, one second per pass.
        tween.style = UITweener.Style.Loop;
    }

    public void HideHint()
    {
        arrow.gameObject.SetActive(false);
    }
}
