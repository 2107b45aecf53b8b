// The dog house ("Cage"): the room with its furniture and the dogs of the house list, the empty floor that takes double
// taps, the camera that sends touches (TouchEventCamera), and the windows: dog select, mix, profile, name entry, manual,
// furniture shop, visits. Screen pixels map to the room as x - 320, y - 480 (the room spans x ±240, y ±300).
using System.Collections.Generic;
using UnityEngine;

public static class CageScene
{
	public static void Build()
	{
		// The camera sits 1000 units in front of the room, which lies at z 0. The room's furniture
		// and dogs are at z 0 and the touch-blocking EmptyCollision is at z 500, so both are ahead
		// of the camera. The UI root is moved to z -5000 at the end of Build, which puts it behind
		// the camera.
		var cameraObject = Make.Node("Camera");
		cameraObject.transform.localPosition = new Vector3(0, 0, -1000);
		var camera = cameraObject.AddComponent<Camera>();
		// Half the screen height as the orthographic size gives one world unit per screen pixel: a
		// 960-pixel-high screen gets size 480, so the view spans y ±480. That is why Host.Where
		// prints room positions shifted by half the screen, e.g. the house at (-150, 200) shows at
		// @170,680.
		camera.orthographicSize = Screen.height / 2f;
		cameraObject.AddComponent<ObveZa.MonoBehaviour.Touch.TouchEventCamera>();

		// CageManager is the hub that every builder below fills. The windows and buttons send
		// their messages to its game object or read its fields.
		var cage = Make.Add<CageManager>("CageManager");
		cage.catCamera = camera;
		cage.achieveManager = Make.Add<AchieveManager>("AchieveManager");

		// The room goes first because the windows' builders use what it sets on the cage.
		BuildRoom(cage, camera);

		// Windows and buttons lie behind the camera, out of the touches' way; the dog select window's icons come forward.
		var ui = Make.Node("UI");
		// The one jewel shop window is shared by every buy button that the HUD, the dog select
		// window and the furniture shop make.
		var buy = JewelShopWindow.Build(ui);
		// The builders' order matters. BuildSelectWindow reads cage.catOverWindow, which BuildHud
		// makes. BuildMenu reads cage.catSelectWindow. BuildTutorial, BuildShop and BuildVisit add
		// buttons to cage.menuWindow, which BuildMenu makes.
		BuildHud(cage, ui, buy);
		BuildSelectWindow(cage, ui, buy);
		BuildStatusWindow(cage, ui);
		BuildMenu(cage, ui);
		BuildTutorial(cage, ui);
		BuildShop(cage, ui, buy);
		BuildVisit(cage, ui);
		SharedWindows.ForCage(ui);
		// Every window's position is local to the UI root, so moving the root once, after all are
		// built, shifts all of them together.
		ui.transform.localPosition = new Vector3(0, 0, -5000);
	}

