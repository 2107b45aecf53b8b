/*
 * Builds the diamond purchase screen and keeps server-driven shop settings in static fields.
 * LoadProductInfo resets those settings on its first call and sends a request with the device id.
 * SuccessLoadProductInfo resets them again, then refills diamondInfoList, CoinShop.coinInfoList
 * and the flags from the response's product, coin and others lists. Start later reads that shared
 * static state to clone one purchase row per DiamondInfo and to place the reward object above or
 * below the rows. Some values persist across launches through PlayerPrefs properties; the rest
 * live only in memory and fall back to the defaults InitFlag sets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cross.Debugger;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;
using ZDatabase;
using ZDatabase.Datas;
using ZDatabase.Definition;

//ダイヤ購入画面クラス
public class DiamondShop : MonoBehaviour
{
 	//アイテム Y位置の間隔
    private const float DistanceY = -90f;

	/// <summary>
	/// Template row. Start activates it only while cloning and hides it afterwards, and its local
	/// position is where the first row goes.
	/// </summary>
	public DiamondShopItem diamondShopItemBase;//複製元のダイヤ購入ボタン
	public DiamondShopItem itemPack;//アイテムパック
	public GameObject rewardObject;//報酬表示オブジェクト
	public GameObject tapJoyObject;//Tapjoy表示オブジェクト
	private Vector3 pos;
	
	public static int ItemPackPriceJp = 99;		//日本円単位 価格
	public static string ItemPackPriceEn = "0.99";	//外国通貨単位 価格
	public static int ItemPackNum = 1;	//アイテムパックの数量（一応デフォルト値を設定）
	public static string ItemPackDesJp = string.Empty;
	public static string ItemPackDesEn = string.Empty;
    public static bool ItemPackFlag = false;//アイテムパック表示するか
    public static bool ItemPackTopFlag = true;//アイテムパック登録上位表示するか
	public static bool EventButtonActive = false;//各イベントボタンをアクティブ状態にするか
	public static bool WeeklyEventButtonActive = false;//各イベントボタンをアクティブ状態にするか
	public static bool DifficultStageButtonActive = false;//高難易度ポートボタンをアクティブ状態にするか
	public static bool DifficultStageFree = false;//高難易度ポート無料判定用
	public static bool VisitButtonActive = false;//訪問ボタンをアクティブ状態にするか
	public const string AdDispStageKey = "AdDispStageKey";
	/// <summary>
	/// Stored in PlayerPrefs, so it survives restarts, and reads 99999 when never set. Others
	/// entries 108 and 113 write it.
	/// </summary>
	public static int AdDispStage
	{
		get
		{
			return PlayerPrefs.GetInt(AdDispStageKey,99999);
		}
		set
		{
			PlayerPrefs.SetInt(AdDispStageKey,value);
		}
	}
	
	
	public const string AdUserNoKey = "AdUserNoKey";
	/// <summary>
	/// Persisted in PlayerPrefs and -1 when unset. InitFlag writes -1 back on every reset, before
	/// entry 113 can set it again.
	/// </summary>
	public static int AdUserNo
	{
		get
		{
			return PlayerPrefs.GetInt(AdUserNoKey,-1);
		}
		set
		{
			PlayerPrefs.SetInt(AdUserNoKey,value);
		}
	}
	/// <summary>
	/// True only when save data is loaded and its adUser equals the stored AdUserNo. It is false
	/// while SaveData or its data is null.
	/// </summary>
	public static bool AdUserCheck
	{
		get
		{
			return SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.adUser == AdUserNo;
		}
	}
	
	public static int ResultFooterAdPercentage = 0;
	public static int ResultFooterNormalPercentage = 0;
	public static int ResultFooterAdNum = 0;
	public static int ResultFooterNormalNum = 0;
	
	public static int ResultHeaderPercentage = 0;
	public static int ResultHeaderNum = 0;
	
	public static int BattleResultHeaderPercentage = 0;
	public static int BattleResultHeaderNum = 0;

	public static int BattleGetCoin1 = 100;
	public static int BattleGetCoin2 = 50;
	public static int BattleGetCoin3 = 30;
	public static int BattleGetCoin4 = 20;

	public static int BingoCardPrice = 50;
	public static int BingoSecondMIN = 30;
	public static int BingoSecondMAX = 300;

	public static bool RouletteTwitterFlag = false;//ルーレットロゴがあるか
#region ReslultSNS
	public static bool ResultSocialFlag = false;
    public static bool ResultSocialLineFlag = false;
	private static bool ResultSocialRandomFlag = false;
	private static string ResultSocial1URL = string.Empty;
	private static string ResultSocial2URL = string.Empty;
	private static string ResultSocial1URLiOS = string.Empty;
	private static string ResultSocial2URLiOS = string.Empty;
	/// <summary>
	/// Chooses the second URL when ResultSocialLineFlag is set and the first otherwise. Both stay
	/// empty until entry 117 fills them.
	/// </summary>
	public static string ResultSocialURL 
	{
		get
		{
			string url = string.Empty;
            if (ResultSocialLineFlag)
            {
                url = ResultSocial2URL;
            }
            else
            {
                url = ResultSocial1URL;
            }
			return url;
		}
	}


	/// <summary>
	/// Makes the same choice as ResultSocialURL, but over the two URLs split from entry 117's
	/// productId.
	/// </summary>
	public static string ResultSocialURLiOS 
	{
		get
		{
			string url = string.Empty;
            if (ResultSocialLineFlag)
            {
                url = ResultSocial2URLiOS;
            }
            else
            {
                url = ResultSocial1URLiOS;
            }
			return url;
		}
	}
	/// <summary>
	/// Re-picks the URL variant with even odds, because the int overload of Range(0,2) returns only
	/// 0 or 1. It does nothing outside Japanese, or unless entry 117 came with volume 3.
	/// </summary>
	public static void ResultSocialLineFlagRnadomShuffle()
	{
		if (Utility.Japanese == false)
		{
			return;
		}
		if (ResultSocialRandomFlag)
		{
			int i = UnityEngine.Random.Range(0,2);
			ResultSocialLineFlag = (i==0);
		}
	}
#endregion
	public static bool SaleFlag = false;
	public static bool CoinSaleFlag = false;
	
	public enum UnityAdsType
	{
		None,
		Daily,
		Start,
		AnyTime,
		Max,
	}
	

	/// <summary>
	/// Chosen by entry 118's volume. InitFlag sets None, which makes UnityAdsActive read false.
	/// </summary>
	public static UnityAdsType unityAdsType = UnityAdsType.None;
	public static int UnityAdsDailyDispNum = 1;
	public static int UnityAdsHeartMaxNum = 5;
	public const string UnityAdsStartKey = "UnityAdsStartKey";
	/// <summary>
	/// Stored inverted: a PlayerPrefs value of 0 means true, so a missing key reads as true.
	/// LoadProductInfo sets it true on its first call, and the UnityAdsActive setter clears it once
	/// the Start kind has been used.
	/// </summary>
	public static bool UnityAdsStart
	{
		get
		{
			return PlayerPrefs.GetInt(UnityAdsStartKey,0) == 0;
		}
		set
		{
			PlayerPrefs.SetInt(UnityAdsStartKey,value ? 0 : 1);
		}
	}
	
	
	/// <summary>
	/// The getter returns false whenever chancePoint is 5 or more. Otherwise AnyTime is always
	/// true, Daily is true while the saved daily count is below UnityAdsDailyDispNum, and Start is
	/// true until consumed. In the setter, true does nothing and false consumes one use; with Daily
	/// and a limit of 2, counts 0 and 1 are raised and saved, and 2 stays.
	/// </summary>
	public static bool UnityAdsActive
	{
		set
		{
			if (value)
			{
				return;
			}
			if (unityAdsType == UnityAdsType.Daily && SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum)
			{
				SaveData.instance.data.unityAdsDaily++;
				SaveData.instance.Save();
			}
			if (unityAdsType == UnityAdsType.Start && UnityAdsStart)
			{
				UnityAdsStart = false;
			}
		}
		get
		{
			if (SaveData.instance.data.chancePoint >= 5)
			{
				return false;
			}
			if (unityAdsType == UnityAdsType.AnyTime)
			{
				return true;
			}
			if (unityAdsType == UnityAdsType.Daily && SaveData.instance.data.unityAdsDaily < UnityAdsDailyDispNum)
			{
				return true;
			}
			if (unityAdsType == UnityAdsType.Start && UnityAdsStart)
			{
				return true;
			}
			return false;
		}
	}

	public const string StageStarsGiftPercentKey = "StageStarsGiftPercentKey";
	/// <summary>
	/// Persisted percentage written by entry 123. It is 0 when unset, and InitFlag does not reset
	/// it.
	/// </summary>
	public static int StageStarsGiftPercent
	{
		get
		{
			return PlayerPrefs.GetInt(StageStarsGiftPercentKey,0);
		}
		set
		{
			PlayerPrefs.SetInt(StageStarsGiftPercentKey,value);
		}
	}

	public static bool FacebookFlag = false;//フェイスブックのロゴがあるか

	public static int VP_OnePair			= 1;
	public static int VP_twoPair			= 2;
	public static int VP_3OfAKind		= 3;
	public static int VP_Straight		= 4;
	public static int VP_Flush			= 6;
	public static int VP_FullHouse		= 9;
	public static int VP_4OfAKind		= 25;	
	public static int VP_StraightFlush	= 50;
	public static int VP_RoyalFlush		= 800;

	/// <summary>
	/// Both are set from entry 101. Start uses RewardDispFlag for the reward object's visibility
	/// and RewardTopFlag to place it above or below the rows.
	/// </summary>
	static bool RewardDispFlag = false;//報酬表示フラグ（true:表示）
	static bool RewardTopFlag = false;//報酬上位表示フラグ
	public static int oldGameFlag = 0;//true:表示

	/// <summary>
	/// Heart count taken from entry 122's priceJp. InitFlag leaves it unchanged.
	/// </summary>
	public static int CreatesStageAddHaertNum = 0;

	/// <summary>
	/// Per-screen setting. show toggles the display, and caRewardPercentage comes from an others
	/// entry's volume.
	/// </summary>
	public class TapjoyAndCAReward
	{
		public bool show = false;
		public int caRewardPercentage = 100;
		public TapjoyPlace tapjoyPlace;
		public TapjoyAndCAReward(bool show, int caRewardPercentage, TapjoyPlace tapjoyPlace)
		{
			this.show = show;
			this.caRewardPercentage = caRewardPercentage;
			this.tapjoyPlace = tapjoyPlace;
		}
	}
	public enum TapjoyPlace
	{
		DiamondShop = 0,	//ダイヤ購入画面
		NoLife,				//ライフ残りなし画面
		StageSelect,		//ステージ選択画面
		FurnitureShop,		//家具ショップ画面
		NormalShop,			//特別ショップ画面
		CoinShop,			//コインショップ画面
	}

	/// <summary>
	/// Accessed by list position, not by tapjoyPlace: entries 102 to 106 write positions 0 to 4 and
	/// entry 120 writes position 5, so this order must match TapjoyPlace.
	/// </summary>
	public static List<TapjoyAndCAReward> TapjoyAndCARewardList = new List<TapjoyAndCAReward>()
	{
		new TapjoyAndCAReward(false, 0, TapjoyPlace.DiamondShop ),
		new TapjoyAndCAReward(false, 0, TapjoyPlace.NoLife ),
		new TapjoyAndCAReward(false, 0, TapjoyPlace.StageSelect ),
		new TapjoyAndCAReward(false, 0, TapjoyPlace.FurnitureShop ),
		new TapjoyAndCAReward(false, 0, TapjoyPlace.NormalShop ),
		new TapjoyAndCAReward(false, 0, TapjoyPlace.CoinShop ),
	};

	/// <summary>
	/// Hides every entry and sets its percentage to 100, unlike the 0 in the initial list. Null
	/// entries are skipped.
	/// </summary>
	static void InitTapjoyAndCAReward()
	{
		for (int index = 0, max = TapjoyAndCARewardList.Count; index < max; index++)
		{
			if (TapjoyAndCARewardList[index] == null)
			{
				continue;
			}
			TapjoyAndCARewardList[index].show = false;
			TapjoyAndCARewardList[index].caRewardPercentage = 100;
		}
	}
	/// <summary>
	/// One purchasable product, used for both diamonds and coins. For server data, index is the
	/// position in the response list counting skipped nulls, so gaps can occur. saleFlag comes from
	/// deleteFlg 2.
	/// </summary>
	public class DiamondInfo
	{
		public string productId;//商品ID
		public int valueJP;//価格 日本円
		public string valueEN;//価格 外国通貨
		public int num;//獲得数
		public string descriptionJP;//説明文 日本語
		public string descriptionEN;//説明文 英語
		public string itemSpriteName;//表示するスプライト名
		public int index;
		public string successMethodName;
		public bool saleFlag;//セールフラグ
		public DiamondInfo(string productId, int valueJP, string valueEN, int num,string descriptionJP,string descriptionEN, 
		                   string itemSpriteName,int index,string successMethodName, bool saleFlag)
		{
			this.productId = productId;
			this.valueJP = valueJP;
			this.valueEN = valueEN;
			this.num = num;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.itemSpriteName = itemSpriteName;
			this.index = index;
			this.successMethodName = successMethodName;
			this.saleFlag = saleFlag;
		}
	}
	
	//ダイヤ商品登録情報
	public static List<DiamondInfo> diamondInfoList = new List<DiamondInfo> ()
	{
		new DiamondInfo("diamond1", 240, "1.99", 20,string.Empty,string.Empty, "diamond_1",0,"BuySuccessDiamond",false),
		new DiamondInfo("diamond2", 600, "5.99", 50,string.Empty,string.Empty, "diamond_1",1,"BuySuccessDiamond",false),
		new DiamondInfo("diamond3", 1200, "8.99", 100,string.Empty,string.Empty, "diamond_1",2,"BuySuccessDiamond",false),
		new DiamondInfo("diamond4", 3600, "20.99", 330,string.Empty,string.Empty, "diamond_1",3,"BuySuccessDiamond",false),
		new DiamondInfo("diamond5", 6000, "38.99", 600,string.Empty,string.Empty, "diamond_1",4,"BuySuccessDiamond",false),
	};

	//ダイヤ購入ボタンを商品情報から生成して並べる
	void Start()
	{
		DiamondShopItem item = null;
		// Stays at zero when the list is empty or every entry is null, so a bottom reward then
		// lands one step below the local origin.
		Vector3 lastPos = Vector3.zero;
		if (rewardObject != null)
		{
			rewardObject.SetActive(RewardDispFlag);
		}
		if (tapJoyObject != null)
		{
			// Position 0 is the diamond shop screen entry.
			tapJoyObject.SetActive(TapjoyAndCARewardList[0].show);
		}
		//報酬を上位に表示する場合は、報酬を先頭に置いて商品を下にずらす
		if (RewardTopFlag && rewardObject != null)
		{
			// The reward takes the first row's slot and the template moves one step down, so every
			// clone ends up 90 units lower.
			rewardObject.transform.localPosition = diamondShopItemBase.transform.localPosition;
			pos = rewardObject.transform.localPosition;
			pos.y += DistanceY;
			diamondShopItemBase.transform.localPosition = pos;
		}
		// The template must be active before cloning so that the clones start active. It is hidden
		// again after the loop.
		diamondShopItemBase.gameObject.SetActive(true);
		// Row n sits DistanceY*n from the template; index 3, for example, is 270 units lower. A
		// null entry leaves an empty slot, because the index still advances.
		for (int index = 0, max = diamondInfoList.Count; index < max; index++)
		{
			if (diamondInfoList[index] == null)
			{
				continue;
			}
			DiamondInfo info = diamondInfoList[index];
			item = Instantiate(diamondShopItemBase) as DiamondShopItem;
			// The clone copies the template's parent, scale and rotation, so its position is in
			// the same local space.
			item.transform.parent = diamondShopItemBase.transform.parent;
			item.transform.localScale = diamondShopItemBase.transform.localScale;
			item.transform.localEulerAngles = diamondShopItemBase.transform.localEulerAngles;
			pos = diamondShopItemBase.transform.localPosition;
			pos.y += DistanceY * index;
			item.transform.localPosition = pos;
			lastPos = pos;
			item.name = "DiamondShopItem_" + (index + 1);
			// productId must equal a BillingProductId member name, because Enum.Parse throws
			// ArgumentException otherwise.
			item.billingControllerCustom.BillingProductId = (BillingProductId)Enum.Parse(typeof(BillingProductId), info.productId);
			item.buyButtonController.productIdentifier = info.productId;
			item.index = info.index;
			item.itemSprite.spriteName = info.itemSpriteName;
			item.saleSprite.gameObject.SetActive(info.saleFlag);
			item.addNumLabel.text = "x" + info.num;
			// Only the country code JP shows yen and the Japanese text. Every other code gets the
			// dollar price string and the English text.
			if (Global.country == "JP")
			{
				item.velueLabel.text = "￥" + info.valueJP;
				item.descriptionLabel.text = info.descriptionJP;
			}
			else
			{
				item.velueLabel.text = "＄" + info.valueEN;
				item.descriptionLabel.text = info.descriptionEN;
			}
			// An empty description hides its label, so the row shows no blank text.
			item.descriptionLabel.gameObject.SetActive(string.IsNullOrEmpty(item.descriptionLabel.text) == false);
		}
		diamondShopItemBase.gameObject.SetActive(false);
		//報酬を下に表示する場合は、最後の商品の下に配置する
		if (RewardTopFlag == false && rewardObject != null)
		{
			// With five rows the last one is 360 below the template, so the reward lands 450 below
			// it.
			rewardObject.transform.localPosition = lastPos + Vector3.up * DistanceY;
		}
	}

	#region API
	/// <summary>
	/// Response shape parsed by GetJson. productList feeds the diamond rows, coinList feeds the
	/// coin shop, and othersList carries settings keyed by id, whose fields are reused differently
	/// per id.
	/// </summary>
	[Serializable]
	public class ProductInfo
	{
		
		[Serializable]
		public class ProductData
		{
			public int id;
			public string productId;
			public string name;
			public string spriteName;
			public int volume;
			public int priceJp;
			public string price;
			public string descriptionJp;
			public string description;
			/// <summary>
			/// The value 2 marks a product as on sale.
			/// </summary>
			public int deleteFlg;
			public int categoryId;
		}
		public List<ProductData> productList;
		public List<ProductData> othersList;
		public List<ProductData> coinList;
	}
	
	/// <summary>
	/// Makes only the first LoadProductInfo call reset the flags and re-enable the start ad.
	/// </summary>
	static bool firstLoad = true;
	public static void LoadProductInfo()
	{
		if (firstLoad)
		{
			InitFlag();
			UnityAdsStart = true;
			firstLoad = false;
		}
		// Sends the device id. On a response, SuccessLoadProductInfo rebuilds the state; on
		// failure, the current state stays as it is.
		JsonOperation operation = JsonManager.Create(
			"https://lb2.game-server.example/HittingBall_2Web/rest/user/loadProductInfo", 
			SuccessLoadProductInfo, 
			FailureLoadProductInfo,
			null,
			"device_id",Global.deviceId
		);
		operation.Start();
		
	}
	
	/// <summary>
	/// Returns the server-driven settings to their defaults, so an id missing from the next
	/// response reads as off. AdUserNo is written to PlayerPrefs. AdDispStage,
	/// StageStarsGiftPercent, CreatesStageAddHaertNum and the sale flags are left alone.
	/// </summary>
	static void InitFlag()
	{
		RewardDispFlag = false;
		RewardTopFlag = false;
		ItemPackFlag = false;
		InitTapjoyAndCAReward();
		EventButtonActive = false;//各イベントボタンをアクティブ状態にするか
		WeeklyEventButtonActive = false;//各イベントボタンをアクティブ状態にするか
		DifficultStageButtonActive = false;//高難易度ポートボタンをアクティブ状態にするか
		DifficultStageFree = false;
		VisitButtonActive = false;//訪問ボタンをアクティブ状態にするか
		RouletteTwitterFlag = false;
		AdUserNo = -1;
		ResultSocialFlag = false;
	    ResultSocialLineFlag = false;
		ResultSocialRandomFlag = false;
		ResultSocial1URL = string.Empty;
		ResultSocial2URL = string.Empty;
		ResultSocial1URLiOS = string.Empty;
		ResultSocial2URLiOS = string.Empty;
		unityAdsType = UnityAdsType.None;
		UnityAdsDailyDispNum = 1;
		UnityAdsHeartMaxNum = 5;
		FacebookFlag = false;
		ResultFooterAdPercentage = 0;
		ResultFooterNormalPercentage = 0;
		ResultFooterAdNum = 0;
		ResultFooterNormalNum = 0;
		ResultHeaderPercentage = 0;
		ResultHeaderNum = 0;
	}

	static void SuccessLoadProductInfo(JsonOperation jo)
	{
		// The reset runs before the null check, so an unparsable response leaves every flag at its
		// default while the product lists keep their previous contents.
		InitFlag();
		ProductInfo response = jo.GetJson<ProductInfo>();
		
		if (response == null)
		{
			//サーバ側が落ちている。
			return;
		}
		SaleFlag = false;
		// The list is replaced only when the response holds at least one product. Otherwise the
		// built-in or previous list stays.
		if (response.productList != null && response.productList.Count > 0)
		{
			diamondInfoList.Clear();
			for (int index = 0, max = response.productList.Count; index < max; index++)
			{
				if (response.productList[index] == null)
				{
					continue;
				}
				diamondInfoList.Add(
					new DiamondInfo
					(
						response.productList[index].productId
						, response.productList[index].priceJp
						, response.productList[index].price
						, response.productList[index].volume
						, response.productList[index].descriptionJp
						, response.productList[index].description
						, response.productList[index].spriteName
						, index
						, "BuySuccessDiamond"
						, response.productList[index].deleteFlg == 2
					)
				);
				// SaleFlag becomes true if any product has deleteFlg 2.
				if (response.productList[index].deleteFlg == 2)
				{
					SaleFlag = true;
				}
			}
		}
		
		CoinSaleFlag = false;
		if (response.coinList != null && response.coinList.Count > 0)
		{
			// Coin products fill CoinShop's list with an empty success method name. CoinSaleFlag
			// tracks coin sales the way SaleFlag tracks diamond sales.
			CoinShop.coinInfoList.Clear();
			for (int index = 0, max = response.coinList.Count; index < max; index++)
			{
				if (response.coinList[index] == null)
				{
					continue;
				}
				CoinShop.coinInfoList.Add(
					new DiamondInfo
					(
						response.coinList[index].productId
						, response.coinList[index].priceJp
						, response.coinList[index].price
						, response.coinList[index].volume
						, response.coinList[index].descriptionJp
						, response.coinList[index].description
						, response.coinList[index].spriteName
						, index
						, string.Empty
						, response.coinList[index].deleteFlg == 2
					)
				);
				if (response.coinList[index].deleteFlg == 2)
				{
					CoinSaleFlag = true;
				}
			}
		}

		// Each entry's id picks a setting. Unknown ids are ignored, and a later entry with the
		// same id overwrites an earlier one.
		if (response.othersList != null && response.othersList.Count > 0)
		{
			//id を元に処理分岐
			for (int count = 0, max = response.othersList.Count; count < max; count++)
			{
				if (response.othersList[count] == null)
				{
					continue;
				}
				// Entry 101 shows the reward object. A nonzero volume puts it above the rows; zero
				// puts it below.
				if (response.othersList[count].id == 101)
				{
					//報酬表示フラグ
					RewardDispFlag = true;
					//wolume の値が0だったら下に配置する
					RewardTopFlag = (response.othersList[count].volume != 0);
				}
				else if (response.othersList[count].id == 102)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[0].show = true;
					// volume becomes caRewardPercentage for position 0. Entries 103 to 106 below
					// do the same for positions 1 to 4.
					TapjoyAndCARewardList[0].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 103)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[1].show = true;
					TapjoyAndCARewardList[1].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 104)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[2].show = true;
					TapjoyAndCARewardList[2].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 105)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[3].show = true;
					TapjoyAndCARewardList[3].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 106)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[4].show = true;
					TapjoyAndCARewardList[4].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 108)
				{
					//広告表示ステージ
					if (AdUserCheck)
					{
						continue;
					}
					// For a matched user, entry 113's stage wins in either order. If 108 comes
					// first, 113 overwrites it; if 113 comes first, this entry is skipped.
					AdDispStage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 109)
				{
					//各イベントボタンをアクティブ状態にするかフラグ
					EventButtonActive = true;
				}
				else if (response.othersList[count].id == 110)
				{
					//各イベントボタンをアクティブ状態にするかフラグ
					WeeklyEventButtonActive = true;
				}
				else if (response.othersList[count].id == 111)
				{
					//高難易度ポートボタンをアクティブ状態にするかフラグ
					DifficultStageButtonActive = true;
					// Entry 111: a nonzero volume marks the difficult stage as free.
					DifficultStageFree = response.othersList[count].volume != 0;
				}
				else if (response.othersList[count].id == 112)
				{
					//訪問ボタンをアクティブ状態にするかフラグ
					if (response.othersList[count].volume != 0 && response.othersList[count].volume > 46)
					{
						// Entries 112 and 119 turn their flag on only when volume is 46 or below.
						continue;
					}
					VisitButtonActive = true;
				}
				else if (response.othersList[count].id == 113)
				{
					//広告動画表示確認用番号
					AdUserNo = response.othersList[count].priceJp;
					// Entry 113: priceJp is the user number. Its volume becomes the ad stage only
					// when that number matches the saved adUser.
					if (AdUserCheck)
					{
						//広告表示ステージ
						AdDispStage = response.othersList[count].volume;
					}
				}
				else if (response.othersList[count].id == 114)
				{
					//通常広告ポイントと回数
					ResultFooterNormalPercentage = response.othersList[count].volume;
					// Entries 114 and 115 each store a percentage from volume and a count from
					// priceJp.
					ResultFooterNormalNum = response.othersList[count].priceJp;
				}
				else if (response.othersList[count].id == 115)
				{
					//リワード広告ポイントと回数
					ResultFooterAdPercentage = response.othersList[count].volume;
					ResultFooterAdNum = response.othersList[count].priceJp;
				}
				else if (response.othersList[count].id == 116)
				{
					// Entry 116: a nonzero volume turns the flag on.
					RouletteTwitterFlag = response.othersList[count].volume != 0;
				}
				else if (response.othersList[count].id == 117)
				{
					//クリア記録保存ボタンフラグ
					if (response.othersList[count].volume == 1)
					{
						//Twitter
						ResultSocialFlag = true;
						// Entry 117's volume: 1 keeps the first URL, 2 picks the second only in
						// Japanese, and 3 randomizes between them. Other values, or 2 outside
						// Japanese, leave ResultSocialFlag false but still store the URLs.
						ResultSocialLineFlag = false;
					}
					else if (response.othersList[count].volume == 2 && Utility.Japanese)
					{
						//Line
						ResultSocialFlag = true;
					    ResultSocialLineFlag = true;
					}
					else if (response.othersList[count].volume == 3)
					{
						//Line & Twitter
						ResultSocialFlag = true;
						ResultSocialRandomFlag = true;
						ResultSocialLineFlagRnadomShuffle();
					}
					ResultSocial1URL = response.othersList[count].descriptionJp;
					ResultSocial2URL = response.othersList[count].description;
					if (string.IsNullOrEmpty(response.othersList[count].productId) == false)
					{
						// productId holds the iOS URLs joined by '_', so "a_b" gives "a" and "b".
						// A value with no '_' sets only the first URL, and any parts after the
						// second are ignored.
						string[] urls = response.othersList[count].productId.Split('_');
						if (urls != null)
						{
							if (urls.Length > 0)
							{
								ResultSocial1URLiOS = urls[0];
							}
							if (urls.Length > 1)
							{
								ResultSocial2URLiOS = urls[1];
							}
						}
					}
				}
				else if (response.othersList[count].id == 118)
				{
					//動画広告利用可能フラグ
					if (response.othersList[count].volume >= 0 && response.othersList[count].volume < (int)UnityAdsType.Max) 
					{
						// Volumes 0 to 3 map to None, Daily, Start and AnyTime. Any other value
						// keeps None from InitFlag.
						unityAdsType = (UnityAdsType)response.othersList[count].volume;
					}
					
					//１日の動画広告表示最大数
					if (response.othersList[count].priceJp > 0) 
					{
						// A zero or negative priceJp keeps the default of 1.
						UnityAdsDailyDispNum = response.othersList[count].priceJp;
					}
					
					//ハートの最大取得数設定
					if (string.IsNullOrEmpty(response.othersList[count].descriptionJp) == false)
					{
						int heartNum = 0;
						// descriptionJp must parse as an int, so "3" gives 3. Otherwise the
						// default of 5 stays.
						if (int.TryParse(response.othersList[count].descriptionJp, out heartNum))
						{
							UnityAdsHeartMaxNum = heartNum;
						}
					}
				}
				else if (response.othersList[count].id == 119)
				{
					//フェイスブックのロゴを表示するかフラグ
					if (response.othersList[count].volume != 0 && response.othersList[count].volume > 46)
					{
						continue;
					}
					FacebookFlag = true;
				}
				else if (response.othersList[count].id == 120)
				{
					//報酬表示フラグ
					TapjoyAndCARewardList[5].show = true;
					// Entry 120 fills position 5, the coin shop screen entry.
					TapjoyAndCARewardList[5].caRewardPercentage = response.othersList[count].volume;
				}
				else if (response.othersList[count].id == 121)
				{
					//通常広告ポイントと回数
					ResultHeaderPercentage = response.othersList[count].volume;
					// Entry 121 sets the header values the same way entry 114 sets the footer
					// values.
					ResultHeaderNum = response.othersList[count].priceJp;
				}
				else if (response.othersList[count].id == 122)
				{
					//ステージ作成成功時増加ハート数.。
					CreatesStageAddHaertNum = response.othersList[count].priceJp;
				}
				else if (response.othersList[count].id == 123)
				{
					//ステージ星数報酬システム　ポイント（0:表示しない)
					StageStarsGiftPercent = response.othersList[count].volume;
				}
			}
		}
	}

	static void FailureLoadProductInfo(JsonOperation jo)
	{
	}
	#endregion
	
	
	//ダイヤ商品IDを渡して、商品情報を取得する
	public static DiamondInfo GetDiamondInfo(string productId)
	{
		// Linear search that returns the first diamond entry whose productId matches exactly, or
		// null. Coin products are not searched.
		for(int count = 0;count < DiamondShop.diamondInfoList.Count;count++)
		{
			if (DiamondShop.diamondInfoList[count] == null)
			{
				continue;
			}
			if(DiamondShop.diamondInfoList[count].productId == productId)
			{
				return DiamondShop.diamondInfoList[count];
			}
		}
		
		return null;
	}	
}
