/*
 * Shows scrollable online rankings: star rankings per world mode, an event ranking, a badge
 * ranking, and coin rankings keyed by date type and stroke type. LoadRanking blocks repeat taps
 * with touchFlag, drops every cached list older than reloadTime, resets the panel and requests
 * JSON. LoadWebDataSuccess stores the reply in the static slot that GetRankList selects for the
 * current flags, and SetRankingData fills the labels and builds up to indexMax rows. While the
 * window is open, Update calls Switch, which recycles rows as the panel scrolls. The static caches
 * and successTime outlive the component, so reopening within reloadTime skips the request.
 */
using UnityEngine;
using System;

using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Xml.Serialization;

public class RankingManager : MonoBehaviour {
    #region 属性
    //仕様
    const int indexMax = 20;					//データの最大数
    /// <summary>
    /// Vertical step between rows, in local units; it is negative so each later rank sits lower.
    /// Row i is placed at the template's y plus i * -90, so row 3 sits 270 below it.
    /// </summary>
    const float indexHeight = -90;				//一項目の高さ
    /// <summary>
    /// Cache lifetime in seconds (600). LoadRanking clears all cached lists once successTime is
    /// older than this, and SetRankingData shows it in minutes.
    /// </summary>
    const int reloadTime = 60 * 10;				//データのロード間隔（秒）
    const string rankingColor = "[2222FF]";		//ランキングテキストの色（ターゲットのテキストの色を使用する）
    /// <summary>
    /// Scratch vector reused when positioning rows in CreateIndexList.
    /// </summary>
    Vector3 vecTemp;
    #endregion

    #region フィールド
    /// <summary>
    /// Static so it keeps its value across component instances; TouchBackButton reads it to pick
    /// the scene to return to.
    /// </summary>
    public static bool										stageSelectToRankingFlag = false;			// ステージセレクトからランキングが呼ばれたか
    public GameObject										offsetObject;
    public MessageWindow									messageWindowPanel;
    public GameObject										backButton;
    /// <summary>
    /// True while a request is in flight, so LoadRanking ignores further taps. It is cleared by
    /// SetRankingData, by LoadWebDataFailure, or by LoadWebDataStar when it sends no request.
    /// </summary>
    [SerializeField]private bool							touchFlag = false;
    /// <summary>
    /// Number of row objects built, capped at indexMax.
    /// </summary>
    int														indexNum;
    /// <summary>
    /// Template row: CreateIndexList activates it to clone it, then hides it again.
    /// </summary>
    public RankingIndex										indexOriginal;
    public GameObject										indexListObject;
    /// <summary>
    /// Static caches, one per ranking kind, shared across instances; SetRankListNull clears all of
    /// them together.
    /// </summary>
    private static RankingManager.RankList					normalRankList = null;
    private static RankingManager.RankList					eventRankList = null;
    public static RankingManager.RankList					badgeRankList = null;
    public static RankingManager.RankList					difficultRankList = null;
    /// <summary>
    /// Refreshed from GetRankList by most methods. SetRankList also assigns it, and
    /// LoadWebDataSuccess relies on that to tell whether a reply was stored.
    /// </summary>
    RankingManager.RankList									tempRankList;	//ロードされて来るデータのコンテナ
    List<RankingIndex>										indexList = new List<RankingIndex>();
    /// <summary>
    /// Per-row step that Switch uses when it moves a row past the opposite end of the list.
    /// </summary>
    Vector3 offset = new Vector3(0, indexHeight, 0);
    /// <summary>
    /// Panel position from the previous Switch call; the difference from the current position gives
    /// the scroll direction.
    /// </summary>
    Vector3 oldPnaelPosition = new Vector3();
    /// <summary>
    /// Time of the last successful load, shared by all ranking kinds.
    /// </summary>
    private static DateTime									successTime;
    public UILabel											reloadLabel;
    public bool												battleFlag = false;
    [SerializeField] private UIPanel						panel;						//スクロール用
    [SerializeField] private GameObject						limitTop;
    [SerializeField] private GameObject						limitBottom;
    /// <summary>
    /// Zero-based list index shown in the top row. Switch moves it by one per recycled row, and
    /// InitPanel resets it to 0.
    /// </summary>
    int														topIndex = 0;
    /// <summary>
    /// Clip offset captured in Start, so InitPanel can restore the panel's starting scroll.
    /// </summary>
    private Vector2											clipOffset;
    /// <summary>
    /// SwitchTab toggles it; it chooses between LoadWebDataStar (true) and LoadWebData (false).
    /// </summary>
    public bool												starRankingFlag = true;     // 状態がどちらのランキングかを判断するためのフラグ、trueなら★ランキング表示
    public GameObject										localFilter;
    public GameObject										worldFilter;
    public GameObject										starFilter;
    public GameObject										yesterdayFilter;
    public GameObject										todayFilter;
    public GameObject										allFillter;
    private enum Period { All = 0, Today = 1, Yesterday = 2 };
    /// <summary>
    /// Its integer value is sent as the period parameter by LoadWebData; StartTab sets it to Today.
    /// </summary>
    Period													period;
    public GameObject										periodGameobject;
    bool													localFlag = false;
    /// <summary>
    /// Self rank from the last loaded list; 0 or below is shown as out of range.
    /// </summary>
    int														selfRank = -1;
    public GameObject										selfRankGameObject;
    public UILabel											selfRankLabel;
    public UILabel											selfScoreLabel;
    public GameObject										messageWindow;
    public UILabel											messageText;
    public GameObject										touchFillter;
    [SerializeField] GameObject								strokeRankingButton;			//誰かの打数を表示する
    [SerializeField] UILabel								strokeTypeLabel;				//打数か、食った数か
    [SerializeField] UILabel								nextLabel;
    [SerializeField] UILabel								prevLabel;
    [SerializeField] UISprite								dailyButtonFillter;
    [SerializeField] UISprite								overRallButtonFillter;
    [SerializeField] GameObject								dailyButton;
    [SerializeField] GameObject								overRallButton;
	/// <summary>
	/// Set by LoadRanking. Together with battleFlag, which is checked first, it selects the cache
	/// slot that GetRankList and SetRankList use.
	/// </summary>
	public bool												strokeFlag = false;

