/*
 * Confirms and pays for unlocking a pet's skill. OpenUnlockWindow copies the tapped icon onto the
 * dialog's own icon, prices the unlock from the breed's skill_value, and remembers the tapped
 * icon. Unlock then either opens the coin shop or takes the coins, records the unlock, sets
 * state07 to 1, saves and reports the purchase. Update shows a hint balloon until the shared
 * UseCat has an unlocked skill; after that a PlayerPrefs flag hides it for good.
 */
using UnityEngine;

public class CatSkillUnlockWindow : MonoBehaviour
{
	public MessageWindow unlockWindow;
	public MessageWindow coinShopWindow;
	public CatIcon unlockCatIcon;
	
	public UILabel coinValueLabel;
	
	private CatIcon selectCatIcon;
	
	private const string SaveSkillCatTapKey = "SaveSkillCatTapKey";
	
	public GameObject baloon;
	
	private int unlockValue;
	
	/// <summary>
	/// The setter writes only for true, so this property can never clear the flag.
	/// </summary>
	public bool SaveSkillCatTap
	{
		get
		{
			return PlayerPrefs.GetInt(SaveSkillCatTapKey, 0) == 1;
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt(SaveSkillCatTapKey, 1);
			}
		}
	}
	
	private void Update()
	{
		if (CatSkillSelectWindow.UseCat != null && CatSkillSelectWindow.UseCat.state07 > 0 && !this.SaveSkillCatTap)
		{
			this.SaveSkillCatTap = true;
		}
		if (this.baloon != null)
		{
			this.baloon.SetActive(!this.SaveSkillCatTap);
		}
	}
	
	public void OpenUnlockWindow(CatIcon catIcon)
	{
		this.unlockCatIcon.mstCat = catIcon.mstCat;
		this.unlockCatIcon.item = catIcon.item;
		this.unlockCatIcon.catManager.catNo = catIcon.catManager.catNo;
		this.unlockCatIcon.catManager.identityNo = catIcon.catManager.identityNo;
		this.unlockCatIcon.catManager.scale = catIcon.catManager.scale;
		this.unlockCatIcon.catManager.nonWall = true;
		this.unlockCatIcon.catManager.iconFlag = true;
		// Called after catNo and identityNo are copied, so the sprite matches the copied pet.
		this.unlockCatIcon.catManager.ChangeAtlas(this.unlockCatIcon.catManager.catNo, this.unlockCatIcon.catManager.identityNo);
		this.unlockCatIcon.nameLabel.text = catIcon.nameLabel.text;
		this.unlockCatIcon.babySprite.gameObject.SetActive(catIcon.babySprite.gameObject.activeSelf);
		this.unlockCatIcon.loveSprite.gameObject.SetActive(catIcon.loveSprite.gameObject.activeSelf);
		this.unlockWindow.text = ((!MainManager.Japanese(false)) ? ("Unlock skill?") : ("アンロックしますか？"));
		this.unlockWindow.openFlag = true;
		// Reset so that an icon without mstCat is priced at 0 rather than at the previous pet's
		// price.
		this.unlockValue = 0;
		if (catIcon.mstCat != null)
		{
			this.unlockValue += catIcon.mstCat.skill_value;
		}
		this.coinValueLabel.text = "x" + this.unlockValue;
		this.selectCatIcon = catIcon;
	}
	
	public void Unlock()
	{
		// With too few coins, the unlock dialog stays open and the coin shop opens over it.
		if (SaveData.instance.data.coinNum < this.unlockValue)
		{
			this.coinShopWindow.openFlag = true;
			return;
		}
		SaveData.instance.data.coinNum -= this.unlockValue;
		SaveData.instance.oRMAccess.UnlockSkill(ORMAccess.CategoryType.Cat, this.unlockCatIcon.item.item_id, this.unlockCatIcon.item.state03);
		// state07 > 0 is what CatSkillSelectWindow reads as an unlocked skill.
		this.selectCatIcon.item.state07 = 1;
		SaveData.instance.Save();
		int quest_id = 0;
		int quest_score_id = 0;
		if (this.selectCatIcon != null && this.selectCatIcon.mstCat != null)
		{
			quest_id = this.selectCatIcon.mstCat.skill_id;
			quest_score_id = this.selectCatIcon.mstCat.skill_score_id;
		}
		// The last two arguments are the balance before and after, with "before" rebuilt by adding
		// the price back: 500 coins and a price of 200 send 500 and 300.
		BuyDiamondWindow.SendUserItemsData(38, 0, 0, this.selectCatIcon.item.item_id, quest_id, quest_score_id, this.unlockValue, SaveData.instance.data.coinNum + this.unlockValue, SaveData.instance.data.coinNum);
		this.unlockWindow.openFlag = false;
	}
}
