// The scene Unity would load for this game, built in code with just the objects and fields the
// scripts look up or bind. There is no art: sprites are names only.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// NewPanel fills this in build order, and Build copies it into panelManager.panels as its last
	/// step. Its order is the order of that array.
	/// </summary>
	static readonly List<Panel> panels = new List<Panel>();
	/// <summary>
	/// Maps each panel name to its prefab transform, so MoveIn can turn panel names into a
	/// transition's in and out lists. A later panel of the same name replaces the earlier entry.
	/// </summary>
	static readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

	/// <summary>
	/// Coin price of each pack, by its position in data.packNames. The first pack costs 0, and
	/// Packs also marks it free. Packs reads coinPrices[i] for every pack name, so this array needs
	/// at least as many entries as there are names.
	/// </summary>
	static readonly int[] coinPrices = { 0, 300, 600, 900 };

	public static void Build()
	{
		// Both collections are static and outlive a build. Clearing them keeps a second Build from
		// adding to the panels of the first.
		panels.Clear();
		prefabs.Clear();

		// Managers and UI start inactive and are handed to the Bootstrapper. Every manager below
		// is created under Managers, and every camera, corner and panel object under UI.
		Bootstrapper boot = Node("Bootstrapper").AddComponent<Bootstrapper>();
		boot.managers = Node("Managers", null, false);
		boot.panels = Node("UI", null, false);
		Transform m = boot.managers.transform;

		// There are two AM components, each beside its own AudioSource. Only the SFX one gets a
		// click clip.
		GameObject bgm = Node("BGM", m);
		bgm.AddComponent<AudioSource>();
		bgm.AddComponent<AM>();
		GameObject sfx = Node("SFX", m);
		sfx.AddComponent<AudioSource>();
		sfx.AddComponent<AM>().clickClip = new AudioClip("click");

		Security security = Node("Security", m).AddComponent<Security>();
		security.secret = "k3Yb0ard-Sl1d3r!";
		security.prefsFile = "prefs.json";

		StorePluginDefault store = Node("StorePlugin", m).AddComponent<StorePluginDefault>();
		store.products = new[] {
			Product("unblock.advance", "$0.99"), Product("unblock.hard", "$1.99"), Product("unblock.exp", "$2.99"),
			Product("unblock.removeads", "$1.99"), Product("unblock.hints35", "$0.99"), Product("unblock.hints145", "$2.99")
		};
		store.purchases = new bool[store.products.Length];
		Node("StoreManager", m).AddComponent<StoreManager>();

		// stages.json is read whole from the program's base folder. data.packNames is read
		// straight after AddComponent, so the pack names are whatever GameData holds by default.
		GameData data = Node("GameData", m).AddComponent<GameData>();
		data.source = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stages.json")));
		data.packs = Packs(data.packNames, data.source.text);
		Node("UserData", m).AddComponent<UserData>();

		GameCenter gameCenter = Node("GameCenter", m).AddComponent<GameCenter>();
		gameCenter.autoRefresh = true;
		gameCenter.defaultLeaderboardId = "stars";

		// The ads manager uses the same unblock.removeads identifier that the store sells and that
		// the Shop's RemoveAds button buys.
		AdsManager ads = Node("AdsManager", m).AddComponent<AdsManager>();
		ads.autoShow = true;
		ads.identifier = "unblock.removeads";
		Node("AdsPluginIOS", m).AddComponent<AdsPluginIOS>();
		Node("ChartBoostManager", m).AddComponent<ChartBoostManager>().multipleInterstitial = true;
		Node("ChartBoostPluginIOS", m).AddComponent<ChartBoostPluginIOS>();
		Node("FlurryManager", m).AddComponent<FlurryManager>();
		Node("FlurryPluginIOS", m).AddComponent<FlurryPluginIOS>();
		Node("ShareManager", m).AddComponent<ShareManager>();
		Node("SharePluginIOS", m).AddComponent<SharePluginIOS>();
		Node("SimulateConfig", m).AddComponent<SimulateConfig>().language = SystemLanguage.English;
		Node("TapjoyManager", m).AddComponent<TapjoyManager>();
		Resolver resolver = Node("Resolver", m).AddComponent<Resolver>();
		PanelManager panelManager = Node("PanelManager", m).AddComponent<PanelManager>();
		// The spawn pool is a child of the PanelManager object, so it too sits inside the inactive
		// Managers tree.
		panelManager.pool = Node("Pool", panelManager.transform).AddComponent<SpawnPool>();

		Transform ui = boot.panels.transform;
		GameObject uiCamera = Node("Camera", ui);
		// An orthographic size is half the camera's vertical view in world units. Half the screen
		// height therefore makes one world unit one screen pixel, which UICamera.Drag relies on
		// when it maps an object's position to screen pixels.
		uiCamera.AddComponent<Camera>().orthographicSize = UnityEngine.Screen.height / 2f;
		uiCamera.AddComponent<UICamera>();
		// The board viewport's corners are at (-300, 300) and (300, -300) under UI: a 600 by 600
		// square centred on the UI origin.
		UIViewport viewport = Node("BoardCamera", ui).AddComponent<Camera>().gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Node("TopLeft", ui).transform;
		viewport.topLeft.localPosition = new Vector3(-300, 300);
		viewport.bottomRight = Node("BottomRight", ui).transform;
		viewport.bottomRight.localPosition = new Vector3(300, -300);

		// Directory.CreateDirectory returns the existing folder if thumbnails is already there.
		// Test gets its full path, and the Test object starts inactive.
		Node("Test", null, false).AddComponent<Test>().dirPath = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "thumbnails")).FullName;

		// Every panel stands in the scene under its prefab's name, so PanelManager adopts it.
		MainMenu();
		PackageMenu();
		Package(data.packs);
		Stages();
		// Game returns the Board it builds, and the Resolver keeps it.
		resolver.board = Game();
		GameWin();
		Shop();
		Confirm();
		// Alert shares layer 2 with Help, GameWin, Shop and Confirm. MainMenu and the four main
		// screens are on layers 0 and 1, and Wall, Popup and every MoveIn transition are on layer
		// 3.
		Controller alert = Screen<Controller>("Alert", 2);
		Label(alert, "Message", "Not enough coins");
		alert.gameObject.AddComponent<AudioSFX>().clip = new AudioClip("alert");
		Label(Screen<Controller>("Help", 2), "Text", "Slide the blocks until the red one leaves on the right.");
		// Wall and Popup are bare panels with no Controller, so they are made with NewPanel rather
		// than Screen. Popup's transition starts with empty in and out lists.
		NewPanel("Wall", 3);
		TransitionPanelPopup popup = NewPanel("Popup", 3).AddComponent<TransitionPanelPopup>();
		popup.inPrefabs = new List<Transform>();
		popup.outPrefabs = new List<Transform>();
		// MoveIn looks each name up in prefabs, so it can only run after every panel it names is
		// built; an unknown name makes the dictionary throw KeyNotFoundException. Each transition
		// has a Back twin with fromLeft set and the in and out lists swapped.
		MoveIn("ShowPackageMenu", false, new[] { "PackageMenu", "Package" }, new[] { "MainMenu" });
		MoveIn("ShowPackageMenuBack", true, new[] { "MainMenu" }, new[] { "PackageMenu", "Package" });
		MoveIn("ShowStages", false, new[] { "Stages" }, new[] { "Package" });
		MoveIn("ShowStagesBack", true, new[] { "Package" }, new[] { "Stages" });
		MoveIn("Play1", false, new[] { "Game" }, new[] { "MainMenu" });
		MoveIn("Play1Back", true, new[] { "MainMenu" }, new[] { "Game" });
		MoveIn("Play2", false, new[] { "Game" }, new[] { "Stages", "PackageMenu" });
		MoveIn("Play2Back", true, new[] { "Stages", "PackageMenu" }, new[] { "Game" });
		// This runs last, so the array holds every panel, the transitions included.
		panelManager.panels = panels.ToArray();
	}

	static void MainMenu()
	{
		// MainMenu is the only panel built with autoStart set.
		MainMenu menu = Screen<MainMenu>("MainMenu", 0, true);
		Music(menu, "bgm-menu");
		menu.silver = Sprite(menu, "Silver", "rank-silver").gameObject;
		menu.gold = Sprite(menu, "Gold", "rank-gold").gameObject;
		menu.rankLabel = Label(menu, "Rank", "");
		menu.nameLabel = Node("Name", menu.transform).AddComponent<UISysFontLabel>();
		menu.starLabel = Label(menu, "Stars", "0");
		// {0:P0} formats a fraction as a percent with no decimals, so 0.254 shows as 25 with a
		// percent sign.
		menu.descLabel = Localized(menu.transform, "Percent", "Better than {0:P0} of players", "超过了{0:P0}的玩家");
		Node("LeaderboardButton", menu.transform).AddComponent<GameCenterLeaerBoardButton>();
		Node("MoreGamesButton", menu.transform).AddComponent<MoreGamesButton>();
		LocalizeNode share = Localized(menu.transform, "ShareButton", "I have {0} stars!", "我得到了{0}颗星！");
		share.gameObject.AddComponent<ShareButton>();
		// Localized put the share message on both label and LocalizeFormat. Only the labels' text
		// is replaced with the button captions here; the LocalizeFormat texts keep the message.
		share.transform.Find("en").GetComponent<UILabel>().text = "Share";
		share.transform.Find("cn").GetComponent<UILabel>().text = "分享";
		GameObject sound = Node("SoundCheckBox", menu.transform);
		sound.AddComponent<UICheckbox>();
		sound.AddComponent<SoundCheckBox>().autoRefresh = true;
		ToggleCheckBox toggle = sound.AddComponent<ToggleCheckBox>();
		toggle.checkNode = Sprite(toggle, "SoundOn", "sound-on").gameObject;
		toggle.uncheckNode = Sprite(toggle, "SoundOff", "sound-off").gameObject;
		// SoundOff starts hidden, which matches UICheckbox starting checked.
		toggle.uncheckNode.SetActive(false);
	}

	static void PackageMenu()
	{
		PackageMenu menu = Screen<PackageMenu>("PackageMenu", 1);
		menu.hintLabel = Label(menu, "Hints", "");
		menu.candy = Sprite(menu, "Candy", "style-candy").gameObject;
		menu.solid = Sprite(menu, "Solid", "style-solid").gameObject;
		menu.coinClip = new AudioClip("coin");
	}

	static void Package(Pack[] packs)
	{
		// buttons, locks and priceLabels are parallel arrays indexed by pack position, the same
		// index each PackButton holds in pack.
		Package package = Screen<Package>("Package");
		package.buttons = new GameObject[packs.Length];
		package.locks = new GameObject[packs.Length];
		package.priceLabels = new UISysFontLabel[packs.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			// Each pack gets two objects named after it. Pack-NAME holds its name label and lock.
			// Buy-NAME holds a Price label and carries the unblock.NAME identifier that Packs
			// built.
			PackButton pack = Node("Pack-" + packs[i].name, package.transform).AddComponent<PackButton>();
			pack.package = package;
			pack.pack = i;
			Label(pack, "Name", packs[i].name);
			package.locks[i] = Sprite(pack, "Lock", "lock").gameObject;
			BuyPackage buy = Node("Buy-" + packs[i].name, package.transform).AddComponent<BuyPackage>();
			buy.identifier = packs[i].identifier;
			package.buttons[i] = buy.gameObject;
			package.priceLabels[i] = Node("Price", buy.transform).AddComponent<UISysFontLabel>();
		}
		package.coinsLabel = Label(package, "Coins", "0");
		package.starsLabel = Label(package, "Stars", "0");
		Node("TapjoyButton", package.transform).AddComponent<TapjoyButton>();
	}

	static void Stages()
	{
		Stages stages = Screen<Stages>("Stages");
		stages.starLabel = Label(stages, "Stars", "");
		GameObject scroll = Node("ScrollView", stages.transform);
		scroll.AddComponent<UIDraggablePanel>();
		stages.list = Node("List", scroll.transform).transform;
		stages.list.gameObject.AddComponent<UIGrid>();

		// The stage row is built once as a prefab, not placed in the scene as a panel, and Stages
		// keeps it as stagePrefab.
		StageController stage = Driver.MakePrefab(new GameObject("Stage")).AddComponent<StageController>();
		stage.autoRefresh = true;
		stage.evenBg = Sprite(stage, "Even", "stage-even").gameObject;
		stage.oddBg = Sprite(stage, "Odd", "stage-odd").gameObject;
		// With an empty sprite name the thumbnail is left out of Host.Describe's output until
		// something sets a name.
		stage.sprite = Sprite(stage, "Thumb", "");
		stage.stageLabel = Localized(stage.transform, "Label", "Stage {0}", "第{0}关");
		stage.recordLabel = Localized(stage.transform, "Best", "Best {0}", "最佳 {0}");
		stage.stars = Stars(stage, "Star");
		stages.stagePrefab = stage;
	}

	static Board Game()
	{
		Game game = Screen<Game>("Game");
		Music(game, "bgm-game");
		game.backSprite = Sprite(game, "Backdrop", "game-bg").transform;
		game.offset = Node("Offset", game.transform).transform;
		game.packageLabel = Label(game, "Pack", "");
		game.stageLabel = Localized(game.transform, "Stage", "Stage {0}", "第{0}关");
		game.movesLabel = Label(game, "Moves", "");
		game.recordLabel = Label(game, "Best", "");
		game.starSprites = Stars(game, "Star");
		game.hintsLabel = Label(game, "Hints", "");
		game.prevButton = Sprite(game, "Prev", "button-prev").gameObject;
		game.nextButton = Sprite(game, "Next", "button-next").gameObject;
		game.startClip = new AudioClip("start");
		game.moveOutClip = new AudioClip("move-out");
		game.undoClip = new AudioClip("undo");
		game.coinClip = new AudioClip("coin");

		// Board is a child of Offset, which Game keeps as offset. Each cell is 100 by 100 units.
		Board board = Node("Board", game.offset).AddComponent<Board>();
		board.cellSize = new Vector2(100, 100);
		board.anchor = Node("Anchor", board.transform).transform;
		board.arrow = Sprite(board.anchor, "Arrow", "hint-right");
		// There are two tile prefabs: Red for the red block and Block for every other tile. Only
		// Red carries the Amazing sprite, and that starts hidden.
		board.redTilePrefab = TilePrefab("Red", true);
		board.tilePrefab = TilePrefab("Block", false);
		return board;
	}

	/// <summary>
	/// Each tile prefab gets an Animation, Face and Avatar sprites with no sprite name yet, and an
	/// inactive Sparkle child as its only particle object.
	/// </summary>
	static Tile TilePrefab(string name, bool red)
	{
		Tile tile = Driver.MakePrefab(new GameObject(name)).AddComponent<Tile>();
		tile.gameObject.AddComponent<Animation>();
		tile.sprite = Sprite(tile, "Face", "");
		tile.avatarSprite = Sprite(tile, "Avatar", "");
		tile.particles = new[] { Node("Sparkle", tile.transform, false) };
		if (red) Sprite(tile, "Amazing", "amazing").gameObject.SetActive(false);
		return tile;
	}

	static void GameWin()
	{
		GameWin win = Screen<GameWin>("GameWin", 2);
		win.stageLabel = Label(win, "Stage", "");
		win.movesLabel = Label(win, "Moves", "");
		win.recordsLabel = Label(win, "Best", "");
		// Each star slot pairs a plain sprite with a flash sprite, in that order.
		win.star1Sprites = new[] { Sprite(win, "Star1", "star"), Sprite(win, "Star1Flash", "star-flash") };
		win.star2Sprites = new[] { Sprite(win, "Star2", "star"), Sprite(win, "Star2Flash", "star-flash") };
		win.star3Sprites = new[] { Sprite(win, "Star3", "star"), Sprite(win, "Star3Flash", "star-flash") };
		win.nextButton = Sprite(win, "Next", "button-next").gameObject;
		// The award label starts inactive, and its AudioSFX is on the same object.
		win.award = Label(win, "Award", "+1 hint").gameObject;
		win.award.AddComponent<AudioSFX>().clip = new AudioClip("award");
		win.award.SetActive(false);
		win.calcClip = new AudioClip("calc");
	}

	static void Shop()
	{
		// The Shop has three BuyButtons, each with a Price label the Shop keeps. Their identifiers
		// are three of the six store products.
		Shop shop = Screen<Shop>("Shop", 2);
		shop.removeAdsButton = Node("RemoveAds", shop.transform);
		shop.removeAdsButton.AddComponent<BuyButton>().identifier = "unblock.removeads";
		shop.removeAdsLabel = Node("Price", shop.removeAdsButton.transform).AddComponent<UISysFontLabel>();
		BuyButton hints = Node("Hints35", shop.transform).AddComponent<BuyButton>();
		hints.identifier = "unblock.hints35";
		shop.hintsLabel = Node("Price", hints.transform).AddComponent<UISysFontLabel>();
		hints = Node("Hints145", shop.transform).AddComponent<BuyButton>();
		hints.identifier = "unblock.hints145";
		shop.hintsLabel2 = Node("Price", hints.transform).AddComponent<UISysFontLabel>();
	}

	static void Confirm()
	{
		Confirm confirm = Screen<Confirm>("Confirm", 2);
		Label(confirm, "Message", "Unlock this pack?");
		confirm.priceLabel = Node("Price", confirm.transform).AddComponent<UISysFontLabel>();
	}

	/// <summary>
	/// Makes a transition panel on layer 3. pos1 is one screen width to the right, pos2 the origin
	/// and pos3 one width to the left; a 1024-wide screen gives (1024, 0), (0, 0) and (-1024, 0).
	/// </summary>
	static void MoveIn(string name, bool fromLeft, string[] inPanels, string[] outPanels)
	{
		TransitionPanelMoveIn move = NewPanel(name, 3).AddComponent<TransitionPanelMoveIn>();
		move.fromLeft = fromLeft;
		move.pos1 = new Vector3(UnityEngine.Screen.width, 0);
		move.pos2 = Vector3.zero;
		move.pos3 = new Vector3(-UnityEngine.Screen.width, 0);
		move.inPrefabs = new List<Transform>();
		move.outPrefabs = new List<Transform>();
		foreach (string p in inPanels) move.inPrefabs.Add(prefabs[p]);
		foreach (string p in outPanels) move.outPrefabs.Add(prefabs[p]);
	}

	// A pack's capacity is its number of stages in the data.
	static Pack[] Packs(string[] packNames, string stageData)
	{
		// Each pack gets identifier unblock. plus its name, and the coin price at its position.
		// With four names, pack index 2 costs 600, and only index 0 is free.
		Pack[] packs = new Pack[packNames.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			packs[i] = new Pack();
			packs[i].name = packNames[i];
			packs[i].identifier = "unblock." + packNames[i];
			packs[i].coinPrice = coinPrices[i];
			packs[i].free = i == 0;
		}
		// The stage data must be a JSON array of arrays whose first element is a pack name, and
		// each row adds one to that pack's capacity. Rows ["A", ...], ["A", ...], ["B", ...] give
		// A a capacity of 2 and B a capacity of 1. A name not in packNames gives index -1, which
		// throws.
		foreach (object row in (List<object>)MiniJSON.Json.Deserialize(stageData))
			packs[Array.IndexOf(packNames, ((List<object>)row)[0])].capacity++;
		return packs;
	}

	static Product Product(string identifier, string price)
	{
		Product p = new Product();
		p.identifier = identifier;
		p.price = price;
		return p;
	}

	/// <summary>
	/// Makes two objects with the same name: a bare prefab that goes into the Panel entry, and the
	/// scene object returned to the caller. Every component and child is put on the scene object.
	/// </summary>
	static GameObject NewPanel(string name, int layer = 0, bool autoStart = false)
	{
		Panel panel = new Panel();
		panel.prefab = Driver.MakePrefab(new GameObject(name)).transform;
		panel.layer = layer;
		panel.autoStart = autoStart;
		panels.Add(panel);
		prefabs[name] = panel.prefab;
		return Node(name);
	}

	// A panel whose controller refreshes each time it is shown.
	static T Screen<T>(string name, int layer = 0, bool autoStart = false) where T : Controller, new()
	{
		T controller = NewPanel(name, layer, autoStart).AddComponent<T>();
		controller.autoRefresh = true;
		return controller;
	}

	/// <summary>
	/// A null parent makes a scene root. Passing false clears only the object's own flag; a child
	/// left active under an inactive root stays active itself but is not active in the hierarchy.
	/// </summary>
	static GameObject Node(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// MainMenu and Game are the two panels that get an AutoBGM, each set to play its own clip.
	/// </summary>
	static void Music(Controller panel, string clip)
	{
		AutoBGM music = panel.gameObject.AddComponent<AutoBGM>();
		music.clip = new AudioClip(clip);
		music.state = BGMStatus.PLAY;
	}

	static UILabel Label(Component parent, string name, string text)
	{
		UILabel label = Node(name, parent.transform).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(Component parent, string name, string sprite)
	{
		UISprite s = Node(name, parent.transform).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// The children are named NAME1 to NAME3. The names Star1 to Star3 also appear in GameWin and
	/// in every stage row, and Host.Find's NAME#N picks among the active ones.
	/// </summary>
	static UISprite[] Stars(Component parent, string name)
	{
		return new[] { Sprite(parent, name + "1", "star-bg"), Sprite(parent, name + "2", "star-bg"), Sprite(parent, name + "3", "star-bg") };
	}

	// A LocalizeNode with an en and a cn child, each a label with its LocalizeFormat text.
	static LocalizeNode Localized(Transform parent, string name, string en, string cn)
	{
		LocalizeNode node = Node(name, parent).AddComponent<LocalizeNode>();
		node.autoRefresh = true;
		string[] texts = { en, cn };
		string[] languages = { "en", "cn" };
		// Only the en child starts active, so Host.Describe shows the English text. Each child's
		// label and its LocalizeFormat get the same text.
		for (int i = 0; i < 2; i++)
		{
			GameObject child = Node(languages[i], node.transform, i == 0);
			child.AddComponent<UILabel>().text = texts[i];
			child.AddComponent<LocalizeFormat>().text = texts[i];
		}
		return node;
	}
}
