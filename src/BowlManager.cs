using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The food bowl: a piece of furniture that also shows the food set in it (the Food category). A dog
/// that eats empties it; the food is back FoodTime seconds later.
/// </summary>
public class BowlManager : FurnitureManager
{
	//!< ごはんが戻るまでの時間
	private const float FoodTime = 5f;

	public UISprite foodSprite;

	private float foodTimer;

	void OnEnable()
	{
		if (VisitManager.VisitMode) {
			VisitManager.Item item = VisitManager.GetItemInfo(ORMAccess.CategoryType.Food);
			ChangeFoodSprite((item != null) ? item.id : -1);
			return;
		}
		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Food, ORMAccess.UseFlagType.Cage1);
		ChangeFoodSprite((list.Count > 0) ? list[0].item_id : -1);
	}

	void LateUpdate()
	{
		if (foodTimer > 0) {
			foodTimer -= Time.deltaTime;
		}
		foodSprite.gameObject.SetActive(CanEat());
	}

	/// <summary>
	/// There is food in the bowl.
	/// </summary>
	public bool CanEat()
	{
		return foodTimer <= 0 && foodSprite.spriteName != string.Empty;
	}

	public void EatFood()
	{
		foodTimer = FoodTime;
		foodSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets the food of this item number in the bowl (-1: none; with always set, food 1).
	/// </summary>
	public void ChangeFoodSprite(int itemId)
	{
		if (always && itemId <= 0) {
			itemId = 1;
		}
		foodSprite.spriteName = (itemId > 0) ? BuyDiamondWindow.GetItemSpriteName(BuyDiamondWindow.Category.Food, itemId) : string.Empty;
	}
}
