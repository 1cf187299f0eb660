/*
 * Keeps the player's per-stage records, settings and currency. Records are loaded in Start from
 * the store behind Security and written back in full on each UpdateRecord, which also reports the
 * total star count. Coins and hints live as product counts in StoreManager, and pack purchase
 * flags are refreshed from it at start and after each purchase callback. Awake only sets the
 * instance, so other scripts can find it before Start has loaded any data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Record {
	public int bestmoves;
	public int times;
	public int stars;
	public int hinted;

	/// <summary>
	/// Expects the layout written by ToList: best moves, times, stars, hinted; a three-element list
	/// leaves hinted at 0.
	/// </summary>
	public Record(List<object> data) {
		bestmoves = (int)data[0];
		times = (int)data[1];
		stars = (int)data[2];
		if (data.Count > 3) {
			hinted = (int)data[3];
		}
	}

	public Record() {
	}

	public List<object> ToList() {
		List<object> list = new List<object>();
		list.Add(bestmoves);
		list.Add(times);
		list.Add(stars);
		list.Add(hinted);
		return list;
	}
}

public class UserData : MonoBehaviour {
	public int Style {
		get {
			return PlayerPrefs.GetInt("style");
		}
		set {
			PlayerPrefs.SetInt("style", value);
			PlayerPrefs.Save();
		}
	}

	public int CurrentPack {
		get {
			return PlayerPrefs.GetInt("current_pack");
		}

		set {
			PlayerPrefs.SetInt("current_pack", value);
			PlayerPrefs.Save();
		}
	}

	public int CurrentStage {
		get {
			// Defaults to stage 1 when nothing is saved; Style and CurrentPack fall back to
			// PlayerPrefs' default of 0.
			return PlayerPrefs.GetInt("current_stage", 1);
		}

		set {
			PlayerPrefs.SetInt("current_stage", value);
			PlayerPrefs.Save();
		}
	}

	public static UserData instance;

	public Dictionary<string, Record> records = new Dictionary<string, Record>();

	public string recordsFile = "records";

	void Awake() {
		instance = this;
	}

	void Start () {
		var data = Security.instance.Load(recordsFile);
		if (data != null) {
			foreach (var d  in data) {
				var datalist = d.Value as List<object>;
				records.Add(d.Key, new Record(datalist));
			}
		}

		StoreManager.instance.purchaseDoneHandler += OnPurchaseDone;
		TapjoyManager.instance.tapjoyEarnedHandler += OnTapjoyEarned;

		UpdatePurchasedPacks();

		// The flag makes the three-hint starting bonus a one-time grant.
		if (PlayerPrefs.GetInt("first_bonus") == 0) {
			PlayerPrefs.SetInt("first_bonus", 1);
			PlayerPrefs.Save();
			AddHints(3);
		}
	}

	void OnTapjoyEarned(int coins) {
		AddCoins(coins);
	}

	void OnPurchaseDone(string identifier, bool success) {
		// Purchase flags are refreshed after every purchase result, whether or not it succeeded.
		UpdatePurchasedPacks();
		if (identifier == "unblock.removeads") {
			if (success) {
				// The 20-hint reward for removing ads is granted once, guarded by its own flag.
				if (PlayerPrefs.GetInt("ads_bonus") == 0) {
					PlayerPrefs.SetInt("ads_bonus", 1);
					PlayerPrefs.Save();
					AddHints(20);
				}
			}
		}
	}

	public bool IsPackUnlocked(string identifier) {
		var p = GameData.instance.GetPack(identifier);
		if (p == null) {
			return false;
		}
		return p.purchased || p.free;
	}

	public void UpdatePurchasedPacks() {
		foreach(var p in GameData.instance.packs) {
			if (StoreManager.instance.IsPurchased(p.identifier)) {
				p.purchased = true;
			}
			else {
				p.purchased = false;
			}
		}
	}

	public int GetCoins() {
		return StoreManager.instance.GetProductCount("Coins");
	}

	public void AddCoins(int value) {
		StoreManager.instance.BonusProduct("Coins", value);
	}

	public int GetHints() {
		return StoreManager.instance.GetProductCount("Hints");
	}

	public void AddHints(int value) {
		StoreManager.instance.BonusProduct("Hints", value);
	}


	public void UpdateRecord(int pack, int index, int moves, int stars, bool played = false) {
		// The key is the pack and stage, three digits each: pack 2, stage 15 gives "002015".
		string key = string.Format("{0:000}{1:000}", pack, index);
		Record record = null;
		if (records.ContainsKey(key)) {
			record = records[key];
			// A move count of 0 never overwrites; otherwise a lower count, or any count when none
			// is saved yet, becomes the best.
			if ((record.bestmoves > moves || record.bestmoves == 0) && moves != 0) {
				record.bestmoves = moves;
			}
			// Stars only ever go up.
			if (record.stars < stars && moves != 0) {
				record.stars = stars;
			}
			if (played) {
				record.times++;
			}
		}
		else {
			// A new record always starts with times at 1, even when played is false.
			record = new Record();
			record.bestmoves = moves;
			record.stars = stars;
			record.times = 1;
			records[key] = record;
		}

		// Reaching three stars sets hinted to 1.
		if (record.stars == 3 && record.hinted == 0) {
			record.hinted = 1;
		}

		// Rebuilds the whole record set as lists and saves it all at once.
		Dictionary<string, object> data = new Dictionary<string, object>();
		foreach (var r in records) {
			data.Add(r.Key, r.Value.ToList());
		}

		Security.instance.Save(recordsFile, data);

		GameCenter.instance.ReportScore(GetAllStars());
	}

	public Record GetRecord(int pack, int index) {
		string key = string.Format("{0:000}{1:000}", pack, index);
		Record record = null;
		if (records.ContainsKey(key)) {
			record = records[key];
		}
		else {
			// An empty record is returned for stages never played, but it is not added to records.
			record = new Record();
		}
		return record;
	}

	/// <summary>
	/// Sums the best star count of every recorded stage, the value sent to GameCenter.
	/// </summary>
	public int GetAllStars() {
		int stars = 0;
		foreach (var d in records) {
			stars += d.Value.stars;
		}
		return stars;
	}
}
