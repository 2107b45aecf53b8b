// The buy window that BuyDiamondButtons open (BuyDiamondWindow, always active, so it also takes the store's answer for
// jewels: BuySuccessDiamond; its popup shows the item, its price and Buy, which opens the jewel or coin shop when the
// player lacks them), and the bar at the top of a scene (Header: level, jewels, coins, the level window of CheckLevel).
using UnityEngine;

public static class BuyWindow
{
	public static BuyDiamondWindow Build(GameObject parent, MessageWindow diamondShopWindow, MessageWindow coinShopWindow)
	{
		var buy = Make.Add<BuyDiamondWindow>("BuyWindow", parent);
		var window = Make.Window("Window", buy.gameObject);
		buy.window = window;
		buy.itemSprite = Make.Sprite("Item", window.window);
		buy.titleLabel = Make.Label("Title", window.window);
		buy.descriptionLabel = Make.Label("Description", window.window);
		buy.addNumLabel = Make.Label("Num", window.window);
		buy.priceLabel = Make.Label("Price", window.window);
		Make.Touch(Make.Button("Buy", window.window, "bt_buy"), buy.gameObject, "Buy");
		buy.diamondShopWindow = diamondShopWindow;
		buy.coinShopWindow = coinShopWindow;
		return buy;
	}

	/// A button that sells one item through the buy window.
	public static BuyDiamondButton Button(string name, GameObject parent, BuyDiamondButton.ItemType itemType, BuyDiamondWindow buyWindow)
	{
		var button = Make.Button(name, parent, "bt_buy").AddComponent<BuyDiamondButton>();
		button.itemType = itemType;
		button.buyWindow = buyWindow;
		return button;
	}

	public static Header Header(GameObject parent)
	{
		var header = Make.Add<Header>("Header", parent);
		header.levelLabel = Make.Label("Level", header.gameObject);
		header.diamondLabel = Make.Label("Jewel", header.gameObject);
		header.coinLabel = Make.Label("Coin", header.gameObject);
		header.levelWindow = Make.Window("LevelWindow", header.gameObject);
		header.levelWindow.textMesh = Make.Label("Message", header.levelWindow.window);
		return header;
	}
}
