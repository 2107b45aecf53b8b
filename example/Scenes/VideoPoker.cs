// The VideoPoker scene: the coins, the bet buttons, the pay table, the five cards, the result window and the
// out-of-coins message (with its UpdateTimer labels).
using System.Collections.Generic;
using UnityEngine;

public static class VideoPoker
{
	/// <summary>
	/// Each hand becomes one pay-table row. The order here sets the row order, so index k in each
	/// payOutList belongs to Hands[k].
	/// </summary>
	static readonly string[] Hands = { "OnePair", "TwoPair", "ThreeOfAKind", "Straight", "Flush", "FullHouse", "FourOfAKind", "StraightFlush", "RoyalFlush" };

	public static void Build()
	{
		var root = Make.Node("VideoPoker");
		// The manager sits on a child of root. BuildResultWindow later reaches root through
		// manager.transform.parent.
		var manager = Make.Add<VideoPokerManager>("Manager", root);
		var go = manager.gameObject;
		manager.analyticsPageView = go.AddComponent<Cross.Android.Analytics.AnalyticsPageView>();
		Make.Set(manager, "adResultInterstitial", go.AddComponent<Cross.Android.Ad.AdController>());
		manager.gameOver = Make.Add<AudioSource>("GameOverSound", go);
		manager.result = Make.Add<AudioSource>("ResultSound", go);

		manager.havecoin = Make.Label("Coin", root);
		manager.betcoinLabel = Make.Label("BetCoin", root);
		// Bet and MAXBet are kept as their UISprite. GetComponent returns null if Make.Button's
		// object carries none.
		manager.betSprite = Make.Button("Bet", root).GetComponent<UISprite>();
		Make.Touch(manager.betSprite.gameObject, go, "Bet");
		manager.maxBetSprite = Make.Button("MAXBet", root).GetComponent<UISprite>();
		Make.Touch(manager.maxBetSprite.gameObject, go, "MAXBet");
		manager.startButton = Make.Button("Play", root);
		// startButton and nextSprite refer to the same button object.
		manager.nextSprite = manager.startButton.GetComponent<UISprite>();
		Make.Touch(manager.startButton, go, "Play");
		Make.Touch(Make.Button("Title", root, "bt_title"), go, "Title");

		// The pay table: a row for each hand, a column for the bet below, at and above the current one.
		var payOut = Make.Node("PayOut", root);
		manager.payOutSprite1 = Make.Sprite("Column1", payOut, "payout_frame");
		manager.payOutSprite2 = Make.Sprite("Column2", payOut, "payout_frame");
		manager.payOutSprite3 = Make.Sprite("Column3", payOut, "payout_frame");
		manager.payOutList1 = new List<UILabel>();
		manager.payOutList2 = new List<UILabel>();
		manager.payOutList3 = new List<UILabel>();
		// Each of the nine rows gets a Pay1, Pay2 and Pay3 label, one per column list. For
		// example, payOutList2[2] is the ThreeOfAKind label in column 2.
		foreach (string hand in Hands)
		{
			var row = Make.Node(hand, payOut);
			manager.payOutList1.Add(Make.Label("Pay1", row));
			manager.payOutList2.Add(Make.Label("Pay2", row));
			manager.payOutList3.Add(Make.Label("Pay3", row));
		}

		manager.rollLogo = Make.Sprite("Hand", root);
		manager.kazaritop = Make.Sprite("DecorationTop", root, "kazari_top").gameObject;
		// Both decorations start hidden.
		manager.kazaritop.SetActive(false);
		manager.kazariunder = Make.Sprite("DecorationUnder", root, "kazari_under").gameObject;
		manager.kazariunder.SetActive(false);

		// The cards: each tap holds or lets go a card, Draw replaces the others.
		manager.cards = Make.Node("Cards", root, false);
		// The Cards node holds the card manager and is also the target of every card tap and of
		// Draw, so ChangeCard and Draw reach that node.
		var cards = manager.cards.AddComponent<VideoPokerCardManager>();
		cards.videoPokerManager = manager;
		manager.cardManager = cards;
		// Card i sends its number as text, "1" to "5". Its TextMesh and HOLD label land at list
		// index i - 1, so the message is one-based while the lists are zero-based.
		for (int i = 1; i <= 5; i++)
		{
			var card = Make.Button("Card" + i, manager.cards, "card");
			cards.cardTexts.Add(card.AddComponent<TextMesh>());
			Make.Touch(card, manager.cards, "ChangeCard", i.ToString());
			var hold = Make.Label("Hold", card, "HOLD").gameObject;
			// Each HOLD label starts hidden.
			hold.SetActive(false);
			cards.holdObjects.Add(hold);
		}
		cards.drawButton = Make.Button("Draw", manager.cards, "bt_draw");
		// Draw starts hidden.
		cards.drawButton.SetActive(false);
		Make.Touch(cards.drawButton, manager.cards, "Draw");

		// This must run after the manager has been parented under root, because the result window
		// is placed under manager.transform.parent.
		BuildResultWindow(manager, go);

		// Out of coins.
		manager.messageWindow = Make.Window("NoCoinWindow", root);
		// UpdateTimer sits on the window object itself, and its three labels are children of that
		// object.
		var timer = manager.messageWindow.window.AddComponent<UpdateTimer>();
		timer.titleLabel = Make.Label("Title", manager.messageWindow.window);
		timer.recoverLabel = Make.Label("Recover", manager.messageWindow.window);
		timer.timer = Make.Label("Timer", manager.messageWindow.window);
		Make.Touch(Make.Button("Back", manager.messageWindow.window, "bt_title"), go, "Title");

		manager.betWindow = Make.Window("BetWindow", root);
	}

	/// The result: a logo fades in (clear, result or game over), then the window with the coins won, Retry (the next
	/// round) and Title.
	static void BuildResultWindow(VideoPokerManager manager, GameObject managerObject)
	{
		// The result window is a sibling of the manager under root, not a child of the manager.
		var result = Make.Node("ResultWindow", manager.transform.parent.gameObject);
		var resultWindow = result.AddComponent<ResultWindow>();
		manager.resultWindow = resultWindow;
		resultWindow.Filter = Make.Sprite("Filter", result, "filter").gameObject;
		manager.clearLogo = Make.Sprite("ClearLogo", result, "tx_clear");
		manager.resultLogo = Make.Sprite("ResultLogo", result, "tx_result");
		manager.gameOverLogo = Make.Sprite("GameOverLogo", result, "tx_gameover");
		// Only the result and game-over logos start transparent. The clear logo keeps its alpha
		// and is the one first handed to ResultWindow.resultLogo.
		manager.resultLogo.alpha = 0;
		manager.gameOverLogo.alpha = 0;
		resultWindow.resultLogo = manager.clearLogo;
		resultWindow.window = Make.Add<Window>("Window", result);
		manager.getCoinLabel = Make.Label("GetCoin", resultWindow.window.gameObject);
		var retry = Make.Button("Retry", resultWindow.window.gameObject, "bt_retry");
		// Retry uses the same call form as the Title scene's buttons, with the scene name
		// "VideoPoker" as the last argument, and its return value is kept as retryButton.
		resultWindow.retryButton = Make.Touch(retry, null, null, null, "VideoPoker");
		resultWindow.retryLogo = Make.Label("RetryLabel", retry, "Retry");
		// Title on the result window sends Title to the manager's object, like the other Title
		// buttons.
		Make.Touch(Make.Button("Title", resultWindow.window.gameObject, "bt_title"), managerObject, "Title");
	}
}
