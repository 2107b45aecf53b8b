/*
 * A button that sells one thing for jewels or coins. The catalogue (itemList) holds the things
 * sold: first the fixed ones named by ItemType, then the shop's dogs and furniture, one entry a
 * row, in BuyDiamondWindow's category order. A tap opens the buy window; a purchase the window
 * accepts lands in BuySccessItem, which gives the thing and sends successMethodList.
 */
using UnityEngine;
using System.Collections.Generic;
using ZDatabase.Datas;

/// <summary>
/// itemList is static, so every button shares one catalogue and picks its entry by itemType.
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
	/// <summary>
	/// Each value up to DogCapacityUp1112 is an index into itemList: Continue is 0, BabyCapacity is
	/// 6, DogCapacityUp12 is 7 and DogCapacityUp1112 is 17. This matches the 7 fixed entries plus
	/// the 11 room entries that CreateItemList adds first. Max is not an index.
	/// </summary>
	public enum ItemType
	{
		Continue,
		Heart,
		Lazer,
		Barrier,
		Big,
		Coupling,
		BabyCapacity,
		DogCapacityUp12,
		DogCapacityUp23,
		DogCapacityUp34,
		DogCapacityUp45,
		DogCapacityUp56,
		DogCapacityUp67,
		DogCapacityUp78,
		DogCapacityUp89,
		DogCapacityUp910,
		DogCapacityUp1011,
		DogCapacityUp1112,
		// The shop's dogs and furniture follow these, from BuyDiamondWindow.GetItemType(category) on.
		Max = int.MaxValue,
	}

	public enum Currency
	{
		Diamond,
		Coin,
	}

	/// <summary>
	/// One thing sold: its category (None for the fixed ones), how many a purchase gives (for a
	/// dog or a piece of furniture: its number), its price and currency, texts and sprite.
	/// </summary>
	public class ItemInfo
	{
		public BuyDiamondWindow.Category category;
		/// <summary>
		/// For a shop dog or piece of furniture, addNum holds the item's id rather than a quantity.
		/// </summary>
		public int addNum;
		public int price;
		public Currency currency;
		public string itemSpriteName;
		public string title;
		public string titleEN;
		public string description;
		public string descriptionEN;
		/// <summary>
		/// unlockLevel is stored here but not read in this class.
		/// </summary>
		public int unlockLevel;

		public ItemInfo(BuyDiamondWindow.Category category, int addNum, int price, Currency currency, string itemSpriteName, string title, string titleEN, string description, string descriptionEN, int unlockLevel)
		{
			this.category = category;
			this.addNum = addNum;
			this.price = price;
			this.currency = currency;
			this.itemSpriteName = itemSpriteName;
			this.title = title;
			this.titleEN = titleEN;
			this.description = description;
			this.descriptionEN = descriptionEN;
			this.unlockLevel = unlockLevel;
		}
	}

	/// <summary>
	/// DogPrice is charged in coins. DogCapacityUpPrice is multiplied by the step number for each
	/// room upgrade.
	/// </summary>
	private const int DogPrice = 1000;
	private const int DogCapacityUpPrice = 10;

	/// <summary>
	/// The catalogue is built once, on the first read of itemList. Master data read later does not
	/// change it here.
	/// </summary>
	private static List<ItemInfo> items;

	public ItemType itemType;
	public BuyDiamondWindow buyWindow;
	public List<Cross.CallMethod> successMethodList = new List<Cross.CallMethod>();

	public static List<ItemInfo> itemList
	{
		get
		{
			if (items == null) {
				items = CreateItemList();
			}
			return items;
		}
	}

	private static List<ItemInfo> CreateItemList()
	{
		BuyDiamondWindow.Category none = BuyDiamondWindow.Category.None;
		// The order of these seven entries must match the first seven ItemType values, because
		// purchases and prices index the list by enum value.
		List<ItemInfo> list = new List<ItemInfo>() {
			new ItemInfo(none, 1, 3, Currency.Diamond, "item_continue", "コンティニュー", "Continue", "ゲームオーバーの後で\n続きから遊べるよ", "Play on\nafter a game over", 1),
			new ItemInfo(none, 5, 10, Currency.Diamond, "life_1", "エナジー", "Energy", "エナジーが\n5つ回復するよ", "Recovers\n5 energy", 1),
			new ItemInfo(none, 1, 3, Currency.Diamond, "item_lazer", "レーザー", "Lazer", "パドルから\nレーザーが出るよ", "The paddle\nshoots lasers", 1),
			new ItemInfo(none, 1, 3, Currency.Diamond, "item_barrier", "バリア", "Barrier", "ボールを一度だけ\n跳ね返すよ", "Bounces the ball\nback once", 1),
			new ItemInfo(none, 1, 3, Currency.Diamond, "item_big", "ビッグ", "Big", "パドルが\n大きくなるよ", "Makes the paddle\nbigger", 1),
			new ItemInfo(none, 1, 5, Currency.Diamond, "item_coupling", "ミックス", "Mix", "ミックスが\nすぐに終わるよ", "Finishes\nthe mix now", 1),
			new ItemInfo(none, 1, 10, Currency.Diamond, "item_baby", "こども枠", "Puppy room", "こどもを\nもう1匹育てられるよ", "Room for\none more puppy", 1),
		};
		// Step i sells room for i + 1 dogs at 10 × i jewels. For example, i = 3 is DogCapacityUp34
		// at index 9, costs 30 and reads "Room for 4 dogs".
		for (int i = 1; i <= 11; i++) {
			list.Add(new ItemInfo(none, 1, DogCapacityUpPrice * i, Currency.Diamond, "item_dog_capacity", "わんこ枠", "Dog room", "わんこを\n" + (i + 1) + "匹に増やせるよ", "Room for\n" + (i + 1) + " dogs", 1));
		}
		List<Mst_Cat> dogs = Mst.GetMstCatStageConditionAll(ORMAccess.UseFlagType.ObtainMagupu);
		for (int i = 0; i < dogs.Count; i++) {
			// A shop dog costs 1000 coins, uses its id as addNum and unlocks at (i + 1) × 5. The
			// first dog unlocks at 5 and the third at 15.
			list.Add(new ItemInfo(BuyDiamondWindow.Category.Cat, dogs[i].id, DogPrice, Currency.Coin, "dog_" + dogs[i].id + "_1", dogs[i].name, dogs[i].name_en, dogs[i].name + "を\nおうちに迎えよう", "Welcome " + dogs[i].name_en + "\nto your house", (i + 1) * 5));
		}
		for (ORMAccess.CategoryType type = ORMAccess.CategoryType.Bed; type < ORMAccess.CategoryType.Normal; type++) {
			// The shop category is Cat plus the ORMAccess category value. GetItemPossession undoes
			// this by subtracting Cat, so the two enums must stay offset by the same amount.
			BuyDiamondWindow.Category category = BuyDiamondWindow.Category.Cat + (int)type;
			List<Mst_Item> rows = Mst.GetMstItemList(type);
			for (int i = 0; i < rows.Count; i++) {
				list.Add(new ItemInfo(category, rows[i].item_id, rows[i].price, Currency.Diamond, BuyDiamondWindow.GetItemSpriteName(category, rows[i].item_id), rows[i].name, rows[i].name_en, rows[i].name + "で\nおうちを飾ろう", "Decorate your house\nwith " + rows[i].name_en, rows[i].unlock_level));
			}
		}
		return list;
	}

	private static ORMAccessMst Mst
	{
		get
		{
			// When SaveData or its master access is missing, a new ORMAccessMst is used instead.
			return SaveData.instance != null && SaveData.instance.oRMAccessMst != null ? SaveData.instance.oRMAccessMst : new ORMAccessMst();
		}
	}

	private void OnClick()
	{
		OpenBuyWindow();
	}

	public void OpenBuyWindow()
	{
		// buyWindow must be set on the button. The window receives the button itself and later
		// calls BuySccessItem on it.
		buyWindow.Open(this);
	}

	/// <summary>
	/// Gives what was bought (the price is already paid), saves, and sends the success methods.
	/// </summary>
	public void BuySccessItem()
	{
		ItemInfo item = itemList[(int)itemType];
		SaveData.Data data = SaveData.instance.data;
		// Fixed items add addNum to their stock. For example, Heart adds 5 to chancePoint and
		// raises the heart animation flag.
		switch (itemType) {
		case ItemType.Continue: data.continuePoint += item.addNum; break;
		case ItemType.Heart:
			data.chancePoint += item.addNum;
			Heart.BuyHeartAnimeFlag = true;
			break;
		case ItemType.Lazer: data.lazerItem += item.addNum; break;
		case ItemType.Barrier: data.barrierItem += item.addNum; break;
		case ItemType.Big: data.bigItem += item.addNum; break;
		// Coupling gives nothing here, but the save, sound and success methods still run.
		case ItemType.Coupling: break;
		case ItemType.BabyCapacity: data.babyCatCapacityCurrent += item.addNum; break;
		default:
			// The room entries have category None and add 1 to catCapacityCurrent. Shop entries
			// pass their id to BuyDiamondWindow.GetItem for one piece.
			if (item.category == BuyDiamondWindow.Category.None) {
				data.catCapacityCurrent += item.addNum;
			} else {
				BuyDiamondWindow.GetItem(item.category, item.addNum, 1, 100, false);
			}
			break;
		}
		// The purchase is saved before the sound plays and before any success method is sent.
		SaveData.instance.Save();
		MainManager.instance.PlaySound(MainManager.SoundType.BuyItem);
		for (int i = 0; i < successMethodList.Count; i++) {
			successMethodList[i].Send();
		}
	}

	public static int GetPrice(ItemType itemType)
	{
		return itemList[(int)itemType].price;
	}

	public static int GetPriceButton(ItemType itemType)
	{
		return GetPrice(itemType);
	}

	/// <summary>
	/// The currency shown comes from the argument, not from the item's own currency. For example,
	/// 1000 with Coin in English gives "1000 Coins".
	/// </summary>
	public static string GetPriceButtonText(ItemType itemType, Currency currency)
	{
		bool japanese = MainManager.instance.GetLanguageIsJapanese();
		if (currency == Currency.Coin) {
			return GetPriceButton(itemType) + (japanese ? "コイン" : " Coins");
		}
		return GetPriceButton(itemType) + (japanese ? "宝石" : " Jewels");
	}

	public static string GetTitleText(ItemType itemType)
	{
		return MainManager.instance.GetLanguageIsJapanese() ? itemList[(int)itemType].title : itemList[(int)itemType].titleEN;
	}

	public static string GetDescriptionText(ItemType itemType)
	{
		return MainManager.instance.GetLanguageIsJapanese() ? itemList[(int)itemType].description : itemList[(int)itemType].descriptionEN;
	}

	public static string GetDescriptionTextNonNewLine(ItemType itemType)
	{
		// Japanese text drops the line breaks, while English replaces each with a space. For
		// example, "Play on\nafter a game over" becomes "Play on after a game over".
		return GetDescriptionText(itemType).Replace("\n", MainManager.instance.GetLanguageIsJapanese() ? string.Empty : " ");
	}

	/// <summary>
	/// How many of it the player has: the stock of an item, the room bought, or the dogs or
	/// pieces of furniture of that number owned.
	/// </summary>
	public static int GetItemPossession(ItemType itemType)
	{
		ItemInfo item = itemList[(int)itemType];
		SaveData.Data data = SaveData.instance.data;
		switch (itemType) {
		case ItemType.Continue: return data.continuePoint;
		case ItemType.Heart: return data.chancePoint;
		case ItemType.Lazer: return data.lazerItem;
		case ItemType.Barrier: return data.barrierItem;
		case ItemType.Big: return data.bigItem;
		// Coupling always reports 0.
		case ItemType.Coupling: return 0;
		case ItemType.BabyCapacity: return data.babyCatCapacityCurrent;
		}
		// Every room entry reports the same catCapacityCurrent, whichever step it is.
		if (item.category == BuyDiamondWindow.Category.None) {
			return data.catCapacityCurrent;
		}
		// Category minus Cat gives back the ORMAccess category. The count is the number of saved
		// rows for that item id.
		return SaveData.instance.oRMAccess.GetDataItemList((ORMAccess.CategoryType)(item.category - BuyDiamondWindow.Category.Cat), item.addNum).Count;
	}

	public static void SetAtlas(ItemInfo item, UISprite sprite)
	{
		// Only the sprite name is set here, and the sprite's atlas is left as it is.
		sprite.spriteName = item.itemSpriteName;
	}
}
