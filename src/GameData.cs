/*
 * Loads the level list from a JSON text asset into one list of stages per pack, and serves stages
 * and pack settings to the rest of the game through the static instance. Awake must run before any
 * lookup, because it both sets the instance and fills the lists. Pack prices are filled in later
 * from the store by UpdatePacksPrice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage {
	public string data;
	public int minmoves;
	public int index;
	public string pack;
}

[System.Serializable]
public class Pack {
	public string name;
	public string identifier;
	public int capacity;
	public int coinPrice;

	public string price;

	public bool purchased;
	public bool free;
}

public class GameData : MonoBehaviour {
	public Pack[] packs;
	public TextAsset source;

	/// <summary>
	/// One list per entry of packs, in the same order; a stage's position in its list is what
	/// GetStage uses.
	/// </summary>
	public List<Stage>[] stages;

	public string[] packNames = new string[]{"basic", "advance", "hard", "exp"};

	public static GameData instance;

	void Awake() {
		instance = this;
		stages = new List<Stage>[packs.Length];
		for (int i = 0; i < packs.Length; i++) {
			stages[i] = new List<Stage>();
		}

		List<object> data = MiniJSON.Json.Deserialize(source.text) as List<object>;

		// Each entry is an array: pack name at 0, index at 1, minimum moves at 3, level data at 4;
		// element 2 is not read.
		foreach (var d in data) {
			var fields = d as List<object>;
			Stage stage = new Stage();
			stage.pack = (string)fields[0];
			stage.index = (int)fields[1];
			stage.minmoves = (int)fields[3];
			stage.data = (string)fields[4];
			// Stages are appended in file order, so their order in the source decides lookup
			// order, not the index field.
			stages[System.Array.IndexOf(packNames, stage.pack)].Add(stage);
		}
	}

	public Stage GetStage(string difficulty, int stage) {
		// Stage numbers are 1-based, so stage 1 is element 0.
		return stages[System.Array.IndexOf(packNames, difficulty)][stage-1];
	}

	public Stage GetStage(int pack, int stage) {
		return stages[pack][stage-1];
	}

	public Pack GetPack(string identifier) {
		foreach (var p in packs) {
			if (p.identifier == identifier) {
				return p;
			}
		}
		// Null when no pack has this identifier.
		return null;
	}

	public void UpdatePacksPrice() {
		foreach (var p in packs) {
			var pr = StoreManager.instance.GetProduct(p.identifier);
			if (pr != null) {
				p.price = pr.price;
			}
		}
	}
}
