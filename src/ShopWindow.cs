/*
 * Builds a shop list for one category by cloning a template ShopItem once per item type, plus
 * optional possession-count and category-tab clones. CreateShopitemList runs from Start or
 * OnEnable, whichever first finds create false, and the public method can be called again to
 * rebuild for a new baseCategory. Later builds reuse existing rows and hide surplus ones, while
 * tabs are cloned only on the first build. OnEnable stacks the rows vertically and can place the
 * time-limited item pack either first or after the last row. CheckHaveItem marks each row owned,
 * in use or locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour {

	private const float itemDistanceY = 92;									// shopItemBaseの間隔
	private const float possessionDistanceX = 90;							// possessionItemの間隔
	private const float tabDistanceX = 104;									// tabItemの間隔

	public MessageWindow messageWindow;										// MessageWindowスクリプト
	public ShopItem shopItemBase;											// カテゴリー毎に生成されるアイテム
	public ShopItem itemPack;												// アイテムパック(期間有のアイテム)
	public BuyDiamondWindow.Category baseCategory = BuyDiamondWindow.Category.None;			// シーンのアイテムのカテゴリー
	public PossessionItem possessionItemBase;								// 所持アイテムの番号
	public TabItem tabItemBase;												// カテゴリータブ
	public GameObject tabItemObject;										// ↑コピー用オブジェクト
	public UIPanel draggablePanel;											// shopItemBase管理用のUIPanel
	public MessageWindow buySuccessWindow;									// 購入時のメッセージウィンドウ

	public UILabel haveItemLabel;											// ラベル(所持アイテム)
	public UISprite haveItemSprite;											// 所持アイテムテキスト

	public List<BuyDiamondButton.ItemType> itemTypeList = new List<BuyDiamondButton.ItemType>();	// アイテムタイプのリスト

	public List<BuyDiamondWindow.Category> tabCategoryList = new List<BuyDiamondWindow.Category>(); // タブ表示カテゴリーの一覧
	public List<ShopItem> shopItemList = new List<ShopItem>();				// ShopItemのリスト
	public List<TabItem> tabItemList = new List<TabItem>();					// TabItemのリスト

	public bool nonTab;														// タブ非表示
	/// <summary>
	/// Set at the end of CreateShopitemList; guards the first build and the one-time cloning of
	/// tabs.
	/// </summary>
	private bool create;
	/// <summary>
	/// Shared scratch position. After SetShopItemPosition it holds the slot one spacing below the
	/// last row, which OnEnable then uses for the item pack.
	/// </summary>
	private Vector3 pos;

	void Awake() {

	}
	
	void Start () {
		// アイテム一覧を生成
		if (!create) {
			CreateShopitemList();
		}
	}

	void OnEnable() {
		if (!create) {
			CreateShopitemList();
		}
		if (haveItemLabel != null) {
			haveItemLabel.text = (MainManager.instance.GetLanguageIsJapanese() ? "アイテム所持数" : "Inventory");
		}
		if (haveItemSprite != null) {
			haveItemSprite.spriteName = (MainManager.instance.GetLanguageIsJapanese() ? "tx_item_jp" : "tx_item");
		}
		// Layout and the item pack are handled only when there is no tab template.
		if (tabItemBase == null) {
			if (DiamondShop.ItemPackFlag && itemPack != null) {
				itemPack.category = BuyDiamondWindow.Category.ItemPack;
				itemPack.descriptionLabel.text = MainManager.instance.GetLanguageIsJapanese() ? DiamondShop.ItemPackDesJp :DiamondShop.ItemPackDesEn;
				itemPack.addNumLabel.text = "x" + DiamondShop.ItemPackNum;
				itemPack.priceLabel.text = MainManager.instance.GetLanguageIsJapanese(true) ? "￥" + DiamondShop.ItemPackPriceJp : "＄" + DiamondShop.ItemPackPriceEn;
				itemPack.gameObject.SetActive(true);

				// 先頭表示 ItemPackTopFlag == true
				if (DiamondShop.ItemPackTopFlag) {
					// The pack takes the template's slot and every row moves down one spacing:
					// with the template at y=0 the pack sits at 0 and the rows at -92, -184 and so
					// on.
					pos = shopItemBase.transform.localPosition;
					itemPack.transform.localPosition = pos;
					for (int i = 0, j = shopItemList.Count; i < j; i++) {
						if (shopItemList[i] == null) {
							continue;
						}
						pos.y -= itemDistanceY;
						shopItemList[i].transform.localPosition = pos;
					}
				} else {
					SetShopItemPosition();
					// pos was left one spacing below the last row, so the pack is appended at the
					// end.
					itemPack.transform.localPosition = pos;
				}
			} else  {
				if (itemPack != null) {
					itemPack.gameObject.SetActive(false);
				}
				SetShopItemPosition();
			}
		}
	}

	/// <summary>
	/// ショップアイテムの確認
	/// </summary>
	private void SetShopItemPosition() {
		// Rows are stacked downward from the template position in steps of 92; null entries are
		// skipped without leaving a gap.
		pos = shopItemBase.transform.localPosition;
		for (int i = 0, j = shopItemList.Count; i < j; i++) {
			if (shopItemList[i] == null) {
				continue;
			}
			shopItemList[i].transform.localPosition = pos;
			pos.y -= itemDistanceY;
		}
	}
	
	void Update () {
	
	}

	/// <summary>
	/// アイテム一覧の生成
	/// </summary>
	public void CreateShopitemList() {

		// The templates are activated for the build and deactivated at the end, so only the clones
		// stay visible.
		ShopItem shopItemCopy = null;
		PossessionItem possessionItemCopy = null;
		TabItem tabItemCopy = null;

		// 各ベースのアクティブ化
		shopItemBase.gameObject.SetActive(true);
		if (possessionItemBase != null) {
			possessionItemBase.gameObject.SetActive(true);
		}
		if (tabItemBase != null) {
			tabItemBase.gameObject.SetActive(true);
		}

		// 1つ目のitemTypeを取得
		BuyDiamondButton.ItemType itemType = BuyDiamondWindow.GetItemType(baseCategory);

		// itemTypeをItemTypeListに追加
		if (itemType != BuyDiamondButton.ItemType.Max) {
			// Item types are consecutive enum values: a first type T with a count of 3 gives T,
			// T+1, T+2. If the type is Max or the count is 0, the existing itemTypeList is kept.
			int itemNum = BuyDiamondWindow.GetItemNum(baseCategory);
			if (itemNum > 0) {
				itemTypeList.Clear();
				for (int i = 0; i < itemNum; i++) {
					itemTypeList.Add(itemType + i);
				}
			}
		}

		// 所持確認用フラグの生成
		bool lockFlag = false;

		// アイテム一個分のリストを生成
		for (int i = 0, j = itemTypeList.Count; i < j; i++) {

			// ショップアイテムを生成
			if (shopItemList.Count < i + 1) {

				// ショップアイテムを生成
				shopItemCopy = Instantiate(shopItemBase) as ShopItem;

				// 親を指定
				shopItemCopy.transform.parent = shopItemBase.transform.parent;
				shopItemCopy.transform.localScale = shopItemBase.transform.localScale;
				shopItemCopy.transform.localEulerAngles = shopItemBase.transform.localEulerAngles;

				// ItemType確認 → 1つ目のアイテムタイプリストを間隔をあけて生成
				shopItemCopy.itemType = itemTypeList[i];
				// A new row i is placed i*92 below the template. Its category is set afterwards by
				// CheckHaveItem.
				pos = shopItemBase.transform.localPosition;
				pos.y -= i * itemDistanceY;
				shopItemCopy.transform.localPosition = pos;
				shopItemCopy.gameObject.SetActive(true);
				shopItemList.Add(shopItemCopy);

				// 所持アイテム番号を生成
				if (possessionItemBase != null) {
					possessionItemCopy = Instantiate(possessionItemBase) as PossessionItem;

					// 座標指定
					possessionItemCopy.transform.parent = possessionItemBase.transform.parent;
					possessionItemCopy.transform.localScale = possessionItemBase.transform.localScale;
					possessionItemCopy.transform.localEulerAngles = possessionItemBase.transform.localEulerAngles;

					possessionItemCopy.itemType = itemTypeList[i];
					pos = possessionItemBase.transform.localPosition;
					// Possession slots run horizontally, 90 apart. They are created only together
					// with new rows and are not kept in a list.
					pos.x += i * possessionDistanceX;
					possessionItemCopy.transform.localPosition = pos;
					possessionItemCopy.gameObject.SetActive(true);
				}
			}
			else {
				// An existing row is reused and re-initialised with the new type and category
				// instead of being cloned again.
				shopItemCopy = shopItemList[i];
				shopItemCopy.itemType = itemTypeList[i];
				shopItemList[i].category = baseCategory;
				shopItemList[i].Init();
			}
			shopItemList[i].gameObject.SetActive(true);

			// 所持確認
			CheckHaveItem (shopItemCopy, ref lockFlag);
		}

		// 余分なアイテムを非表示
		for (int i = 1, j = shopItemList.Count - itemTypeList.Count; i <= j; i++) {
			// Surplus rows are hidden counting back from the end: with 5 rows and 3 types, j=2 and
			// indices 4 then 3 are deactivated.
			if (shopItemList == null || shopItemList.Count - i < 0 || shopItemList.Count <= shopItemList.Count - i || shopItemList[shopItemList.Count - i] == null) {
				continue;
			}
			shopItemList[shopItemList.Count - i].gameObject.SetActive(false);
		}

		// タブ用アイテムのリスト生成
		if (!nonTab) {
			if (!create) {
				// Tabs are created only on the first build, spaced 104 apart in x, one per entry
				// in tabCategoryList.
				for (int i = 0, j = tabCategoryList.Count; i < j; i++) {

					if (tabItemBase != null) {
						tabItemCopy = Instantiate(tabItemBase) as TabItem;
						// 座標指定
						tabItemCopy.transform.parent = tabItemBase.transform.parent;
						tabItemCopy.transform.localScale = tabItemBase.transform.localScale;
						tabItemCopy.transform.localEulerAngles = tabItemBase.transform.localEulerAngles;
						tabItemCopy.category = tabCategoryList[i];
						pos = tabItemBase.transform.localPosition;
						pos.x += i * tabDistanceX;
						tabItemCopy.transform.localPosition = pos;
						tabItemCopy.gameObject.SetActive(true);
						tabItemList.Add(tabItemCopy);
					}
				}
			}

			// カテゴリカラー
			for (int i = 0, j = tabItemList.Count; i < j; i++) {
				if (tabItemList[i] == null) {
					continue;
				}
				if (tabItemList[i].category != baseCategory) {
					tabItemList[i].tabSprite.color = Color.gray;
				} else {
					tabItemList[i].tabSprite.color = Color.white;
				}
			}
		} else {
			// Without tabs the tab object is hidden and the scroll panel's clip region is
			// replaced.
			if (tabItemObject != null) {
				tabItemObject.SetActive(false);
			}
			if (draggablePanel != null) {
				// 広げる長さは逆に考えてください！
				draggablePanel.baseClipRegion = new Vector4(0, 5, 360, 420);
			}
		}

		// ベースアイテムを非アクティブに
		shopItemBase.gameObject.SetActive(false);
		if (possessionItemBase != null) {
			possessionItemBase.gameObject.SetActive(false);
		}
		if (tabItemBase != null) {
			tabItemBase.gameObject.SetActive(false);
		}
		create = true;
	}

	// 所持確認
	private void CheckHaveItem(ShopItem shopItemCopy, ref bool lockFlag) {

		List<Tbl_User_Item> items = null;
		if (baseCategory != BuyDiamondWindow.Category.None) {
			// The category value is offset to the save-data category type: a value of 41 becomes
			// 1.
			items = SaveData.instance.oRMAccess.GetDataItemList ((ORMAccess.CategoryType)((int)baseCategory - 41 + 1));
		}

		// Flags are reset first so that a reused row does not keep its previous state.
		shopItemCopy.category = baseCategory;
		shopItemCopy.haveFlag = false;
		shopItemCopy.useFlag = false;
		shopItemCopy.lockFlag = false;
		if (items != null) {
			// unlockLevelチェック
			if (SaveData.instance.data.level < BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockLevel) {
				lockFlag = true;
			}
			shopItemCopy.lockFlag = lockFlag;
			for (int j = 0, k = items.Count; j < k; j++) {
				// Ownership is found by matching the stored item_id against the item definition's
				// addNum. A use_flag of 0 marks the item as in use.
				if (items[j] != null && items[j].item_id == BuyDiamondButton.itemList[(int)shopItemCopy.itemType].addNum) {
					shopItemCopy.haveFlag = true;
					if (items[j].use_flag == 0) {
						shopItemCopy.useFlag = true;
					}
					break;
				}
			}
			// 未所持ならば以降のアイテムのロックフラグをオンにしておく
			if (!shopItemCopy.haveFlag) {
				// An unowned item locks all the rows that follow it.
				lockFlag = true;
			}
		}
	}

	private void OpenBuySuccessWindow() {
		// The success text follows the current language before the window opens.
		buySuccessWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "購入しました！" : "Success!";
		buySuccessWindow.Open();
	}

	private void CheckBuyCat() {
		// Only for the Cat category: sets the flag that opens cat placement automatically, then
		// reloads the current scene.
		if (baseCategory == BuyDiamondWindow.Category.Cat) {
			// 猫の設置フラグ(trueの時、自動で猫の設置画面に移行する)
			CatSelectWindow.CatSelectOpenFlag = true;

			// シーン再度読み込み
			SceneManager2.instance.Load(Application.loadedLevelName);
		}
	}
}
