// The stage scene: the play field (paddle, balls, the block template the stage's blocks are made from, the falling
// items, the lasers), the score, lives and star meters, the pause menu, the in-game item shop, the continue window
// and the result windows (stage, test play and user stage) with their stars, level meter and level-up.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the stage scene as one object tree under a UI Root and wires each component to the
/// objects it uses. Build makes the play field, side displays and every popup in turn, and passes
/// the NewStageModeManager's object as the target of most taps, so buttons call the manager's
/// methods by name. A button given several Make.Touch calls gathers them all in one TouchMessage
/// list, in the order of the calls. Every Make.Window popup starts inactive. The helpers below
/// build parts that appear more than once: result windows, stars, shop items and the button that
/// opens a popup.
/// </summary>
public static class NewStage
{
	public static void Build()
	{
		var root = Make.Node("UI Root");
		var camera = Make.Add<Camera>("Camera", root);
		// An orthographic camera's size is half the view height in world units, so the view spans
		// one unit per screen pixel; on a 1280-pixel-high screen this is 640, and positions such
		// as the paddle's y of -330 fall inside it.
		camera.orthographicSize = Screen.height / 2f;
		var manager = Make.Add<NewStageModeManager>("NewStageModeManager", root);
		// The ad field is private, so it is set by reflection; its AdController sits on a child of
		// the manager's own object.
		Make.Set(manager, "adResultInterstitial", Make.Add<Cross.Android.Ad.AdController>("ResultInterstitial", manager.gameObject));
		// Taps send their method names to this object, which holds the NewStageModeManager.
		GameObject self = manager.gameObject;

		// The play field, hidden by the pause menu.
		var game = Make.Node("Game", root);
		manager.obj = game;
		var paddle = Make.Sprite("Paddle", game, "bar");
		paddle.SetDimensions(90, 22);
		paddle.transform.localPosition = new Vector3(0, -330, 0);
		var paddleManager = paddle.gameObject.AddComponent<PaddleManager>();
		manager.paddleManager = paddleManager;
		paddleManager.stagemodeManager = manager;
		paddleManager.paddleSprite = paddle;
		paddleManager.camera = camera;
		// The barrier sits 30 below the paddle and the arrows 25 above it, at y -305, where the
		// balls also start; both begin hidden.
		paddleManager.barrierSprite = Make.Sprite("Barrier", game, "barrier");
		paddleManager.barrierSprite.transform.localPosition = new Vector3(0, -360, 0);
		paddleManager.barrierSprite.gameObject.SetActive(false);
		paddleManager.arrows = Make.Sprite("Arrow", game, "arrow").gameObject;
		paddleManager.arrows.transform.localPosition = new Vector3(0, -305, 0);
		paddleManager.arrows.SetActive(false);

		var blocks = Make.Node("Blocks", game);
		var blockManager = Make.Add<BlockManager>("BlockManager", game);
		// Only one Block is built, with a child particle and a hidden bomb sprite; its item
		// templates are attached further down, once the items exist.
		var block = Make.Sprite("Block", blocks, "block_1").gameObject.AddComponent<Block>();
		block.transform.localPosition = new Vector3(-211, 300, 0);
		// The chained AddComponent kept only the Block, so the sprite that Make.Sprite made is
		// fetched back from the same object.
		block.sprite = block.GetComponent<UISprite>();
		block.particle = Make.Add<ParticleSystem>("Particle", block.gameObject);
		block.bombSprite = Make.Sprite("Bomb", block.gameObject, "ef_ball5_0");
		block.bombSprite.gameObject.SetActive(false);
		block.blockmanager = blockManager;
		block.stagemodeManager = manager;
		blockManager.blockBase = block;

		var comboLabel = Make.Label("Combo", game);
		comboLabel.transform.localPosition = new Vector3(0, -200, 0);
		var ballManager = Make.Add<BallManager>("BallManager", game);
		// The ball camera hangs under the root, not under Game, so hiding the field leaves it in
		// place.
		ballManager.camera = Make.Add<Camera>("BallCamera", root);
		ballManager.ballList = new List<Ball>();
		// Four balls, named Ball, Ball2, Ball3 and Ball4, share the paddle, block manager, combo
		// label and ball manager; only i == 1 stays active, so i == 3 gives an inactive "Ball3".
		for (int i = 1; i <= 4; i++) {
			var ballSprite = Make.Sprite(i == 1 ? "Ball" : "Ball" + i, game, "ball_1");
			ballSprite.SetDimensions(20, 20);
			ballSprite.transform.localPosition = new Vector3(0, -305, 0);
			ballSprite.gameObject.AddComponent<SphereCollider>();
			var ball = ballSprite.gameObject.AddComponent<Ball>();
			ball.sprite = ballSprite;
			ball.paddle = paddle;
			ball.blockmanager = blockManager;
			ball.comboLabel = comboLabel;
			ball.ballManager = ballManager;
			ball.particle = Make.Add<ParticleSystem>("Particle", ball.gameObject);
			ballSprite.gameObject.SetActive(i == 1);
			ballManager.ballList.Add(ball);
		}
		// The first ball is both the ball manager's base and the ball the paddle holds.
		ballManager.ballBase = ballManager.ballList[0];
		paddleManager.ball = ballManager.ballList[0];

		// Both labels are given to both items, as itemGetLabel and itemGetLabel2, rather than one
		// label per item.
		var itemLabels = new GetItemLabel[2];
		for (int i = 0; i < 2; i++) {
			var label = Make.Label("ItemLabel" + (i + 1), game);
			itemLabels[i] = label.gameObject.AddComponent<GetItemLabel>();
			itemLabels[i].label = label;
		}
		var items = new Item[2];
		for (int i = 0; i < 2; i++) {
			var sprite = Make.Sprite("Item" + (i + 1), game, "item1");
			sprite.SetDimensions(30, 30);
			items[i] = sprite.gameObject.AddComponent<Item>();
			items[i].sprite = sprite;
			items[i].paddle = paddle;
			items[i].paddleManager = paddleManager;
			items[i].ballManager = ballManager;
			items[i].itemGetLabel = itemLabels[0];
			items[i].itemGetLabel2 = itemLabels[1];
			sprite.gameObject.SetActive(false);
		}
		block.itemBase = items[0];
		block.itemBase2 = items[1];

		// The four lasers start hidden and point at the block manager; the paddle manager owns
		// them through lazerList.
		paddleManager.lazerList = new List<Lazer>();
		for (int i = 1; i <= 4; i++) {
			var lazer = Make.Sprite("Lazer" + i, game, "lazer").gameObject.AddComponent<Lazer>();
			lazer.blockmanager = blockManager;
			lazer.gameObject.SetActive(false);
			paddleManager.lazerList.Add(lazer);
		}

		// What shows beside the field.
		var score = Make.Add<Score>("Score", root);
		score.numberLabel = Make.Label("ScoreNumber", score.gameObject, "0");
		manager.score = score;
		manager.stageNoLabel = Make.Label("StageNo", root);
		manager.stageLabel = Make.Label("StageName", root);
		manager.life1 = Make.Sprite("Life1", root, "life");
		manager.life2 = Make.Sprite("Life2", root, "life");
		// The animated objects are the two life sprites themselves.
		manager.AnimationObject1 = manager.life1.gameObject;
		manager.AnimationObject2 = manager.life2.gameObject;
		manager.lifeParticle = Make.Add<ParticleSystem>("LifeParticle", root);
		manager.metar1 = Make.Sprite("Meter1", root, "meter");
		manager.metar2 = Make.Sprite("Meter2", root, "meter");
		manager.star2 = Make.Sprite("Star2", root, "star_0");
		manager.star3 = Make.Sprite("Star3", root, "star_0");
		manager.miss = Make.Label("Miss", root, "MISS");
		manager.miss.gameObject.SetActive(false);
		manager.giftStarObj = Make.Sprite("GiftStar", root, "gift_star").gameObject;
		manager.giftStarObj.SetActive(false);
		manager.diamondNum = Make.Label("Jewels", root);
		manager.diamondNumDummy = Make.Label("JewelsAfterShopping", root);
		manager.saleSprite = Make.Sprite("Sale", root, "sale");

		// The pause menu: Stop hides the field, Resume shows it again, Retire ends the stage.
		var menu = Make.Window("Menu", root);
		// Make.Window added a Close button; Object.Destroy removes it (Unity finishes this at the
		// end of the frame), leaving Resume and Retire as the ways out.
		menu.textMesh = Make.Label("Message", menu.window, "PAUSE");
		Object.Destroy(menu.window.transform.Find("Close").gameObject);
		// Stop sits on the root, outside the menu: its tap sends Stop to the manager and, through
		// UIButtonActivate, shows the menu.
		var stop = Make.Button("Stop", root, "bt_stop");
		Make.Touch(stop, self, "Stop");
		Opens(stop, menu);
		// Touch returns the TouchMessage, and its gameObject is the same button, so one tap gets
		// two sends: CloseMenu to the manager, then Close to the menu.
		Make.Touch(Make.Touch(Make.Button("Resume", menu.window, "bt_resume"), self, "CloseMenu").gameObject, menu.gameObject, "Close");
		// Retire gathers three sends on one button: CloseMenu, ModeResult, then Close on the menu.
		var retire = Make.Button("Retire", menu.window, "bt_retire");
		Make.Touch(retire, self, "CloseMenu");
		Make.Touch(retire, self, "ModeResult");
		Make.Touch(retire, menu.gameObject, "Close");

		// The jewel shop, opened when jewels run short, and the buy window of the hearts and items.
		var buyWindow = JewelShopWindow.Build(root);
		// The jewel shop popup is the buy window's own diamondShopWindow; the manager keeps it in
		// two fields.
		var jewelShop = buyWindow.diamondShopWindow;
		manager.diamondWindow = jewelShop;
		manager.diamondShopWindow = jewelShop;

		// The item shop, open before a launch after a miss: a tap on an item chooses it or takes it back.
		var itemShop = Make.Window("ItemShop", root);
		// The body is hidden as well as the popup itself, so showing the popup alone does not show
		// its content.
		itemShop.window.SetActive(false);
		Object.Destroy(itemShop.window.transform.Find("Close").gameObject);
		manager.itemShopWindow = itemShop;
		manager.itemObj = Make.Button("ItemButton", root, "bt_item");
		Opens(manager.itemObj, itemShop);
		manager.itemHelpLabel = Make.Label("Help", itemShop.window);
		// Each item's tap sends UseItem with the type name as its text; for ItemType.Barrier that
		// is "Barrier", with the sprite "item_barrier".
		manager.lazerItem = ShopItem(BuyDiamondButton.ItemType.Lazer, itemShop.window, self, buyWindow);
		manager.barrierItem = ShopItem(BuyDiamondButton.ItemType.Barrier, itemShop.window, self, buyWindow);
		manager.bigItem = ShopItem(BuyDiamondButton.ItemType.Big, itemShop.window, self, buyWindow);
		// Buy sends BuyItem, BuyEnd and then Close; Cancel sends CancelItem and then Close.
		var buy = Make.Button("BuyItems", itemShop.window, "bt_ok");
		Make.Touch(buy, self, "BuyItem");
		Make.Touch(buy, self, "BuyEnd");
		Make.Touch(buy, itemShop.gameObject, "Close");
		var cancel = Make.Button("CancelItems", itemShop.window, "bt_cancel");
		Make.Touch(cancel, self, "CancelItem");
		Make.Touch(cancel, itemShop.gameObject, "Close");

		// The continue window of the last life, closed by its count-down.
		var continueWindow = Make.Window("ContinueWindow", root);
		Object.Destroy(continueWindow.window.transform.Find("Close").gameObject);
		continueWindow.textMesh = Make.Label("Message", continueWindow.window, "Continue? 10 jewels");
		manager.continueWindow = continueWindow;
		Make.Touch(Make.Button("Continue", continueWindow.window, "bt_continue"), self, "Continue");
		Make.Touch(Make.Button("NoContinue", continueWindow.window, "bt_cancel"), self, "ModeResult");
		// The count starts at 9, matching the num_9 sprite; its send list is replaced with a
		// single ModeResult to the manager, the same message the NoContinue button sends.
		var countDown = Make.Add<CountDown>("CountDown", continueWindow.window);
		countDown.backSprite = Make.Sprite("Back", countDown.gameObject, "count_back");
		countDown.numberSprite = Make.Sprite("Number", countDown.gameObject, "num_9");
		countDown.numberStart = 9;
		countDown.frontObject = jewelShop.gameObject;
		countDown.sendObjects = new List<CountDown.SendObject> { new CountDown.SendObject { sendObject = self, methodName = "ModeResult" } };

		// The level-up window, closed to go on with the result.
		var levelUp = Make.Add<LevelUpManager>("LevelUp", root);
		// The level-up window starts hidden; its Close button sends CloseLevelUpAnime to the
		// manager.
		levelUp.window = Make.Sprite("Window", levelUp.gameObject, "levelup_window").gameObject;
		Make.Label("Title", levelUp.window, "LEVEL UP!");
		levelUp.levelLabel = Make.Label("Level", levelUp.window);
		Make.Touch(Make.Button("Close", levelUp.window, "bt_close"), self, "CloseLevelUpAnime");
		levelUp.window.SetActive(false);
		manager.levelUpManager = levelUp;

		// The stage's result window.
		var result = ResultWindow("ResultWindow", root, score);
		manager.resultWindow = result;
		GameObject body = result.window.gameObject;
		// This result window's button is named Retry and its TouchMessage sends Retry.
		Make.Touch(result.retryButton.gameObject, self, "Retry");
		manager.resultLabel = Make.Label("Result", body);
		manager.starManager = Stars("Stars", body, self);
		var meter = Make.Add<LevelMeter>("LevelMeter", body);
		meter.meterSprite = Make.Sprite("Meter", meter.gameObject, "level_meter");
		meter.levelLabel = Make.Label("Level", meter.gameObject);
		meter.gameObject.SetActive(false);
		manager.levelMeter = meter;
		manager.starManager.newStarBase.moveTarget = meter.gameObject;
		// The list holds the three buttons that end the result: Retry, RetrySameStage and
		// StageBack.
		manager.resultEndButtonList.Add(result.retryButton.gameObject);
		manager.resultEndButtonList.Add(Make.Touch(Make.Button("RetrySameStage", body, "bt_retry"), self, "RetrySameStage").gameObject);
		manager.resultEndButtonList.Add(Make.Touch(Make.Button("StageBack", body, "bt_back"), self, "StageBack").gameObject);
		manager.lifeBuyButton = BuyWindow.Button("BuyHeart", body, BuyDiamondButton.ItemType.Heart, buyWindow);
		manager.lifeBuyButton.gameObject.SetActive(false);
		manager.animationFilter = Make.Sprite("AnimationFilter", body, "filter").gameObject;
		manager.social = Make.Node("Social", body);
		// The share error popup hangs under the root, not under the result body.
		var shareError = Make.Window("ShareError", root);
		var share = Make.Button("Share", manager.social, "bt_share").AddComponent<NormalTweetButton>();
		share.textLabel = Make.Label("Text", share.gameObject);
		share.input = Make.Add<UIInput>("Input", share.gameObject);
		share.errorWindow = shareError;
		share.errorLabel = Make.Label("Message", shareError.window);
		share.socialIconList.Add(Make.Sprite("Icon", share.gameObject, "twitter_logo"));
		manager.snsButton = share;

		// The result window of a test play or a user stage.
		var createResult = ResultWindow("CreateResultWindow", root, score);
		manager.createResultWindow = createResult;
		manager.resultLabel2 = Make.Label("Result", createResult.window.gameObject);
		manager.stageLabel2 = Make.Label("StageName", createResult.window.gameObject);
		manager.createStarManager = Stars("Stars", createResult.window.gameObject, self);
		manager.createResultWindowBackButton = createResult.retryButton;

		// The windows the result opens.
		var post = Make.Window("StageDataWindow", root);
		post.textMesh = Make.Label("Message", post.window, "Post this stage?");
		// Post keeps its Close button and sends PostingStage, then Close.
		Make.Touch(Make.Touch(Make.Button("Post", post.window, "bt_ok"), self, "PostingStage").gameObject, post.gameObject, "Close");
		manager.stagedataWindow = post;
		var like = Make.Window("LikeWindow", root);
		like.textMesh = Make.Label("Message", like.window, "Did you like this stage?");
		Object.Destroy(like.window.transform.Find("Close").gameObject);
		// Yes and No send the same method, told apart by the text parameter, "Yes" or "NO" as
		// written; each then closes the window.
		Make.Touch(Make.Touch(Make.Button("Yes", like.window, "bt_yes"), self, "LikePosting", "Yes").gameObject, like.gameObject, "Close");
		Make.Touch(Make.Touch(Make.Button("No", like.window, "bt_no"), self, "LikePosting", "NO").gameObject, like.gameObject, "Close");
		manager.likeWindow = like;
		var gift = Make.Window("StarGiftWindow", root);
		manager.starGiftMessageLabel = Make.Label("Message", gift.window);
		// Challenge only sends ChallengeButton; the window keeps its own Close button.
		Make.Touch(Make.Button("Challenge", gift.window, "bt_challenge"), self, "ChallengeButton");
		manager.starGiftWindow = gift;
		manager.lastStageClearWindow = Make.Window("LastStageClearWindow", root);
		manager.lastStageClearWindow.textMesh = Make.Label("Message", manager.lastStageClearWindow.window);
	}