	/// <summary>
	/// Indexed by GetStrokeTypeText with StrokeType values; in each language both entries hold the
	/// same text.
	/// </summary>
	string[]												strokeTextJp = { "Coin", "Coin" };
	string[]												strokeTextEn = { "Coin", "Coin" };
	/// <summary>
	/// Indexed by DateType value, in the order Today, Yesterday, OneWeek.
	/// </summary>
	string[]												dateTextJp = { "今日", "昨日", "過去7日" };
	string[]												dateTextEn = { "Today", "Yesterday", "Week" };
	#endregion

	#region enum

	/// <summary>
	/// Values index the second dimension of strokeRankList, and value plus one is sent as
	/// category_id. Max is only a count, not a real type.
	/// </summary>
	public enum StrokeType
    {
        Stroke, //打数
        Eat,
        Max,
    }

    /// <summary>
    /// Values index the first dimension of strokeRankList and are sent as date_type; Max is the
    /// count used for wrap-around.
    /// </summary>
    public enum DateType
    {
        Today,      //今日
        Yesterday,  //昨日
        OneWeek,    //過去一週間
        Max,
    }

    [System.Serializable]
    public class RankList
    {
        [System.Serializable]
        public class Rank
        {
            public int rankNo;
            public int point;
            public int point2;
            public string userName;
            public string countryCode;
            public string insertTime;
        }

        /// <summary>
        /// Entries in rank order. CreateIndexList shows at most indexMax of them, and Switch reads
        /// later ones as the list scrolls.
        /// </summary>
        public RankList.Rank[] rankList;
        public int selfRank;
        public int selfScore;
        public int selfScore2;
    }

    [System.Serializable]
    public class RankListEvent
    {
        [System.Serializable]
        public class SelfRank
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
        }

        [System.Serializable]
        public class EventUserRankList
        {
            public string deviceId;
            public int userRank;
            public string userName;
            public string countryCode;
            public string updateDatetime;
            public int userValue;
            public int userValue2;
        }

