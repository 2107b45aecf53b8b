// The dog house ("Cage"): the room with its furniture and the dogs of the house list, the empty floor that takes double
// taps, the camera that sends touches (TouchEventCamera), and the windows: dog select, mix, profile, name entry, manual,
// furniture shop, visits. Screen pixels map to the room as x - 320, y - 480 (the room spans x ±240, y ±300).
using System.Collections.Generic;
using UnityEngine;

public static class CageScene
{
	public static void Build()
	{
		var cameraObject = Make.Node("Camera");
		cameraObject.transform.localPosition = new Vector3(0, 0, -1000);
		var camera = cameraObject.AddComponent<Camera>();
		camera.orthographicSize = Screen.height / 2f;
		cameraObject.AddComponent<ObveZa.MonoBehaviour.Touch.TouchEventCamera>();

		var cage = Make.Add<CageManager>("CageManager");
		cage.catCamera = camera;
		cage.achieveManager = Make.Add<AchieveManager>("AchieveManager");

		BuildRoom(cage, camera);

		// Windows and buttons lie behind the camera, out of the touches' way; the dog select window's icons come forward.
		var ui = Make.Node("UI");
		BuildHud(cage, ui);
		BuildSelectWindow(cage, ui);
		BuildStatusWindow(cage, ui);
		BuildMenu(cage, ui);
		BuildTutorial(cage, ui);
		BuildShop(cage, ui);
		BuildVisit(cage, ui);
		ui.transform.localPosition = new Vector3(0, 0, -5000);
	}

	static void BuildRoom(CageManager cage, Camera camera)
	{
		var room = Make.Add<UIPanel>("Room");
		Furniture("Background", room.gameObject, ORMAccess.CategoryType.BackGround, Vector3.zero, true);
		var ground = Furniture("Ground", room.gameObject, ORMAccess.CategoryType.Ground, Vector3.zero, true);
		cage.fence = Furniture("Fence", room.gameObject, ORMAccess.CategoryType.Fence, new Vector3(0, 350, 0), false);
		cage.bed = Furniture("Bed", room.gameObject, ORMAccess.CategoryType.Bed, new Vector3(-150, 200, 0), false, cage, new Vector3(120, 80, 1));
		cage.pool = Furniture("Pool", room.gameObject, ORMAccess.CategoryType.Pool, new Vector3(150, 200, 0), false, cage, new Vector3(80, 60, 1));
		cage.hurdle = Furniture("Hurdle", room.gameObject, ORMAccess.CategoryType.Hurdle, new Vector3(0, -100, 0), false, cage, new Vector3(100, 40, 1));
		cage.toy = Furniture("Toy", room.gameObject, ORMAccess.CategoryType.Toy, new Vector3(-150, -200, 0), false, cage, new Vector3(60, 60, 1));

		var bowlObject = Make.Node("Bowl", room.gameObject);
		bowlObject.transform.localPosition = new Vector3(150, -200, 0);
		var bowl = bowlObject.AddComponent<BowlManager>();
		FurnitureParts(bowl, ORMAccess.CategoryType.Bowl, true, cage, new Vector3(60, 40, 1));
		bowl.foodSprite = Make.Sprite("Food", bowlObject);
		cage.bowl = bowl;
		cage.moveItemList = new List<StationaryMove> { cage.bed.stationaryMove, cage.pool.stationaryMove, cage.hurdle.stationaryMove, cage.toy.stationaryMove, bowl.stationaryMove };

		var jump = Make.Add<Animator>("HurdleJump", cage.gameObject);
		jump.runtimeAnimatorController = new RuntimeAnimatorController();
		cage.hurdleAnimator = jump;

		var cat = Make.Add<CatManager>("Cat", room.gameObject);
		cat.cageManager = cage;
		cat.camera = camera;
		cat.catSprite = Make.Sprite("Sprite", cat.gameObject);
		cat.boxCollider = cat.gameObject.AddComponent<BoxCollider>();
		cat.boxCollider.size = new Vector3(100, 100, 1);
		cat.heartSprite = Make.Sprite("Heart", cat.gameObject, "heart");
		cat.heartSprite.alpha = 0;
		cat.exclamationSprite = Make.Sprite("Exclamation", cat.gameObject, "exclamation");
		cat.exclamationSprite.alpha = 0;
		cat.exclamationTweenPosition = cat.exclamationSprite.gameObject.AddComponent<TweenPosition>();
		CageMake.Set(cat, "hurdleAnimator", Make.Add<Animator>("Jump", cat.gameObject));
		cage.catBase = cat;

		var empty = Make.Add<EmptyCollision>("EmptyCollision", room.gameObject);
		empty.transform.localPosition = new Vector3(0, 0, 500);
		empty.gameObject.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		empty.cageManager = cage;
		empty.camera = camera;
		empty.panelList = new List<UIPanel> { room };
		empty.stationarySpriteList = new List<UISprite> { ground.itemSprite };
		cage.emptyCollision = empty;
		cage.background = room.gameObject;
	}

