/*
 * Breadth-first search for the shortest solution of the sliding board. Each tile's position along
 * its own axis (0 to 4) is one base-5 digit, and the whole board packs into a long with the first
 * tile as the most significant digit. Search seeds the queue from the board; ExtendState decodes a
 * state into a 6x6 occupancy grid and enqueues every single slide of each tile; EnqueNewState
 * drops states already seen and stops once the red tile's digit reaches 4, after which
 * ResolveMoves walks the prevState chain into moves, oldest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Resolver : MonoBehaviour {

	public Board board;

	/// <summary>
	/// Scratch digit per tile, room for 20 tiles; rewritten by every state decode.
	/// </summary>
	int[] ps = new int[20];
	int[,] grids = new int[6, 6];

	public class State {
		public State prevState;
		/// <summary>
		/// Packed positions: three tiles at 2, 0, 3 give (2*5+0)*5+3 = 53.
		/// </summary>
		public long s;
		/// <summary>
		/// Index of the tile moved to reach this state; -1 for the start.
		/// </summary>
		public int lastStep;
		public int steps;
	}

	/// <summary>
	/// Visited states by key; since BFS finds each state first by its shortest path, later
	/// duplicates are dropped.
	/// </summary>
	Dictionary<long, State> states = new Dictionary<long, State>();
	Queue<State> queue = new Queue<State>();

	int redIndex;
	public List<Move> moves = new List<Move>();

	int num;

	bool resolved;

	public static Resolver instance;

	void Awake() {
		instance = this;
	}

	public void Search() {
		num = board.tiles.Count;
		redIndex = board.tiles.IndexOf(board.redTile);

		states.Clear();
		queue.Clear();

		CreateStateFromBoard();
		resolved = false;
		// Stops at the first goal or when the queue empties; moves is only rebuilt when a goal is
		// found.
		while (!resolved && queue.Count != 0) {
			State state = queue.Dequeue();
			ExtendState(state);
		}
	}

	public void CreateStateFromBoard() {
		int i = 0;
		foreach (Tile tile in board.tiles) {
			// dir 0 tiles move along x, others along y, so only that coordinate varies.
			if (tile.dir == 0) {
				ps[i++] = tile.x;
			} else {
				ps[i++] = tile.y;
			}
		}

		EnqueNewState(null, -1);
	}

	public void ExtendState(State state) {
		long s = state.s;
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < 6; j++) {
				grids[i, j] = -1;
			}
		}

		// Decodes the last digit first, the reverse of EnqueNewState, and marks each tile's cells
		// with its index.
		for (int i = num-1; i >= 0; i--) {
			ps[i] = (int) (s % 5);
			s /= 5;

			if (board.tiles[i].dir == 0) {
				int y = board.tiles[i].y;
				for (int j = 0; j < board.tiles[i].length; j++) {
					grids[j + ps[i], y] = i;
				}
			} else {
				int x = board.tiles[i].x;
				for (int j = 0; j < board.tiles[i].length; j++) {
					grids[x, j + ps[i]] = i;
				}
			}
		}

		for (int k = 0; k < num; k ++) {
			// The tile moved last is skipped: its other positions on that line were already
			// generated from the parent state.
			if (state.lastStep == k) continue;

			int t = ps[k];
			int x = board.tiles[k].x;
			int y = board.tiles[k].y;
			int len = board.tiles[k].length;

			// (px,py) is the unit step, (1,0) for dir 0 and (0,1) otherwise, with the moving
			// coordinate replaced by the decoded position.
			int px = 0, py = 1;

			if (board.tiles[k].dir == 0) {
				py = 0;
				px = 1;
				x = ps[k];
			} else {
				y = ps[k];
			}

			// Forward slide by i cells checks the new leading cell. A length-2 tile at x=3: i=1
			// tests cell 5 and ends at 6, allowed; i=2 would end at 7, so the loop breaks.
			for (int i = 1; i < 5; i++) {
				if ((i + len) * px + x > 6 || (i + len) * py + y > 6) break;
				if (grids[x + px*(i+len-1), y + py*(i+len-1)] != -1) break;

				if (px == 1)
					ps[k] = x + i;
				else
					ps[k] = y + i;

				EnqueNewState(state, k);

				if (resolved) break;
			}

			if (resolved) break;

			// Backward slide checks the cell i steps behind the tile's start.
			for (int i = 1; i < 5; i++) {
				if (x - i*px < 0 || y - i*py < 0) break;
				if (grids[x - i*px, y - i*py] != -1) break;

				if (px == 1)
					ps[k] = x - i;
				else
					ps[k] = y - i;

				EnqueNewState(state, k);
				if (resolved) break;
			}

			if (resolved) break;

			// Restores the tile's digit before the next tile is tried.
			ps[k] = t;
		}
	}

	public void EnqueNewState(State prevState, int lastStep) {
		long s = 0;
		for (int i = 0; i < num; i++) {
			s = s*5 + ps[i];
		}

		if (states.ContainsKey(s)) {
			return;
		}

		State state = new State();
		state.lastStep = lastStep;

		if (prevState != null)
			state.steps = prevState.steps + 1;
		else
			state.steps = 0;

		state.prevState = prevState;
		state.s = s;

		states.Add(s, state);
		queue.Enqueue(state);

		// Goal test on the red tile's digit.
		if (ps[redIndex] == 4) {
			resolved = true;
			moves.Clear();
			ResolveMoves(state);
		}
	}

	/// <summary>
	/// Divides off the digits after k so k's digit is last: with three tiles and s=53, k=1 gives
	/// 53/5=10 and 10%5=0.
	/// </summary>
	int GetPos(long s, int k) {
		for (int i = num-1; i >= k + 1; i --) {
			s = s / 5;
		}

		return (int) (s % 5);
	}

	public void ResolveMoves(State state) {
		// Recurses to the parent first so moves run oldest to newest, stopping at the child of the
		// start state.
		if (state.prevState.prevState != null) {
			ResolveMoves(state.prevState);
		}
		
		Move move = new Move();

		move.tile = board.tiles[state.lastStep];
		int p1 = GetPos(state.prevState.s, state.lastStep);
		int p2 = GetPos(state.s, state.lastStep);

		// Turns the two digits into cells; the fixed coordinate comes from the tile.
		if (move.tile.dir == 0) {
			move.x1 = p1;
			move.x2 = p2;
			move.y1 = move.tile.y;
			move.y2 = move.tile.y;
		} else {
			move.y1 = p1;
			move.y2 = p2;
			move.x1 = move.tile.x;
			move.x2 = move.tile.x;
		}

		moves.Add(move);
	}
}
