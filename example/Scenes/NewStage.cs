// The stage scene: the play field (paddle, balls, the block template the stage's blocks are made from, the falling
// items, the lasers), the score, lives and star meters, the pause menu, the in-game item shop, the continue window
// and the result windows (stage, test play and user stage) with their stars, level meter and level-up.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NewStage
{
	public static void Build()
	{
		var root = Make.Node("UI Root");
		var camera = Make.Add<Camera>("Camera", root);
		camera.orthographicSize = Screen.height / 2f;
		var manager = Make.Add<NewStageModeManager>("NewStageModeManager", root);
		SetField(manager, "adResultInterstitial", manager.gameObject.AddComponent<Cross.Android.Ad.AdController>());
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
		paddleManager.barrierSprite = Make.Sprite("Barrier", game, "barrier");
		paddleManager.barrierSprite.transform.localPosition = new Vector3(0, -360, 0);
		paddleManager.barrierSprite.gameObject.SetActive(false);
		paddleManager.arrows = Make.Sprite("Arrow", game, "arrow").gameObject;
		paddleManager.arrows.transform.localPosition = new Vector3(0, -305, 0);
		paddleManager.arrows.SetActive(false);

		var blocks = Make.Node("Blocks", game);
		var blockManager = Make.Add<BlockManager>("BlockManager", game);
		var block = Make.Sprite("Block", blocks, "block_1").gameObject.AddComponent<Block>();
		block.transform.localPosition = new Vector3(-211, 300, 0);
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
		ballManager.camera = Make.Add<Camera>("BallCamera", root);
		ballManager.ballList = new List<Ball>();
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
		ballManager.ballBase = ballManager.ballList[0];
		paddleManager.ball = ballManager.ballList[0];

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

		// The pause menu.
		var menu = Window("Menu", root, "PAUSE");
		Tap(Make.Button("Stop", root, "stop_button"), self, "Stop", menu.gameObject, "Open");
		Tap(Make.Button("Resume", menu.window, "button"), self, "CloseMenu", menu.gameObject, "Close");
		Tap(Make.Button("Retire", menu.window, "button"), self, "CloseMenu", self, "ModeResult", menu.gameObject, "Close");

		// The jewel shop, opened when jewels run short.
		var jewelShop = Window("JewelShop", root, "Not enough jewels.");
		Tap(Make.Button("JewelShopClose", jewelShop.window, "button"), jewelShop.gameObject, "Close");
		manager.diamondWindow = jewelShop;
		manager.diamondShopWindow = jewelShop;

		// The item shop, open before a launch after a miss.
		manager.itemObj = Make.Button("ItemButton", root, "item_button");
		var itemShop = Window("ItemShop", root, "Items");
		Tap(manager.itemObj, itemShop.gameObject, "Open");
		manager.itemShopWindow = itemShop;
		manager.itemHelpLabel = Make.Label("ItemHelp", itemShop.window);
		manager.lazerItem = ShopItem("Lazer", itemShop.window, self);
		manager.barrierItem = ShopItem("Barrier", itemShop.window, self);
		manager.bigItem = ShopItem("Big", itemShop.window, self);
		Tap(Make.Button("Buy", itemShop.window, "button"), self, "BuyItem", self, "BuyEnd", itemShop.gameObject, "Close");
		Tap(Make.Button("Cancel", itemShop.window, "button"), self, "CancelItem", itemShop.gameObject, "Close");

		// The continue window of the last life, closed by its count-down.
		var continueWindow = Window("ContinueWindow", root, "Continue for 10 jewels?");
		manager.continueWindow = continueWindow;
		Tap(Make.Button("Continue", continueWindow.window, "button"), self, "Continue");
		Tap(Make.Button("NoContinue", continueWindow.window, "button"), self, "ModeResult");
		var countDown = Make.Add<CountDown>("CountDown", continueWindow.window);
		countDown.backSprite = Make.Sprite("CountDownBack", countDown.gameObject, "count_back");
		countDown.numberSprite = Make.Sprite("CountDownNumber", countDown.gameObject, "num_9");
		countDown.numberStart = 9;
		countDown.frontObject = jewelShop.window;
		countDown.sendObjects = new List<CountDown.SendObject> { new CountDown.SendObject { sendObject = self, methodName = "ModeResult" } };

		// The level-up window, closed to go on with the result.
		var levelUp = Make.Add<LevelUpManager>("LevelUp", root);
		levelUp.window = Make.Sprite("LevelUpWindow", levelUp.gameObject, "levelup_window").gameObject;
		Make.Label("LevelUpTitle", levelUp.window, "LEVEL UP!");
		levelUp.levelLabel = Make.Label("NewLevel", levelUp.window);
		Tap(Make.Button("LevelUpClose", levelUp.window, "button"), self, "CloseLevelUpAnime");
		levelUp.window.SetActive(false);
		manager.levelUpManager = levelUp;

		// The stage's result window.
		var result = ResultWindow("ResultWindow", root, score, self);
		manager.resultWindow = result;
		manager.resultLabel = Make.Label("ResultLabel", result.window.gameObject);
		manager.starManager = Stars("Stars", result.window.gameObject, self);
		var meter = Make.Add<LevelMeter>("LevelMeter", result.window.gameObject);
		meter.meterSprite = Make.Sprite("LevelMeterBar", meter.gameObject, "level_meter");
		meter.levelLabel = Make.Label("Level", meter.gameObject);
		meter.gameObject.SetActive(false);
		manager.levelMeter = meter;
		manager.starManager.newStarBase.moveTarget = meter.gameObject;
		manager.resultEndButtonList.Add(result.retryButton.gameObject);
		manager.resultEndButtonList.Add(Tap(Make.Button("RetrySameStage", result.window.gameObject, "button"), self, "RetrySameStage"));
		manager.resultEndButtonList.Add(Tap(Make.Button("StageBack", result.window.gameObject, "button"), self, "StageBack"));
		manager.lifeBuyButton = Make.Add<BuyDiamondButton>("LifeBuy", result.window.gameObject);
		manager.animationFilter = Make.Sprite("ResultAnimationFilter", result.window.gameObject, "filter").gameObject;
		manager.social = Make.Node("Social", result.window.gameObject);
		var shareError = Window("ShareError", root, "");
		var share = Make.Button("Share", manager.social, "share_button").AddComponent<NormalTweetButton>();
		share.textLabel = Make.Label("ShareText", share.gameObject);
		share.input = Make.Add<UIInput>("ShareInput", share.gameObject);
		share.errorWindow = shareError;
		share.errorLabel = shareError.textMesh;
		share.socialIconList.Add(Make.Sprite("ShareIcon", share.gameObject, "twitter_logo"));
		manager.snsButton = share;

		// The result window of a test play or a user stage.
		var createResult = ResultWindow("CreateResultWindow", root, score, self);
		manager.createResultWindow = createResult;
		manager.resultLabel2 = Make.Label("ResultLabel2", createResult.window.gameObject);
		manager.stageLabel2 = Make.Label("StageName2", createResult.window.gameObject);
		manager.createStarManager = Stars("CreateStars", createResult.window.gameObject, self);
		manager.createResultWindowBackButton = createResult.retryButton;

		// The windows the result opens.
		var post = Window("StageDataWindow", root, "Post this stage?");
		Tap(Make.Button("Post", post.window, "button"), self, "PostingStage", post.gameObject, "Close");
		Tap(Make.Button("NotPost", post.window, "button"), post.gameObject, "Close");
		manager.stagedataWindow = post;
		var like = Window("LikeWindow", root, "Did you like this stage?");
		Tap(Make.Button("Like", like.window, "button"), self, "LikePosting", "Yes", like.gameObject, "Close");
		Tap(Make.Button("NotLike", like.window, "button"), self, "LikePosting", "NO", like.gameObject, "Close");
		manager.likeWindow = like;
		var gift = Window("StarGiftWindow", root, "");
		manager.starGiftMessageLabel = gift.textMesh;
		Tap(Make.Button("Challenge", gift.window, "button"), self, "ChallengeButton");
		Tap(Make.Button("StarGiftClose", gift.window, "button"), gift.gameObject, "Close");
		manager.starGiftWindow = gift;
		var last = Window("LastStageClearWindow", root, "");
		Tap(Make.Button("LastStageClearClose", last.window, "button"), last.gameObject, "Close");
		manager.lastStageClearWindow = last;
	}

	/// A popup: its panel "…Window" child holds a text and the buttons.
	static MessageWindow Window(string name, GameObject parent, string text)
	{
		var window = Make.Add<MessageWindow>(name, parent);
		window.window = Make.Sprite(name + "Panel", window.gameObject, "window").gameObject;
		window.textMesh = Make.Label(name + "Text", window.window, text);
		window.window.SetActive(false);
		return window;
	}

	/// A result window: its fading logo, its filter and its body (a Window) with the score and the Retry/Next button.
	static ResultWindow ResultWindow(string name, GameObject parent, Score score, GameObject manager)
	{
		var result = Make.Add<ResultWindow>(name, parent);
		result.score = score;
		result.Filter = Make.Sprite(name + "Filter", parent, "filter").gameObject;
		result.resultLogo = Make.Sprite(name + "Logo", result.gameObject, "result_logo");
		result.window = Make.Add<Window>(name + "Body", result.gameObject);
		result.scoreLabel = Make.Label(name + "Score", result.window.gameObject);
		var retry = Make.Button(name == "ResultWindow" ? "Retry" : "Back", result.window.gameObject, "button");
		result.retryButton = retry.AddComponent<TouchMessage>();
		if (name == "ResultWindow") {
			Tap(retry, manager, "Retry");
		}
		result.retryLogo = Make.Label(retry.name + "Label", retry, retry.name);
		return result;
	}

	/// The stars of a result: the template star, whose last shown one starts the level-up, and the template of a
	/// new star, which flies to the level meter.
	static StarManager Stars(string name, GameObject parent, GameObject manager)
	{
		var stars = Make.Add<StarManager>(name, parent);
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
		star.starManager = parent.GetComponent<StarManager>();
		star.scaleObject = star.gameObject;
		star.rotateObject = star.gameObject;
		star.onCompleteTarget = manager;
		star.onComplete = onComplete;
		star.bonusParticle = Make.Add<ParticleSystem>("BonusParticle", star.gameObject);
		star.heartParticle = Make.Add<ParticleSystem>("HeartParticle", star.gameObject);
		return star;
	}

	/// An item of the item shop: a tap chooses it for the next launch or takes it back.
	static StageItem ShopItem(string itemName, GameObject parent, GameObject manager)
	{
		var item = Make.Add<StageItem>(itemName + "Item", parent);
		Tap(item.gameObject.AddComponent<BoxCollider>().gameObject, manager, "UseItem", itemName);
		item.itemSprite = Make.Sprite(itemName + "Picture", item.gameObject, "item_" + itemName.ToLower());
		item.numLabel = Make.Label(itemName + "Num", item.gameObject);
		item.checkSprite = Make.Sprite(itemName + "Check", item.gameObject, "check");
		item.checkSprite.gameObject.SetActive(false);
		item.lockSprite = Make.Sprite(itemName + "Lock", item.gameObject, "lock");
		item.lockSprite.gameObject.SetActive(false);
		item.buyButton = Make.Add<BuyDiamondButton>(itemName + "Buy", item.gameObject);
		return item;
	}

	/// Gives a button a TouchMessage that sends each (object, method[, text]) in turn.
	static GameObject Tap(GameObject button, params object[] sends)
	{
		var touch = button.GetComponent<TouchMessage>() ?? button.AddComponent<TouchMessage>();
		for (int i = 0; i < sends.Length; ) {
			var send = new CountDown.SendObject { sendObject = (GameObject)sends[i], methodName = (string)sends[i + 1] };
			i += 2;
			if (i < sends.Length && sends[i] is string text) {
				send.stringParam = text;
				i++;
			}
			touch.sendObjects.Add(send);
		}
		return button;
	}

	/// Sets a field the scene sets through the inspector though the code keeps it private.
	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