	static FurnitureManager Furniture(string name, GameObject room, ORMAccess.CategoryType type, Vector3 position, bool always, CageManager movable = null, Vector3 size = default(Vector3))
	{
		var go = Make.Node(name, room);
		go.transform.localPosition = position;
		var furniture = go.AddComponent<FurnitureManager>();
		FurnitureParts(furniture, type, always, movable, size);
		return furniture;
	}

	/// The sprite of a piece of furniture; a movable one (in the dogs' way) also has its collider and StationaryMove.
	static void FurnitureParts(FurnitureManager furniture, ORMAccess.CategoryType type, bool always, CageManager movable, Vector3 size)
	{
		furniture.itemType = type;
		furniture.always = always;
		furniture.itemSprite = Make.Sprite("Sprite", furniture.gameObject);
		if (movable == null)
			return;
		furniture.boxCollider = furniture.gameObject.AddComponent<BoxCollider>();
		furniture.boxCollider.size = size;
		furniture.posUpdateFlag = true;
		furniture.stationaryMove = furniture.gameObject.AddComponent<StationaryMove>();
		furniture.stationaryMove.cageManager = movable;
	}

	static void BuildHud(CageManager cage, GameObject ui)
	{
		var select = CageMake.ButtonTo("SelectButton", ui, cage.gameObject, "OpenCatSelectWindow", "わんこ");
		select.GetComponent<TouchMessage>().sendObjects.Add(new CountDown.SendObject { sendObject = cage.gameObject, methodName = "SetFinger", stringParam = "1" });
		CageMake.ButtonTo("MenuButton", ui, cage.gameObject, "OpenMenuWindow", "メニュー");
		cage.achieveButton = CageMake.ButtonTo("AchieveButton", ui, cage.gameObject, "ShowAchievementsUI", "実績");

		var strokeNum = Make.Sprite("StrokeNum", ui, "stroke_num");
		CageMake.Set(cage, "strokeNumSprite", strokeNum);
		CageMake.Set(cage, "strokeNumLabel", Make.Label("Label", strokeNum.gameObject));

		var loveMax = Make.Sprite("LoveMax", ui, "love_max");
		CageMake.Set(cage, "loveMaxSprite", loveMax);
		CageMake.Set(cage, "loveMaxLabel", Make.Label("Label", loveMax.gameObject));
		CageMake.Set(cage, "loveMaxDogSprite", Make.Sprite("Dog", loveMax.gameObject));
		CageMake.Set(cage, "loveMaxDogNameLabel", Make.Label("Name", loveMax.gameObject));

		cage.catOverWindow = CageMake.Window("CatOverWindow", ui, out GameObject over);
		cage.userTiredWindow = CageMake.Window("TiredWindow", ui, out GameObject tired);
		CageMake.ButtonTo("OkButton", tired, cage.userTiredWindow.gameObject, "Close", "OK");
		cage.userTiredMaxWindow = CageMake.Window("TiredMaxWindow", ui, out GameObject tiredMax);
		CageMake.ButtonTo("OkButton", tiredMax, cage.userTiredMaxWindow.gameObject, "Close", "OK");
		var buyLife = Make.Button("BuyLifeButton", tiredMax);
		buyLife.AddComponent<BuyDiamondButton>().itemType = (BuyDiamondButton.ItemType)1;
		cage.buyLifeLabel = Make.Label("Label", buyLife);

		var unlock = Make.Add<UnlockManager>("UnlockManager", ui);
		unlock.unlockWindow = CageMake.Window("UnlockWindow", ui, out GameObject unlockBody);
		unlock.unlockTitleSprite = Make.Sprite("Title", unlockBody);
		unlock.unlockItemSprite = Make.Sprite("Item", unlockBody);
		unlock.unlockItemName = Make.Label("Name", unlockBody);
		unlock.unlockPowerText = Make.Label("Power", unlockBody);
		unlock.okButton = CageMake.ButtonTo("OkButton", unlockBody, unlock.unlockWindow.gameObject, "Close", "OK");
		unlock.strokeButton = Make.Node("StrokeButton", unlockBody, false);
		unlock.createArrow = Make.Node("CreateArrow", unlockBody, false);
		cage.unlockManager = unlock;
	}

