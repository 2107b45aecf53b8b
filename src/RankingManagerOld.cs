/*
 * Drives a ranking screen that lists either scores downloaded as JSON or scores kept in local save
 * data. SwitchTab updates the local, star and period state, toggles the tab filter objects to
 * match, and sends a request. The success callback stores the parsed RankList, fills the self-rank
 * label in star mode, and calls CreateIndexList, which clones a template row once per non-zero
 * entry and stacks the clones downward. A message window shows loading and error text, and a tap
 * closes it only when it was opened without the touch filter.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;
using System;
using ZDatabase;
using ObveZa.MonoBehaviour.Coroutine;

/// <summary>
/// ランキング画面UI
/// </summary>
public class RankingManagerOld : MonoBehaviour {

    /// <summary>
    /// ランキングランキング下限
    /// </summary>
    private const int indexMax = 100;

    /// <summary>
    /// ランキングランキングインターバル
    /// </summary>
    private const float indexHeight = 90f;

    /// <summary>
    /// Scratch vector reused while repositioning each cloned row in CreateIndexList.
    /// </summary>
    private Vector3 vecTemp;

    /// <summary>
    /// ランキングリスト
    /// </summary>
    private List<RankingIndex> indexList = new List<RankingIndex>();

    /// <summary>
    /// ランクイン一覧
    /// </summary>
    public static bool stageSelectToRankingFlag;

    /// <summary>
    /// ランキング見本
    /// </summary>
    public RankingIndex indexOriginal;

    /// <summary>
    /// UIScrollViewのUIPanel
    /// </summary>
    public UIPanel dragPanel;


    /// <summary>
    /// ランキング本体
    /// </summary>
    public RankList rankList;

    /// <summary>
    /// 自身のランク
    /// </summary>
    private int selfRank = -1;

    /// <summary>
    /// ランキング期間
    /// </summary>
    private Period period;

    /// <summary>
    /// ランキング期間切替え本体
    /// </summary>
    public GameObject periodGameobject;


    /// <summary>
    /// ランキング期間
    /// </summary>
    enum Period
    {
        /// <summary>
        /// The numeric values 0, 1 and 2 of this enum are what LoadWebData sends as the period
        /// parameter, so reordering the members changes the request.
        /// </summary>
        All,
        Today,
        Yesterday
    }
    ;

    /// <summary>
    /// ローカルランキング
    /// </summary>
    private bool localFlag;

    /// <summary>
    /// スターランキング
    /// </summary>
    private bool starRankingFlag;

    /// <summary>
    /// 通信オペレーション
    /// </summary>
    private JsonOperation operation;

    /// <summary>
    /// 自分のランクオブジェクト
    /// </summary>
    public GameObject selfRankGameObject;

    /// <summary>
    /// 自分のランクラベル
    /// </summary>
    public UILabel selfRankLabel;

    /// <summary>
    /// メッセージウィンドウ
    /// </summary>
    public GameObject messageWindow;

    /// <summary>
    /// メッセージテキスト
    /// </summary>
    public UILabel messageText;

    /// <summary>
    /// タッチフィルター
    /// </summary>
    public GameObject touchFillter;

    /// <summary>
    /// ローカルフィルター
    /// </summary>
    public GameObject localFilter;
    /// <summary>
    /// ワールドフィルター
    /// </summary>
    public GameObject worldFilter;
    /// <summary>
    /// スターランキングフィルター
    /// </summary>
    public GameObject starFilter;
    /// <summary>
    /// 昨日ランキングフィルター
    /// </summary>
    public GameObject yesterdayFilter;
    /// <summary>
    /// 今日ランキングフィルター
    /// </summary>
    public GameObject todayFilter;
    /// <summary>
    /// 全期間ランキングフィルター
    /// </summary>
    public GameObject allFillter;

    /// <summary>
    /// ユーザー名填入
    /// </summary>
    public UIInput uiInput;



    /// <summary>
    /// 起動時
    /// </summary>
    private void Awake() {

    }

    /// <summary>
    /// 開始時
    /// </summary>
    private void Start() {
        // StartIndexList does nothing; StartTab sets the initial tab state and sends the first
        // request, StartMessageWindow hides the message window, and StartUserName copies the saved
        // user name into the input field.
        StartIndexList();
        StartTab();
        StartMessageWindow();
        StartUserName();
    }

    /// <summary>
    /// フレーム毎
    /// </summary>
    private void Update() {
        // Runs each frame so that a tap can dismiss an error message.
        UpdateMessageWindow();
    }

    /// <summary>
    /// 一覧開始
    /// </summary>
    private void StartIndexList() {

    }

    /// <summary>
    /// ランキング設定
    /// </summary>
    public void CreateIndexList() {
        // Destroys rows from any earlier build, so a refresh after a tab switch does not stack new
        // rows on top of the old ones.
        for (int i = 0; i < indexList.Count; i++) {
            ObveZa.Basic.GameObject.Destroy(indexList[i].gameObject);
        }
        indexList.Clear();

        // The template is switched on before cloning because Instantiate copies its active state;
        // it is switched off again after the loop so that only the clones show.
        if (!indexOriginal.gameObject.activeSelf) {
            indexOriginal.gameObject.SetActive(true);
        }
        // In local mode the downloaded list is replaced with saved scores, in the order GetScore
        // returns them; rankNo is the zero-based index and point2 is the score as text.
        if (localFlag) {
            rankList = new RankList();
            List<Tbl_Score> list = SaveData.instance.GetScore();
            rankList.rankList = new RankList.Rank[list.Count];
            for (int j = 0; j < list.Count; j++) {
                rankList.rankList[j] = new RankList.Rank();
                rankList.rankList[j].countryCode = list[j].CountryCode;
                rankList.rankList[j].insertTime = list[j].InsertTime;
                rankList.rankList[j].point = list[j].Score;
                rankList.rankList[j].point2 = list[j].Score.ToString();
                rankList.rankList[j].userName = list[j].Name;
                rankList.rankList[j].rankNo = j;
            }
        }
        // Star rankings prefix the value with a star and normal rankings append pt, so a point2 of
        // 120 shows as ★120 or 120pt.
        string pointName1 = starRankingFlag ? "★" : string.Empty;
        string pointName2 = starRankingFlag ? string.Empty : "pt";
        for (int i = 0; i < rankList.rankList.Length; i++) {
            // Entries with zero points get no row and do not use up a row index, so later entries
            // move up.
            if (rankList.rankList[i].point == 0) {
                continue;
            }

            // Setting transform.parent keeps the world placement, so the local position and scale
            // are copied from the template afterward to match it inside the shared parent.
            GameObject indexClone = Instantiate(indexOriginal.gameObject) as GameObject;
            indexClone.transform.parent = indexOriginal.transform.parent;
            indexClone.transform.localPosition = indexOriginal.transform.localPosition;
            indexClone.transform.localScale = indexOriginal.transform.localScale;

            indexList.Add(indexClone.GetComponent<RankingIndex>());
            // row counts only the entries that are shown. Example: points of 500, 0 and 300 give
            // the third entry row 1, the rank text 2th, and a y equal to the template's y minus
            // 90.
            int row = indexList.Count - 1;
            if (rankList.rankList[i] != null) {
                indexList[row].playerName.text = rankList.rankList[i].userName;
                indexList[row].rank.text = (row + 1).ToString() + "th";
                indexList[row].date.text = rankList.rankList[i].insertTime;
                indexList[row].point.text = pointName1 + rankList.rankList[i].point2 + pointName2;
                indexList[row].country.text = rankList.rankList[i].countryCode;
                indexList[row].countrySprite.spriteName = rankList.rankList[i].countryCode.ToUpper();
            }
            // Each row sits indexHeight below the previous one, starting at the template's own y.
            vecTemp = indexList[row].transform.localPosition;
            vecTemp.y = indexOriginal.transform.localPosition.y - (row * indexHeight);
            indexList[row].transform.localPosition = vecTemp;
        }

        indexOriginal.gameObject.SetActive(false);
    }

    /// <summary>
    /// タブの初期化
    /// </summary>
    private void StartTab() {
        // An empty tab name matches no case in SwitchTab, so the initial state set here is kept
        // and SwitchTab only refreshes the filters and sends the first request.
        period = Period.Today;
        starRankingFlag = false;
        SwitchTab(string.Empty);
    }

    /// <summary>
    /// タブ切り替え
    /// </summary>
    /// <param name="tabName"></param>
    private void SwitchTab(string tabName) {
        // Each case returns early when its tab is already the current state, so pressing the
        // active tab sends no new request; the period tabs are also ignored while localFlag is
        // set.
        switch (tabName) {
            case "Local":
                if (localFlag) {
                    return;
                }
                localFlag = true;
                break;
            // Star clears localFlag; it returns early only when already in star mode outside local
            // mode.
            case "Star":
                if (starRankingFlag && !localFlag) {
                    return;
                }
                starRankingFlag = true;
                localFlag = false;
                break;
            case "World":
                if (!starRankingFlag && !localFlag) {
                    return;
                }
                starRankingFlag = false;
                localFlag = false;
                break;
            case "Yesterday":
                if (localFlag || period == Period.Yesterday) {
                    return;
                }
                period = Period.Yesterday;
                break;
            case "Today":
                if (localFlag || period == Period.Today) {
                    return;
                }
                period = Period.Today;
                break;
            case "All":
                if (localFlag || period == Period.All) {
                    return;
                }
                period = Period.All;
                break;
        }

        // A filter is active over each unselected tab. Star mode hides the period selector;
        // non-star mode also hides the self-rank panel, which LoadWebDataSuccess shows again only
        // in star mode.
        if (starRankingFlag) {
            if (starFilter.activeSelf) {
                starFilter.SetActive(false);
            }
            if (!worldFilter.activeSelf) {
                worldFilter.SetActive(true);
            }
            if (periodGameobject.activeSelf) {
                periodGameobject.SetActive(false);
            }
        } else {
            if (!starFilter.activeSelf) {
                starFilter.SetActive(true);
            }
            if (worldFilter.activeSelf) {
                worldFilter.SetActive(false);
            }
            if (!periodGameobject.activeSelf) {
                periodGameobject.SetActive(true);
            }
            if (selfRankGameObject.activeSelf) {
                selfRankGameObject.SetActive(false);
            }
        }

        // A period filter is cleared only for the selected period in non-star mode; in star mode
        // all three stay active.
        if (!starRankingFlag && period == Period.Yesterday) {
            if (yesterdayFilter.activeSelf) {
                yesterdayFilter.SetActive(false);
            }
        } else {
            if (!yesterdayFilter.activeSelf) {
                yesterdayFilter.SetActive(true);
            }
        }
        if (!starRankingFlag && period == Period.Today) {
            if (todayFilter.activeSelf) {
                todayFilter.SetActive(false);
            }
        } else {
            if (!todayFilter.activeSelf) {
                todayFilter.SetActive(true);
            }
        }
        if (!starRankingFlag && period == Period.All) {
            if (allFillter.activeSelf) {
                allFillter.SetActive(false);
            }
        } else {
            if (!allFillter.activeSelf) {
                allFillter.SetActive(true);
            }
        }

        // Local mode sends whichever request matches starRankingFlag, and CreateIndexList then
        // substitutes saved scores on success.
        if (!starRankingFlag) {
            LoadWebData();
        } else {
            LoadWebDataStar();
        }
    }

    /// <summary>
    /// 通常ランキングのウェブデータを更新
    /// </summary>
    private void LoadWebData() {
        // Sends the device id, the country, the period as its enum number and a fixed sort type of
        // 2; the touch filter stays raised while the request runs.
        operation = JsonManager.Create(
            "http://ranking.example:8080/b/rest/battle/loadRankingList",
            LoadWebDataSuccess,
            LoadWebDataFailure,
            null,
            "device_id", Global.deviceId,
            "country_code", Global.country,
            "period", ((int) period).ToString(),
            "sort_type", "2");
        operation.Start();
        OpenMessageWindow("Loading...", true);
    }

    /// <summary>
    /// スターランキングのウェブデータを更新
    /// </summary>
    private void LoadWebDataStar() {
        // Same as LoadWebData but without the period parameter, so the star list does not depend
        // on the selected period.
        operation = JsonManager.Create(
            "http://ranking.example:8080/b/rest/battle/loadStarRankingList",
            LoadWebDataSuccess,
            LoadWebDataFailure,
            null,
            "device_id", Global.deviceId,
            "country_code", Global.country,
            "sort_type", "2");
        operation.Start();
        OpenMessageWindow("Loading...", true);
    }

    /// <summary>
    /// ウェブデータ成功
    /// </summary>
    /// <param name="operation"></param>
    private void LoadWebDataSuccess(JsonOperation operation) {
        // A response that does not parse to a RankList is handled as a network failure.
        if (operation.GetJson<RankList>() == null) {
            LoadWebDataFailure(operation);
            return;
        }

        rankList = operation.GetJson<RankList>();
        selfRank = rankList.selfRank;

        // In star mode the self rank is shown only when the server rank is positive and the player
        // has at least one star across all stages; otherwise an out-of-range text is shown, in
        // Japanese when the country code is JP. The bracketed hex is an inline label color.
        if (starRankingFlag) {
            if (Global.country == "JP") {
                if (selfRank > 0 && WorldManager.getStageStarsNumAll()>0) {
                    selfRankLabel.text = "現在の順位 : [2222FF]" + selfRank + "位";
                } else {
                    selfRankLabel.text = "現在の順位 : [2222FF]圏外";
                }
            } else {
                if (selfRank > 0 && WorldManager.getStageStarsNumAll() > 0) {
                    selfRankLabel.text = "Your rank : [2222FF]" + selfRank;
                } else {
                    selfRankLabel.text = "Your rank : [2222FF]out of range";
                }
            }
            if (!selfRankGameObject.activeSelf) {
                selfRankGameObject.SetActive(true);
            }
        }
        operation = null;
        CreateIndexList();

        CloseMessageWindow();

        // Resets the panel's clip y to 15 and its position to the origin, so a rebuilt list is
        // shown from its starting position rather than where it was dragged.
        dragPanel.clipRange = new Vector4(dragPanel.clipRange.x, 15, dragPanel.clipRange.z, dragPanel.clipRange.w);
        dragPanel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// ウェブデータ失敗
    /// </summary>
    /// <param name="operation"></param>
    private void LoadWebDataFailure(JsonOperation operation) {
        // Opened without the touch filter, so the next mouse-up in UpdateMessageWindow closes this
        // message.
        OpenMessageWindow("Network error", false);
    }

    /// <summary>
    /// メッセージウィンドウ開始
    /// </summary>
    private void StartMessageWindow() {
        CloseMessageWindow();
    }

    /// <summary>
    /// メッセージウィンドウ更新
    /// </summary>
    private void UpdateMessageWindow() {
        // The touch filter is down only while a message opened with fillterFlag false is shown, so
        // loading text cannot be tapped away but an error can.
        if (!touchFillter.activeSelf) {
            if (Input.GetMouseButtonUp(0)) {
                CloseMessageWindow();
            }
        }
    }

    /// <summary>
    /// メッセージウィンドウを開いて文章とフィルターを設定
    /// </summary>
    /// <param name="message"></param>
    /// <param name="fillterFlag"></param>
    private void OpenMessageWindow(string message, bool fillterFlag) {
        if (!messageWindow.activeSelf) {
            messageWindow.SetActive(true);
        }
        // A fillterFlag of true keeps the touch filter up and blocks tap dismissal; false lowers
        // it.
        if (touchFillter.activeSelf != fillterFlag) {
            touchFillter.SetActive(fillterFlag);
        }
        messageText.text = message;
    }

    /// <summary>
    /// メッセージウィンドウを閉じる
    /// </summary>
    private void CloseMessageWindow() {
        if (messageWindow.activeSelf) {
            messageWindow.SetActive(false);
        }
        // Closing always restores the touch filter, so UpdateMessageWindow stops reacting to taps.
        if (!touchFillter.activeSelf) {
            touchFillter.SetActive(true);
        }
    }

    /// <summary>
    /// ユーザー名開始
    /// </summary>
    private void StartUserName() {
        uiInput.text = SaveData.instance.data.userName;
    }

    /// <summary>
    /// ユーザー名を保存
    /// </summary>
    private void SaveUserName() {
        // Writes the typed name into save data, persists it, and then asks MainManager to
        // reinitialise user status.
        SaveData.instance.data.userName = uiInput.text;
        SaveData.instance.Save();
        MainManager.instance.InitUserStatus();
    }

    /// <summary>
    /// バックボタンを押したら
    /// </summary>
    private void TouchBackButton() {
        // stageSelectToRankingFlag is static, so its value survives scene loads; when it is true
        // the back button returns to stage select, and otherwise to the title scene.
        if (stageSelectToRankingFlag) {
            SceneManager2.instance.Load("StageSelect000");
        } else {
            SceneManager2.instance.Load("Title");
        }
    }


    /// <summary>
    /// ランクリスト
    /// </summary>
    [Serializable]
    public class  RankList
    {
        /// <summary>
        /// ランクリスト
        /// </summary>
        public  Rank[] rankList;
        /// <summary>
        /// 自身のランク
        /// </summary>
        public int selfRank;

        /// <summary>
        /// ランク
        /// </summary>
        [Serializable]
        public class Rank
        {
            /// <summary>
            /// ランクNo.
            /// </summary>
            public int rankNo;
            /// <summary>
            /// ポイント
            /// </summary>
            public int point;
            /// <summary>
            /// ポイント
            /// </summary>
            public string point2;
            /// <summary>
            /// ユーザー名
            /// </summary>
            public string userName;
            /// <summary>
            /// 国コード
            /// </summary>
            public string countryCode;
            /// <summary>
            /// 打ち込まれ時間
            /// </summary>
            public string insertTime;
        }
    }
}
