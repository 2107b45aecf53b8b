// The jewel shop (DiamondShop: the server's products or the 5 defaults, bought in the store) and the coin shop
// (CoinShop: coins bought with jewels), with the buy window that takes the store's answer (BuySuccessDiamond).
// JewelShopButton and CoinShopButton open the shops.
using UnityEngine;

public static class JewelShopWindow
{
	public static BuyDiamondWindow Build(GameObject parent)
	{
		var jewelWindow = Make.Window("DiamondShopWindow", parent);
		Windows.Opener("JewelShopButton", parent, jewelWindow, "bt_jewel_shop");
		var jewelShop = Make.Add<DiamondShop>("DiamondShop", jewelWindow.window);
		jewelShop.diamondShopItemBase = Item("Item", jewelShop.gameObject);
		var billing = jewelShop.diamondShopItemBase.gameObject.AddComponent<Cross.Android.BillingControllerCustom>();
		billing.successMethodName = "BuySuccessDiamond";
		jewelShop.diamondShopItemBase.billingControllerCustom = billing;
		jewelShop.diamondShopItemBase.buyButtonController = jewelShop.diamondShopItemBase.gameObject.AddComponent<BuyButtonController>();

		var coinWindow = Make.Window("CoinShopWindow", parent);
		Windows.Opener("CoinShopButton", parent, coinWindow, "bt_coin_shop");
		var coinShop = Make.Add<CoinShop>("CoinShop", coinWindow.window);
		coinShop.coinShopItemBase = Item("Item", coinShop.gameObject);
		Windows.Send("BuyButton", coinShop.coinShopItemBase.gameObject, coinShop.coinShopItemBase.gameObject, "BuyCoin", null, "bt_buy");
		coinShop.diamondShopWindow = jewelWindow;
		coinShop.buySuccessWindow = Windows.Popup("BuySuccessWindow", coinShop.gameObject);

		var buy = BuyWindow.Build(parent, jewelWindow, coinWindow);
		billing.target = buy.gameObject;
		return buy;
	}

	static DiamondShopItem Item(string name, GameObject parent)
	{
		var item = Make.Button(name, parent, "shop_item").AddComponent<DiamondShopItem>();
		item.itemSprite = Make.Sprite("Sprite", item.gameObject);
		item.saleSprite = Make.Sprite("Sale", item.gameObject, "sale");
		item.addNumLabel = Make.Label("Num", item.gameObject);
		item.velueLabel = Make.Label("Price", item.gameObject);
		item.descriptionLabel = Make.Label("Description", item.gameObject);
		return item;
	}
}
