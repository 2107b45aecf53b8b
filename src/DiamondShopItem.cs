/*
 * Holds the widget references one cloned purchase row needs, and forwards a coin purchase request
 * to its CoinShop together with its DiamondInfo. The request does nothing if either reference is
 * unset.
 */
using UnityEngine;
using Cross.Debugger;
using Cross.Android;
using ZDatabase;
using ZDatabase.Datas;
using ZDatabase.Definition;

//ダイヤ購入ボタンクラス
public class DiamondShopItem : MonoBehaviour
{

	//課金処理クラス
	public Cross.Android.BillingControllerCustom billingControllerCustom;

	public BuyButtonController buyButtonController;

	public UISprite itemSprite;//アイテムスプライト
	public UISprite saleSprite;//セールスプライト

	public UILabel velueLabel;//ダイヤ価格表示ラベル
	public UILabel addNumLabel;//ダイヤ増加量表示ラベル
	public UILabel descriptionLabel;//説明文表示ラベル

	public int index;
	public CoinShop coinShop;//コインクラス
	public DiamondShop.DiamondInfo diamondInfo; //コイン情報

	
	//コイン購入要求
	private void BuyCoin()
	{
		if (diamondInfo == null || coinShop == null)
		{
			return;
		}
		coinShop.BuyCoin(diamondInfo);
	}
}
