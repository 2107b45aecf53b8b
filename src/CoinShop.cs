/*
 * The coin shop: coins are bought with jewels. coinInfoList holds the products (the server's
 * coinList replaces them, see DiamondShop.LoadProductInfo): valueJP is the price in jewels, num the
 * coins given. Start lays out one DiamondShopItem a product from the base item; a product's BuyCoin
 * comes back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShop : MonoBehaviour
{
	private const float DistanceY = -90f;

	public static List<DiamondShop.DiamondInfo> coinInfoList = new List<DiamondShop.DiamondInfo>()
	{
		new DiamondShop.DiamondInfo("coin1", 10, "10", 1000, string.Empty, string.Empty, "coin_1", 0, string.Empty, false),
		new DiamondShop.DiamondInfo("coin2", 30, "30", 3300, string.Empty, string.Empty, "coin_1", 1, string.Empty, false),
		new DiamondShop.DiamondInfo("coin3", 50, "50", 6000, string.Empty, string.Empty, "coin_1", 2, string.Empty, false),
	};

	public DiamondShopItem coinShopItemBase;
	public MessageWindow diamondShopWindow;
	public MessageWindow buySuccessWindow;

	private void Start()
	{
		coinShopItemBase.gameObject.SetActive(true);
		for (int index = 0, max = coinInfoList.Count; index < max; index++) {
			DiamondShop.DiamondInfo info = coinInfoList[index];
			DiamondShopItem item = Instantiate(coinShopItemBase) as DiamondShopItem;
			item.transform.parent = coinShopItemBase.transform.parent;
			Vector3 pos = coinShopItemBase.transform.localPosition;
			pos.y += DistanceY * index;
			item.transform.localPosition = pos;
			item.name = "CoinShopItem_" + (index + 1);
			item.coinShop = this;
			item.diamondInfo = info;
			item.index = info.index;
			item.itemSprite.spriteName = info.itemSpriteName;
			item.saleSprite.gameObject.SetActive(info.saleFlag);
			item.addNumLabel.text = "x" + info.num;
			item.velueLabel.text = "x" + info.valueJP;
			item.descriptionLabel.text = MainManager.instance.GetLanguageIsJapanese() ? info.descriptionJP : info.descriptionEN;
			item.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(item.descriptionLabel.text));
		}
		coinShopItemBase.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pays the product's jewels and gives its coins; without the jewels the jewel shop opens.
	/// </summary>
	public void BuyCoin(DiamondShop.DiamondInfo info)
	{
		SaveData.Data data = SaveData.instance.data;
		if (data.diamondPoint < info.valueJP) {
			diamondShopWindow.openFlag = true;
			return;
		}
		data.diamondPoint -= info.valueJP;
		data.coinNum += info.num;
		SaveData.instance.Save();
		MainManager.instance.PlaySound(MainManager.SoundType.BuyItem);
		buySuccessWindow.text = (MainManager.instance.GetLanguageIsJapanese() ? "コイン x" : "Coins x") + info.num;
		buySuccessWindow.openFlag = true;
	}
}
