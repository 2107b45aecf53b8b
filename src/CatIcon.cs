using UnityEngine;

/// <summary>
/// One dog in a grid of dogs (the dog select window, the skill windows): its look (the CatManager inside),
/// its name, its marks (in the house, in a mix, full love, puppy, locked), its row and its master row.
/// A tap reaches the window that owns it: in the dog select window it puts the dog in or out of the house,
/// picks it for a mix, or tells how a locked dog is got; in a skill window it picks the dog whose skill is
/// used, or offers to unlock the skill.
/// </summary>
public class CatIcon : MonoBehaviour
{
	public CatManager catManager;
	public UISprite iconSprite;
	public UISprite checkSprite;
	public UISprite heartSprite;
	public UISprite lockSprite;
	public UISprite loveSprite;
	public UISprite loveMeterSprite;
	public UISprite babySprite;
	public UILabel nameLabel;
	public UILabel loveMaxLabel;
	public Tbl_User_Item item;
	public Mst_Cat mstCat;
	//!< ORMAccess.UseFlagType
	public int useFlag;

	void OnClick()
	{
		CatSelectWindow selectWindow = GetOwner<CatSelectWindow>();
		if (selectWindow != null) {
			TapSelect(selectWindow);
			return;
		}
		CatSkillSelectWindow skillSelectWindow = GetOwner<CatSkillSelectWindow>();
		if (skillSelectWindow != null && item != null) {
			TapSkillSelect(skillSelectWindow);
		}
	}

	private T GetOwner<T>() where T : Component
	{
		for (Transform parent = transform.parent; parent != null; parent = parent.parent) {
			T owner = parent.GetComponent<T>();
			if (owner != null) {
				return owner;
			}
		}
		return null;
	}

	private void TapSelect(CatSelectWindow window)
	{
		CageManager cageManager = window.cageManager;
		bool japanese = MainManager.instance.GetLanguageIsJapanese(false);
		if (window.couplingFlag) {
			if (heartSprite.gameObject.activeSelf) {
				heartSprite.gameObject.SetActive(false);
				window.RemoveCouplingCatArray(this);
			} else if (item == null || useFlag < (int)ORMAccess.UseFlagType.Get) {
				return;
			} else if (catManager.scale < 1f || !CatManager.CheckLoveMax(item.state01, item.state02, item.item_id, item.state03, mstCat.need_stroke, mstCat.need_eat)) {
				cageManager.OpenCatOverWindow(japanese ? "愛情度MAXの大人のわんこだけ\nミックスできるよ。" : "Only grown dogs with\nfull love can mix.");
			} else if (window.couplingCatList[0] == null || window.couplingCatList[1] == null) {
				heartSprite.gameObject.SetActive(true);
				window.AddCouplingCatArray(this);
			}
			return;
		}
		if (useFlag == (int)ORMAccess.UseFlagType.Waiting) {
			cageManager.CatOpenCommunication(catManager.catNo, catManager.identityNo, (int)(catManager.scale * 100f));
		} else if (lockSprite.gameObject.activeSelf) {
			BuyDiamondButton.ItemType itemType = GetShopItemType();
			window.diamondButton.itemType = itemType;
			cageManager.DispCatOpenDescription(GetOpenDescription(japanese), itemType != BuyDiamondButton.ItemType.Max);
		} else if (useFlag == (int)ORMAccess.UseFlagType.CouplingInProgress || useFlag == (int)ORMAccess.UseFlagType.CouplingFinished) {
			cageManager.OpenCatOverWindow(japanese ? "ミックス中のわんこはお出かけ中です。" : "This dog is away mixing.");
		} else {
			cageManager.ChangeCatAtlas(catManager.catNo, catManager.identityNo, catManager.scale);
		}
	}

	/// <summary>
	/// The shop item of this dog kind, or Max when the shop doesn't sell it.
	/// </summary>
	private BuyDiamondButton.ItemType GetShopItemType()
	{
		BuyDiamondButton.ItemType first = BuyDiamondWindow.GetItemType(BuyDiamondWindow.Category.Cat);
		if (first == BuyDiamondButton.ItemType.Max) {
			return BuyDiamondButton.ItemType.Max;
		}
		for (int i = 0, max = BuyDiamondWindow.GetItemNum(BuyDiamondWindow.Category.Cat); i < max; i++) {
			if (BuyDiamondButton.itemList[(int)first + i].addNum == catManager.catNo) {
				return first + i;
			}
		}
		return BuyDiamondButton.ItemType.Max;
	}

	/// <summary>
	/// How a locked dog is got, from its master stage_no.
	/// </summary>
	private string GetOpenDescription(bool japanese)
	{
		int stageNo = (mstCat != null) ? mstCat.stage_no : 0;
		if (stageNo > 0) {
			return japanese ? "ステージ" + stageNo + "をクリアすると\nなかまになるよ！" : "Clear stage " + stageNo + "\nto get this dog!";
		}
		switch ((ORMAccess.UseFlagType)stageNo) {
		case ORMAccess.UseFlagType.ObtainAchievement:
			return japanese ? "なでなでの実績を達成すると\nなかまになるよ！" : "Reach the stroke achievement\nto get this dog!";
		case ORMAccess.UseFlagType.ObtainItemCollection:
			return japanese ? "コレクションを集めると\nなかまになるよ！" : "Complete the collection\nto get this dog!";
		case ORMAccess.UseFlagType.ObtainWeekly:
		case ORMAccess.UseFlagType.ObtainDaily:
			return japanese ? "ログインボーナスで\nなかまになるよ！" : "Get this dog\nfrom the login bonus!";
		case ORMAccess.UseFlagType.ObtainEvent:
			return japanese ? "イベントで\nなかまになるよ！" : "Get this dog\nin an event!";
		case ORMAccess.UseFlagType.ObtainKeepCount:
			return japanese ? "わんこをたくさん飼っていると\nなかまになるかも！" : "Keep many dogs\nand it may come!";
		}
		return japanese ? "まだなかまになっていないよ。" : "Not got yet.";
	}

	private void TapSkillSelect(CatSkillSelectWindow window)
	{
		if (item.state07 > 0) {
			window.SaveSkillCatNo = item.item_id;
			window.SaveSkillCatIdentity = item.state03;
			CatSkillSelectWindow.UseCat = item;
			window.catSkillButton.SetCat(item, true);
			window.catSelectWindow.Close();
			return;
		}
		CatSkillUnlockWindow unlockWindow = FindObjectOfType(typeof(CatSkillUnlockWindow)) as CatSkillUnlockWindow;
		if (unlockWindow != null) {
			unlockWindow.OpenUnlockWindow(this);
		}
	}
}