	/// The code opens these popups from no method: the button shows the popup (UIButtonActivate).
	static void Opens(GameObject button, MessageWindow popup)
	{
		// NGUI's UIButtonActivate, left at its default state, sets the target active on click,
		// which shows a popup that Make.Window left inactive.
		button.AddComponent<UIButtonActivate>().target = popup.gameObject;
	}

	/// A result window: its fading logo, the filter behind it and its body (a Window) with the score and the
	/// Retry/Next (or Back) button.
	static ResultWindow ResultWindow(string name, GameObject parent, Score score)
	{
		var result = Make.Add<ResultWindow>(name, parent);
		result.score = score;
		// The filter is a sibling of the result window under the parent, not its child;
		// "CreateResultWindow" gives "CreateResultWindowFilter".
		result.Filter = Make.Sprite(name + "Filter", parent, "filter").gameObject;
		result.resultLogo = Make.Sprite("Logo", result.gameObject, "result_logo");
		result.window = Make.Add<Window>("Window", result.gameObject);
		result.scoreLabel = Make.Label("Score", result.window.gameObject);
		// Only the name "ResultWindow" gives a Retry button; any other name gives Back. Both use
		// the bt_next sprite.
		var retry = Make.Button(name == "ResultWindow" ? "Retry" : "Back", result.window.gameObject, "bt_next");
		result.retryButton = retry.AddComponent<TouchMessage>();
		result.retryLogo = Make.Label("Label", retry);
		return result;
	}

