/*
 * Shows the daily login bonus panel. On start it hides the panel and asks the server whether today
 * earns a bonus; the cat variant skips the request. On a yes it builds a grid of day slots from
 * the item list, grants today's item and fades the logo in. Update drives the fade, and once the
 * logo is fully opaque the message window opens and the particle effect appears if a real item was
 * granted. The static isBonus and continueFlag carry the server's answer from a regular instance
 * to a later cat instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class LoginBonus : MonoBehaviour {
	/// <summary>
	/// Static so a cat instance can see that a regular bonus was granted earlier; the cat path sets
	/// it back to false, so the cat bonus shows once per regular bonus.
	/// </summary>
	public static bool isBonus = false;
	private const string totalText1Jp = "通算ログイン";
	private const string totalText2Jp = "日目";
	private const string totalText1En = "Day ";
	private const string totalText2En = " total login.";
	private const string continueText1Jp = "連続ログイン";
	private const string continueText2Jp = "日目";
	private const string continueText1En = "Day ";
	private const string continueText2En = " consecutive login.";

	public GameObject loginBonusPanel;
	public UISprite loginBonusLogo;
	public bool loginBonusLogoFade = false;
	public MessageWindow messageWindow;
	public GameObject dispFilter;
	public GameObject bonusParticle;
	public bool catBonusFlag = false;
	public bool oldBonusFlag = false;

	public UILabel totalLabel;
	public UILabel continueLabel;
	public UILabel itemLabel;

	[Serializable]
	public class LoginBonusFlag 
	{
		public int bonus_flg;
		public int is_renzoku;
		public bool eof = false;
		public List<RouletteManager.RouletteList> roulette_list = new List<RouletteManager.RouletteList>();
		public int roulette_haba_type = 1;
	}

	LoginBonusFlag loginBonusFlag;
	/// <summary>
	/// Holds is_renzoku from the last response, with 1 meaning a consecutive login. Being static,
	/// the cat instance reuses the value fetched by the regular instance.
	/// </summary>
	static int continueFlag = 0;

	private List<LoginBonusBase> bonusList = new List<LoginBonusBase>();

	public LoginBonusBase bonusBase;
	public Vector3 offsetPos = Vector3.up;
	public int bonusTotalY = 1;
	public int continueDay = 0;
	public int totalDay = 0;

	private Vector3 pos;
	private bool particleFlag = false;

/// <summary> ボーナスの種類(コイン、連続、宝石、体力) </summary>
	public enum Items
	{
		None,
		Heart,
		Continue,
		Diamond1,
		Diamond2,
		Coin1,
		Coin2,
		BarrierItem,
		LazerItem,
		BigItem,
	}

	public List<Items> items;

	/// <summary>
	/// Indexed by the ordinal of Items, so its order must follow the enum. Diamond1 and Diamond2
	/// share a sprite, as do Coin1 and Coin2.
	/// </summary>
	private List<string> spriteItemNames = new List<string>{string.Empty,"life","continue","diamond_1","diamond_1","coin","coin",
													"skill_1","skill_3","skill_2"};
	/// <summary>
	/// Indexed by slot position, not by item kind; slots past the end of the list get an empty
	/// description.
	/// </summary>
	public List<string> desList;
	public List<string> desEnList;
	/// <summary>
	/// Width and height per Items ordinal, so it needs an entry for every enum value that appears
	/// in items.
	/// </summary>
	public List<Vector2> spriteScls;

	// Use this for initialization
	void Start ()
	{
		InitOpenAnimation();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateOpenAnimation();
	}

	public void InitOpenAnimation()
	{
		loginBonusPanel.SetActive(false);
		dispFilter.gameObject.SetActive(false);

		if (catBonusFlag)
		{
			loginBonusLogo.spriteName = "cat_bonus_tx";
		}

		// The fade starts from fully transparent and gains about one alpha unit per second in
		// UpdateOpenAnimation.
		loginBonusLogo.alpha = 0f;
		loginBonusLogoFade = false;	

		if (!catBonusFlag)
		{
			if (oldBonusFlag) {
				JsonManager.Create (
					"http://api-old.example:8080/b/rest/user/checkUtil"
					, LoginBonusFlagSuccess
					, LoginBonusFlaggFailure
					, null
					, "device_id", Global.deviceId
					, "app_ver", 46.ToString ()
					, "country_code", Global.country.ToLower () 	// 国コード
				).Start ();
			} else {
				JsonManager.Create ( 	
					"https://api.example/HittingBall_2Web/rest/user/checkUtil"
					, LoginBonusFlagSuccess	
					, LoginBonusFlaggFailure
					, null
					, "device_id", Global.deviceId
					, "app_ver", 46.ToString ()
					, "country_code", Global.country.ToLower () 	// 国コード
				).Start ();
			}
		}
		else
		{
			// With a null operation bonusFlag stays 0, so the cat panel opens only if isBonus was
			// already set.
			LoginBonusFlagSuccess(null);
		}
	}

	private void UpdateOpenAnimation()
	{
		if (loginBonusLogoFade)
		{
			loginBonusLogo.alpha += Time.deltaTime;

			// ロゴのフェード終了
			if (loginBonusLogo.color.a >= 1)
			{
				loginBonusLogoFade = false;
				ResultFadeFinish();
			}
		}
	}

	// JSON通信成功
	private void LoginBonusFlagSuccess (JsonOperation jo) 
	{
		int bonusFlag = 0;
		if (jo != null)
		{
			loginBonusFlag = jo.GetJson<LoginBonusFlag>();
			bonusFlag = loginBonusFlag.bonus_flg;
			continueFlag= loginBonusFlag.is_renzoku;
		}

		//ボーナスフラグ
		if (bonusFlag == 1)
		{
			isBonus = true;
			// A bonus day also resets the daily counters that are kept in the save data.
			SaveData.instance.data.friendStrokeGetNum = 0;
			SaveData.instance.data.unityAdsDaily = 0;
			SaveData.instance.data.facebookInviteNum = 0;
            SaveData.instance.data.stageCreateDaily = 0;
			InitLoginBonus();
			Open();

			if (loginBonusFlag != null) {
				RouletteManager.RouletteBonusFlag = true;
				RouletteManager.roulette_list = loginBonusFlag.roulette_list;
				// A roulette_haba_type of 1 turns the flag on, which is also the field's default
				// when the JSON omits it.
				RouletteManager.DispPercentageEqualFlag = loginBonusFlag.roulette_haba_type == 1 ? true : false;
			}
		}
		else if (catBonusFlag && isBonus)
		{
			isBonus = false;
			InitLoginBonus();
			Open();
		}
	}
	// JSON通信失敗
	private void LoginBonusFlaggFailure (JsonOperation jo) 
	{
	}

	// ボーナスを開く
	public void Open()
	{
		// Keeps a second call from reopening the panel while the logo is still fading in.
		if (loginBonusLogoFade)
		{
			return;
		}

		loginBonusLogoFade = true;
		loginBonusPanel.SetActive(true);
		dispFilter.gameObject.SetActive(true);
	}

	// 拡大終了後
	private void ResultFadeFinish()
	{
		messageWindow.Open();
		// particleFlag is set only when today's slot held an item other than None.
		if (!bonusParticle.activeSelf && particleFlag)
		{
			bonusParticle.SetActive(true);
		}
	}
	
	public void InitLoginBonus()
	{
		int bonusIndex = 0;
		// Integer division, so bonusTotalY must be nonzero and any leftover items are not shown;
		// for example, 7 items in 1 row give 7 columns.
		int bonusTotalX = items.Count / bonusTotalY;
		particleFlag = false;
		
		if (catBonusFlag)
		{
			// The consecutive count grows only when the server flagged a consecutive login;
			// otherwise it restarts at 1. The total always grows.
			if (continueFlag == 1)
			{
				SaveData.instance.data.continueLoginTotalCat++;
			}
			else
			{
				SaveData.instance.data.continueLoginTotalCat = 1;
			}
			continueDay = SaveData.instance.data.continueLoginTotalCat;
			
			SaveData.instance.data.totalLoginDayCat++;
			totalDay = SaveData.instance.data.totalLoginDayCat;
		}
		else
		{
			if (continueFlag == 1)
			{
				SaveData.instance.data.continueLoginTotal++;
			}
			else
			{
				SaveData.instance.data.continueLoginTotal = 1;
			}
			continueDay = SaveData.instance.data.continueLoginTotal;
			
			SaveData.instance.data.totalLoginDay++;
			totalDay = SaveData.instance.data.totalLoginDay;
		}

		if (MainManager.instance.GetLanguageIsJapanese())
		{
			continueLabel.text = continueText1Jp + continueDay + continueText2Jp;
			totalLabel.text = totalText1Jp + totalDay + totalText2Jp;
		}
		else
		{
			continueLabel.text = totalText1En + continueDay + continueText2En;
			totalLabel.text = totalText1En + totalDay + totalText2En;
		}

		for (int y = 0; y < bonusTotalY; y++)
		{
			for (int x = 0; x < bonusTotalX; x++)
			{
				// ボーナスBase作成ｘ
				bonusList.Add(Instantiate(bonusBase) as LoginBonusBase);
				
				// アイテムNoを設定
				bonusIndex = x + y * bonusTotalX;

				// ポジション設定
				pos = Vector3.zero;
				// Centres the grid on the template: with 7 columns, floor(3.5) is 3, so x runs
				// from 0 to 6 and the offsets run from -3 to 3. Rows are negated so they stack
				// downward.
				pos.x = (float)(offsetPos.x * (x - Math.Floor(bonusTotalX / 2f))) + bonusBase.transform.localPosition.x;
				pos.y = (float)(offsetPos.y * -(y - Math.Floor(bonusTotalY / 2f))) + bonusBase.transform.localPosition.y;
				pos.z = offsetPos.z;

				// 親
				bonusList[bonusIndex].transform.parent = bonusBase.transform.parent;
				// スケール
				bonusList[bonusIndex].transform.localScale = bonusBase.transform.localScale;
				// 角度
				bonusList[bonusIndex].transform.localRotation = bonusBase.transform.localRotation;
				// 位置
				bonusList[bonusIndex].transform.localPosition = pos;
				
				// 名前
				bonusList[bonusIndex].name = "bonus_" + x + "_" + y;
				
				// Today's slot is (continueDay - 1) mod items.Count; for example, day 9 of 7 items
				// gives slot 1. Later slots lose their filter, check and breathing motion, today's
				// slot shows the check, and earlier slots keep their filter but lose the check.
				if (bonusIndex > (continueDay - 1) % items.Count)
				{
					bonusList[bonusIndex].filter.gameObject.SetActive(false);
					bonusList[bonusIndex].check.gameObject.SetActive(false);
                    Destroy(bonusList[bonusIndex].icon.gameObject.GetComponent<BreathMove>());
				}
				else if (bonusIndex == (continueDay - 1) % items.Count)
				{
					bonusList[bonusIndex].filter.gameObject.SetActive(false);
					bonusList[bonusIndex].check.gameObject.SetActive(true);
					pos = bonusList[bonusIndex].transform.localPosition;
					pos.z = -100;
					bonusParticle.transform.localPosition = pos;
					// Grants the reward and saves it, so this runs once for each call of
					// InitLoginBonus.
					presentBonus (items[bonusIndex]);//ボーナスを付与

					if (items[bonusIndex] != Items.None)
					{
						particleFlag = true;
					}
				}
				else
				{
					bonusList[bonusIndex].check.gameObject.SetActive(false);
                    Destroy(bonusList[bonusIndex].icon.gameObject.GetComponent<BreathMove>());
				}
				
				if (bonusIndex < items.Count)
				{
					if (items[bonusIndex] == Items.None)
					{
						bonusList[bonusIndex].icon.gameObject.SetActive(false);
					}
					else
					{
						bonusList[bonusIndex].icon.gameObject.SetActive(true);
						// The enum ordinal picks both the sprite name and its size.
						bonusList[bonusIndex].icon.spriteName = spriteItemNames[(int) items[bonusIndex]];
						bonusList[bonusIndex].icon.SetDimensions((int)spriteScls[(int)items[bonusIndex]].x, (int)spriteScls[(int)items[bonusIndex]].y);
						if (bonusList[bonusIndex].desLabel != null)
						{
							bonusList[bonusIndex].desLabel.text = string.Empty;
							if (MainManager.instance.GetLanguageIsJapanese())
							{
								if (desList.Count > bonusIndex)
								{
									bonusList[bonusIndex].desLabel.text = desList[bonusIndex];
								}
							}
							else
							{
								if (desEnList.Count > bonusIndex)
								{
									bonusList[bonusIndex].desLabel.text = desEnList[bonusIndex];
								}
							}
						}
					}
				}
			}
		}
		
		// The template is hidden so only the clones remain visible.
		bonusBase.gameObject.SetActive(false);
	}
	
	// 閉じる
	private void close()
	{
		// Only closes the message window; hiding the panel is done separately in FinishClose.
		messageWindow.Close();
	}
	
	// 閉じきった後
	private void FinishClose()
	{
		// Undoes what Open turned on.
		loginBonusPanel.SetActive(false);
		dispFilter.gameObject.SetActive(false);
	}

	/// <summary>
	/// ボーナスを付与
	/// </summary>
	/// <param name="item">Item.</param>
	private void presentBonus(Items item)
	{
		// Only diamonds and coins produce text, so every other item clears itemLabel. None changes
		// no counter but the data is still saved.
		string itemText = string.Empty;
		int itemNum = 0;

		switch (item)
		{
		case Items.Continue:
			SaveData.instance.data.continuePoint++;
			break;
		case Items.Heart:
			SaveData.instance.data.chancePoint++;
			break;

		case Items.Diamond1:
			itemNum = 1;
			SaveData.instance.data.diamondPoint += itemNum;
			itemText = GetDiamondText(itemNum);
			break;
		case Items.Diamond2:
			// Diamond2 grants 3 jewels and Diamond1 grants 1.
			itemNum = 3;
			SaveData.instance.data.diamondPoint += itemNum;
			itemText = GetDiamondText(itemNum);
			break;

		case Items.Coin1:
			itemNum = 100;
			SaveData.instance.data.coinNum += itemNum;
			itemText = GetCoinText(itemNum);
			break;
		case Items.Coin2:
			itemNum = 300;
			SaveData.instance.data.coinNum += itemNum;
			itemText = GetCoinText(itemNum);
			break;

		case Items.BarrierItem:
			itemNum = 1;
			SaveData.instance.data.barrierItem += itemNum;
			break;
		case Items.LazerItem:
			itemNum = 1;
			SaveData.instance.data.lazerItem += itemNum;
			break;
		case Items.BigItem:
			itemNum = 1;
			SaveData.instance.data.bigItem += itemNum;
			break;
		}
		
		itemLabel.text = itemText;
		SaveData.instance.Save();
	}

	private string GetDiamondText(int itemNum)
	{
		return (MainManager.instance.GetLanguageIsJapanese() ? "宝石を" + itemNum + "個ゲットしました！" : "You got Jewel x" + itemNum + "!");
	}

	private string GetCoinText(int itemNum)
	{
		return (MainManager.instance.GetLanguageIsJapanese() ? "コインを" + itemNum + "個ゲットしました！" : "You got Coin x" + itemNum + "!");
	}
}
