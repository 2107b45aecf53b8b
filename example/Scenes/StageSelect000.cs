// The StageSelect000 scene: the star total, the hearts, the world buttons, the ready window with its items and play
// lock, the lock window, the poker window, the no-life window, the unlock notices and the stages players posted.
// The map of the world (StageMap1, StageMapDifficultN or StageMapOld) loads beside it.
using System.Collections.Generic;
using UnityEngine;

public static class StageSelect000
{
	public static void Build()
	{
		var root = Make.Node("StageSelect");
		var manager = Make.Add<StageSelectManager>("Manager", root);
		var go = manager.gameObject;

		var objects = Make.Add<StageSelectObjects>("Clouds", root);
		objects.cloud1 = Make.Sprite("Cloud1", objects.gameObject);
		objects.cloud2 = Make.Sprite("Cloud2", objects.gameObject);

		manager.animeFilter = Make.Sprite("AnimeFilter", root, "filter").gameObject;
		manager.animeFilter.SetActive(false);

		// The header (level, jewels less those the ready window reserves, coins), the star total and the hearts; the
		// buy window sells hearts and items for jewels, beside the jewel and coin shops.
		var buy = JewelShopWindow.Build(root);
		manager.diamondShopWindow = buy.diamondShopWindow;
		manager.diamondItemInfoWindow = buy;
		Make.Set(manager, "header", BuyWindow.Header(root));
		manager.rankingStarSprite = Make.Sprite("StarTotal", root, "icon_star");
		manager.stageStarNum = Make.Label("Stars", manager.rankingStarSprite.gameObject);
		manager.heart = BuildHeart(root, manager.animeFilter);
		manager.lifePointBuyButton = BuyWindow.Button("LifeBuy", root, BuyDiamondButton.ItemType.Heart, buy);

		// The world buttons: each sets the world, then the screen loads again with its map.
		manager.nextWorldButton = WorldButton("NextWorld", root, go, "SetNextWorld");
		manager.prevWorldButton = WorldButton("PrevWorld", root, go, "SetPrevWorld");
		WorldButton("Difficult", root, go, "SetDifficultWorld");
		WorldButton("Event", root, go, "SetEvent1World");
		WorldButton("NormalMap", root, go, "SetNormalMap");
		foreach (string day in new[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday" })
			WorldButton(day, root, go, "Set" + day + "World");
		manager.playEventButton = Make.Button("TimeAttack", root, "bt_event");
		manager.playAnalyticsButton = manager.playEventButton.AddComponent<Cross.Android.Analytics.AnalyticsButton>();
		Make.Touch(manager.playEventButton, go, "PlayEndlessEvent");

		var create = Make.Button("Create", root, "bt_create").AddComponent<CreateButton>();
		create.sprite = create.GetComponent<UISprite>();
		Make.Touch(Make.Button("Poker", root, "bt_poker"), go, "OpenBattle");
		Make.Touch(Make.Button("Cage", root, "bt_cage"), null, null, null, "Cage");
		Make.Touch(Make.Button("Back", root, "bt_back"), null, null, null, "Title");
		manager.tapJoyObject = Make.Button("TapJoy", root, "bt_tapjoy");

		BuildReadyWindow(manager, root, buy);
		BuildPlayLockWindow(manager, root);
		manager.playLockTextWindow = Make.Window("PlayLockTextWindow", root);
		manager.playLockTextWindow.textMesh = Make.Label("Text", manager.playLockTextWindow.window);

		manager.battleWindow = Make.Window("BattleWindow", root);
		for (int i = 1; i <= 4; i++)
			Make.Touch(Make.Button("Poker" + i, manager.battleWindow.window, "bt_poker_" + i), go, "PlayBattle", i.ToString());
		Make.Touch(Make.Button("Battle", manager.battleWindow.window, "bt_battle"), go, "SceneBattle");

		manager.noLifeWindow = BuildNoLifeWindow(root, manager.lifePointBuyButton);
		SharedWindows.ForStageSelect(manager.noLifeWindow);
		manager.unlockManager = BuildUnlockManager(root, create.gameObject);
		BuildUserStages(manager, root);

		Make.Set(manager, "readyWindowList", new List<GameObject> {
			manager.readyWindow.gameObject, manager.playLockWindow.gameObject, manager.battleWindow.gameObject,
			manager.noLifeWindow.noLifeWindow.gameObject, manager.unlockManager.unlockWindow.gameObject });
	}

	static GameObject WorldButton(string name, GameObject parent, GameObject manager, string method)
	{
		var button = Make.Button(name, parent, "bt_" + name.ToLower());
		Make.Touch(button, manager, method, null, "StageSelect000");
		return button;
	}

	/// Five hearts (copies of the base heart) and the free mark; Play flies one to the play button.
	static Heart BuildHeart(GameObject parent, GameObject animeFilter)
	{
		var heart = Make.Add<Heart>("Hearts", parent);
		heart.animeFilter = animeFilter;
		heart.heartBase = Make.Sprite("Heart", heart.gameObject, "life_1");
		heart.heartFrame = Make.Sprite("HeartFrame", heart.gameObject, "life_frame");
		heart.heartFree = Make.Sprite("Free", heart.gameObject, "life_free");
		heart.heartParticle = Make.Add<ParticleSystem>("HeartParticle", heart.gameObject);
		heart.heartLoopParticle = Make.Add<ParticleSystem>("HeartLoopParticle", heart.gameObject);
		Make.Set(heart, "buyHeartParticle", Make.Add<ParticleSystem>("BuyHeartParticle", heart.gameObject));
		return heart;
	}

	/// The ready window: the stage, its stars, the three items (Big, Barrier, Lazer), the treasure and Play under its
	/// lock.
	static void BuildReadyWindow(StageSelectManager manager, GameObject root, BuyDiamondWindow buy)
	{
		var go = manager.gameObject;
		var ready = Make.Window("ReadyWindow", root);
		manager.readyWindow = ready;
		ready.endMyFillter = Make.Sprite("EndFilter", ready.gameObject, "filter").gameObject;
		ready.endMyFillter.SetActive(false);
		var window = ready.window;
		Make.Touch(window.transform.Find("Close").gameObject, go, "CloseReadyWindow");
		Make.Set(manager, "stageNumLabel", Make.Label("Stage", window));
		var stars = new List<UISprite>();
		for (int i = 1; i <= 3; i++)
			stars.Add(Make.Sprite("Star" + i, window));
		Make.Set(manager, "readyStars", stars);
		Make.Set(manager, "itemSelectLabel", Make.Label("ChooseItems", window));
		manager.jokerDeck = Item("Lazer", window, go, BuyDiamondButton.ItemType.Lazer, "skill_3", buy);
		manager.jokerItem = Item("Barrier", window, go, BuyDiamondButton.ItemType.Barrier, "skill_1", buy);
		manager.timerItem = Item("Big", window, go, BuyDiamondButton.ItemType.Big, "skill_2", buy);
		manager.itemHelpLabel = Make.Label("ItemHelp", window);

		manager.treasureWindow = Make.Node("Treasure", window);
		manager.treasureSprite = Make.Sprite("Box", manager.treasureWindow, "treasure_box");
		manager.treasureItem = Make.Sprite("Item", manager.treasureWindow);
		manager.treasureNum = Make.Label("Num", manager.treasureWindow);
		manager.treasureCheck = Make.Sprite("Check", manager.treasureWindow, "icon_check");

		manager.playButton = Make.Button("Play", window, "bt_play");
		manager.playButtonCollider = manager.playButton.GetComponent<BoxCollider>();
		Make.Touch(manager.playButton, go, "Play");

		// The lock over Play: Unlock opens the lock window (shows it, then opens it); when the lock opens, the lock
		// shrinks away.
		manager.playLock = Make.Node("PlayLock", window);
		manager.playLockCollider = manager.playLock.AddComponent<BoxCollider>();
		manager.playLockSprite = Make.Sprite("Lock", manager.playLock, "icon_lock");
		manager.playLockAnimeFilter = Make.Sprite("LockFilter", manager.playLock, "filter").gameObject;
		manager.playLockParticle = Make.Add<ParticleSystem>("LockParticle", manager.playLock);
		var unlock = Make.Button("Unlock", manager.playLock, "bt_unlock");
		manager.buyLockStageButton = unlock.GetComponent<BoxCollider>();
		manager.playLock.SetActive(false);
		manager.playLockWindow = Make.Window("PlayLockWindow", root);
		unlock.AddComponent<UIButtonActivate>().target = manager.playLockWindow.gameObject;
		Make.Touch(unlock, manager.playLockWindow.gameObject, "Open");
	}

	/// An item slot: a tap ticks or unticks the item; the slot shows its stock, its check and its lock; its buy
	/// button (BuyLazer, BuyBarrier, BuyBig) buys more.
	static StageItem Item(string name, GameObject parent, GameObject manager, BuyDiamondButton.ItemType type, string sprite, BuyDiamondWindow buy)
	{
		var item = Make.Button(name, parent).AddComponent<StageItem>();
		Make.Touch(item.gameObject, manager, "UseItem", name);
		item.itemSprite = Make.Sprite("Item", item.gameObject, sprite);
		item.numLabel = Make.Label("Num", item.gameObject);
		item.checkSprite = Make.Sprite("Check", item.gameObject, "icon_check");
		item.checkSprite.gameObject.SetActive(false);
		item.lockSprite = Make.Sprite("Lock", item.gameObject, "icon_lock");
		item.lockSprite.gameObject.SetActive(false);
		item.buyButton = BuyWindow.Button("Buy" + name, item.gameObject, type, buy);
		return item;
	}

	/// The ways to open a locked stage: stars, poker rounds, time, 10 jewels, Facebook invites (and the ticket's price).
	static void BuildPlayLockWindow(StageSelectManager manager, GameObject root)
	{
		var go = manager.gameObject;
		var window = manager.playLockWindow.window;
		manager.unlockTitleLabel = Make.Label("Title", window);
		manager.unlockBackground = Make.Sprite("Background", window, "window_unlock");
		manager.unlockButtonObject = Make.Node("Ways", window);
		manager.unlockStarObject = UnlockWay("UnlockStar", manager.unlockButtonObject, go, "StageUnlockStarButton", out manager.unlockStarTitleLabel, out manager.unlockStarLabel);
		manager.unlockStrokeObject = UnlockWay("UnlockPoker", manager.unlockButtonObject, go, "StageUnlockStrokeButton", out manager.unlockStrokeTitleLabel, out manager.unlockStrokeLabel);
		manager.unlockTimeObject = UnlockWay("UnlockTime", manager.unlockButtonObject, go, "StageUnlockTimeButton", out manager.unlockTimeTitleLabel, out manager.unlockTimeLabel);
		manager.unlockDiamondObject = UnlockWay("UnlockJewel", manager.unlockButtonObject, go, "StageUnlockDiamondButton", out manager.unlockDiamondTitleLabel, out manager.unlockDiamondLabel);
		manager.unlockFacebookObject = UnlockWay("UnlockFacebook", manager.unlockButtonObject, go, "StageUnlockFacebookButton", out manager.unlockFacebookTitleLabel, out manager.unlockFacebookLabel);
		manager.unlockBuyObject = Make.Node("Ticket", window);
		manager.unlockTicketTitleLabel = Make.Label("Title", manager.unlockBuyObject);
		manager.unlockTicketLabel = Make.Label("Price", manager.unlockBuyObject);
	}

	static GameObject UnlockWay(string name, GameObject parent, GameObject manager, string method, out UILabel title, out UILabel label)
	{
		var button = Make.Button(name, parent, "bt_unlock");
		Make.Touch(button, manager, method);
		title = Make.Label("Title", button);
		label = Make.Label("Value", button);
		return button;
	}

	/// The window that offers hearts when none is left (Life buys them with jewels).
	static NoLifeWindow BuildNoLifeWindow(GameObject root, BuyDiamondButton lifePointBuyButton)
	{
		var noLife = Make.Add<NoLifeWindow>("NoLife", root);
		noLife.lifePointBuyButton = lifePointBuyButton;
		noLife.noLifeWindow = Make.Window("NoLifeWindow", noLife.gameObject);
		var window = noLife.noLifeWindow.window;
		noLife.titleLabel = Make.Label("Title", window);
		Make.Touch(Make.Button("Life", window, "bt_life"), noLife.gameObject, "Life");
		noLife.facebookButtonLabel = Make.Label("Facebook", Make.Button("FacebookButton", window, "bt_facebook"));
		noLife.tweetButtonLabel = Make.Label("Tweet", Make.Button("TweetButton", window, "bt_tweet"));
		noLife.moreObject = Make.Button("More", window, "bt_more");
		noLife.tapJoyObject = Make.Button("TapJoy", window, "bt_tapjoy");
		noLife.adIcon = Make.Sprite("AdIcon", window, "icon_ad").gameObject;
		return noLife;
	}

	/// The notice of what a stage opened (create mode, an item, a dog), with OK and the way to the dog house.
	static UnlockManager BuildUnlockManager(GameObject root, GameObject createButton)
	{
		var unlock = Make.Add<UnlockManager>("Unlock", root);
		unlock.unlockWindow = Make.Window("UnlockWindow", unlock.gameObject);
		var window = unlock.unlockWindow.window;
		unlock.unlockTitleSprite = Make.Sprite("Title", window, "tx_unlock");
		unlock.unlockItemSprite = Make.Sprite("Item", window);
		unlock.unlockItemName = Make.Label("Name", window);
		unlock.unlockPowerText = Make.Label("Text", window);
		unlock.okButton = Make.Button("OK", window, "bt_ok");
		Make.Touch(unlock.okButton, unlock.unlockWindow.gameObject, "Close");
		unlock.strokeButton = Make.Button("GoCage", window, "bt_cage");
		Make.Touch(unlock.strokeButton, unlock.gameObject, "GoCage");
		unlock.strokeButton.SetActive(false);
		unlock.createArrow = Make.Sprite("CreateArrow", createButton, "arrow").gameObject;
		unlock.createArrow.SetActive(false);
		return unlock;
	}

	/// The stages players posted: the list loads from the server when its window first opens; Open on one of them
	/// opens the ready window for it.
	static void BuildUserStages(StageSelectManager manager, GameObject root)
	{
		var window = Make.Window("UserStageWindow", root);
		Make.Button("UserStages", root, "bt_user_stage").AddComponent<UIButtonActivate>().target = window.gameObject;
		var list = Make.Add<UserStageList>("List", window.window);
		var item = Make.Node("UserStage");
		var userStage = item.AddComponent<UserStage>();
		userStage.stageSelectManager = manager;
		userStage.producerNameLabel = Make.Label("Producer", item);
		userStage.blockBase = Make.Sprite("Block", item, "block_1");
		userStage.rank = Make.Node("Rank", item, false);
		userStage.rank_num = Make.Label("RankNum", userStage.rank);
		Make.Touch(Make.Button("Open", item, "bt_play"), item, "Play");
		list.userStageBase = Engine.Prefab(item).GetComponent<UserStage>();
	}
}