	/// The stars of a result: the template star, whose last shown one starts the level-up, and the template of a
	/// new star, which flies to the level meter.
	static StarManager Stars(string name, GameObject parent, GameObject manager)
	{
		// The StarManager is added before the stars, because Star finds it on the parent.
		var stars = Make.Add<StarManager>(name, parent);
		// Each template star reports to the manager when it is done: the shown star with
		// StartLevelUpAnime, the new star with EndLevelUpAnime.
		stars.starBase = Star("Star", stars.gameObject, "result_star_1", manager, "StartLevelUpAnime");
		stars.newStarBase = Star("NewStar", stars.gameObject, "result_star_1", manager, "EndLevelUpAnime");
		stars.newStarBase.gameObject.SetActive(false);
		stars.starFrame = Make.Node("StarFrame", stars.gameObject);
		stars.starFrameBase = Make.Sprite("StarFrameBase", stars.starFrame, "result_star_2");
		return stars;
	}

	static StarBase Star(string name, GameObject parent, string spriteName, GameObject manager, string onComplete)
	{
		var sprite = Make.Sprite(name, parent, spriteName);
		sprite.transform.localPosition = new Vector3(-120, 0, 0);
		var star = sprite.gameObject.AddComponent<StarBase>();
		star.star = sprite;
		// The parent must already carry a StarManager, or this field is left null.
		star.starManager = parent.GetComponent<StarManager>();
		// The star scales and rotates itself, not a separate child.
		star.scaleObject = star.gameObject;
		star.rotateObject = star.gameObject;
		star.onCompleteTarget = manager;
		star.onComplete = onComplete;
		star.bonusParticle = Make.Add<ParticleSystem>("BonusParticle", star.gameObject);
		star.heartParticle = Make.Add<ParticleSystem>("HeartParticle", star.gameObject);
		return star;
	}

	/// An item of the item shop: a tap chooses it for the next launch or takes it back.
	static StageItem ShopItem(BuyDiamondButton.ItemType itemType, GameObject parent, GameObject manager, BuyDiamondWindow buyWindow)
	{
		string name = itemType.ToString();
		// The type name is lower-cased for the sprite, so Lazer gives "item_lazer".
		var item = Make.Button(name, parent, "item_" + name.ToLower()).AddComponent<StageItem>();
		Make.Touch(item.gameObject, manager, "UseItem", name);
		item.itemSprite = item.GetComponent<UISprite>();
		item.numLabel = Make.Label("Num", item.gameObject);
		item.checkSprite = Make.Sprite("Check", item.gameObject, "check");
		item.checkSprite.gameObject.SetActive(false);
		item.lockSprite = Make.Sprite("Lock", item.gameObject, "lock");
		item.lockSprite.gameObject.SetActive(false);
		// Each item carries its own buy button for its type, which opens the shared buy window.
		item.buyButton = BuyWindow.Button("Buy", item.gameObject, itemType, buyWindow);
		return item;
	}
}
