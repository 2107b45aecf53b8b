/*
 * Drives one shop tab for a category. Start names the object after the category and shows the NEW
 * badge from BuyDiamondWindow's stored state. Update refreshes the tab art each frame, or the item
 * name label in the tab-less layout, and clicks switch the shop to this category.
 */
using UnityEngine;

public class TabItem : MonoBehaviour {
	/// <summary>
	/// ショップウィンドウ
	/// </summary>
	public ShopWindow shopWindow;
	/// <summary>
	/// タブカテゴリ
	/// </summary>
	public BuyDiamondWindow.Category category;
	/// <summary>
	/// タブスプライト
	/// </summary>
	public UISprite tabSprite;
	/// <summary>
	/// タブラベル
	/// </summary>
	public UILabel tabLabel;
	/// <summary>
	/// NEWスプライト
	/// </summary>
	public UISprite newSprite;
	/// <summary>
	/// タブなしのアイテム名オブジェクト
	/// </summary>
	public UILabel itemNameLabel;
	/// <summary>
	/// 新規フラグ
	/// </summary>
	public bool newFlag;
	
	#region MonoBehaviour

	void Awake () {
	}

	void Start () {
		name = category.ToString();
		// 新規フラグ
		newFlag = BuyDiamondWindow.GetTabIsNew(category);
		newSprite.gameObject.SetActive(newFlag);
	}

	void Update () {
		if(!shopWindow.nonTab){
			// タブ状態
			BuyDiamondWindow.SetTabSprite(tabSprite, category);
			BuyDiamondWindow.SetTabLabel(tabLabel, category);
		}else if(itemNameLabel){
			// タブなし
			itemNameLabel.text = BuyDiamondWindow.GetItemName(category);
		}
	}

	void OnClick(){
		// 同じカテゴ出ない場合だけ
		if(shopWindow.baseCategory != category){
			shopWindow.baseCategory = category;
			shopWindow.CreateShopitemList();
			if(newFlag){
				newFlag = false;
				newSprite.gameObject.SetActive(newFlag);
				BuyDiamondWindow.UpdateTabKeyValue(category);
			}
		}
		
		if(shopWindow.nonTab && shopWindow.messageWindow != null){
			shopWindow.messageWindow.openFlag = true;
		}
	}
	#endregion
}