        public RankListEvent.SelfRank SelfUserRankDto;
        public RankListEvent.EventUserRankList[] EventUserRankDtoList;
    }
    #endregion

    #region プロパティ

    /// <summary>
    /// Whether SetScoreNewVersion has already sent the Normal or Difficult score. They are static,
    /// so InitSetScoreNewVersion sends each score at most once while these fields live.
    /// </summary>
    private static bool NormalStarSave = false;
    private static bool DifficultStarSave = false;
    /// <summary>
    /// Current coin ranking selection; static, so it persists when the ranking is reopened.
    /// </summary>
    private static StrokeType strokeType = StrokeType.Stroke;
    private static DateType dateType = DateType.Today;
    /// <summary>
    /// Coin ranking cache indexed [dateType, strokeType]: 3 date types by 2 stroke types.
    /// </summary>
    public static RankingManager.RankList[,] strokeRankList = new RankingManager.RankList[3, 2];

    /// <summary>
    /// Reads or writes the strokeRankList cell for the current dateType and strokeType. If either
    /// is Max, the getter returns null and the setter does nothing. For example, Yesterday with Eat
    /// uses cell [1, 1].
    /// </summary>
    public static RankingManager.RankList StrokeRankList
    {
        get
        {
            if (dateType == DateType.Max || strokeType == StrokeType.Max)
            {
                return null;
            }

            return strokeRankList[(int)dateType, (int)strokeType];
        }

        set
        {
            if (dateType == DateType.Max || strokeType == StrokeType.Max)
            {
                return;
            }
            strokeRankList[(int)dateType, (int)strokeType] = value;
        }
    }

    #endregion

    #region パブリックメソッド

    void Awake()
    {}

	// Use this for initialization
	void Start ()
    {
        // Rows stay hidden until CreateIndexList fills them.
        this.indexListObject.SetActive(false);

        // Captured before any scrolling, so InitPanel can restore it later.
        this.clipOffset = this.panel.clipOffset;

        this.CloseMessageWindow();

        // Sends the current star score if it has not been sent yet for this world mode.
        RankingManager.InitSetScoreNewVersion();
    }

    void SetRanking()
    {
		// Loads the ranking chosen by world mode and starRankingFlag, neither badge nor coin.
		this.LoadRanking (false,false);
    }

    void SetBattleRanking()
    {
        // Loads the badge ranking.
        this.LoadRanking(true, false);
    }

	void SetStrokeRanking()
	{
		// Ignored while the loading or error message is shown, so the date and type buttons cannot
		// stack requests.
		if (this.messageWindow.activeInHierarchy) {
			return;
		}
		this.LoadRanking (false, true);
	}

	/// <summary>
	/// Shared entry point for every ranking kind; the flags set here decide the cache slot, the
	/// buttons shown and the request sent.
	/// </summary>
	private void LoadRanking( bool badgeFlag, bool strokeFlag ) {
        // A request is still running, and its callback will clear touchFlag.
        if (this.touchFlag) {
            return;
        }

        this.touchFlag = true;
        // These flags must be set before GetRankList is called below, since it picks the cache
        // slot from them.
        this.battleFlag = badgeFlag;
        this.strokeFlag = strokeFlag;

		if (this.strokeRankingButton != null) {
			this.strokeRankingButton.SetActive(strokeFlag);
		}

		// Daily and overall buttons appear only for badge and coin rankings. The badge ranking
		// enables the daily button's filter sprite, the coin ranking the overall one.
		if (battleFlag) {
            dailyButton.gameObject.SetActive(true);
            overRallButton.gameObject.SetActive(true);

            this.dailyButtonFillter.enabled = true;
            this.overRallButtonFillter.enabled = false;
        }
		else if(strokeFlag)
		{
            dailyButton.gameObject.SetActive(true);
            overRallButton.gameObject.SetActive(true);

            this.dailyButtonFillter.enabled = false;
            this.overRallButtonFillter.enabled = true;
        }else {
            dailyButton.gameObject.SetActive(false);
            overRallButton.gameObject.SetActive(false);
        }

		if (GetRankList () != null) {
			// Cache expiry: if this slot holds data and the last success is over 600 seconds old,
			// every slot is cleared, not just this one, so the load below fetches fresh data.
			if ((System.DateTime.Now - successTime).TotalSeconds > reloadTime) {
				SetRankListNull ();
			}
		}

		// Resets scrolling and topIndex before the rows are rebuilt.
		this.InitPanel ();

		if (starRankingFlag == false) 
		{
			this.LoadWebData ();
		} else {
			this.LoadWebDataStar ();
		}
	}

	#region UnityEngineメソッド

	// Update is called once per frame
	void Update () {
		if (this.offsetObject != null) {
			// Tells the back-button handler whether the ranking view is showing.
			AndroidBackButtonCustom.NormalRankingFlag = this.offsetObject.activeSelf;
		} else {
			AndroidBackButtonCustom.NormalRankingFlag = false;
		}

		// Escape closes the ranking window while it is open.
		if( Input.GetKeyDown( KeyCode.Escape ) && messageWindowPanel && messageWindowPanel.gameObject.activeSelf )
		{
			messageWindowPanel.openFlag = false;
		}

		// While the window is closed, the ranking content is hidden and scrolling is not
		// processed.
		if(this.messageWindowPanel.gameObject.activeSelf == false) {
			this.offsetObject.SetActive(false);
			return;
		} else {
			this.offsetObject.SetActive(true);
		}

		this.Switch ();
	}

	#endregion

    /// <summary>
    /// Picks the cache slot for the current view: battleFlag first, then strokeFlag, then the world
    /// mode. Returns null for any other world mode or for an empty slot.
    /// </summary>
    RankList GetRankList()
    {
        if (battleFlag)
        {
            return badgeRankList;
        }
		else if (strokeFlag) {
			return StrokeRankList;
		}
		else if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            return normalRankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            return eventRankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            return difficultRankList;
        }
        return null;
    }

    /// <summary>
    /// Writes to the same slot GetRankList reads, tested in the same order, and points tempRankList
    /// at it. For an unmatched world mode nothing is stored and tempRankList is left unchanged.
    /// </summary>
    void SetRankList(RankList rankList)
    {
        if (battleFlag)
        {
            badgeRankList = rankList;
            this.tempRankList = rankList;
        }
		else if (strokeFlag) {
			StrokeRankList = rankList;
			this.tempRankList = rankList;
		}
		else if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            normalRankList = rankList;
            this.tempRankList = rankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            eventRankList = rankList;
            this.tempRankList = rankList;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            difficultRankList = rankList;
            this.tempRankList = rankList;
        }
    }

    void SetRankListFromRankListEvent(RankingManager.RankListEvent rankListEvent)
    {
        // A missing or empty event list stores nothing; LoadWebDataSuccess then treats the load as
        // failed, because tempRankList stays null.
        if (rankListEvent == null || rankListEvent.EventUserRankDtoList == null
            || rankListEvent.EventUserRankDtoList.Length <= 0)
        {
            return;
        }

        RankingManager.RankList rankingManagerRankList = new RankingManager.RankList();
        // Same length as the source; a null source entry leaves a null slot, which CreateIndexList
        // skips.
        rankingManagerRankList.rankList = new RankingManager.RankList.Rank[rankListEvent.EventUserRankDtoList.Length];

        for (int i = 0, count = rankListEvent.EventUserRankDtoList.Length; i < count; i++)
        {
            if (rankListEvent.EventUserRankDtoList[i] == null)
            {
                continue;
            }

            rankingManagerRankList.rankList[i] = new RankingManager.RankList.Rank();
            rankingManagerRankList.rankList[i].rankNo = rankListEvent.EventUserRankDtoList[i].userRank;
            rankingManagerRankList.rankList[i].point = rankListEvent.EventUserRankDtoList[i].userValue;
            rankingManagerRankList.rankList[i].point2 = rankListEvent.EventUserRankDtoList[i].userValue2;
            rankingManagerRankList.rankList[i].userName = rankListEvent.EventUserRankDtoList[i].userName;
            rankingManagerRankList.rankList[i].countryCode = rankListEvent.EventUserRankDtoList[i].countryCode;
            rankingManagerRankList.rankList[i].insertTime = rankListEvent.EventUserRankDtoList[i].updateDatetime;
        }

        if (rankListEvent.SelfUserRankDto != null)
        {
            rankingManagerRankList.selfRank = rankListEvent.SelfUserRankDto.userRank;
            rankingManagerRankList.selfScore = rankListEvent.SelfUserRankDto.userValue;
            rankingManagerRankList.selfScore2 = rankListEvent.SelfUserRankDto.userValue2;
        }
        else
        {
            // No self entry: rank -1 is shown as out of range by SetRankingData.
            rankingManagerRankList.selfRank = -1;
            rankingManagerRankList.selfScore = 0;
            rankingManagerRankList.selfScore2 = 0;
        }

        this.SetRankList(rankingManagerRankList);
    }

    void SetRankListNull()
    {
        // Clears every cached ranking at once, including all six coin cells, so the expiry of one
        // kind reloads all kinds.
        RankingManager.badgeRankList	= null;
		Array.Clear(RankingManager.strokeRankList, 0, RankingManager.strokeRankList.Length);
        RankingManager.normalRankList	= null;
        RankingManager.eventRankList		= null;
        RankingManager.difficultRankList	= null;
    }

    /// <summary>
    /// Rebuilds the rows for the current cache slot: destroys the old rows, clones the template up
    /// to indexMax times, fills their texts and stacks them indexHeight apart.
    /// </summary>
    public void CreateIndexList()
    {
        this.tempRankList = GetRankList();

        if (this.tempRankList == null)
        {
            return;
        }

        for (int i = 0; i < this.indexList.Count; i++)
        {
            ObveZa.Basic.GameObject.Destroy(this.indexList[i].gameObject);
        }
        this.indexList.Clear();

        if (!this.indexOriginal.gameObject.activeSelf)
        {
            this.indexOriginal.gameObject.SetActive(true);
        }

		// Star rankings prefix points with a star and badge rankings add a Coin suffix; for coin
		// rankings SetStrokePointName replaces both.
		string pointName1	=	this.battleFlag	?	string.Empty	:	"★";
		string pointName2	=	this.battleFlag ?	"Coin"			:	string.Empty;
		SetStrokePointName( ref pointName1, ref pointName2 );

        // With 35 entries only 20 rows are made, and Switch reuses them for rank 21 onward.
        this.indexNum = this.tempRankList.rankList.Length;
        if (this.indexNum > RankingManager.indexMax)
        {
            this.indexNum = RankingManager.indexMax;
        }

        for (int i = 0; i < this.indexNum; i++)
        {
            GameObject parentObject	= (GameObject)GameObject.Instantiate(this.indexOriginal.gameObject);
			Transform	transform	= parentObject.transform;
			// Copies the template's parent, position and scale, so the clones sit in the same UI
			// hierarchy.
			transform.parent		= this.indexOriginal.transform.parent;
			transform.localPosition = this.indexOriginal.transform.localPosition;
			transform.localScale	= this.indexOriginal.transform.localScale;

            this.indexList.Add(parentObject.GetComponent<RankingIndex>());
            
            // コンテナの中身チェック
            if (this.tempRankList.rankList[i] != null &&
                this.tempRankList.rankList[i].point >= 0)
            {
				indexList[i].playerName.text        = tempRankList.rankList[i].userName;						// プレイヤーネーム
				// The rank shown is list position plus one, so entry 0 shows 1th; rankNo from the
				// reply is not used.
				indexList[i].rank.text              = (i + 1).ToString() + "th";								// ランク番号表記
				indexList[i].date.text              = tempRankList.rankList[i].insertTime;						// 登録日
				indexList[i].point.text             = pointName1 + tempRankList.rankList[i].point + pointName2;	// ★の数/Coin数
				indexList[i].stage.text             = tempRankList.rankList[i].point2 + " STAGE";				// ステージの数
				indexList[i].country.text           = tempRankList.rankList[i].countryCode;						// 国名表記
				indexList[i].countrySprite.spriteName		= tempRankList.rankList[i].countryCode.ToUpper();	// 国名アイコンの変更
				// The stage count is hidden for badge and coin rankings and when it is zero or
				// less.
				indexList[i].stage.alpha            = (this.battleFlag || this.strokeFlag || tempRankList.rankList[i].point2 <= 0) ? 0 : 1;
            }

            this.vecTemp = this.indexList[i].transform.localPosition;
            // y = template y + i * indexHeight, so row 2 sits 180 units below the template.
            this.vecTemp.y = this.indexOriginal.transform.localPosition.y + i * RankingManager.indexHeight;
            this.indexList[i].transform.localPosition = this.vecTemp;
        }

        this.indexOriginal.gameObject.SetActive(false);
        this.indexListObject.SetActive(true);
    }

    /// <summary>
    /// Recycles rows while the panel scrolls. Moving up sends the highest row that passed limitTop
    /// below the lowest row, and moving down sends the lowest row under limitBottom above the
    /// highest; topIndex follows each move. All rows are then sorted top to bottom and refilled
    /// from topIndex.
    /// </summary>
    void Switch()
    {
        this.tempRankList = GetRankList();

        // There is nothing to scroll until a list and rows exist and both scroll limits are
        // assigned.
        if (this.tempRankList == null || this.tempRankList.rankList == null ||
            this.indexList == null || this.indexList.Count <= 0 || this.panel == null ||
            this.limitTop == null || this.limitBottom == null)
        {
            return;
        }

		string pointName1	=  this.battleFlag	?	string.Empty :	"★";
		string pointName2	=  this.battleFlag	?	"Coin"		 :	string.Empty;
		SetStrokePointName( ref pointName1, ref pointName2 );

        Vector3 difference = this.panel.transform.localPosition - this.oldPnaelPosition;
        this.oldPnaelPosition = this.panel.transform.localPosition;

        // No vertical movement since the last frame, so the rows stay where they are.
        if (difference.y == 0)
        {
            return;
        }

        // Snapshot used later to sort rows by height; if any row is inactive, the whole update is
        // skipped.
        RankingIndex[] indexListCopy = new RankingIndex[this.indexList.Count];
        for (int j = 0, count = this.indexList.Count; j < count; j++)
        {
            if (this.indexList[j] == null)
            {
                continue;
            }

            if (!this.indexList[j].gameObject.activeSelf)
            {
                return;
            }

            indexListCopy[j] = this.indexList[j];
        }

        // One pass per row, so a fast scroll can recycle up to indexCount rows in a single frame.
        for (int k = 0, indexCount = this.indexList.Count; k < indexCount; k++)
        {
            GameObject maxObject = null;
            GameObject minObject = null;

            // Finds the highest and lowest rows by local y.
            for (int j = 0, count = this.indexList.Count; j < count; j++)
            {
                if (this.indexList[j] == null)
                {
                    continue;
                }

                if (maxObject == null || maxObject.transform.localPosition.y < this.indexList[j].transform.localPosition.y)
                {
                    maxObject = this.indexList[j].gameObject;
                }

                if (minObject == null || minObject.transform.localPosition.y > this.indexList[j].transform.localPosition.y)
                {
                    minObject = this.indexList[j].gameObject;
                }
            }

            if (maxObject == null || minObject == null)
            {
                return;
            }

            //上
            if (this.tempRankList.rankList.Length > this.topIndex + indexCount &&
                difference.y > 0)
            {
                if (maxObject.transform.position.y > this.limitTop.transform.position.y)
                {
                    // offset has a negative y, so the row lands one step below the current lowest
                    // row.
                    maxObject.transform.localPosition = minObject.transform.localPosition + this.offset;
                    this.topIndex++;
                }
            }
            else if (0 < this.topIndex && difference.y < 0)
            {
                if (minObject.transform.position.y < this.limitBottom.transform.position.y)
                {
                    // Subtracting offset puts the row one step above the highest row.
                    minObject.transform.localPosition = maxObject.transform.localPosition - this.offset;
                    this.topIndex--;
                }
            }
        }

        if (indexListCopy != null || indexListCopy.Length > 0)
        {
            for (int j = 0, count = this.indexList.Count; j < count; j++)
            {
                // Bubble sort by descending local y, so indexListCopy[0] ends up as the top row.
                for (int k = 0, last = count - 1; k < last; k++)
                {
                    if (indexListCopy[k] == null || indexListCopy[k + 1] == null ||
                        indexListCopy[k].transform.localPosition.y > indexListCopy[k + 1].transform.localPosition.y)
                    {
                        continue;
                    }

                    RankingIndex tempSwap = indexListCopy[k];
                    indexListCopy[k] = indexListCopy[k + 1];
                    indexListCopy[k + 1] = tempSwap;
                }
            }

            int topIndexCopy = this.topIndex;
            int max = this.tempRankList.rankList.Length;
            // Refills rows top to bottom with entries from topIndex on, stopping at the end of the
            // list; with topIndex 3 the top row shows 4th.
            for (int j = 0, count = indexListCopy.Length; j < count; j++)
            {
                if (max <= topIndexCopy)
                {
                    break;
                }

                if (indexListCopy[j] == null || !indexListCopy[j].gameObject.activeSelf)
                {
                    continue;
                }

                indexListCopy[j].playerName.text		= this.tempRankList.rankList[topIndexCopy].userName;						// プレイヤーネーム
                indexListCopy[j].rank.text				= (topIndexCopy + 1).ToString() + "th";										// ランク番号表記
                indexListCopy[j].date.text				= this.tempRankList.rankList[topIndexCopy].insertTime;						// 登録日
                indexListCopy[j].point.text				= pointName1 + this.tempRankList.rankList[topIndexCopy].point + pointName2;	// ★の数/Coin数
                indexListCopy[j].stage.text				= this.tempRankList.rankList[topIndexCopy].point2 + " STAGE";				// ステージの数
                indexListCopy[j].country.text			= this.tempRankList.rankList[topIndexCopy].countryCode;						// 国名表記
                indexListCopy[j].countrySprite.spriteName		= this.tempRankList.rankList[topIndexCopy].countryCode.ToUpper();			// 国名アイコンの変更
                indexListCopy[j].stage.alpha            = (this.battleFlag || this.strokeFlag || this.tempRankList.rankList[topIndexCopy].point2 <= 0) ? 0 : 1;

                topIndexCopy++;
            }
        }
    }

    /// <summary>
    /// Returns the list to its start: the top row shows the first entry and the panel is back at
    /// the origin with its original clip offset.
    /// </summary>
    public void InitPanel()
    {
        this.topIndex = 0;
        this.oldPnaelPosition = new Vector3();

        this.panel.transform.localPosition = Vector3.zero;
        this.panel.clipOffset = this.clipOffset;
    }

    void StartTab()
    {
        // Opens the tab view on the Today period without changing starRankingFlag.
        this.period = Period.Today;
        this.SwitchTab(string.Empty);
    }

    void SwitchTab(string tabName)
    {
		//このままのトップ補正は動かないから一度入れる
		switch(tabName)
		{
		// The Star and World tab names set starRankingFlag and return early if it already has that
		// value; any other name keeps the flag as it is.
		case "Star" :		{ if( starRankingFlag == true ) { return; } starRankingFlag = true; } break;
		case "World" :		{ if( starRankingFlag == false) {return; } starRankingFlag = false;	} break;
		}

        // Star view: star filter off, world filter on, period selector hidden. The world view does
        // the reverse and also hides the self rank.
        if (this.starRankingFlag)
        {
            if (this.starFilter.activeSelf)
            {
                this.starFilter.SetActive(false);
            }

            if (!this.worldFilter.activeSelf)
            {
                this.worldFilter.SetActive(true);
            }

            if (this.periodGameobject.activeSelf)
            {
                this.periodGameobject.SetActive(false);
            }
        }
        else
        {
            if (!this.starFilter.activeSelf)
            {
                this.starFilter.SetActive(true);
            }

            if (this.worldFilter.activeSelf)
            {
                this.worldFilter.SetActive(false);
            }

            if (!this.periodGameobject.activeSelf)
            {
                this.periodGameobject.SetActive(true);
            }

            if (this.selfRankGameObject.activeSelf) {
                this.selfRankGameObject.SetActive(false);
            }
        }

        // In the world view each period filter is turned off only for the selected period; in the
        // star view all three stay on.
        if (!this.starRankingFlag && this.period == Period.Yesterday)
        {
            if (this.yesterdayFilter.activeSelf)
            {
                this.yesterdayFilter.SetActive(false);
            }
        }
        else
        {
            if (!this.yesterdayFilter.activeSelf)
            {
                this.yesterdayFilter.SetActive(true);
            }
        }

        if (!this.starRankingFlag && this.period == Period.Today)
        {
            if (this.todayFilter.activeSelf)
            {
                this.todayFilter.SetActive(false);
            }
        }
        else
        {
            if (!this.todayFilter.activeSelf)
            {
                this.todayFilter.SetActive(true);
            }
        }

        if (!this.starRankingFlag && this.period == Period.All)
        {
            if (this.allFillter.activeSelf)
            {
                this.allFillter.SetActive(false);
            }
        }
        else
        {
            if (!this.allFillter.activeSelf)
            {
                this.allFillter.SetActive(true);
            }
        }

		if (this.starRankingFlag == false) 
		{
			this.LoadWebData ();
		} else {
			this.LoadWebDataStar ();
		}
    }

    void LoadWebData()
    {
        // Cached data is shown without a request. Otherwise the request posts device id, country,
        // period and sort type, and a loading message is shown with the touch filter on.
        if ( GetRankList() != null )
        {
            this.SetRankingData();
            return ;
        }

		// ランキングを開くときに更新ボタンと同じ機能にした
        JsonOperation jo = JsonManager.Create( "https://ranking.example/HittingBall_2Web/rest/battle/loadRankingList",
                                               this.LoadWebDataSuccess,
                                               this.LoadWebDataFailure,
                                               null,
                                               new string[]{ "device_id", Global.deviceId,
                                               "country_code", Global.country,
                                               "period", ((int)this.period).ToString(),
                                               "sort_type", "2" });
        // The reply arrives through LoadWebDataSuccess or LoadWebDataFailure.
        jo.Start();

        this.OpenMessageWindow("Loading...", true);
    }

	// ★LoadWebDataを複製して呼ぶ先だけ変えて、修正
	void LoadWebDataStar()
	{
		// Cached data is shown without a request. Otherwise the request depends on the view: badge
		// sends category_id 1, coin sends stroke and date type, Normal sends 2 and Difficult sends
		// 1.
		if ( GetRankList() != null )
		{
			this.SetRankingData();
			return ;
		}

		if (this.battleFlag) {

			// ランキングを開くときに更新ボタンと同じ機能にした
			JsonOperation jo = JsonManager.Create("https://ranking.example/HittingBall_2Web/rest/battle/loadUserRank2",
			                                      this.LoadWebDataSuccess,
			                                      this.LoadWebDataFailure,
			                                      null,
			                                      new string[]{ "device_id", Global.deviceId,
			                                      "category_id", "1" });
			jo.Start();

			this.OpenMessageWindow ("Loading...", true);

			///今日ボタン
			dailyButton.gameObject.SetActive(true);
			overRallButton.gameObject.SetActive(true);
			this.dailyButtonFillter.enabled = true;
			this.overRallButtonFillter.enabled = false;
		}
		else if(strokeFlag)
		{
            // category_id is strokeType + 1, so Stroke sends 1 and Eat sends 2; date_type is the
            // DateType value.
            JsonOperation jo = JsonManager.Create("https://ranking.example/HittingBall_2Web/rest/battle/loadNadeEsaRank",
                                      this.LoadWebDataSuccess,
                                      this.LoadWebDataFailure,
                                      null,
                                      new string[]{ "device_id", Global.deviceId,
                                      "category_id", ((int)strokeType + 1).ToString(),
                                      "date_type", ((int)dateType).ToString() });
            jo.Start();

            this.OpenMessageWindow("Loading...", true);

            dailyButton.gameObject.SetActive(true);
            overRallButton.gameObject.SetActive(true);

            this.dailyButtonFillter.enabled = false;
            this.overRallButtonFillter.enabled = true;

        }else {

			if (WorldManager.worldMode == WorldManager.Mode.Normal ||
                WorldManager.worldMode == WorldManager.Mode.Difficult) {

				// ランキングを開くときに更新ボタンと同じ機能にした
				JsonOperation jo = JsonManager.Create("https://ranking.example/HittingBall_2Web/rest/battle/loadUserRank2",
				                                      this.LoadWebDataSuccess,
				                                      this.LoadWebDataFailure,
				                                      null,
				                                      new string[]{ "device_id", Global.deviceId,
				                                      "category_id", WorldManager.worldMode == WorldManager.Mode.Normal ? 2.ToString() : 1.ToString() });
				jo.Start();
				this.OpenMessageWindow("Loading...", true);

				dailyButton.gameObject.SetActive(false);
				overRallButton.gameObject.SetActive(false);
			} else {
				// Other world modes have no star ranking: the tap lock is released and nothing
				// loads.
				this.touchFlag = false;
			}
        }
	}

	void LoadWebDataSuccess( JsonOperation jo )
	{
		this.tempRankList = null;
		// Event1 replies have a different shape and are converted first; all other replies parse
		// straight into RankList.
		if (!this.battleFlag && !this.strokeFlag && WorldManager.worldMode == WorldManager.Mode.Event1) {
			this.SetRankListFromRankListEvent( jo.GetJson<RankingManager.RankListEvent>() );
		} else {
			this.SetRankList (jo.GetJson<RankingManager.RankList> ());
		}

        // Only SetRankList sets tempRankList, so an unmatched slot or an empty event list ends
        // here as a failure.
        if (this.tempRankList == null) {
            LoadWebDataFailure (jo);
            return;
        }

		// Stamps the shared cache time that LoadRanking compares with reloadTime.
		RankingManager.successTime = DateTime.Now;

        this.SetRankingData();
    }

    /// <summary>
    /// Shows the current slot: releases the tap lock, fills the reload notice, self rank and self
    /// score, rebuilds the rows, hides the message and opens the ranking window.
    /// </summary>
    void SetRankingData()
    {
		this.touchFlag = false;

        this.tempRankList = GetRankList();

        if (this.tempRankList == null)
        {
            return;
        }

        this.selfRank = this.tempRankList.selfRank;

        // 600 / 60 = 10, shown as minutes in the notice.
        int reloadTimeToMinutes = RankingManager.reloadTime / 60;// 10
        this.reloadLabel.text = (MainManager.instance.GetLanguageIsJapanese(false) ? "※ランキングは" + reloadTimeToMinutes + "分毎に更新されます。" : "Updated every " + reloadTimeToMinutes + " minutes.");
		if (this.starRankingFlag) {
			if (MainManager.instance.GetLanguageIsJapanese(false)) {
				// The rank is shown only when it is positive and the player has at least one star;
				// otherwise out of range is shown.
				if (this.selfRank > 0 && WorldManager.getStageStarsNum () > 0) {
					selfRankLabel.text = GetRankText() + "の順位 : " + RankingManager.rankingColor + this.selfRank + "位";
				} else {
					selfRankLabel.text = GetRankText() + "の順位 : " + RankingManager.rankingColor + "圏外";
				}
			} else {
				if (this.selfRank > 0 && WorldManager.getStageStarsNum () > 0) {
					selfRankLabel.text = GetRankText() + " : " +  RankingManager.rankingColor + this.selfRank;
				} else {
					selfRankLabel.text = GetRankText() + " : " + RankingManager.rankingColor + "out of range";
				}
			}

			if (!this.selfRankGameObject.activeSelf) {
				this.selfRankGameObject.SetActive(true);
			}
		}
        int selfScore = 0;
        // For badge and coin rankings the self score comes from the server; otherwise it is the
        // local star count. A higher server badge count also raises the saved badgeNum.
        if (this.battleFlag)
        {
            selfScore = this.tempRankList.selfScore;

            if (selfScore > 0 && SaveData.instance.data.badgeNum < selfScore)
            {
                SaveData.instance.data.badgeNum = selfScore;
            }
        }
        else if (this.strokeFlag)
        {
            selfScore = this.tempRankList.selfScore;
        }
        else
        {
            selfScore = WorldManager.getStageStarsNum();
        }

        // Clamps a negative selfScore in the cached list to zero.
        if (this.tempRankList.selfScore < 0)
        {
            this.tempRankList.selfScore = 0;
        }

        this.selfScoreLabel.text = selfScore.ToString();

        this.CreateIndexList();

        this.CloseMessageWindow();

        this.messageWindowPanel.openFlag = true;

        SetStrokeButton();
    }

    /// <summary>
    /// Releases the tap lock and opens the window with an error message, with the touch filter
    /// turned off.
    /// </summary>
    void LoadWebDataFailure(JsonOperation jo)
    {
		this.touchFlag = false;

        this.messageWindowPanel.openFlag = true;

        this.OpenMessageWindow("Network error", false);
    }

    /// <summary>
    /// Shows the message window and sets the touch filter to fillterFlag, which callers pass as
    /// true while loading.
    /// </summary>
    void OpenMessageWindow(string message, bool fillterFlag)
    {
        if (!this.messageWindow.activeSelf)
        {
            this.messageWindow.SetActive(true);
        }

        if (this.touchFillter.activeSelf != fillterFlag)
        {
            this.touchFillter.SetActive(fillterFlag);
        }

        this.messageText.text = message;
    }

    /// <summary>
    /// Closing the window turns the touch filter back on.
    /// </summary>
    void CloseMessageWindow()
    {
        this.messageWindow.SetActive(false);
        this.touchFillter.SetActive(true);
    }

    void TouchBackButton()
    {
        // Returns to stage select when the ranking was opened from there, otherwise to mode
        // select.
        if (RankingManager.stageSelectToRankingFlag)
        {
			SceneManager2.instance.Load ("StageSelect000");
        }
        else
        {
			SceneManager2.instance.Load ("ModeSelect");
        }
    }

    public static void InitSetScoreNewVersion()
	{
		// Sends the star score only in Normal or Difficult, and only while that mode's sent flag
		// is unset.
		bool isFirstUpdate = false;

		isFirstUpdate |=	( WorldManager.worldMode == WorldManager.Mode.Normal		&& !NormalStarSave );
		isFirstUpdate |=	( WorldManager.worldMode == WorldManager.Mode.Difficult	&& !DifficultStarSave );

		if( isFirstUpdate )
		{
			SetScoreNewVersion();
		}
    }

    public static void SetScoreNewVersion()
    {
		// Posts the star total and the star count for Normal (category 2) or Difficult (category
		// 1) with no callbacks given, then marks that mode as sent. Other modes send nothing.
		if (WorldManager.worldMode == WorldManager.Mode.Normal ||
			WorldManager.worldMode == WorldManager.Mode.Difficult)
		{
			JsonOperation jo = JsonManager.Create( "https://ranking.example/HittingBall_2Web/rest/battle/updateUserScore2",
				new string[]{ "device_id", Global.deviceId,
					"category_id", WorldManager.worldMode == WorldManager.Mode.Normal ?
					2.ToString() :
					1.ToString(),
					"user_score", WorldManager.getStageStarsNum(WorldManager.worldMode).ToString(),
					"user_score2", 
					WorldManager.GetStageStarsCount().ToString()} );
			jo.Start();

			if( WorldManager.worldMode == WorldManager.Mode.Normal )
			{
				NormalStarSave = true;
			}
			else if ( WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				DifficultStarSave = true;
			}
		}
    }

	///以下　打数、食った数ランキング作成用

	//打数、食った数の切り替えボタン
	private void ChangeStrokeType()
	{
		// Cycles Stroke to Eat and back to Stroke, then reloads; the cache slot changes with it.
		int changeStrokeType = (int)strokeType + 1;
		if( changeStrokeType == (int)StrokeType.Max )
		{
			changeStrokeType = (int)StrokeType.Stroke;
		}

		strokeType	= (StrokeType)changeStrokeType;
		
		this.SetStrokeRanking();
	}

	//日付を切り替え
	private void SetRankingNext()
	{
		// Cycles Today, Yesterday, OneWeek, then back to Today.
		int changeDateType = (int)dateType + 1;
		if( changeDateType == (int)DateType.Max )
		{
			changeDateType = (int)DateType.Today;
		}

		dateType	= (DateType)changeDateType;

		this.SetStrokeRanking();
	}

	//日付を逆に切り替え
	private void SetRankingPrev()
	{
		// Steps back, wrapping from Today to OneWeek.
		int changeDateType = (int)dateType - 1;
		if( changeDateType < (int)DateType.Today )
		{
			changeDateType = (int)DateType.OneWeek;
		}

		dateType	= (DateType)changeDateType;

		this.SetStrokeRanking();
	}

	//ラベルを設定
	void SetStrokeButton()
	{
		bool isJapanese				= MainManager.Japanese(true);
		string[] dayTextMax			= isJapanese ? dateTextJp	: dateTextEn;

		// The labels name the neighbouring date types: +2 mod 3 gives the previous one and +1 mod
		// 3 the next. From Today, previous shows Week and next shows Yesterday.
		this.prevLabel.text			= dayTextMax[((int)dateType+2) % (int)DateType.Max];
		this.nextLabel.text			= dayTextMax[((int)dateType+1) % (int)DateType.Max];

		// Passing true gives the name of the other stroke type, the one the toggle switches to.
		this.strokeTypeLabel.text	= this.GetStrokeTypeText(true);
	}

	//ランキング表記をする部分
	string GetRankText()
	{
		// For coin rankings the rank heading is the selected date name, for example Yesterday.
		if (this.strokeFlag) {
			if (dateType == DateType.Max) {
				return string.Empty;
			}

			bool isJapanese				= MainManager.Japanese(true);
			string[] dayTextMax			= isJapanese ? dateTextJp	: dateTextEn;
			return dayTextMax[ (int)dateType ];
		}

		return MainManager.Japanese(true) ? "現在" : "Rank";
	}

	//打数 or 食った数の表記
	void SetStrokePointName(ref string pointName1, ref string pointName2)
	{
		// Coin rankings drop the star prefix and use the stroke type name as the suffix.
		if (this.strokeFlag) {
			pointName1 = string.Empty;
			pointName2 = this.GetStrokeTypeText(false);
		}
	}

	//打数 or 食った数の名前を取得
	string GetStrokeTypeText( bool offset )
	{
		if (strokeType == StrokeType.Max) {
			return string.Empty;
		}
		
		bool isJapanese				= MainManager.Japanese(true);
		string[] strokeTextMax		= isJapanese	?	strokeTextJp	:	strokeTextEn;
		// With offset true the next type is picked: Stroke gives index 1, and Eat wraps to 0.
		int index					= ((int)strokeType + (offset ? 1 : 0)) % (int)StrokeType.Max;
		return strokeTextMax[index];
	}

    #endregion
}
