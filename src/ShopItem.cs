/*
 * Presents one shop item bound by itemType to its entry in BuyDiamondButton.itemList. Start calls
 * Init once to set the sprite, size and object name. Update redraws every label, colour and button
 * each frame from useFlag, haveFlag, lockFlag and category; this class reads those flags but never
 * assigns them. Click toggles use of an owned, unlocked item in save data, tells cageManager which
 * sprite to show and then calls shopWindow.CreateShopitemList.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public CageManager cageManager;
	public ShopWindow shopWindow;
	public BuyDiamondButton buyDiamondButton;
	public BuyDiamondButton.ItemType itemType;
	public BuyDiamondWindow.Category category;
	public GameObject useButton;
	public UISprite itemSprite;
	public UISprite lockSprite;
	public UILabel priceLabel;
	public UILabel descriptionLabel;
	public UILabel addNumLabel;
	public UILabel useLabel;
	public UILabel useButtonLabel;
	public UISprite useButtonSprite;
	public UILabel gradeLabel;//Cat用レベル表記追加パッチ

	/// <summary>
	/// (0,0) marks "not captured yet". The first Init stores the sprite's own size so that a
	/// non-Cat item can restore it after a Cat item resized it to 80.
	/// </summary>
	private Vector2 defaultSize = new Vector2 (0f, 0f);
	private int catIconSize = 80;

	//frag
	public bool useFlag;
	public bool haveFlag;
	public bool lockFlag;
	public int unlockLevel;

	void Awake () {
			
	}

	void Start () {
		Init ();
	}

	public void Init () {
		if(buyDiamondButton == null){
			return;
		}
		// itemType's integer value is the index into itemList, both here and in Update and Click.
		int itemNum = (int)itemType;
		buyDiamondButton.itemType = itemType;
		BuyDiamondButton.SetAtlas (BuyDiamondButton.itemList[itemNum], itemSprite);
		addNumLabel.text = "x"+BuyDiamondButton.itemList[itemNum].addNum;
		if(defaultSize.x == 0f){
			defaultSize = new Vector2((float)itemSprite.width, (float)itemSprite.height);
		}
		if(category == BuyDiamondWindow.Category.Cat){
			itemSprite.SetDimensions(catIconSize, catIconSize);
			// Cat items build the sprite name from addNum, so addNum 3 gives "dog_3_1".
			itemSprite.spriteName = "dog_"+BuyDiamondButton.itemList[itemNum].addNum+"_1";
		}else{
			itemSprite.SetDimensions((int)defaultSize.x, (int)defaultSize.y);
			itemSprite.spriteName = BuyDiamondButton.itemList[itemNum].itemSpriteName;
		}
		gameObject.name = BuyDiamondButton.itemList[itemNum].titleEN;
	}
	
	void Update () {
		if(buyDiamondButton == null){
			return;
		}
		descriptionLabel.text = BuyDiamondButton.GetDescriptionText (itemType);
		//使用中用ラベル
		if(useLabel != null){
			if(category == BuyDiamondWindow.Category.Cat){
				useLabel.gameObject.SetActive(false);
			}else{
				// The in-use label is hidden for Cat items. For the others it follows useFlag, and
				// its text is rewritten only when the item is also owned.
				useLabel.gameObject.SetActive(useFlag);
				if(haveFlag && useFlag){
					useLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "使用中": "Use";
				}
			}
		}

		//Cat用レベル表記追加パッチ
		if (gradeLabel != null) {
			gradeLabel.gameObject.SetActive(true);
			int itemNum = (int)itemType;
			if (category == BuyDiamondWindow.Category.Cat) {
				if (lockFlag) {
					gradeLabel.text = (MainManager.instance.GetLanguageIsJapanese()) ? "レベル" + BuyDiamondButton.itemList[itemNum].unlockLevel : "Level" + BuyDiamondButton.itemList[itemNum].unlockLevel;
					gradeLabel.color = Color.red;
				} else {
					gradeLabel.text = string.Empty;
					gradeLabel.color = Color.white;
				}
			} else {
				if (lockFlag) {
					// A locked non-Cat item names the grade before it: addNum 4 shows "Buy
					// Grade3".
					gradeLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "グレード"+(BuyDiamondButton.itemList[itemNum].addNum - 1)+"購入" : "Buy Grade"+(BuyDiamondButton.itemList[itemNum].addNum - 1);
					gradeLabel.color = Color.red;
				} else {
					gradeLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "グレード"+BuyDiamondButton.itemList[itemNum].addNum : "Grade"+BuyDiamondButton.itemList[itemNum].addNum;
					gradeLabel.color = Color.white;
				}
			}
		}
		//value
		priceLabel.text = BuyDiamondButton.GetPriceButtonText (itemType, BuyDiamondButton.itemList[(int)itemType].currency);
		//lock
		if(lockSprite != null){
			lockSprite.gameObject.SetActive(lockFlag);
			if(lockFlag){
				itemSprite.color = Color.grey;
			}else{
				itemSprite.color = Color.white;
			}
		}
		// The buy button appears only for an item that is neither locked nor owned.
		buyDiamondButton.gameObject.SetActive(!lockFlag && !haveFlag);
		//button
		if(useButton != null){
			useButton.SetActive(haveFlag);
			if(useButtonLabel != null){
				if(category == BuyDiamondWindow.Category.Cat){
					useButtonSprite.color = Color.gray;
					useButtonLabel.color = Color.gray;
					useButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "解放ずみ": "Unlockd";
				}else{
					useButtonLabel.color = Color.white;
					if(useFlag){
						useButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "はずす": "Remove";
						useButtonSprite.color = new Color(0f, 1f, 0.2f);
						// An in-use item that cannot be removed shows a grey "Use" instead of
						// "Remove".
						if(NotRemoveItem()){
							useButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "使用中": "Use";
							useButtonLabel.color = Color.gray;
							useButtonSprite.color = Color.gray;
						}
					}else{
						useButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese())? "配置する": "Select";
						useButtonSprite.color = new Color(1f, 1f, 1f);
					}
				}
			}
		}
	}

	/// <summary>
	/// True for Ground, Food and BackGround, which Click refuses to unequip.
	/// </summary>
	bool NotRemoveItem(){
		if(category == BuyDiamondWindow.Category.Ground || category == BuyDiamondWindow.Category.Food || category == BuyDiamondWindow.Category.BackGround){
			return true;
		}
		return false;
	}

	void Click () {
		// Locked, unowned, in-use non-removable and owned Cat items all leave without changing
		// anything.
		if(lockFlag){
			return;
		}
		if(!haveFlag){
			return;
		}
		//food,ground,背景をはずすことができない
		if(NotRemoveItem () && useFlag){
			return;
		}
		//Catはグレード購入不可、余計な処理をキャンセル
		if(haveFlag && category == BuyDiamondWindow.Category.Cat){
			return;
		}
		// Shifts the category's integer value down by 40, so a category value of 45 maps to
		// CategoryType 5.
		ORMAccess.CategoryType categoryType = (ORMAccess.CategoryType)((int)category - 41 + 1);
		// The item's addNum, not its itemType, is the id written to save data and passed to
		// cageManager.
		int itemNum = BuyDiamondButton.itemList [(int)this.itemType].addNum;

		if(useFlag){
			SaveData.instance.UpdateItemUseFlag(
				(ORMAccess.CategoryType)((int)category - 41 + 1)
				,itemNum
				,0
				,ORMAccess.UseFlagType.Get);
		}else{
			//もともと使っていたアイテムを使用中をはずす
			var defaultItem = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
			// Every non-null listed item of this category with use_flag 0 is rewritten to
			// UseFlagType.Get before this item is marked Cage1, so this pass cannot overwrite the
			// new mark.
			for(int i = 0, max = defaultItem.Count; i < max; ++i){
				if(defaultItem[i] == null) {
					continue;
				}
				if(defaultItem[i].use_flag == 0){
					SaveData.instance.UpdateItemUseFlag (
						categoryType
						,defaultItem[i].item_id
						,0
						,ORMAccess.UseFlagType.Get);
				}
			}
			//アイテムの使用フラグ付与
			SaveData.instance.UpdateItemUseFlag(
				categoryType
				,itemNum
				,0
				,ORMAccess.UseFlagType.Cage1);
		}
		if (cageManager != null) {
			if(useFlag){
				// An item that was in use passes -1 instead of its addNum.
				itemNum = -1;
			}
			cageManager.ChangeFurnitureSprite(category, itemNum);
		}
		// Runs after the save-data writes, so the list is built from the updated flags.
		shopWindow.CreateShopitemList ();
	}
}
