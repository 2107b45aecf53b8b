/*
 * Runs a five-card video poker table. The player raises a bet of up to five units with Bet or
 * MAXBet. Play then takes bet × lowestprice from the saved coins and starts the deal through the
 * card manager. Judge ranks the hand in cardManager.a_hand and pays bet × lowestprice × a
 * DiamondShop multiplier. Each frame, Update advances a timer, steps a small state machine in
 * gameMode that opens the result window once under resultFlag, and refreshes the bet buttons and
 * payout labels. Session totals live in static fields, so they outlast scene loads; Title and
 * OnApplicationPause send them to the server, add them to the saved totals and reset them.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross.Android.Analytics;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross.Android.Ad;

public class VideoPokerManager : MonoBehaviour {

    /// <summary>
    /// States read by UpdateGame: End hands over to Clear, Clear runs GameClear and GameOver runs
    /// GameOver, while Title, Redy and Result change nothing.
    /// </summary>
    public enum GameMode {
        Init,
        Title,
        Redy,
        Clear,
        Result,
        GameOver,
        End,
    }

    /// <summary>
    /// Role ids run from strongest (0) to weakest (10); Judge relies on this order when it compares
    /// roleId with ROLE_FOUROFAKIND and ROLE_STRAIGHT to choose decorations and sounds.
    /// </summary>
    public const int ROLE_FIVEOFAKIND = 0;
    public const int ROLE_ROYALSTRAIGHTFLUSH = 1;
    public const int ROLE_STRAIGHTFLUSH = 2;
    public const int ROLE_FOUROFAKIND = 3;
    public const int ROLE_FULLHOUSE = 4;
    public const int ROLE_FLUSH = 5;
    public const int ROLE_STRAIGHT = 6;
    public const int ROLE_THREEOFAKIND = 7;
    public const int ROLE_TWOPAIR = 8;
    public const int ROLE_ONEPAIR = 9;
    public const int ROLE_NOPAIR = 10;

    /// <summary>
    /// Hand size used by the judge loops; judgeFlush and judgeFullHouse also read indices 0 to 4
    /// directly, so they assume five cards.
    /// </summary>
    public int HAND_NUM = 5;

    public GameObject startButton;
    public UISprite rollLogo;

    float curve = 0f;
    private float speed = 10f;
    bool gameresult = false;
    bool gameOverFlg = false;
    public AudioSource gameOver;
    public AudioSource result;

    public GameObject backGround;
    public UISprite filter;

    //カードの一部を消すアイテム
    public bool colerEraizer;
    public string colerEraizerKey = "colerEraizerNum";
    public bool deleteOne;
    public string deleteOneKey = "DeleteOneNum";

    public MessageWindow messageWindow;

    public int addNum;
    public int point;
    public int zanki;

    public GameObject cards;
    
    public VideoPokerCardManager cardManager;
    private ORMAccess refORMAccess;

    public int roleId;
    public UILabel getCoinLabel;

    public GameObject kazaritop;
    public GameObject kazariunder;


    /// <summary>
    /// Session statistics are static, so they survive a reload of this scene until Title or
    /// OnApplicationPause reports and clears them; beforScore holds the coin count at the last
    /// report.
    /// </summary>
    public static int beforScore=0;
    public static int count = 0;
    public static int totalBet = 0;

    public List<CallMethod> clearCallMethodList = new List<CallMethod>();
    private List<Tbl_Stage> listStage;

    /// <summary>
    /// initMode trails gameMode by one frame, which lets UpdateGame tell when the mode has just
    /// changed.
    /// </summary>
    public GameMode gameMode = GameMode.Title;
    private GameMode initMode = GameMode.Title;

    [SerializeField]
    private AdController adResultInterstitial;

	// Use this for initialization
	void Awake () {
        // The analytics page name must be set before anything reports this page view.
        InitAnalytics();
        // With no coins left, the message window opens at once instead of waiting for a bet.
        if(SaveData.instance.data.coinNum <=0){
            messageWindow.Open();
        }
	}

    void Start () {
        

        // The interstitial is loaded up front so it can be ready when ShowAd runs after a result
        // window opens.
        adResultInterstitial.Load();
	}
	
    void Title(){
        // The scene load is requested first, so leaving happens even when there is nothing to
        // report; with no hand cleared since the last report (count is 0), nothing is sent.
        SceneManager2.instance.Load("StageSelect000");
        if(count==0)return;

        // Flat key/value list in which even entries are keys and odd entries values; playTime is
        // sent truncated to whole seconds, e.g. 93.8 becomes 93.
        List<string> param = new List<string>();
	    param.Add("device_id");
        param.Add(Global.deviceId);
        param.Add("action_category");
        param.Add("1");
        param.Add("action_state01");
        param.Add(count.ToString());
        param.Add("action_state02");
        param.Add(getcoin.ToString());
        param.Add("action_state03");
        param.Add(((int)playTime).ToString());
        param.Add("user_state01");
        param.Add(SaveData.instance.data.coinNum.ToString());
        param.Add("user_state02");
        param.Add(beforScore.ToString());
        param.Add("user_state03");
        param.Add(totalBet.ToString());
        param.Add("app_ver");
        param.Add("1");
        JsonOperation stageClearJson = JsonManager.Create("https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction_2", param.ToArray());
        stageClearJson.Start();
        ////累計データ加算
        SaveData.instance.loginStrokeNum += getcoin;
        SaveData.instance.loginEatNum += totalBet;
        JsonOperation updateScoreJson = JsonManager.Create("https://api.game-server.example/HittingBall_2Web/rest/battle/updateUserScore2",
        	new string[]{
                "device_id", Global.deviceId,
	            "category_id", "1",
	            "user_score", getcoin.ToString(),
	            "user_score2", count.ToString()
        });
	    updateScoreJson.Start();




        // Reset so the next session starts from zero and beforScore is the coin count now in the
        // save.
        getcoin = 0;
        playTime = 0;
        beforScore = SaveData.instance.data.coinNum;
        count = 0;
        totalBet = 0;
    }

    /// <summary>
    /// Sends the same report as Title when the app is paused with at least one hand cleared, so a
    /// session that ends by backgrounding is still counted; the reset afterwards keeps Title from
    /// sending the same numbers again.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){
        if(count==0)return;
        if (pauseStatus == true) {
            List<string> param = new List<string>();
            param.Add("device_id");
            param.Add(Global.deviceId);
            param.Add("action_category");
            param.Add("1");
            param.Add("action_state01");
            param.Add(count.ToString());
            param.Add("action_state02");
            param.Add(getcoin.ToString());
            param.Add("action_state03");
            param.Add(((int)playTime).ToString());
            param.Add("user_state01");
            param.Add(SaveData.instance.data.coinNum.ToString());
            param.Add("user_state02");
            param.Add(beforScore.ToString());
            param.Add("user_state03");
            param.Add(totalBet.ToString());
            param.Add("app_ver");
            param.Add("1");
            JsonOperation stageClearJson = JsonManager.Create("https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction_2", param.ToArray());
            stageClearJson.Start();
            ////累計データ加算
            SaveData.instance.loginStrokeNum += getcoin;
            SaveData.instance.loginEatNum += totalBet;
            JsonOperation updateScoreJson = JsonManager.Create("https://api.game-server.example/HittingBall_2Web/rest/battle/updateUserScore2",
            	new string[]{
                    "device_id", Global.deviceId,
		            "category_id", "1",
		            "user_score", getcoin.ToString(),
		            "user_score2", count.ToString()
            });
		    updateScoreJson.Start();



            getcoin = 0;
            playTime = 0;
            beforScore = SaveData.instance.data.coinNum;

            count = 0;
            totalBet = 0;
        }
    }
	
	// Update is called once per frame
    void Update () {
        UpdateTimer();
        UpdateGame();
        UpdateUI();
	}

    /// <summary>
    /// Session winnings and seconds played; static like the counters above, so they survive scene
    /// reloads until reported.
    /// </summary>
    private static int getcoin = 0;
    private static float playTime = 0f;
    private void UpdateTimer() {
        // Time.deltaTime is the length of the last frame in seconds, so playTime sums real play
        // time.
        playTime += Time.deltaTime;
    }



    public int restTouchTotal;

    public TextMesh restTouchLabel;
    private float restTouchValue = 0f;
    /// <summary>
    /// Float-backed counter; RestTouchDecrement lowers it by one through this setter.
    /// </summary>
    public float restTouch {
        get { return restTouchValue; }
        set { restTouchValue = value; }
    }

    // レストタッチ更新
    private void UpdateRestTouch() {
    }

    // レストタッチを1減らす
    private void RestTouchDecrement() {
        restTouch--;
    }

    public AnalyticsPageView analyticsPageView;
    private void InitAnalytics() {
        // The stage number is padded to three digits, e.g. stage 7 gives "Stage007".
        analyticsPageView.page = "Stage" + StageData.stageNumber.ToString("000");
    }


    public void UpdateGame() {
        // On the first frame after gameMode changes, only initMode is updated; the new mode's
        // handler runs from the following frame on.
        if (initMode != gameMode) {
            initMode = gameMode;
        } else {
            switch (gameMode) {
                case GameMode.Title:

                    break;
                case GameMode.Redy:
                    if (Input.GetMouseButtonUp(0)) {
                        gameMode = GameMode.Redy;
                    }
                    break;

                case GameMode.End:
                    // End moves straight on to Clear, whose handler opens the result window.
                    GameChaeck();
                    break;

                case GameMode.Result:
                    GameResult();
                    break;

                case GameMode.Clear:
                    GameClear();
                    break;
                case GameMode.GameOver:
                    GameOver();
                    break;
            }
        }
    }

    public TextMesh stageNumberText;
    [HideInInspector]
    public bool resultFlag = false;
    /// <summary>
    /// Opens the result window with the game-over logo when gameOverFlg is set (GameOver sets it)
    /// and the normal result logo otherwise; sounds play only when the save is not muted.
    /// </summary>
    public void GameEnd() {
        if (!resultFlag) {
            if (gameOverFlg) {
                resultWindow.resultLogo = gameOverLogo;
                if (!SaveData.instance.data.muteFlag) {
                    gameOver.Play();
                }

            } else {
                resultWindow.resultLogo = resultLogo;
                if (!SaveData.instance.data.muteFlag) {
                    result.Play();
                }

            }

            if (!resultWindow.gameObject.activeSelf) {
                resultWindow.gameObject.SetActive(true);
            }
            // The ad is shown from the window's open-finished callback, so it appears only after
            // the result window has finished opening.
            resultWindow.window.openFinish = () => { ShowAd(); };
            resultWindow.Open();
            // resultFlag makes later calls do nothing while the mode stays put across frames; this
            // class only ever sets it to true.
            resultFlag = true;
            gameresult = true;
        }
    }


    public UILabel uIInput;
    private int getpoint = 0;
    private void GameClear() {
        if (!resultFlag) {
            // count is the number of hands cleared this session; a non-zero value is what lets
            // Title and OnApplicationPause send a report.
            count++;

            // getpoint is the payout set by the last Judge call.
            getCoinLabel.text = "Get:" + getpoint;

            resultWindow.rankingSendFlag = false;

            resultWindow.resultLogo = clearLogo;


            int id = 1;


            // Each registered CallMethod is notified once per cleared hand, before the window
            // opens.
            for (int i = 0; i < clearCallMethodList.Count; i++) {
                clearCallMethodList[i].Send();
            }

            if (!resultWindow.gameObject.activeSelf) {
                resultWindow.gameObject.SetActive(true);
            }
            resultWindow.window.openFinish=()=>{ShowAd();};
            resultWindow.Open();

            resultFlag = true;
            gameresult = true;
        }
    }

    private void GameOver() {
        if (!SaveData.instance.data.muteFlag) {
            gameOver.Play();
        }
        // gameOverFlg makes the next GameEnd call use the game-over logo and sound.
        gameOverFlg = true;
    }

    private void GameResult() {
    }

    public void GameChaeck() {
        gameMode = GameMode.Clear;
    }


    /// <summary>
    /// bet数を代入するやつ
    /// 入力が終わった時
    /// </summary>
    private void OnSubmitBet() {
        // int.Parse throws a FormatException when the input text is not an integer, for example
        // when it is empty.
        bet = int.Parse(uIInput.text);
        betcoinLabel.text = bet.ToString();
    }

    public int bet = 0;

    public ResultWindow resultWindow;
    public UISprite gameOverLogo;
    public UISprite resultLogo;
    public UISprite clearLogo;

    public MessageWindow betWindow;

    public UILabel havecoin;
    public UILabel betcoinLabel;
    private void Play() {
        // With no bet nothing happens, so the deal button does nothing until Bet or MAXBet has
        // raised bet.
        if (bet > 0) {
            MainManager.instance.PlaySound(MainManager.SoundType.NextButton);
            // Coins are charged in bet units times lowestprice, e.g. bet 3 with lowestprice 1
            // takes 3 coins; the same amount is added to the session totalBet.
            SaveData.instance.data.coinNum -= bet * lowestprice;
            SaveData.instance.data.battleNum++;
            totalBet += bet * lowestprice;
            startButton.SetActive(false);
            cards.SetActive(true);
            gameMode = GameMode.Redy;
            // All five card slots are marked for change before the card animation starts.
            cardManager.card1ChangeFlag = true;
            cardManager.card2ChangeFlag = true;
            cardManager.card3ChangeFlag = true;
            cardManager.card4ChangeFlag = true;
            cardManager.card5ChangeFlag = true;
            cardManager.CardsAnimation();
        }
    }

    /// <summary>
    /// Tests hands from strongest to weakest and stops at the first match, so a hand that is both a
    /// flush and a pair pays only as a flush. Each payout is bet × lowestprice × the DiamondShop
    /// multiplier for that hand and is added to the saved coins at once, e.g. bet 2 and lowestprice
    /// 1 with a full house pay 2 × VP_FullHouse.
    /// </summary>
    public void Judge() {
        
        if (judgeRoyalStraightFlush()) {
            getpoint = bet * lowestprice * DiamondShop.VP_RoyalFlush;
            SaveData.instance.data.coinNum += getpoint;
            roleId = ROLE_ROYALSTRAIGHTFLUSH;
        } else if (judgeStraightFlush()) {

            getpoint = bet * lowestprice * DiamondShop.VP_StraightFlush;
            SaveData.instance.data.coinNum += getpoint;
            roleId = ROLE_STRAIGHTFLUSH;

        } else if (judgeFourfaKind()) {

            getpoint = bet * lowestprice * DiamondShop.VP_4OfAKind;
            SaveData.instance.data.coinNum += getpoint;
            roleId = ROLE_FOUROFAKIND;

        } else if (judgeFullHouse()) {

            getpoint = bet * lowestprice * DiamondShop.VP_FullHouse;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_FULLHOUSE;

        } else if (judgeFlush()) {
            getpoint = bet * lowestprice * DiamondShop.VP_Flush;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_FLUSH;

        } else if (judgeStraight()|| judgeRoyal()) {
            getpoint = bet * lowestprice * DiamondShop.VP_Straight;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_STRAIGHT;

        } else if (judgeThreeofaKind()) {

            getpoint = bet * lowestprice * DiamondShop.VP_3OfAKind;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_THREEOFAKIND;

        } else if (judgeTwoPair()) {

            getpoint = bet * lowestprice * DiamondShop.VP_twoPair;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_TWOPAIR;

        } else if (judgeOnePair()) {

            getpoint = bet * lowestprice * DiamondShop.VP_OnePair;
            SaveData.instance.data.coinNum += getpoint;

            roleId = ROLE_ONEPAIR;

           
        } else {
            roleId = ROLE_NOPAIR;
        }

        //表示
        getcoin += getpoint;
        rollLogo.spriteName = GetRoleGraph();
        rollLogo.MakePixelPerfect();
        // Moving to Clear makes UpdateGame run GameClear from the next frame on.
        gameMode = GameMode.Clear;
        // Lower role ids are stronger: ids 0–3 show both decorations, ids 4–6 hide the top one,
        // and the remaining paying hands (7–9) leave the decorations as they are; only no pair
        // plays the game-over sound.
        if (roleId <= ROLE_FOUROFAKIND) {
            kazaritop.SetActive(true);
            kazariunder.SetActive(true);
            if (!SaveData.instance.data.muteFlag) {
                result.Play();
            }
        } else if (roleId <= ROLE_STRAIGHT) {
            kazaritop.SetActive(false);
            if (!SaveData.instance.data.muteFlag) {
                result.Play();
            }
        } else if (roleId == ROLE_NOPAIR) {
            if (!SaveData.instance.data.muteFlag) {
                gameOver.Play();
            }
        } else {
            if (!SaveData.instance.data.muteFlag) {
                result.Play();
            }
        }


    }





    /// <summary>
    /// ファイブカードをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeFiveofaKind() {
        // Card values encode rank as value % 13 and suit as value / 13, e.g. 27 is rank 1 of suit
        // 2. The loop counts the cards after the first whose rank equals the first card's; four
        // such matches mean all five ranks agree.
        int first = 0;
        int i = 0;
        for (int j = 0; j < HAND_NUM; j++) {
            if (j == 0) {
                first = cardManager.a_hand[j] % 13;
            } else {
                if (cardManager.a_hand[j] % 13 == first) {
                    i++;
                }
            }
        }
        if (i >= 4) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// ロイヤルストレートフラッシュをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeRoyalStraightFlush() {
        // judgeRoyal requires the ranks ten through ace and judgeFlush requires one suit; both
        // together make a royal straight flush.
        if (judgeRoyal() && judgeFlush()) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// ストレートフラッシュをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeStraightFlush() {
        // A straight in one suit; ace-high runs never pass judgeStraight, so they are left to
        // judgeRoyalStraightFlush, which Judge tests first.
        if (judgeStraight() && judgeFlush()) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// フォーカードをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeFourfaKind() {
        int[] check = new int[HAND_NUM];
        for (int n = 0; n < HAND_NUM; n++) {
            check[n] = cardManager.a_hand[n] % 13;
        }


        int point = 0;
        int m = 0;

        // Only the first two positions are tried as anchors, since four cards of one rank among
        // five must include position 0 or 1.
        for (int i = 0; i < HAND_NUM - 3; i++) {
            m = i + 1;

            for (int j = m; j < HAND_NUM; j++) {
                if (check[i] == check[j]) {
                    point++;
                }
            }

            if (point >= 3) {
                break;
            }
            point = 0;
        }


        if (point >= 2) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// フルハウスをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeFullHouse() {
        int[] check = new int[HAND_NUM];
        for (int n = 0; n < HAND_NUM; n++) {
            check[n] = cardManager.a_hand[n] % 13;
        }

        int point = 0;

        int m = 0;

        bool[] flg;
        flg = new bool[HAND_NUM];

        // First pass: looks for an anchor rank that appears at least three times and flags those
        // cards, e.g. ranks 3,7,3,7,3 flag positions 0, 2 and 4.
        for (int i = 0; i < HAND_NUM - 2; i++) {
            m = i + 1;

            for (int j = m; j < HAND_NUM; j++) {
                if (check[i] == check[j]) {
                    point++;
                    flg[j] = true;
                }
            }

            if (point >= 2) {
                flg[i] = true;
                break;
            } else {
                // An anchor without a triple clears all flags before the next anchor is tried, so
                // its partial matches are not carried over.
                point = 0;
                for (int h = 0; h < HAND_NUM; h++) {
                    flg[h] = false;
                }
            }
        }

        // Second pass: pairs up unflagged cards of equal rank, e.g. positions 1 and 3 in the
        // example above.
        for (int i = 0; i < HAND_NUM - 1; i++) {
            m = i + 1;
            for (int j = m; j < HAND_NUM; j++) {
                if (flg[i] == false && flg[j] == false) {
                    if (check[i] == check[j]) {

                        flg[i] = true;
                        flg[j] = true;
                        break;
                    }
                }
            }
        }
        // The hand is a full house only when every card ends up flagged; four of a kind flags four
        // cards in the first pass and leaves the fifth unpaired, so it fails here.
        if (flg[0] == true && flg[1] == true && flg[2] == true && flg[3] == true && flg[4] == true) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// フラッシュをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeFlush() {
        int[] check = new int[HAND_NUM];

        for (int n = 0; n < HAND_NUM; n++) {
            // Suit is value / 13; all five cards must share it.
            check[n] = cardManager.a_hand[n] / 13;
        }

        if (check[0] == check[1] && check[1] == check[2] && check[2] == check[3] && check[3] == check[4]) {
            return true;
        } else {
            return false;
        }
    }



    /// <summary>
    /// ストレートをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeStraight() {
        int[] check = new int[HAND_NUM];
        // min starts at 13 and max at 0, so the first card sets both.
        int min = 13;
        int max = 0;
        int point = 0;

        for (int n = 0; n < HAND_NUM; n++) {
            check[n] = cardManager.a_hand[n] % 13;
            if (check[n] < min) {
                min = check[n];
            }
            if (check[n] > max) {
                max = check[n];
            }
        }

        // A spread of exactly four is required, and the walk then counts successive ranks up from
        // min. For ranks 6,4,8,5,7, min is 4 and max is 8, and the walk finds 5, 6, 7 and 8 for a
        // point of 4. A duplicate breaks the chain: 4,4,5,6,8 reaches only 6 and scores 2. With
        // the ace as rank 0, A-2-3-4-5 counts as a straight here.
        if (max - min == 4 && min < 9) {

            // Four outer passes complete the chain whatever order the cards are in, because each
            // pass scans every card and finds the next rank whenever it is present.
            for (int j = 0; j < HAND_NUM - 1; j++) {
                for (int i = 0; i < HAND_NUM; i++) {
                    if (check[i] == min + 1) {
                        point++;
                        min = check[i];
                    }
                }
            }
        }
        if (point >= 4) {
            return true;
        } else {
            return false;
        }
    }


    /// <summary>
    /// ロイヤル
    /// </summary>
    /// <returns></returns>
    public bool judgeRoyal() {
        int[] check = new int[HAND_NUM];
        int min = 13;
        int max = 0;
        int point = 0;

        for (int n = 0; n < HAND_NUM; n++) {
            check[n] = cardManager.a_hand[n] % 13;
            // The ace (rank 0) is moved to 13 so it sits above the king; min must then be 9, so
            // the ranks are 9 to 13, which stand for ten through ace.
            if (check[n] == 0) {
                check[n] = 13;
            }
            if (check[n] < min) {
                min = check[n];
            }
            if (check[n] > max) {
                max = check[n];
            }
        }

        if (max - min == 4 && min == 9) {

            for (int j = 0; j < HAND_NUM - 1; j++) {
                for (int i = 0; i < HAND_NUM; i++) {
                    if (check[i] == min + 1) {
                        point++;
                        min = check[i];
                    }
                }
            }
        }
        if (point >= 4) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// スリーカードをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeThreeofaKind() {
        int[] check = new int[HAND_NUM];
        int point = 0;

        int i = 0;
        int j = 0;
        for (int n = 0; n < HAND_NUM; n++) {
            check[n] = cardManager.a_hand[n] % 13;
        }


        // For each anchor in the first three positions, counts later cards of the same rank; two
        // matches mean three of that rank, e.g. ranks 5,2,5,9,5 match positions 2 and 4 for anchor
        // 0.
        for (i = 0; i < HAND_NUM - 2; i++) {
            j = i + 1;

            for (int m = j; m < HAND_NUM; m++) {
                if (check[i] == check[m]) {
                    point++;
                }
            }

            if (point >= 2) {
                return true;
            }
            point = 0;
        }
        return false;
    }



    /// <summary>
    /// ツーペアをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeTwoPair() {
        int[] check = new int[HAND_NUM];
        bool[] flg;
        flg = new bool[HAND_NUM];

        int point = 0;

        int j = 0;


        for (int m = 0; m < HAND_NUM; m++) {
            check[m] = cardManager.a_hand[m] % 13;
            flg[m] = false;
        }


        // Greedy pairing: once two cards form a pair they are flagged and cannot join another, so
        // three of a kind counts as one pair, while ranks 3,3,8,8,1 count two.
        for (int i = 0; i < HAND_NUM - 1; i++) {
            j = i + 1;

            for (int m = j; m < HAND_NUM; m++) {
                if (flg[i] == false && flg[m] == false) {
                    if (check[i] == check[m]) {
                        flg[i] = true;
                        flg[m] = true;
                        point++;
                    }
                }
            }
        }

        if (point >= 2) {
            return true;
        } else {
            return false;
        }
    }



    /// <summary>
    /// ワンペアをやる
    /// </summary>
    /// <returns></returns>
    public bool judgeOnePair() {
        int[] check = new int[HAND_NUM];
        bool hantei = false;

        int j = 0;

        for (int m = 0; m < HAND_NUM; m++) {
            check[m] = cardManager.a_hand[m] % 13;
        }

        for (int i = 0; i < HAND_NUM - 1; i++) {
            j = i + 1;

            for (int m = j; m < HAND_NUM; m++) {
                if (check[i] == check[m]) {
                    if (hantei == false) {
                        // Only pairs whose rank is 0 or at least 10 count; with rank 0 as the ace,
                        // these are aces, jacks, queens and kings. The comparison reuses
                        // ROLE_NOPAIR's value 10 as that rank bound, e.g. a pair of rank 11 counts
                        // and a pair of rank 4 does not.
                        if (check[i] >= ROLE_NOPAIR || check[i] == 0) {
                            hantei = true;
                        }
                    }
                }
            }
        }

        return hantei;
    }

    /// <summary>
    /// Maps roleId to a sprite name for the roll logo; ROLE_NOPAIR and any id outside 0–9 fall to
    /// "no_pair".
    /// </summary>
    private string GetRoleGraph() {
        switch (roleId) {
            case ROLE_FIVEOFAKIND:
               return "five_of_a_kind";
            case ROLE_ROYALSTRAIGHTFLUSH:
                return "royal_straight_flush";
            case ROLE_STRAIGHTFLUSH:
                return "straight_flush";
            case ROLE_FOUROFAKIND:
                return "four_of_a_kind";
            case ROLE_FULLHOUSE:
                return "full_house";
            case ROLE_FLUSH:
                return "flush";
            case ROLE_STRAIGHT:
                return "straight";
            case ROLE_THREEOFAKIND:
                return "three_pf_a_kind";
            case ROLE_TWOPAIR:
                return "two_pair";
            case ROLE_ONEPAIR:
                return "jacks_or_better";
            default:
                return "no_pair";
        }
    }

    int adDispStage;
    public UISprite betSprite;
    public UISprite maxBetSprite;
    public UISprite nextSprite;
    /// <summary>
    /// Coin value of one bet unit; static, so it is shared and kept across scenes, and every
    /// charge, payout and label scales by it.
    /// </summary>
    public static int lowestprice = 1;
    private void ShowAd(){

        adDispStage = DiamondShop.AdDispStage;
        // The interstitial is shown once the saved stageStars list holds at least AdDispStage − 1
        // entries, e.g. with AdDispStage 3, from two entries on.
        if(SaveData.instance.data.stageStars.Count >= adDispStage -1){
            adResultInterstitial.Show();
        }

    }

    /// <summary>
    /// Runs every frame. The three button sprites switch to their _off variants with the same coin
    /// tests as Bet and MAXBet, e.g. with lowestprice 1, 3 coins and bet 3, (3+1)×1 &gt; 3 turns
    /// Bet off. The max button also turns off once bet reaches 5.
    /// </summary>
    public void UpdateUI() {
        if(bet<5 && (bet+1)*lowestprice<=SaveData.instance.data.coinNum){
            betSprite.spriteName = "bt_bet_1";
        }else{
            betSprite.spriteName = "bt_bet_1_off";
        }
        if (bet < 5 && 5 * lowestprice <= SaveData.instance.data.coinNum) {
            maxBetSprite.spriteName = "bt_bet_2";
        } else {
            maxBetSprite.spriteName = "bt_bet_2_off";
        }
        if (bet > 0) {
            nextSprite.spriteName = "bt_bet_3";
        } else {
            nextSprite.spriteName = "bt_bet_3_off";
        }

        Pay();
        havecoin.text= SaveData.instance.data.coinNum.ToString();
        // The bet is shown in coins, that is, bet units times lowestprice.
        betcoinLabel.text = (bet * lowestprice).ToString();
    }

    /// <summary>
    /// Raises the bet by one unit, up to five, and only when the coins cover the raised bet.
    /// </summary>
    public void Bet() {

        if(bet<5 && (bet+1)*lowestprice<=SaveData.instance.data.coinNum){
            bet++;  
            MainManager.instance.PlaySound(MainManager.SoundType.Bet);
        }
    }


    public void MAXBet() {
        // Jumps straight to five units if five units are affordable; otherwise bet is left as it
        // was.
        if (5 * lowestprice <= SaveData.instance.data.coinNum) {
            bet = 5;
            MainManager.instance.PlaySound(MainManager.SoundType.MAXBet);
        }
    }


    public List<UILabel> payOutList1;
    public List<UILabel> payOutList2;
    public List<UILabel> payOutList3;
    public UISprite payOutSprite1;
    public UISprite payOutSprite2;
    public UISprite payOutSprite3;
    /// <summary>
    /// Fills three payout columns for the bets around the current one and lights the current
    /// column. Bets 0–2 show bets 1, 2 and 3, bet 5 shows 3, 4 and 5, and bets 3 or 4 show bet−1,
    /// bet and bet+1, e.g. bet 4 shows 3, 4 and 5. Column one is lit at bet 1, column three at bet
    /// 5, column two at bets 2–4, and none at bet 0.
    /// </summary>
    private void Pay(){
        if (bet == 1 || bet == 2 || bet == 0) {
            for (int i = 0; i < payOutList1.Count; i++) {
                payOutList1[i].text = GetPayNum(i,1);
            }
            for (int i = 0; i < payOutList2.Count; i++) {
                payOutList2[i].text = GetPayNum(i, 2);
            }
            for (int i = 0; i < payOutList3.Count; i++) {
                payOutList3[i].text = GetPayNum(i, 3);
            }
        }else if (bet == 5) {
            for (int i = 0; i < payOutList1.Count; i++) {
                payOutList1[i].text = GetPayNum(i, 3);
            }
            for (int i = 0; i < payOutList2.Count; i++) {
                payOutList2[i].text = GetPayNum(i, 4);
            }
            for (int i = 0; i < payOutList3.Count; i++) {
                payOutList3[i].text = GetPayNum(i, 5);
            }
        } else {
            for (int i = 0; i < payOutList1.Count; i++) {
                payOutList1[i].text = GetPayNum(i, bet-1);
            }
            for (int i = 0; i < payOutList2.Count; i++) {
                payOutList2[i].text = GetPayNum(i, bet);
            }
            for (int i = 0; i < payOutList3.Count; i++) {
                payOutList3[i].text = GetPayNum(i, bet+1);
            }
        }

        if(bet == 1){
            payOutSprite1.enabled = true;
            payOutSprite2.enabled = false;
            payOutSprite3.enabled = false;
        }else if (bet == 5) {
            payOutSprite1.enabled = false;
            payOutSprite2.enabled = false;
            payOutSprite3.enabled = true;
        }else if (bet == 0) {
            payOutSprite1.enabled = false;
            payOutSprite2.enabled = false;
            payOutSprite3.enabled = false;
        }else{
            payOutSprite1.enabled = false;
            payOutSprite2.enabled = true;
            payOutSprite3.enabled = false;
        }
    }

    /// <summary>
    /// Rows run from one pair (0) up to royal flush (8), the reverse of the ROLE ids. The bet
    /// parameter hides the field, and each value is bet × lowestprice × multiplier, e.g. row 3 at
    /// bet 2 with lowestprice 1 is 2 × VP_Straight. Rows past 8 give an empty string, so any extra
    /// labels stay blank.
    /// </summary>
    private string GetPayNum(int rollNum, int bet) {
        switch (rollNum) {
            case 0:
                return (bet * lowestprice * DiamondShop.VP_OnePair).ToString();
            case 1:
                return (bet * lowestprice * DiamondShop.VP_twoPair).ToString();
            case 2:
                return (bet * lowestprice * DiamondShop.VP_3OfAKind).ToString();
            case 3:
                return (bet * lowestprice * DiamondShop.VP_Straight).ToString();
            case 4:
                return (bet * lowestprice * DiamondShop.VP_Flush).ToString();
            case 5:
                return (bet * lowestprice * DiamondShop.VP_FullHouse).ToString();
            case 6:
                return (bet * lowestprice * DiamondShop.VP_4OfAKind).ToString();
            case 7:
                return (bet * lowestprice * DiamondShop.VP_StraightFlush).ToString();
            case 8:
                return (bet * lowestprice * DiamondShop.VP_RoyalFlush).ToString();
            default:
                return string.Empty;
        }
    }
}