	/// The room, its furniture named as the house a visit shows (house, bowl, trimmer, floor, wall, window, mat, dangle).
	static void BuildRoom(CageManager cage, Camera camera)
	{
		// Room is its own root: the furniture, the dog template and EmptyCollision hang under it.
		// It is also the panel that EmptyCollision gets and the cage's background.
		var room = Make.Add<UIPanel>("Room");
		// The wall and floor are fixed pieces (always true, no cage passed). They get a sprite but
		// no collider or StationaryMove, and the wall is not kept on the cage.
		Furniture("wall", room.gameObject, ORMAccess.CategoryType.BackGround, Vector3.zero, true);
		cage.ground = Furniture("floor", room.gameObject, ORMAccess.CategoryType.Ground, Vector3.zero, true);
		cage.fence = Furniture("window", room.gameObject, ORMAccess.CategoryType.Fence, new Vector3(0, 350, 0), false);
		// Passing the cage makes a piece movable, and size becomes its collider's size. For the
		// house that is a 120 × 80 box, in screen pixels at this camera's scale.
		cage.bed = Furniture("house", room.gameObject, ORMAccess.CategoryType.Bed, new Vector3(-150, 200, 0), false, cage, new Vector3(120, 80, 1));
		cage.pool = Furniture("trimmer", room.gameObject, ORMAccess.CategoryType.Pool, new Vector3(150, 200, 0), false, cage, new Vector3(80, 60, 1));
		cage.hurdle = Furniture("mat", room.gameObject, ORMAccess.CategoryType.Hurdle, new Vector3(0, -100, 0), false, cage, new Vector3(100, 40, 1));
		cage.toy = Furniture("dangle", room.gameObject, ORMAccess.CategoryType.Toy, new Vector3(-150, -200, 0), false, cage, new Vector3(60, 60, 1));

		// The bowl is built by hand, not through Furniture, because it needs a BowlManager and a
		// food sprite. FurnitureParts still takes it as a FurnitureManager.
		var bowlObject = Make.Node("bowl", room.gameObject);
		bowlObject.transform.localPosition = new Vector3(150, -200, 0);
		var bowl = bowlObject.AddComponent<BowlManager>();
		FurnitureParts(bowl, ORMAccess.CategoryType.Bowl, true, cage, new Vector3(60, 40, 1));
		bowl.foodSprite = Make.Sprite("Food", bowlObject);
		cage.bowl = bowl;
		// This list holds exactly the five pieces that were given the cage, since only those got a
		// StationaryMove. The order is house, trimmer, mat, dangle, bowl.
		cage.moveItemList = new List<StationaryMove> { cage.bed.stationaryMove, cage.pool.stationaryMove, cage.hurdle.stationaryMove, cage.toy.stationaryMove, bowl.stationaryMove };

		var jump = Make.Add<Animator>("HurdleJump", cage.gameObject);
		// The hurdle animator gets a new, empty controller.
		jump.runtimeAnimatorController = new RuntimeAnimatorController();
		cage.hurdleAnimator = jump;

		// The dog template under the room; its collider is 100 × 100 pixels.
		var cat = Make.Add<CatManager>("Cat", room.gameObject);
		cat.cageManager = cage;
		cat.camera = camera;
		cat.catSprite = Make.Sprite("Sprite", cat.gameObject);
		cat.boxCollider = cat.gameObject.AddComponent<BoxCollider>();
		cat.boxCollider.size = new Vector3(100, 100, 1);
		cat.heartSprite = Make.Sprite("Heart", cat.gameObject, "heart");
		// With alpha 0 the heart and exclamation stay out of Host.Screen, which skips widgets at
		// alpha 0.01 or below, until the code raises them.
		cat.heartSprite.alpha = 0;
		cat.exclamationSprite = Make.Sprite("Exclamation", cat.gameObject, "exclamation");
		cat.exclamationSprite.alpha = 0;
		cat.exclamationTweenPosition = cat.exclamationSprite.gameObject.AddComponent<TweenPosition>();
		// hurdleAnimator is set by name through Make.Set.
		Make.Set(cat, "hurdleAnimator", Make.Add<Animator>("Jump", cat.gameObject));
		cage.catBase = cat;

		var empty = Make.Add<EmptyCollision>("EmptyCollision", room.gameObject);
		// At z 500 it lies behind the furniture and dogs at z 0, as seen from the camera. Its
		// collider is screen width × height, 640 × 960 units at one unit a pixel, so it covers the
		// whole view.
		empty.transform.localPosition = new Vector3(0, 0, 500);
		empty.gameObject.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		empty.cageManager = cage;
		empty.camera = camera;
		empty.panelList = new List<UIPanel> { room };
		// Only the floor's sprite goes in this list.
		empty.stationarySpriteList = new List<UISprite> { cage.ground.itemSprite };
		cage.emptyCollision = empty;
		cage.background = room.gameObject;
	}

	/// A closed popup (with text: one whose text the code sets) and its body.
	static MessageWindow Popup(string name, GameObject parent, out GameObject body, bool text = true)
	{
		// Both kinds return a MessageWindow. Its window field is the body that the caller fills
		// with labels and buttons.
		var window = text ? Windows.Popup(name, parent) : Make.Window(name, parent);
		body = window.window;
		return window;
	}

