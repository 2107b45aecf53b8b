using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dog house's achievements: the total strokes, meals and dogs with full love that earn a reward.
/// On Awake it loads the totals (CatManager.StrokeNum, EatNum, LoveMaxNum) from the owned dogs, so the
/// counts go on across the sessions; CheckAchieve gives the reward of the count just reached.
/// </summary>
public class AchieveManager : MonoBehaviour
{
	public enum AchieveType
	{
		Stroke,
		Eat,
		Love,
	}

	/// <summary>
	/// One achievement: the count of its type that reaches it and the reward it gives.
	/// </summary>
	public class Achieve
	{
		public AchieveType type;
		public int count;
		public BuyDiamondWindow.Category itemCategory;
		public int itemId;
		public int itemNum;

		public Achieve(AchieveType type, int count, BuyDiamondWindow.Category itemCategory, int itemId, int itemNum)
		{
			this.type = type;
			this.count = count;
			this.itemCategory = itemCategory;
			this.itemId = itemId;
			this.itemNum = itemNum;
		}
	}

	//!< 秋田犬(実績で解放されるわんこ)
	private const int AchieveCatNo = 17;

	private static readonly List<Achieve> achieveList = new List<Achieve>()
	{
		new Achieve(AchieveType.Stroke,	10,		BuyDiamondWindow.Category.Diamond,	1,				1),
		new Achieve(AchieveType.Stroke,	100,	BuyDiamondWindow.Category.Diamond,	1,				3),
		new Achieve(AchieveType.Stroke,	1000,	BuyDiamondWindow.Category.Cat,		AchieveCatNo,	1),
		new Achieve(AchieveType.Eat,	10,		BuyDiamondWindow.Category.Diamond,	1,				1),
		new Achieve(AchieveType.Eat,	100,	BuyDiamondWindow.Category.Diamond,	1,				3),
		new Achieve(AchieveType.Love,	2,		BuyDiamondWindow.Category.Diamond,	1,				3),
		new Achieve(AchieveType.Love,	5,		BuyDiamondWindow.Category.Diamond,	1,				5),
	};

	void Awake()
	{
		int strokeNum = 0;
		int eatNum = 0;
		int loveMaxNum = 0;
		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
		for (int i = 0, max = list.Count; i < max; i++) {
			strokeNum += list[i].state01;
			eatNum += list[i].state02;
			Mst_Cat cat = SaveData.instance.SearchCat(list[i].item_id);
			if (cat != null && CatManager.CheckLoveMax(list[i].state01, list[i].state02, list[i].item_id, list[i].state03, cat.need_stroke, cat.need_eat)) {
				loveMaxNum++;
			}
		}
		CatManager.StrokeNum = strokeNum;
		CatManager.EatNum = eatNum;
		CatManager.LoveMaxNum = loveMaxNum;
	}

	/// <summary>
	/// The achievement that this count of the type has just reached, with its reward given; null when none.
	/// </summary>
	public static Achieve CheckAchieve(AchieveType type, int count)
	{
		for (int i = 0, max = achieveList.Count; i < max; i++) {
			if (achieveList[i].type != type || achieveList[i].count != count) {
				continue;
			}
			BuyDiamondWindow.GetItem(achieveList[i].itemCategory, achieveList[i].itemId, achieveList[i].itemNum, 0, false);
			SaveData.instance.Save();
			return achieveList[i];
		}
		return null;
	}
}