	static void BuildSelectWindow(CageManager cage, GameObject ui)
	{
		var root = Make.Add<CatSelectWindow>("CatSelect", ui);
		cage.catSelectWindow = root;
		root.cageManager = cage;
		root.header = Make.Add<Header>("Header", ui);
		var window = CageMake.Window("CatSelectWindow", root.gameObject, out GameObject body);
		root.catSelectWindow = window;
		window.fillter = Make.Sprite("Filter", window.gameObject, "filter").gameObject;
		root.titleLabel = Make.Label("Title", body);
		root.desLabel = Make.Label("Des", body);
		var closeButton = CageMake.ButtonTo("CloseButton", body, window.gameObject, "Close", "閉じる");
		closeButton.transform.localPosition = new Vector3(201, 190, 0);
		root.babyButton = CageMake.ButtonTo("BabyButton", body, root.gameObject, "CloseNormalAndOpenCoupling", "ミックス");
		root.babyBackButton = CageMake.ButtonTo("BabyBackButton", body, root.gameObject, "CloseCouplingAndOpenNormal", "戻る");
		root.dragFillter = Make.Node("DragFilter", body);
		root.newFilterBuff = Make.Sprite("NewFilter", root.gameObject, "filter");
		root.newFilterBuff.gameObject.SetActive(false);

		// The icons' grid comes forward to where touches reach it (world z -400).
		var grid = Make.Add<UIPanel>("Grid", body);
		grid.transform.localPosition = new Vector3(0, 0, 4600);
		grid.gameObject.AddComponent<UIScrollView>();
		root.catDraggablePanel = grid;
		cage.catDraggablePanel = grid.GetComponent<UIScrollView>();
		var icon = Make.Add<CatIcon>("CatIconBase", grid.gameObject);
		icon.transform.localPosition = new Vector3(0, 200, 0);
		icon.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0, 1);
		icon.catManager = IconCat("Dog", icon.gameObject, cage, true);
		icon.iconSprite = icon.catManager.catSprite;
		icon.checkSprite = Mark("Check", icon.gameObject, "check");
		icon.heartSprite = Mark("Heart", icon.gameObject, "heart");
		icon.lockSprite = Mark("Lock", icon.gameObject, "lock");
		icon.loveSprite = Mark("Love", icon.gameObject, "love");
		icon.loveMeterSprite = Mark("LoveMeter", icon.gameObject, "love_meter");
		icon.babySprite = Mark("Baby", icon.gameObject, "baby");
		icon.nameLabel = Make.Label("Name", icon.gameObject);
		icon.loveMaxLabel = Make.Label("LoveMax", icon.gameObject, "MAX");
		icon.loveMaxLabel.gameObject.SetActive(false);
		root.catIconBase = icon;