	/// A button that sends method to target when tapped; label, when given, shows on it.
	static GameObject ButtonTo(string name, GameObject parent, GameObject target, string method, string label = null)
	{
		// Without a label the button gets none here; several callers add an empty Label child
		// afterwards and keep it.
		var button = Windows.Send(name, parent, target, method);
		if (label != null)
			Make.Label("Label", button, label);
		return button;
	}

	/// <summary>
	/// size defaults to zero and is used only when movable is given.
	/// </summary>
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
		// Fixed pieces stop here with only their sprite.
		if (movable == null)
			return;
		furniture.boxCollider = furniture.gameObject.AddComponent<BoxCollider>();
		furniture.boxCollider.size = size;
		// posUpdateFlag is set only on movable pieces, alongside their StationaryMove, whose
		// cageManager is the cage passed in.
		furniture.posUpdateFlag = true;
		furniture.stationaryMove = furniture.gameObject.AddComponent<StationaryMove>();
		furniture.stationaryMove.cageManager = movable;
	}

	static void BuildHud(CageManager cage, GameObject ui, BuyDiamondWindow buy)
	{
		// The select button first gets the OpenCatSelectWindow message from Windows.Send. Add
		// appends SetFinger with "1" after it. The menu's Mix and Visit buttons use Insert(0)
		// instead, to put a menu Close ahead of their own message.
		var select = ButtonTo("SelectButton", ui, cage.gameObject, "OpenCatSelectWindow", "わんこ");
		select.GetComponent<TouchMessage>().sendObjects.Add(new CountDown.SendObject { sendObject = cage.gameObject, methodName = "SetFinger", stringParam = "1" });
		ButtonTo("MenuButton", ui, cage.gameObject, "OpenMenuWindow", "メニュー");
		cage.achieveButton = ButtonTo("AchieveButton", ui, cage.gameObject, "ShowAchievementsUI", "実績");

		var strokeNum = Make.Sprite("StrokeNum", ui, "stroke_num");
		// The HUD's stroke and love-max sprites and labels are stored through Make.Set by field
		// name.
		Make.Set(cage, "strokeNumSprite", strokeNum);
		Make.Set(cage, "strokeNumLabel", Make.Label("Label", strokeNum.gameObject));

		var loveMax = Make.Sprite("LoveMax", ui, "love_max");
		Make.Set(cage, "loveMaxSprite", loveMax);
		Make.Set(cage, "loveMaxLabel", Make.Label("Label", loveMax.gameObject));
		Make.Set(cage, "loveMaxDogSprite", Make.Sprite("Dog", loveMax.gameObject));
		Make.Set(cage, "loveMaxDogNameLabel", Make.Label("Name", loveMax.gameObject));

		// These three popups are text popups, unlike the unlock, select, status and menu windows
		// below.
		cage.catOverWindow = Popup("CatOverWindow", ui, out GameObject over);
		cage.userTiredWindow = Popup("TiredWindow", ui, out GameObject tired);
		cage.userTiredMaxWindow = Popup("TiredMaxWindow", ui, out GameObject tiredMax);
		// A successful heart purchase closes the tired-max popup it sits in.
		var buyLife = BuyWindow.Button("BuyLifeButton", tiredMax, BuyDiamondButton.ItemType.Heart, buy);
		buyLife.successMethodList.Add(new Cross.CallMethod(cage.userTiredMaxWindow.gameObject, "Close"));
		cage.buyLifeLabel = Make.Label("Label", buyLife.gameObject);

		var unlock = Make.Add<UnlockManager>("UnlockManager", ui);
		unlock.unlockWindow = Popup("UnlockWindow", ui, out GameObject unlockBody, false);
		unlock.unlockTitleSprite = Make.Sprite("Title", unlockBody);
		unlock.unlockItemSprite = Make.Sprite("Item", unlockBody);
		unlock.unlockItemName = Make.Label("Name", unlockBody);
		unlock.unlockPowerText = Make.Label("Power", unlockBody);
		// OK closes the unlock popup itself.
		unlock.okButton = ButtonTo("OkButton", unlockBody, unlock.unlockWindow.gameObject, "Close", "OK");
		unlock.strokeButton = Make.Node("StrokeButton", unlockBody, false);
		unlock.createArrow = Make.Node("CreateArrow", unlockBody, false);
		cage.unlockManager = unlock;
	}

	static void BuildSelectWindow(CageManager cage, GameObject ui, BuyDiamondWindow buy)
	{
		var root = Make.Add<CatSelectWindow>("CatSelect", ui);
		cage.catSelectWindow = root;
		root.cageManager = cage;
		// The header goes on the UI root, not under CatSelect, so it is not part of the popup.
		root.header = BuyWindow.Header(ui);
		// The popup hangs under CatSelect, so it moves with the select window's object.
		var window = Popup("CatSelectWindow", root.gameObject, out GameObject body, false);
		root.catSelectWindow = window;
		root.titleLabel = Make.Label("Title", body);
		root.desLabel = Make.Label("Des", body);
		body.transform.Find("Close").localPosition = new Vector3(201, 190, 0);
		// These two buttons switch the window between its normal list and the mix list.
		root.babyButton = ButtonTo("BabyButton", body, root.gameObject, "CloseNormalAndOpenCoupling", "ミックス");
		root.babyBackButton = ButtonTo("BabyBackButton", body, root.gameObject, "CloseCouplingAndOpenNormal", "戻る");
		root.dragFillter = Make.Node("DragFilter", body);
		// The filter sprite is made on CatSelect and hidden at once.
		root.newFilterBuff = Make.Sprite("NewFilter", root.gameObject, "filter");
		root.newFilterBuff.gameObject.SetActive(false);

		// The icons' grid comes forward to where touches reach it (world z -400).
		var grid = Make.Add<UIPanel>("Grid", body);
		grid.transform.localPosition = new Vector3(0, 0, 4600);
		grid.gameObject.AddComponent<UIScrollView>();
		root.catDraggablePanel = grid;
		// The cage keeps the UIScrollView of the same Grid panel that the select window holds.
		cage.catDraggablePanel = grid.GetComponent<UIScrollView>();
		// One icon template at y 200 in the grid. Its collider's centre is pushed 1 unit back
		// along z.
		var icon = Make.Add<CatIcon>("CatIconBase", grid.gameObject);
		icon.transform.localPosition = new Vector3(0, 200, 0);
		icon.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0, 1);
		// The icon's dog is the only IconCat built touchable and with the cage. Several objects
		// share names such as Dog and Label, so Host.Find takes the first match that has a
		// collider, and a path suffix tells them apart.
		icon.catManager = IconCat("Dog", icon.gameObject, cage, true);
		icon.iconSprite = icon.catManager.catSprite;
		icon.checkSprite = Mark("Check", icon.gameObject, "check");
		icon.heartSprite = Mark("Heart", icon.gameObject, "heart");
		icon.lockSprite = Mark("Lock", icon.gameObject, "lock");
		icon.loveSprite = Mark("Love", icon.gameObject, "love");
		icon.loveMeterSprite = Mark("LoveMeter", icon.gameObject, "love_meter");
		icon.babySprite = Mark("Baby", icon.gameObject, "baby");
		icon.nameLabel = Make.Label("Name", icon.gameObject);
		// The MAX label starts hidden.
		icon.loveMaxLabel = Make.Label("LoveMax", icon.gameObject, "MAX");
		icon.loveMaxLabel.gameObject.SetActive(false);
		root.catIconBase = icon;

		root.coupleInfo = Make.Node("CoupleInfo", body);
		root.catLeftObject = Make.Node("Left", root.coupleInfo);
		// The two dogs shown for a mix have no cage and no collider.
		root.catLeftIcon = IconCat("Dog", root.catLeftObject, null, false);
		root.catLeftName = Make.Label("Name", root.catLeftObject);
		root.catRightObject = Make.Node("Right", root.coupleInfo);
		root.catRightIcon = IconCat("Dog", root.catRightObject, null, false);
		root.catRightName = Make.Label("Name", root.catRightObject);
		root.couplingButton = ButtonTo("CouplingButton", body, root.gameObject, "OpenCouplingDes");
		root.couplingLabel = Make.Label("Label", root.couplingButton);

		// What the house-full and how-to-get messages hold.
		var over = cage.catOverWindow.window;
		// The house-full popup's own Close child is reused as the back button.
		root.catOverBackButton = over.transform.Find("Close").gameObject;
		root.catBuyButtonObject = Make.Node("CatBuy", over, false);
		root.diamondButton = BuyWindow.Button("BuyButton", root.catBuyButtonObject, BuyDiamondButton.ItemType.Max, buy);
		// Buying from the house-full popup calls ReloadScene on CatSelect when it succeeds.
		root.diamondButton.successMethodList.Add(new Cross.CallMethod(root.gameObject, "ReloadScene"));
		// The field name diamondValueLavel is used as spelled.
		Make.Set(root, "diamondValueLavel", Make.Label("Value", root.catBuyButtonObject));
		root.catBuyButton = root.catBuyButtonObject.AddComponent<Cross.Android.BillingControllerCustom>();
		root.valueLabel = Make.Label("Price", root.catBuyButtonObject);
		// The button that opens the select window from the house-full popup also closes that
		// popup. Its SendObject is appended after OpenCatSelectWindow, and the button starts
		// hidden.
		root.selectButtonObject = ButtonTo("SelectButton", over, cage.gameObject, "OpenCatSelectWindow");
		root.selectButtonObject.GetComponent<TouchMessage>().sendObjects.Add(new CountDown.SendObject { sendObject = cage.catOverWindow.gameObject, methodName = "Close" });
		root.selectButtonLabel = Make.Label("Label", root.selectButtonObject);
		root.selectButtonObject.SetActive(false);
		// The capacity purchase button starts hidden.
		root.button = BuyWindow.Button("CapacityButton", root.gameObject, BuyDiamondButton.ItemType.DogCapacityUp12, buy);
		root.button.gameObject.SetActive(false);

		var check = Make.Add<CouplingCheckWindow>("CouplingCheck", root.gameObject);
		check.window = Popup("CouplingCheckWindow", root.gameObject, out GameObject checkBody);
		check.leftCat = IconCat("Left", checkBody, null, false);
		check.leftNameLabel = Make.Label("LeftName", checkBody);
		check.rightCat = IconCat("Right", checkBody, null, false);
		check.rightNameLabel = Make.Label("RightName", checkBody);
		check.timeLabel = Make.Label("Time", checkBody);
		// Start and Finish send to CatSelect, not to CouplingCheck. So does the buy-now success,
		// with BuySuccessCoupling.
		check.startButton = ButtonTo("StartButton", checkBody, root.gameObject, "StartCoupling", "ミックス");
		check.finishButton = ButtonTo("FinishButton", checkBody, root.gameObject, "FinishCoupling", "生まれる");
		var finishNow = BuyWindow.Button("FinishNowButton", checkBody, BuyDiamondButton.ItemType.Coupling, buy);
		finishNow.successMethodList.Add(new Cross.CallMethod(root.gameObject, "BuySuccessCoupling"));
		Make.Label("Label", finishNow.gameObject, "すぐ生まれる");
		check.buyButton = finishNow.gameObject;
		check.babyScale = Make.Node("Baby", checkBody);
		check.babyCat = IconCat("Dog", check.babyScale, null, false);
		// The baby's name window is built with both flags true, the dog's with true and false, and
		// the house's with false and false.
		check.babyNameInputWindow = NameInputWindowBuilder.Build("BabyNameWindow", ui, true, true);
		root.couplingCheckWindow = check;
	}

	/// A dog shown as an icon; a touchable one takes the long press that opens its profile.
	static CatManager IconCat(string name, GameObject parent, CageManager cage, bool touchable)
	{
		// iconFlag marks every icon dog built here.
		var cat = Make.Add<CatManager>(name, parent);
		cat.iconFlag = true;
		cat.cageManager = cage;
		cat.catSprite = Make.Sprite("Sprite", cat.gameObject);
		cat.heartSprite = Make.Sprite("Heart", cat.gameObject, "heart");
		cat.heartSprite.alpha = 0;
		// Non-touchable icons get no collider.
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
		// Marks start inactive. Host.Active skips inactive objects, so a mark prints only once the
		// code shows it.
		mark.gameObject.SetActive(false);
		return mark;
	}

	static void BuildStatusWindow(CageManager cage, GameObject ui)
	{
		var status = Make.Add<CatStatusWindow>("CatStatus", ui);
		cage.catStatusWindow = status;
		status.cageManager = cage;
		// The status window is a popup without text, and its body carries its own Background
		// sprite.
		status.catStatusWindow = Popup("CatStatusWindow", ui, out GameObject body, false);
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
		var nameButton = ButtonTo("NameButton", body, status.gameObject, "OpenCatNameInputWindow");
		status.nameButtonLabel = Make.Label("Label", nameButton);
		// The good-bye button's object is the sell button; its Label and Num children are the
		// texts on it.
		status.sellButton = ButtonTo("GoodByeButton", body, status.gameObject, "OpenCheckWindow");
		status.desLabel = Make.Label("Label", status.sellButton);
		status.numLabel = Make.Label("Num", status.sellButton);
		status.catNameInputWindow = NameInputWindowBuilder.Build("CatNameWindow", ui, true, false);

		status.checkWindow = Popup("GoodByeCheckWindow", ui, out GameObject check);
		// The method name OepnGoodByeWindow is used as spelled.
		ButtonTo("YesButton", check, status.gameObject, "OepnGoodByeWindow", "はい");
		status.goodByeWindow = Popup("GoodByeWindow", ui, out GameObject goodBye, false);
		ButtonTo("StartButton", goodBye, status.gameObject, "StartGoodByeAnimation", "お別れ");
		status.myHouseSprite = Make.Sprite("MyHouse", goodBye, "house");
		status.otherHouseSprite = Make.Sprite("OtherHouse", goodBye, "house_other");
		// The other house sits at (200, 0), the point where the baby's path to the other house
		// ends and where the heart starts.
		status.otherHouseSprite.transform.localPosition = new Vector3(200, 0, 0);
		status.babyMove = Make.Node("BabyMove", goodBye);
		status.babyScale = Make.Node("BabyScale", status.babyMove);
		status.babySprite = IconCat("Dog", status.babyScale, null, false);
		status.heartObject = Make.Sprite("Heart", goodBye, "heart").gameObject;
		status.heartObject.SetActive(false);
		// The baby's two paths go from (-200, -50) to (-150, -100) and from (150, -100) to (200,
		// 0). The heart rises 100 units, from (200, 0) to (200, 100).
		status.babyStartPosMy = new Vector3(-200, -50, 0);
		status.babyEndPosMy = new Vector3(-150, -100, 0);
		status.babyStartPosOther = new Vector3(150, -100, 0);
		status.babyEndPosOther = new Vector3(200, 0, 0);
		status.heartStartPos = new Vector3(200, 0, 0);
		status.heartEndPos = new Vector3(200, 100, 0);
	}

	static void BuildMenu(CageManager cage, GameObject ui)
	{
		// The menu's mix texts and button belong to the select window, built earlier.
		cage.menuWindow = Popup("MenuWindow", ui, out GameObject body, false);
		var select = cage.catSelectWindow;
		select.menuCouplingTitle = Make.Label("MixTitle", body, "ミックス");
		select.menuCouplingDes = Make.Label("MixDes", body);
		select.menuCouplingUpperLimit = Make.Label("MixLimit", body);
		var mix = ButtonTo("MixButton", body, select.gameObject, "OpenCoupling", "ミックス");
		// Insert(0) puts the menu's Close ahead of OpenCoupling in the button's list.
		mix.GetComponent<TouchMessage>().sendObjects.Insert(0, new CountDown.SendObject { sendObject = cage.menuWindow.gameObject, methodName = "Close" });
	}

	static void BuildTutorial(CageManager cage, GameObject ui)
	{
		var help = Make.Add<HelpManager>("HelpManager", ui);
		// The help popup is a text popup, and its text is set right below.
		help.helpWindow = Popup("HelpWindow", ui, out GameObject paper);
		help.helpWindow.text = "わんこのお家へようこそ！\nわんこを選んでお家に入れて、なでてあげよう。";
		var close = paper.transform.Find("Close").GetComponent<TouchMessage>();
		// Clearing the Close button's messages replaces what Windows.Popup gave it with one
		// CloseHelp to the help manager.
		close.sendObjects.Clear();
		Make.Touch(close.gameObject, help.gameObject, "CloseHelp");
		// When the help ends, the cage's EndPaper is called.
		help.endCallMethod = new Cross.CallMethod(cage.gameObject, "EndPaper");
		cage.catHelpManager = help;
		ButtonTo("HelpButton", cage.menuWindow.window, help.gameObject, "OpenHelp", "説明書");

		// The house-name window gets the help manager, and its window is also kept as the cage's
		// name-entry panel.
		cage.nameInputWindow = NameInputWindowBuilder.Build("HouseNameWindow", ui, false, false);
		cage.nameInputWindow.catHelpManager = help;
		cage.nameInputMessageWindowPanel = cage.nameInputWindow.window;
		cage.finger = Make.Sprite("Finger", ui, "finger");
		// The finger pointer starts hidden; the select button's SetFinger message goes to the
		// cage.
		cage.finger.gameObject.SetActive(false);
	}

	/// The furniture shop: the menu lists the categories (TabItems without tabs, named by category), each of which opens
	/// the shop window on its items.
	static void BuildShop(CageManager cage, GameObject ui, BuyDiamondWindow buy)
	{
		var window = Popup("ShopWindow", ui, out GameObject body, false);
		// ShopWindow is added to the popup's own object and keeps that popup as its messageWindow.
		var shop = window.gameObject.AddComponent<ShopWindow>();
		shop.messageWindow = window;
		shop.nonTab = true;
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
		// A purchase runs three methods on the shop in order: it opens the success window,
		// rebuilds the item list and checks the bought dog.
		item.buyDiamondButton = BuyWindow.Button("BuyButton", item.gameObject, BuyDiamondButton.ItemType.Max, buy);
		item.buyDiamondButton.successMethodList.Add(new Cross.CallMethod(shop.gameObject, "OpenBuySuccessWindow"));
		item.buyDiamondButton.successMethodList.Add(new Cross.CallMethod(shop.gameObject, "CreateShopitemList"));
		item.buyDiamondButton.successMethodList.Add(new Cross.CallMethod(shop.gameObject, "CheckBuyCat"));
		item.priceLabel = Make.Label("Price", item.buyDiamondButton.gameObject);
		// The use button sends Click to its own shop item, and its sprite is the UISprite on the
		// button object.
		item.useButton = ButtonTo("UseButton", item.gameObject, item.gameObject, "Click");
		item.useButtonSprite = item.useButton.GetComponent<UISprite>();
		item.useButtonLabel = Make.Label("Label", item.useButton);
		shop.shopItemBase = item;
		shop.buySuccessWindow = Popup("BuySuccessWindow", ui, out GameObject success);

		var categories = Make.Node("Shop", cage.menuWindow.window);
		// Ten categories, each one a button named by ToString, such as Bed or Cat, that Host can
		// tap by that name.
		BuyDiamondWindow.Category[] list = {
			BuyDiamondWindow.Category.Bed, BuyDiamondWindow.Category.Bowl, BuyDiamondWindow.Category.Pool, BuyDiamondWindow.Category.Ground,
			BuyDiamondWindow.Category.Food, BuyDiamondWindow.Category.BackGround, BuyDiamondWindow.Category.Fence,
			BuyDiamondWindow.Category.Hurdle, BuyDiamondWindow.Category.Toy, BuyDiamondWindow.Category.Cat };
		foreach (var category in list)
		{
			var tab = Make.Button(category.ToString(), categories).AddComponent<TabItem>();
			tab.shopWindow = shop;
			tab.category = category;
			tab.tabSprite = tab.GetComponent<UISprite>();
			tab.tabLabel = Make.Label("Label", tab.gameObject);
			// The tab's label doubles as the item name label.
			tab.itemNameLabel = tab.tabLabel;
			tab.newSprite = Mark("New", tab.gameObject, "new");
			// Each category button also closes the menu; this Touch is added after what
			// Make.Button gave it.
			Make.Touch(tab.gameObject, cage.menuWindow.gameObject, "Close");
		}
	}

	static void BuildVisit(CageManager cage, GameObject ui)
	{
		var visit = Make.Add<VisitManager>("VisitManager", ui);
		cage.visitManager = visit;
		visit.visitWindow = Popup("VisitWindow", ui, out GameObject list);
		Make.Set(visit, "visitWindowTitleLabel", Make.Label("Title", list));
		Make.Set(visit, "visitWindowNotesLabel", Make.Label("Notes", list));
		// The visit list's body starts inactive, and the user button template under it starts
		// inactive as well.
		list.SetActive(false);
		var user = Make.Add<VisitUserButton>("VisitUserButton", list);
		user.gameObject.AddComponent<BoxCollider>();
		user.visitManager = visit;
		user.cat = IconCat("Dog", user.gameObject, null, false);
		user.bed = Make.Sprite("Bed", user.gameObject);
		user.userName = Make.Label("Name", user.gameObject);
		user.gameObject.SetActive(false);
		Make.Set(visit, "visitUserButton", user);
		visit.visitErrorWindow = Popup("VisitErrorWindow", ui, out GameObject error);
		visit.visitDesWindow = Popup("VisitDesWindow", ui, out GameObject des);
		Make.Set(visit, "visitDesWindowTitleLabel", Make.Label("Title", des));
		// The visit button, like the Mix button, closes the menu first.
		var visitButton = ButtonTo("VisitButton", cage.menuWindow.window, visit.gameObject, "OpenVisitWindow", "おでかけ");
		visitButton.GetComponent<TouchMessage>().sendObjects.Insert(0, new CountDown.SendObject { sendObject = cage.menuWindow.gameObject, methodName = "Close" });
		// The level lock mark on the visit button starts hidden.
		Make.Set(visit, "levelLockSprite", Mark("Lock", visitButton, "lock"));

		var header = Make.Node("FriendHeader", ui);
		Make.Set(visit, "friendHeader", header);
		Make.Set(visit, "friendName", Make.Label("Name", header));
		// Going home shows the special (reward interstitial) ad.
		var home = ButtonTo("ReturnButton", header, visit.gameObject, "PlaySpecialAd", "おうちに帰る");
		// Index 0 is the PlaySpecialAd message from ButtonTo, whose parameter becomes "0".
		// SetVisitReturnCage is then appended after it.
		home.GetComponent<TouchMessage>().sendObjects[0].stringParam = "0";
		Make.Touch(home, visit.gameObject, "SetVisitReturnCage");
		var meterAndHeart = Make.Node("MeterAndHeart", header);
		// The field name fliendMeterAndHeartObject is used as spelled.
		Make.Set(visit, "fliendMeterAndHeartObject", meterAndHeart);
		var meter = Make.Node("Meter", meterAndHeart);
		Make.Set(visit, "friendHeartMeterObject", meter);
		var meterSprite = Make.Sprite("Stroke", meter, "meter");
		// The stroke meter starts empty.
		meterSprite.fillAmount = 0;
		Make.Set(visit, "friendStrokeMeterSprite", meterSprite);
		var heartScale = Make.Node("HeartScale", meterAndHeart);
		Make.Set(visit, "friendHeartScale", heartScale);
		Make.Set(visit, "friendHeartSprite", Make.Sprite("Heart", heartScale, "heart"));
		Make.Set(visit, "friendHeartParticle", Make.Node("Particle", meterAndHeart, false));
		var getItem = Popup("GetItemWindow", ui, out GameObject get, false);
		// The got-item popup closes itself after 1.5 seconds. Once it has opened, OpenFinish is
		// called on the visit manager.
		getItem.autoCloseTime = 1.5f;
		getItem.openFinishMethodList.Add(new Cross.CallMethod(visit.gameObject, "OpenFinish"));
		Make.Set(visit, "getItemWindow", getItem);
		// The item sprite starts as the heart.
		var getItemSprite = Make.Sprite("Item", get, "heart");
		Make.Set(visit, "getItemSprite", getItemSprite);
		Make.Set(visit, "getItemName", Make.Label("Name", get));
	}
}
