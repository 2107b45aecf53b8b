/*
 * Picks which fully-loved pet in the player's house supplies the skill button, and keeps that
 * button's cooldown display current. Start runs only once the player has at least ten stage-star
 * entries. It asks CheckLoveMax for a pet, puts the result in the static UseCat, and hides the
 * button when no pet qualifies. The chosen pet's item_id and state03 are kept in PlayerPrefs, so
 * the same pet wins again in later sessions. Update reads UseCat's cooldown every frame to dim the
 * sprite and format the timer. Open builds the pet list once through CreateCatIcon and
 * CheckAddCatIconList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatSkillSelectWindow : MonoBehaviour
{
	private const int Row = 1;
	private const float DistanceX = 0f;
	private const float DistanceY = 140f;
	public CatIcon catIconBase;
	public List<CatIcon> catIconList = new List<CatIcon>();
	public MessageWindow catSelectWindow;
	public GameObject catSkillObject;
	private bool create;
	public CatManager catSkillButton;
	private const string SaveSkillCatNoKey = "SaveSkillCatNoKey";
	
	private const string SaveSkillCatIdentityKey = "SaveSkillCatIdentityKey";
	public bool coolTime;
	public UILabel restTimeLabel;
	
	/// <summary>
	/// Nothing in this class assigns this, so it stays 0 and house 0 is the one queried.
	/// </summary>
	private int cageNo;
	
	private Vector3 pos;
	
	private Vector3 scl;
	/// <summary>
	/// Shared with CatSkillUnlockWindow, which reads it in its Update; null makes Update here
	/// return early.
	/// </summary>
	public static Tbl_User_Item UseCat;
	
	/// <summary>
	/// When true, only pets with full love are eligible; nothing in this class changes it.
	/// </summary>
	private bool loveMaxOnly = true;
	
	/// <summary>
	/// Returns -1 when nothing has been stored, which CheckLoveMax treats as no saved choice.
	/// </summary>
	public int SaveSkillCatNo
	{
		get
		{
			return PlayerPrefs.GetInt(SaveSkillCatNoKey, -1);
		}
		set
		{
			PlayerPrefs.SetInt(SaveSkillCatNoKey, value);
		}
	}
	
	public int SaveSkillCatIdentity
	{
		get
		{
			return PlayerPrefs.GetInt(SaveSkillCatIdentityKey, -1);
		}
		set
		{
			PlayerPrefs.SetInt(SaveSkillCatIdentityKey, value);
		}
	}
	
	private void Start()
	{
		// Cleared first so a pet chosen in an earlier scene doesn't survive when none qualifies
		// now.
		CatSkillSelectWindow.UseCat = null;
		Tbl_User_Item skillCat = null;
		if (SaveData.instance.data.stageStars.Count >= 10)
		{
			skillCat = this.CheckLoveMax();
		}
		if (skillCat == null)
		{
			this.catSkillButton.gameObject.SetActive(false);
			this.catSkillObject.gameObject.SetActive(false);
		}
		else
		{
			CatSkillSelectWindow.UseCat = skillCat;
			this.catSkillButton.SetCat(skillCat, true);
		}
	}
	
	private void Open()
	{
		this.CreateCatIcon();
		this.catSelectWindow.openFlag = true;
	}
	
	private void Update()
	{
		if (this.catSkillButton == null || CatSkillSelectWindow.UseCat == null)
		{
			return;
		}
		this.catSelectWindow.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("Can be used when the pet is in the house.") : ("お部屋にいると使えるよ"));
		float restTime = 0f;
		if (CatSkillSelectWindow.UseCat != null)
		{
			// Cooldown is looked up by breed (item_id) and individual (state03), because one breed
			// can appear more than once.
			restTime = SaveData.instance.GetSkillCoolTime(CatSkillSelectWindow.UseCat.item_id, CatSkillSelectWindow.UseCat.state03);
			this.coolTime = (restTime > 0f);
		}
		else
		{
			this.coolTime = false;
		}
		// Half transparent while cooling down or while the skill is still locked;
		// CatSkillUnlockWindow sets state07 to 1 on unlock.
		this.catSkillButton.catSprite.alpha = ((this.coolTime || CatSkillSelectWindow.UseCat.state07 <= 0) ? 0.5f : 1f);
		// Formats the seconds as HH:MM:SS, e.g. 3725 s gives 3725/3600 = 1 → "01", 3725/60 = 62 %
		// 60 = 2 → "02", 3725 % 60 = 5 → "05".
		string restTimeText = ((int)(restTime / 60f / 60f) % 60).ToString("00") + ":" + ((int)(restTime / 60f) % 60).ToString("00") + ":" + ((int)restTime % 60).ToString("00");
		this.restTimeLabel.text = ((!this.coolTime) ? string.Empty : restTimeText);
	}
	
	/// <summary>
	/// Returns candidates in priority order: the saved pet if it is still eligible, else the first
	/// with an unlocked skill, else the first eligible at all. The last two cases overwrite the
	/// saved choice. Returns null when nothing is eligible.
	/// </summary>
	private Tbl_User_Item CheckLoveMax()
	{
		List<Tbl_User_Item> cageCats = CageManager.GetCageCats(this.cageNo);
		List<Tbl_User_Item> list = new List<Tbl_User_Item>();
		Mst_Cat cat = null;
		if (this.loveMaxOnly)
		{
			int i = 0;
			int count = cageCats.Count;
			while (i < count)
			{
				if (cageCats[i] != null)
				{
					// Entries with use_flag Delete are skipped; CheckAddCatIconList applies the same
					// filter.
					if (cageCats[i] == null || cageCats[i].use_flag != (int)ORMAccess.UseFlagType.Delete)
					{
						cat = SaveData.instance.SearchCat(cageCats[i].item_id);
						if (CatManager.CheckLoveMax(cageCats[i].state01, cageCats[i].state02, cageCats[i].item_id, cageCats[i].state03, cat.need_stroke, cat.need_eat))
						{
							list.Add(cageCats[i]);
						}
					}
				}
				i++;
			}
		}
		else
		{
			list = cageCats;
		}
		// Both keys must be stored, and a match needs both item_id and state03.
		if (this.SaveSkillCatNo != -1 && this.SaveSkillCatIdentity != -1)
		{
			int j = 0;
			int count2 = list.Count;
			while (j < count2)
			{
				if (list[j] != null)
				{
					if (list[j].item_id == this.SaveSkillCatNo && list[j].state03 == this.SaveSkillCatIdentity)
					{
						return list[j];
					}
				}
				j++;
			}
		}
		// Prefers a pet whose skill is already unlocked (state07 > 0).
		int k = 0;
		int count3 = list.Count;
		while (k < count3)
		{
			if (list[k] != null)
			{
				if (list[k].state07 > 0)
				{
					this.SaveSkillCatNo = list[k].item_id;
					this.SaveSkillCatIdentity = list[k].state03;
					return list[k];
				}
			}
			k++;
		}
		int l = 0;
		int count4 = list.Count;
		while (l < count4)
		{
			if (list[l] != null)
			{
				this.SaveSkillCatNo = list[l].item_id;
				this.SaveSkillCatIdentity = list[l].state03;
				return list[l];
			}
			l++;
		}
		return null;
	}
	
	/// <summary>
	/// The create flag keeps repeated Open calls from cloning the icons twice. The template is
	/// active only while clones are made, so each clone starts active.
	/// </summary>
	public void CreateCatIcon()
	{
		if (this.create)
		{
			return;
		}
		this.create = true;
		this.catIconList.Clear();
		CatIcon catIcon = null;
		float iconStartX = 0f;
		float iconStartY = this.catIconBase.transform.localPosition.y;
		this.catIconBase.gameObject.SetActive(true);
		List<Tbl_User_Item> cageCats = CageManager.GetCageCats(this.cageNo);
		// Walks breed numbers 1 to 18 in order, so icons come out sorted by item_id and every
		// owned pet of a breed gets its own icon; ids outside that range are never listed.
		for (int i = 0; i < CatManager.CatMax; i++)
		{
			Tbl_User_Item tbl_cat = null;
			int j = 0;
			int count = cageCats.Count;
			while (j < count)
			{
				if (cageCats[j] != null)
				{
					if (cageCats[j].item_id == i + 1)
					{
						tbl_cat = cageCats[j];
						this.CheckAddCatIconList(catIcon, tbl_cat, i + 1, true, iconStartX, iconStartY);
					}
				}
				j++;
			}
		}
		this.catIconBase.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Adds no icon when use_flag is Delete, when stage_no is ObtainMagupu with openFlag false, or
	/// when love isn't full.
	/// </summary>
	private void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY)
	{
		bool isCatAdd = true;
		Mst_Cat mstCat = null;
		if (tbl_cat != null && tbl_cat.use_flag == (int)ORMAccess.UseFlagType.Delete)
		{
			return;
		}
		int i = 0;
		int count = SaveData.instance.mst_catList.Count;
		while (i < count)
		{
			if (SaveData.instance.mst_catList[i].id == catNo)
			{
				// stage_no ObtainMagupu hides a breed only when openFlag is false, and CreateCatIcon
				// always passes true.
				if (SaveData.instance.mst_catList[i].stage_no == (int)ORMAccess.UseFlagType.ObtainMagupu && !openFlag)
				{
					isCatAdd = false;
				}
				else
				{
					isCatAdd = true;
				}
				mstCat = SaveData.instance.mst_catList[i];
				break;
			}
			i++;
		}
		if (!isCatAdd)
		{
			return;
		}
		if (this.loveMaxOnly && !CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat))
		{
			return;
		}
		// Assigning the parameter doesn't reach the caller's variable; the new icon is kept only
		// through catIconList.
		copy = (UnityEngine.Object.Instantiate(this.catIconBase) as CatIcon);
		copy.transform.name = "CatIcon" + catNo;
		copy.transform.parent = this.catIconBase.transform.parent;
		copy.transform.localScale = this.catIconBase.transform.localScale;
		copy.transform.localEulerAngles = this.catIconBase.transform.localEulerAngles;
		this.pos = this.catIconBase.transform.localPosition;
		// One column, 140 units per row: the third icon (Count 2) sits at iconStartY - 280.
		this.pos.y = iconStartY - DistanceY * (float)(this.catIconList.Count / Row);
		copy.transform.localPosition = this.pos;
		copy.catManager.catNo = catNo;
		copy.catManager.iconFlag = true;
		copy.nameLabel.text = string.Empty;
		if (openFlag)
		{
			copy.catManager.identityNo = tbl_cat.state03;
			copy.transform.name += "_" + copy.catManager.identityNo;
			if (tbl_cat.state04 > 0)
			{
				// state04 is a percentage scale, e.g. 50 gives 0.5; 0 leaves the icon's default
				// scale.
				copy.catManager.scale = (float)tbl_cat.state04 / 100f;
			}
			copy.useFlag = tbl_cat.use_flag;
			// A use_flag of Coupling is shown on the icon as Get.
			if (copy.useFlag == (int)ORMAccess.UseFlagType.Coupling)
			{
				copy.useFlag = (int)ORMAccess.UseFlagType.Get;
			}
			copy.nameLabel.text = tbl_cat.name;
			// The baby badge shows for state04 from 1 to 99.
			if (tbl_cat.state04 != 0 && tbl_cat.state04 < 100)
			{
				copy.babySprite.gameObject.SetActive(true);
			}
			if (CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat))
			{
				copy.loveSprite.gameObject.SetActive(true);
				copy.loveMaxLabel.gameObject.SetActive(true);
			}
			else
			{
				copy.loveMaxLabel.gameObject.SetActive(false);
			}
			copy.loveMeterSprite.fillAmount = CatManager.CheckLoveFillAmount(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat);
			copy.item = tbl_cat;
			copy.mstCat = mstCat;
		}
		copy.gameObject.SetActive(true);
		this.catIconList.Add(copy);
	}
}