		root.coupleInfo = Make.Node("CoupleInfo", body);
		root.catLeftObject = Make.Node("Left", root.coupleInfo);
		root.catLeftIcon = IconCat("Dog", root.catLeftObject, null, false);
		root.catLeftName = Make.Label("Name", root.catLeftObject);
		root.catRightObject = Make.Node("Right", root.coupleInfo);
		root.catRightIcon = IconCat("Dog", root.catRightObject, null, false);
		root.catRightName = Make.Label("Name", root.catRightObject);
		root.couplingButton = CageMake.ButtonTo("CouplingButton", body, root.gameObject, "OpenCouplingDes");
		root.couplingLabel = Make.Label("Label", root.couplingButton);

		// What the house-full and how-to-get messages hold.
		var over = cage.catOverWindow.window;
		root.catOverBackButton = CageMake.ButtonTo("BackButton", over, cage.catOverWindow.gameObject, "Close", "OK");
		root.catBuyButtonObject = Make.Node("CatBuy", over, false);
		root.diamondButton = Make.Button("BuyButton", root.catBuyButtonObject).AddComponent<BuyDiamondButton>();
		CageMake.Set(root, "diamondValueLavel", Make.Label("Value", root.catBuyButtonObject));
		root.catBuyButton = root.catBuyButtonObject.AddComponent<Cross.Android.BillingControllerCustom>();
		root.valueLabel = Make.Label("Price", root.catBuyButtonObject);
		root.selectButtonObject = CageMake.ButtonTo("SelectButton", over, cage.gameObject, "OpenCatSelectWindow");
		root.selectButtonObject.GetComponent<TouchMessage>().sendObjects.Add(new CountDown.SendObject { sendObject = cage.catOverWindow.gameObject, methodName = "Close" });
		root.selectButtonLabel = Make.Label("Label", root.selectButtonObject);
		root.selectButtonObject.SetActive(false);
		root.button = Make.Add<BuyDiamondButton>("CapacityButton", root.gameObject);

		var check = Make.Add<CouplingCheckWindow>("CouplingCheck", root.gameObject);
		check.window = CageMake.Window("CouplingCheckWindow", root.gameObject, out GameObject checkBody);
		check.leftCat = IconCat("Left", checkBody, null, false);
		check.leftNameLabel = Make.Label("LeftName", checkBody);
		check.rightCat = IconCat("Right", checkBody, null, false);
		check.rightNameLabel = Make.Label("RightName", checkBody);
		check.timeLabel = Make.Label("Time", checkBody);
		check.startButton = CageMake.ButtonTo("StartButton", checkBody, root.gameObject, "StartCoupling", "ミックス");
		check.finishButton = CageMake.ButtonTo("FinishButton", checkBody, root.gameObject, "FinishCoupling", "生まれる");
		check.buyButton = Make.Button("FinishNowButton", checkBody);
		check.buyButton.AddComponent<BuyDiamondButton>();
		CageMake.ButtonTo("CloseButton", checkBody, check.window.gameObject, "Close", "閉じる");
		check.babyScale = Make.Node("Baby", checkBody);
		check.babyCat = IconCat("Dog", check.babyScale, null, false);
		check.babyNameInputWindow = NameInputWindowBuilder.Build("BabyNameWindow", ui, true, true);
		root.couplingCheckWindow = check;
	}

	/// A dog shown as an icon; a touchable one takes the long press that opens its profile.
	static CatManager IconCat(string name, GameObject parent, CageManager cage, bool touchable)
	{
		var cat = Make.Add<CatManager>(name, parent);
		cat.iconFlag = true;
		cat.cageManager = cage;
		cat.catSprite = Make.Sprite("Sprite", cat.gameObject);
		cat.heartSprite = Make.Sprite("Heart", cat.gameObject, "heart");
		cat.heartSprite.alpha = 0;
		if (touchable)
		{
			cat.boxCollider = cat.gameObject.AddComponent<BoxCollider>();
			cat.boxCollider.size = new Vector3(100, 100, 1);
		}
		return cat;
	}

	static UISprite Mark(string name, GameObject parent, string spriteName)
	{
		var mark = Make.Sprite(name, parent, spriteName);
		mark.gameObject.SetActive(false);
		return mark;
	}

	static void BuildStatusWindow(CageManager cage, GameObject ui)
	{
		var status = Make.Add<CatStatusWindow>("CatStatus", ui);
		cage.catStatusWindow = status;
		status.cageManager = cage;
		status.catStatusWindow = CageMake.Window("CatStatusWindow", ui, out GameObject body);
		status.background = Make.Sprite("Background", body, "window");
		status.iconSprite = IconCat("Dog", body, null, false);
		status.babyIconSprite = Mark("Baby", body, "baby");
		status.titleLabel = Make.Label("Title", body);
		status.catNameDesLabel = Make.Label("BreedDes", body);
		status.breedLabel = Make.Label("Breed", body);
		status.catNameLabel = Make.Label("Name", body);
		status.noNameLabel = Make.Label("NoName", body);
		status.strokeNumDesLabel = Make.Label("StrokeDes", body);
		status.strokeNumLabel = Make.Label("Stroke", body);
		status.eatNumDesLabel = Make.Label("EatDes", body);
		status.eatNumLabel = Make.Label("Eat", body);
		status.loveDesLabel = Make.Label("LoveDes", body);
		status.loveBarSprite = Make.Sprite("LoveBar", body, "love_bar");
		status.loveMaxLabel = Make.Label("LoveMax", body, "MAX");
		status.skillLabel = Make.Label("Skill", body);
		status.mixButtonSprite = Make.Sprite("Mix", body);
		var nameButton = CageMake.ButtonTo("NameButton", body, status.gameObject, "OpenCatNameInputWindow");
		status.nameButtonLabel = Make.Label("Label", nameButton);
		status.sellButton = CageMake.ButtonTo("GoodByeButton", body, status.gameObject, "OpenCheckWindow");
		status.desLabel = Make.Label("Label", status.sellButton);
		status.numLabel = Make.Label("Num", status.sellButton);
		CageMake.ButtonTo("CloseButton", body, status.catStatusWindow.gameObject, "Close", "閉じる");
		status.catNameInputWindow = NameInputWindowBuilder.Build("CatNameWindow", ui, true, false);

		status.checkWindow = CageMake.Window("GoodByeCheckWindow", ui, out GameObject check);
		CageMake.ButtonTo("YesButton", check, status.gameObject, "OepnGoodByeWindow", "はい");
		CageMake.ButtonTo("NoButton", check, status.checkWindow.gameObject, "Close", "いいえ");
		status.goodByeWindow = CageMake.Window("GoodByeWindow", ui, out GameObject goodBye);
		CageMake.ButtonTo("StartButton", goodBye, status.gameObject, "StartGoodByeAnimation", "お別れ");
		status.myHouseSprite = Make.Sprite("MyHouse", goodBye, "house");
		status.otherHouseSprite = Make.Sprite("OtherHouse", goodBye, "house_other");
		status.otherHouseSprite.transform.localPosition = new Vector3(200, 0, 0);
		status.babyMove = Make.Node("BabyMove", goodBye);
		status.babyScale = Make.Node("BabyScale", status.babyMove);
		status.babySprite = IconCat("Dog", status.babyScale, null, false);
		status.heartObject = Make.Sprite("Heart", goodBye, "heart").gameObject;
		status.heartObject.SetActive(false);
		status.babyStartPosMy = new Vector3(-200, -50, 0);
		status.babyEndPosMy = new Vector3(-150, -100, 0);
		status.babyStartPosOther = new Vector3(150, -100, 0);
		status.babyEndPosOther = new Vector3(200, 0, 0);
		status.heartStartPos = new Vector3(200, 0, 0);
		status.heartEndPos = new Vector3(200, 100, 0);
	}

	static void BuildMenu(CageManager cage, GameObject ui)
	{
		cage.menuWindow = CageMake.Window("MenuWindow", ui, out GameObject body);
		var select = cage.catSelectWindow;
		select.menuCouplingTitle = Make.Label("MixTitle", body, "ミックス");
		select.menuCouplingDes = Make.Label("MixDes", body);
		select.menuCouplingUpperLimit = Make.Label("MixLimit", body);
		var mix = CageMake.ButtonTo("MixButton", body, select.gameObject, "OpenCoupling", "ミックス");
		mix.GetComponent<TouchMessage>().sendObjects.Insert(0, new CountDown.SendObject { sendObject = cage.menuWindow.gameObject, methodName = "Close" });
		CageMake.ButtonTo("CloseButton", body, cage.menuWindow.gameObject, "Close", "閉じる");
	}

	static void BuildTutorial(CageManager cage, GameObject ui)
	{
		var help = Make.Add<HelpManager>("HelpManager", ui);
		help.helpWindow = CageMake.Window("HelpWindow", ui, out GameObject paper);
		help.helpWindow.text = "わんこのお家へようこそ！\nわんこを選んでお家に入れて、なでてあげよう。";
		CageMake.ButtonTo("CloseButton", paper, help.gameObject, "CloseHelp", "閉じる");
		help.endCallMethod = new Cross.CallMethod(cage.gameObject, "EndPaper");
		cage.catHelpManager = help;
		CageMake.ButtonTo("HelpButton", cage.menuWindow.window, help.gameObject, "OpenHelp", "説明書");

		cage.nameInputWindow = NameInputWindowBuilder.Build("HouseNameWindow", ui, false, false);
		cage.nameInputWindow.catHelpManager = help;
		cage.nameInputMessageWindowPanel = cage.nameInputWindow.window;
		cage.finger = Make.Sprite("Finger", ui, "finger");
		cage.finger.gameObject.SetActive(false);
	}

	static void BuildShop(CageManager cage, GameObject ui)
	{
		// The shop lists its items when its window opens (OnEnable).
		var window = CageMake.Window("ShopWindow", ui, out GameObject body);
		var shop = window.gameObject.AddComponent<ShopWindow>();
		shop.messageWindow = window;
		shop.baseCategory = BuyDiamondWindow.Category.Bed;
		shop.tabCategoryList.AddRange(new[] {
			BuyDiamondWindow.Category.Bed, BuyDiamondWindow.Category.Bowl, BuyDiamondWindow.Category.Pool, BuyDiamondWindow.Category.Ground,
			BuyDiamondWindow.Category.Food, BuyDiamondWindow.Category.BackGround, BuyDiamondWindow.Category.Fence,
			BuyDiamondWindow.Category.Hurdle, BuyDiamondWindow.Category.Toy, BuyDiamondWindow.Category.Cat });
		shop.tabItemObject = Make.Node("Tabs", body);
		var tab = Make.Button("TabBase", shop.tabItemObject).AddComponent<TabItem>();
		tab.shopWindow = shop;
		tab.tabSprite = tab.GetComponent<UISprite>();
		tab.tabLabel = Make.Label("Label", tab.gameObject);
		tab.newSprite = Mark("New", tab.gameObject, "new");
		shop.tabItemBase = tab;
		shop.draggablePanel = Make.Add<UIPanel>("Items", body);
		var item = Make.Add<ShopItem>("ShopItemBase", shop.draggablePanel.gameObject);
		item.cageManager = cage;
		item.shopWindow = shop;
		item.itemSprite = Make.Sprite("Sprite", item.gameObject);
		item.lockSprite = Mark("Lock", item.gameObject, "lock");
		item.descriptionLabel = Make.Label("Description", item.gameObject);
		item.addNumLabel = Make.Label("Num", item.gameObject);
		item.gradeLabel = Make.Label("Grade", item.gameObject);
		item.useLabel = Make.Label("Use", item.gameObject);
		var buy = Make.Button("BuyButton", item.gameObject);
		item.buyDiamondButton = buy.AddComponent<BuyDiamondButton>();
		item.priceLabel = Make.Label("Price", buy);
		item.useButton = CageMake.ButtonTo("UseButton", item.gameObject, item.gameObject, "Click");
		item.useButtonSprite = item.useButton.GetComponent<UISprite>();
		item.useButtonLabel = Make.Label("Label", item.useButton);
		shop.shopItemBase = item;
		shop.buySuccessWindow = CageMake.Window("BuySuccessWindow", ui, out GameObject success);
		CageMake.ButtonTo("OkButton", success, shop.buySuccessWindow.gameObject, "Close", "OK");
		CageMake.ButtonTo("CloseButton", body, shop.messageWindow.gameObject, "Close", "閉じる");
		CageMake.ButtonTo("ShopButton", cage.menuWindow.window, shop.messageWindow.gameObject, "Open", "ショップ");
	}

	static void BuildVisit(CageManager cage, GameObject ui)
	{
		var visit = Make.Add<VisitManager>("VisitManager", ui);
		cage.visitManager = visit;
		visit.visitWindow = CageMake.Window("VisitWindow", ui, out GameObject list);
		CageMake.Set(visit, "visitWindowTitleLabel", Make.Label("Title", list));
		CageMake.Set(visit, "visitWindowNotesLabel", Make.Label("Notes", list));
		CageMake.ButtonTo("CloseButton", list, visit.visitWindow.gameObject, "Close", "閉じる");
		var user = Make.Add<VisitUserButton>("VisitUserButton", list);
		user.gameObject.AddComponent<BoxCollider>();
		user.visitManager = visit;
		user.cat = IconCat("Dog", user.gameObject, null, false);
		user.bed = Make.Sprite("Bed", user.gameObject);
		user.userName = Make.Label("Name", user.gameObject);
		user.gameObject.SetActive(false);
		CageMake.Set(visit, "visitUserButton", user);
		visit.visitErrorWindow = CageMake.Window("VisitErrorWindow", ui, out GameObject error);
		CageMake.ButtonTo("OkButton", error, visit.visitErrorWindow.gameObject, "Close", "OK");
		visit.visitDesWindow = CageMake.Window("VisitDesWindow", ui, out GameObject des);
		CageMake.Set(visit, "visitDesWindowTitleLabel", Make.Label("Title", des));
		CageMake.ButtonTo("OkButton", des, visit.visitDesWindow.gameObject, "Close", "OK");
		var visitButton = CageMake.ButtonTo("VisitButton", cage.menuWindow.window, visit.gameObject, "OpenVisitWindow", "おでかけ");
		visitButton.GetComponent<TouchMessage>().sendObjects.Insert(0, new CountDown.SendObject { sendObject = cage.menuWindow.gameObject, methodName = "Close" });
		CageMake.Set(visit, "levelLockSprite", Mark("Lock", visitButton, "lock"));

		var header = Make.Node("FriendHeader", ui);
		CageMake.Set(visit, "friendHeader", header);
		CageMake.Set(visit, "friendName", Make.Label("Name", header));
		CageMake.ButtonTo("ReturnButton", header, visit.gameObject, "SetVisitReturnCage", "おうちに帰る");
		var meterAndHeart = Make.Node("MeterAndHeart", header);
		CageMake.Set(visit, "fliendMeterAndHeartObject", meterAndHeart);
		var meter = Make.Node("Meter", meterAndHeart);
		CageMake.Set(visit, "friendHeartMeterObject", meter);
		var meterSprite = Make.Sprite("Stroke", meter, "meter");
		meterSprite.fillAmount = 0;
		CageMake.Set(visit, "friendStrokeMeterSprite", meterSprite);
		var heartScale = Make.Node("HeartScale", meterAndHeart);
		CageMake.Set(visit, "friendHeartScale", heartScale);
		CageMake.Set(visit, "friendHeartSprite", Make.Sprite("Heart", heartScale, "heart"));
		CageMake.Set(visit, "friendHeartParticle", Make.Node("Particle", meterAndHeart, false));
		var getItem = CageMake.Window("GetItemWindow", ui, out GameObject get);
		getItem.autoCloseTime = 1.5f;
		getItem.openFinishMethodList.Add(new Cross.CallMethod(visit.gameObject, "OpenFinish"));
		CageMake.Set(visit, "getItemWindow", getItem);
		var getItemSprite = Make.Sprite("Item", get, "heart");
		CageMake.Set(visit, "getItemSprite", getItemSprite);
		CageMake.Set(visit, "getItemName", Make.Label("Name", get));
	}
}
