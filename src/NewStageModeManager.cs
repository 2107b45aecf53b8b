/*
 * Runs one play of a ball-and-paddle stage as a per-frame state machine on the static gameMode.
 * Play moves from Init through Game and End to Miss or Result, and then to Clear or GameOver, each
 * of which fills its result window once under the resultFlag guard. Stars (0–3) come from score
 * thresholds read from StageData, and spare lives are cashed in as 10% score bonuses by tween
 * callbacks before the stars are counted again. Clear and GameOver save progress and send action
 * records through JsonManager, then ShowAd leads to AllEnd, which opens follow-up windows. Static
 * flags (TryFlag, CreateFlag, StarGiftFlag) outlive scene loads and choose between normal,
 * test-stage and created-stage branches.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross.Android.Ad;

public class NewStageModeManager : MonoBehaviour {
  /// <summary>
  /// Init waits for a tap and then moves to Before, which has no case in UpdateGame. End is not
  /// assigned in this class, so other code enters it through the public static field.
  /// </summary>
  public enum GameMode {
    Init,
    Game,
    Clear,
    Result,
    GameOver,
    Miss,
    Stop,
    End,
    Before,
    BossGameBoss
  }
  public UILabel resultLabel;
  public UILabel resultLabel2;
  float curve;
  bool gameresult = false;
  bool gameOverFlg = false;
  public GameObject backGround;
  public UISprite filter;
  public LevelUpManager levelUpManager;
  public LevelMeter levelMeter;
  public bool colerEraizer = false;
  public bool deleteOne = false;
  public string colerEraizerKey = "colerEraizerNum";
  public string deleteOneKey = "DeleteOneNum";

  // 追加アイテムの説明用
  public MessageWindow messageWindow;
  // 獲得ポイント追加量
  public int addNum = 0;

  public int point;
  // 最大ボール数
  public int maxball;
  // 残機
  public int zanki;
  // 追加アイテムに対応した再取得時間
  public int clearMath = 0;
  // 追加アイテムが出る回
  public int addball = 0;
  // 一回における取得ボール数
  public int drawball = 0;
  // ベット数
  public int bet = 50;

  // クリア時の終了コールバック
  public List<CallMethod> clearCallMethodList = new List<CallMethod>();
  public List<GameObject> resultEndButtonList = new List<GameObject>();

  /// <summary>
  /// Static so it survives the scene reload. SaveStarData sets it on the first clear of the newest
  /// stage when more stages follow; Retry, StageBack and ChallengeButton clear it and play the
  /// next-stage motion instead.
  /// </summary>
  private static bool firstClearFlag = false;

  /// <summary>
  /// Shared with other classes and reset to Init in Awake, so each scene load starts a fresh cycle.
  /// </summary>
  public static GameMode gameMode;

  private GameMode initMode;
  public int getpoint;
  public UILabel stageLabel;
  public UILabel stageLabel2;
  public UILabel stageNoLabel;
  private ORMAccess refORMAccess;
  private List<Tbl_Stage> listStage;
  public ResultWindow resultWindow;
  public ResultWindow createResultWindow;
  public MessageWindow stagedataWindow;
  public MessageWindow likeWindow;
  public MessageWindow starGiftWindow;
  public UILabel starGiftMessageLabel;
  int stageNo;
  public UILabel miss;
  public UISprite life1;
  public UISprite life2;
  public ParticleSystem lifeParticle;
  public UISprite metar1;
  public UISprite metar2;
  public UISprite star2;
  public UISprite star3;
  /// <summary>
  /// Set before this scene loads and never reset here. TryFlag takes the test-stage branches and
  /// CreateFlag takes the created-stage branches; Psid and ProducerName belong to the created
  /// stage.
  /// </summary>
  public static bool TryFlag = false;
  public static bool CreateFlag = false;
  public static string Psid = "";
  public static string ProducerName = "";
  public GameObject giftStarObj;  // 星ギフトオブジェクト
  public static bool StarGiftFlag = false;  // 星ギフトフラグ
  public bool StarGiftOpenFlag = false;     // 星ギフトを開いたフラグ
  public static int StarGiftStageNumber = 0;      // 星ギフトのステージナンバー

  /// <summary>
  /// Thresholds for 2 and 3 stars, loaded in Start; StarCheck and the meters in Update compare the
  /// score against them.
  /// </summary>
  int star2Score = 0;
  int star3Score = 0;
  float playTime = 0;
  public int restTouchTotal;
  float restTouchValue;

  public float gametimer = 0.0f;
  /// <summary>
  /// False means the stage was failed: StarCheck then returns 0 and the End state counts a miss
  /// instead of going to Result.
  /// </summary>
  public bool clearCondition;
  public MessageWindow diamondWindow;
  public PaddleManager paddleManager;

  //継続回数
  int continueCount = 0;
  public Score score;
  [HideInInspector]
  public bool resultFlag = false;
  /// <summary>
  /// Star count before this clear. The star display and EndLevelUpAnime use the difference
  /// starTotal - prevStarTotal as the newly earned stars.
  /// </summary>
  public int prevStarTotal = 0;
  int starTotal = 0;
  public UILabel getCoinLabel;
  /// <summary>
  /// Set on the first scene load so repeated button presses do not start a second load.
  /// </summary>
  bool retryFlag = false;
  public BuyDiamondButton lifeBuyButton;
  public TouchMessage createResultWindowBackButton;
  /// <summary>
  /// Makes the life-bonus animation chain start only once while GameChaeck keeps running each frame
  /// in Result.
  /// </summary>
  bool animationflag = false;
  public GameObject AnimationObject1;
  public GameObject AnimationObject2;
  public MessageWindow continueWindow;
  public StarManager starManager;
  public StarManager createStarManager;
  bool newCat = false;
  float speed = 10.0f;
  /// <summary>
  /// Set only by CloseLevelUpAnime; LastStageCheck does nothing until then.
  /// </summary>
  bool endFlag;
  public MessageWindow lastStageClearWindow;
  [SerializeField]
  private Cross.Android.Ad.AdController adResultInterstitial;

  public GameObject animationFilter;
  bool gameOver = false;
  public GameObject obj;

  /// <summary>
  /// Starts with three lives: the one in play plus the two shown by life1 and life2.
  /// </summary>
  void Awake()
  {
    zanki = 3;

    if (BannerObject.bannerviewCount > 0) {
      BannerObject.bannerviewCount--;
      BannerObject.controller.Close();
    }
    gameMode = GameMode.Init;

    MainManager.instance.AllSpriteTranslationInit();

    //「試し投下」でなければ、残りチャレンジ回数-1
    if (TryFlag == false) {
      // Every non-test play spends one chance point, including reloads by RetrySameStage, which
      // checks chancePoint > 0 first. GameClear gives the point back on a first clear.
      SaveData.instance.data.chancePoint--;
    }
    //解析開始
    InitAnalytics();
    //Social初期化
    InitSocial();
    //Ad初期化
    InitAd();
  }
  void Start()
  {
    // Captured once, because GameClear may advance WorldManager to the next stage and
    // RetrySameStage must restore this one.
    stageNo = WorldManager.GetStageNumber();

    //ステージ名のセット
    if (TryFlag) {
      stageNoLabel.text = "Test";
      stageLabel2.text = "Test";
    }
    else if (CreateFlag) {
      stageNoLabel.text = ProducerName;
      stageLabel2.text = ProducerName;
    }
    else {
      stageNoLabel.text = stageNo.ToString();
      stageLabel.text = "STAGE" + (stageNo);
    }

    Ball.combo = 0;
    MainManager.instance.SetBGM(MainManager.BgmType.BgmNewGame);

    // StageData rows start at zero, so stage 5 reads row 4. int.Parse throws if the stored value
    // is not numeric.
    star2Score = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.TwoStarScore));
    star3Score = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.ThreeStarScore));

    // 広告読み込み
    adResultInterstitial.Load();

    // The gift marker shows only on the stage right after the gifted one (gift on stage 4, marker
    // on stage 5) and only in normal play; any other load drops the flag.
    if (giftStarObj && StarGiftFlag) {
      if (!TryFlag && !CreateFlag && StarGiftStageNumber + 1 == stageNo) {
        giftStarObj.SetActive(true);
      }
      else
        StarGiftFlag = false;
    }

    // アイテム初期化
    InitItem();
  }
  /// <summary>
  /// Order per frame: play time, state machine, life icons, star meters, diamond label, item
  /// button.
  /// </summary>
  void Update()
  {
    UpdateTimer();

    UpdateGame();

    if (gameMode == GameMode.Init || gameMode == GameMode.Game) {
      // Icons show the spare lives: zanki 3 shows two, 2 shows one, 1 or less shows none. They
      // refresh only in Init and Game, so icons hidden by the bonus animation stay hidden on the
      // result screen.
      if (zanki == 3) {
        life1.gameObject.SetActive(true);
        life2.gameObject.SetActive(true);
      }
      else if (zanki == 2) {
        life1.gameObject.SetActive(true);
        life2.gameObject.SetActive(false);
      }
      else {
        life1.gameObject.SetActive(false);
        life2.gameObject.SetActive(false);
      }
    }

    // The first meter fills toward the 2-star threshold; once the score reaches it, the second
    // meter covers the span between the 2-star and 3-star thresholds.
    this.metar1.fillAmount = score.workValue / star2Score;

    if (score.currentValue >= star2Score) {
      star2.spriteName = "star_1";
      this.metar2.fillAmount = (score.workValue - star2Score) / (star3Score - star2Score);
      if (score.currentValue >= star3Score)
        star3.spriteName = "star_1";
    }
    // ダイヤモンド表示更新
    UpdateDiamond();
    // The item button shows only while waiting to launch after at least one miss, and only until
    // items are bought for that life, unless the item shop is open. Miss clears buyFlag.
    itemObj.SetActive(gameMode == GameMode.Init && zanki <= 2 && (buyFlag == false || itemShopWindow.window.activeSelf == true));
  }

  private void UpdateTimer()
  {
    playTime += Time.deltaTime;
  }

  public float restTouch
  {
    get { return restTouchValue; }
    set
    {
      restTouchValue = value;
    }
  }

  void UpdateRestTouch()
  {
  }

  /// <summary>
  /// restTouch is a float, so this lowers it by exactly 1.
  /// </summary>
  void RestTouchDecrement()
  {
    restTouch--;
  }

  void InitAnalytics()
  {
  }

  /// <summary>
  /// Called from Update each frame. The Result, Clear and GameOver cases call their handlers every
  /// frame and depend on resultFlag and animationflag to act once.
  /// </summary>
  public void UpdateGame()
  {
    switch (gameMode) {
    case GameMode.Init:
      if (Input.GetMouseButtonDown(0)) {
        gameMode = GameMode.Before;
      }
      break;
    case GameMode.Game:
      gametimer += Time.deltaTime;
      break;
    case GameMode.End:
      // A failure with lives to spare becomes a Miss. On the last life in normal play the continue
      // window opens and the mode stays End until Continue or ModeResult changes it. Test and
      // created stages, and any clear, go straight to Result.
      if (clearCondition == false) {
        if (zanki > 1) {
          gameMode = GameMode.Miss;
        }
        else {
          // デモプレイ時、Try投下時はコンティニュー無し
          if (!CreateFlag && !TryFlag) {
            continueWindow.Open();
          }
          else {
            gameMode = GameMode.Result;
          }
        }
      }
      else {
        gameMode = GameMode.Result;
      }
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
    case GameMode.Miss:
      miss.gameObject.SetActive(true);
      // The miss message waits for the touch to be released before the next life starts.
      if (Input.GetMouseButtonUp(0)) {
        Miss();
      }
      break;
    case GameMode.Stop:
      break;
    }
  }

  /// <summary>ミス時の処理</summary>
  private void Miss()
  {
    // For example, zanki 3 drops to 2 and End later sends it to Miss again; at 1 the continue
    // offer appears instead.
    zanki--;
    // Play resumes with a single ball, whatever count the previous life ended with.
    paddleManager.ball.blockmanager.blockBase.itemBase.ballManager.ballNum = 1;
    miss.gameObject.SetActive(false);
    buyFlag = false;
    gameMode = GameMode.Init;
    paddleManager.Continue();
  }

  /// <summary>
  /// Costs 10 diamonds and restarts play without changing zanki, so the next failure offers a
  /// continue again. With fewer than 10 the diamond window opens and the mode stays End.
  /// </summary>
  private void Continue()
  {
    //ダイヤモンドの所持数を見て、10以上ならコンテニュー、以下ならダイヤ購入へ
    if (SaveData.instance.data.diamondPoint >= 10) {
      SaveData.instance.data.diamondPoint -= 10;
      buyFlag = false;
      gameMode = GameMode.Init;
      paddleManager.Continue();
      resultWindow.InitOpenAnimation();
      continueCount++;
      continueWindow.Close();
      // Reopens the result path, so a later Clear or GameOver can show the window again.
      resultFlag = false;
      gameresult = false;
      // イベント追加コンテニューチケット所持フラグ設定
      int currentTicket = StageData.EventTicketFlag ? SaveData.instance.data.eventContinueTicket : SaveData.instance.data.continuePoint;
      // イベント時のアクション設定
      int coin_type = StageData.EventTicketFlag || StageData.EndlessEventFlag || WorldManager.worldMode == WorldManager.Mode.Event1 ? 33 : 3;
      const int itemID = 1;

      // コンティニュー情報送信
      int coinBefore = 0;
      int coinAfter = 0;
      JsonOperation jsonInsertHistory = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserItems", "device_id", Global.deviceId, "item_category", coin_type.ToString(), "item_id", itemID.ToString(), "coin_type", WorldManager.GetStageNumberAsServer().ToString(), "coin_usage", "1", "coin_before", coinBefore.ToString(), "coin_after", coinAfter.ToString(), "user_state01", ((int)restTouch).ToString(), "user_state02", (currentTicket + 1).ToString(), "user_state03", currentTicket.ToString(), "app_ver", "1");
      jsonInsertHistory.Start();
      // Persists the diamond deduction made above.
      SaveData.instance.Save();
    }
    else {
      diamondWindow.Open();
    }
  }

  public void GameOver()
  {
    // Runs once per result; the game-over path gives no star-gift multiplier, so the gift flag is
    // dropped.
    if (!resultFlag) {
      // 星ギフトフラグ クリアしていなければ倍率取れない
      StarGiftFlag = false;
      
      resultWindow.rankingSendFlag = false;

      if (MainManager.instance.GetLanguageIsJapanese(true) == true) {
        resultWindow.retryLogo.text = "やり直す";
      }
      else {
        resultWindow.retryLogo.text = "Retry";
      }

      // Test and created stages use the separate result window, whose back button returns to stage
      // creation (test) or to stage select (created). The ad is shown when the window finishes
      // opening.
      if (TryFlag == true || CreateFlag == true) {
        resultLabel2.text = "GAMEOVER";
        if (!createResultWindow.gameObject.activeSelf)
          createResultWindow.gameObject.SetActive(true);
        createStarManager.InitStar(0, 0);
        createResultWindow.Open();
        createResultWindowBackButton.nextSceneName = (TryFlag == true) ? "CreateStage" : "StageSelect000";
        createResultWindow.window.openFinish = () => ShowAd();

        if (CreateFlag) {
          starTotal = 0;

          //いいね情報送信
          LikePosting("NO");

          List<string> makeJson = new List<string>();
          makeJson.Add("device_id");
          makeJson.Add(Global.deviceId);
          makeJson.Add("action_category");
          string action_category = PlayerPrefs.GetInt("oldAppKey") == 2 ? "15" : "5";
          makeJson.Add(action_category); // マップ作成モード失敗アクション(15)　
          makeJson.Add("action_state01");
          makeJson.Add(Psid);
          makeJson.Add("action_state02");
          makeJson.Add("0");
          makeJson.Add("action_state03");
          makeJson.Add(((int)playTime).ToString());
          makeJson.Add("user_state01");
          makeJson.Add(zanki.ToString());
          makeJson.Add("user_state02");
          makeJson.Add("3");
          makeJson.Add("user_state03");
          makeJson.Add(score.currentValue.ToString());
          makeJson.Add("user_state04");
          makeJson.Add(continueCount.ToString());
          makeJson.Add("app_ver");
          makeJson.Add("1");

          // Records are sent only when BlockManager.testFlag is false.
          if (BlockManager.testFlag == false) {
            JsonOperation jsonInsertUserAction = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserAction_2", makeJson.ToArray());
            jsonInsertUserAction.Start();
          }
        }
        else {
          SendActionTestFeiled();
        }
      }
      else {
        resultLabel.text = "GAMEOVER";
        if (!resultWindow.gameObject.activeSelf)
          resultWindow.gameObject.SetActive(true);
        starManager.InitStar(0, 0);

        List<string> makeJson = new List<string>();

        makeJson.Add("device_id");
        makeJson.Add(Global.deviceId);
        makeJson.Add("action_category");
        string action_category = PlayerPrefs.GetInt("oldAppKey") == 2 ? "15" : "5";
        makeJson.Add(action_category); // ゲーム失敗アクション(5)
        makeJson.Add("action_state01");
        makeJson.Add(WorldManager.GetStageNumberAsServer().ToString());
        makeJson.Add("action_state02");
        makeJson.Add("0");
        makeJson.Add("action_state03");
        makeJson.Add(((int)playTime).ToString());
        makeJson.Add("user_state01");
        makeJson.Add(zanki.ToString());
        makeJson.Add("user_state02");
        makeJson.Add("3");
        makeJson.Add("user_state03");
        makeJson.Add(score.currentValue.ToString());
        makeJson.Add("user_state04");
        makeJson.Add(continueCount.ToString());
        makeJson.Add("app_ver");
        makeJson.Add("1");

        if (BlockManager.testFlag == false) {
          JsonOperation jsonInsertUserAction2 = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserAction2_2", makeJson.ToArray());
          jsonInsertUserAction2.Start();
        }

        resultWindow.Open();
        resultWindow.window.openFinish = () => ShowAd();
      }

      // gameOver later hides the social buttons in AllEnd.
      resultFlag = true;
      gameresult = true;
      gameOver = true;
    }
  }

  /// <summary>
  /// True when the stage is the one right after the last starred stage, i.e. the newest unlocked
  /// one: with 7 stages starred, stage 8 qualifies.
  /// </summary>
  private static bool CheckFirstClear(int stageStarsCount)
  {
    return WorldManager.GetStageNumber() - 1 == stageStarsCount;
  }

  /// <summary>
  /// Runs once per result, after GameChaeck has counted the stars. Normal play saves stars, may
  /// offer or redeem a star gift, sends the record and advances WorldManager to the next stage
  /// before opening the result window.
  /// </summary>
  private void GameClear()
  {
    if (!resultFlag) {
      var stageTotal = WorldManager.GetStageTotal();
      var stageNumber = WorldManager.GetStageNumber();
      var worldNumber = WorldManager.GetWorldNumber();
      var stageStarsCount = WorldManager.GetStageStarsCount();

      // 一番遊んでないステージをクリアできればハートゲット
      if ((CheckFirstClear(stageStarsCount) == true && TryFlag == false)) {
        // Refunds the chance point spent in Awake, so a first clear of the newest stage costs
        // nothing.
        SaveData.instance.data.chancePoint++;
      }

      resultWindow.rankingSendFlag = false;

      // Test and created stages keep the two values equal, so no stars count as new; the normal
      // branch replaces it with the saved best when it saves a new record.
      prevStarTotal = starTotal;

      if (TryFlag == true) {
        StarGiftFlag = false;

        if (!createResultWindow.gameObject.activeSelf)
          createResultWindow.gameObject.SetActive(true);
        resultLabel2.text = "CLEAR";
        createStarManager.InitStar(starTotal, prevStarTotal);
        Window.SendGameObject sendGameObject = new Window.SendGameObject();
        createResultWindow.window.sendGameObjects.Add(sendGameObject);
        createResultWindow.Open();
        createResultWindowBackButton.nextSceneName = "CreateStage";
      }
      else if (CreateFlag == true) {
        if (!createResultWindow.gameObject.activeSelf)
          createResultWindow.gameObject.SetActive(true);
        resultLabel2.text = "CLEAR";
        createStarManager.InitStar(starTotal, prevStarTotal);
        Window.SendGameObject sendGameObject = new Window.SendGameObject();
        createResultWindow.window.sendGameObjects.Add(sendGameObject);
        createResultWindow.Open();
        createResultWindowBackButton.nextSceneName = "StageSelect000";

        List<string> makeJson = new List<string>();
        makeJson.Add("device_id");
        makeJson.Add(Global.deviceId);
        makeJson.Add("action_category");
        string action_category = PlayerPrefs.GetInt("oldAppKey") == 2 ? "14" : "4";
        makeJson.Add(action_category); // マップ作成モードクリアアクション(14)
        makeJson.Add("action_state01");
        makeJson.Add(Psid);
        makeJson.Add("action_state02");
        makeJson.Add(starTotal.ToString());
        makeJson.Add("action_state03");
        makeJson.Add(((int)playTime).ToString());
        makeJson.Add("user_state01");
        makeJson.Add(zanki.ToString());
        makeJson.Add("user_state02");
        makeJson.Add("3");
        makeJson.Add("user_state03");
        makeJson.Add(score.currentValue.ToString());
        makeJson.Add("user_state04");
        makeJson.Add(continueCount.ToString());
        makeJson.Add("app_ver");
        makeJson.Add("1");

        if (BlockManager.testFlag == false) {
          JsonOperation jsonInsertUserAction = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserAction_2", makeJson.ToArray());
          jsonInsertUserAction.Start();
        }
      }
      else {
        resultLabel.text = "CLEAR";

        // Redeems an accepted gift: clearing the stage after the gifted one writes 3 stars to the
        // gifted stage.
        if (StarGiftFlag && StarGiftStageNumber + 1 == stageNumber) {
          SaveStarData(StarGiftStageNumber, 3);
          starGiftMessageLabel.text = MainManager.Japanese(false) ? "ステージ" + StarGiftStageNumber + "に星が追加されました。" : "Star on the stage " + StarGiftStageNumber + " has been added .";
          StarGiftOpenFlag = true;
        }
        StarGiftFlag = false;

        levelMeter.notStart = true;
        levelMeter.Init();
        levelMeter.gameObject.SetActive(true);

        // A gift is offered only on a new or at-least-equal result of exactly 2 stars, on a stage
        // that is not the last, if the random roll is below StageStarsGiftPercent and no gift
        // message is already pending.
        if (stageNumber > stageStarsCount || starTotal >= WorldManager.GetStageStars()[stageNumber - 1]) {
          if ((stageNumber < WorldManager.GetStageTotal()) && (starTotal == 2) && ((stageNumber != WorldManager.GetStageTotal()))) {
            if (UnityEngine.Random.Range(0, 100) < DiamondShop.StageStarsGiftPercent && !StarGiftOpenFlag) {
              StarGiftOpenFlag = true;
              StarGiftStageNumber = stageNumber;
              starGiftMessageLabel.text = MainManager.Japanese(false) ? "ステージ" + ((stageNumber + 1)) + "をクリアできればこのステージに星を追加できます。\nチャレンジしますか？" : "You can add a star to this stage if you can clear the stage" + ((stageNumber + 1)) + "\nAre you sure you want to challenge ?";
            }
          }
        }
        // Saves only a first clear or a strictly better result. prevStarTotal then becomes the old
        // best (0 for a first clear), so only the gained stars are added.
        if (stageNumber > stageStarsCount || starTotal > WorldManager.GetStageStars()[stageNumber - 1]) {
          SaveStarData(stageNumber, starTotal);

          prevStarTotal = GetPrevStarTotal(stageNumber, stageStarsCount);
          RankingManager.SetScoreNewVersion();

          levelUpManager.LevelUp();
        }
        starManager.InitStar(starTotal, prevStarTotal);

        List<string> makeJson = new List<string>();
        makeJson.Add("device_id");
        makeJson.Add(Global.deviceId);
        makeJson.Add("action_category");
        string action_category = PlayerPrefs.GetInt("oldAppKey") == 2 ? "14" : "4";
        makeJson.Add(action_category); // ゲームクリアアクション(4)
        makeJson.Add("action_state01");
        makeJson.Add(WorldManager.GetStageNumberAsServer().ToString());
        makeJson.Add("action_state02");
        makeJson.Add(starTotal.ToString());
        makeJson.Add("action_state03");
        makeJson.Add(((int)playTime).ToString());
        makeJson.Add("user_state01");
        makeJson.Add(zanki.ToString());
        makeJson.Add("user_state02");
        makeJson.Add("3");
        makeJson.Add("user_state03");
        makeJson.Add(score.currentValue.ToString());
        makeJson.Add("user_state04");
        makeJson.Add(continueCount.ToString());
        makeJson.Add("app_ver");
        makeJson.Add("1");

        if (BlockManager.testFlag == false) {
          JsonOperation jsonInsertUserAction2 = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserAction2_2", makeJson.ToArray());
          jsonInsertUserAction2.Start();
        }

        for (int i = 0; i < clearCallMethodList.Count; i++) {
          clearCallMethodList[i].Send();
        }

        if (!resultWindow.gameObject.activeSelf) {
          resultWindow.gameObject.SetActive(true);
        }

        // Moves WorldManager to the next stage so "Next" goes on from there. With stageMax 20,
        // clearing stage 20 also raises the world number and sets stage 21.
        if (stageNumber != stageTotal) {
          if (!StageData.NotUpdateFlag || StageData.OldMapEventFlag || WorldManager.worldMode == WorldManager.Mode.Difficult) {
            if (MainManager.instance.GetLanguageIsJapanese(true) == true) {
              resultWindow.retryLogo.text = "次へ";
            }
            else {
              resultWindow.retryLogo.text = "Next";
            }

            if (stageNumber % StageMapManager.CurrentStageMap.stageMax == 0) {
              worldNumber++;
              WorldManager.SetWorldNumber(worldNumber);
            }
            stageNumber++;
            WorldManager.SetStageNumber(stageNumber);
          }
        }

        if (!resultWindow.gameObject.activeSelf) {
          resultWindow.gameObject.SetActive(true);
        }

        // End buttons stay hidden until AllEnd, after the level-up animation and the ad.
        SetResultEndButton(false);

        resultWindow.Open();
      }

      resultFlag = true;
      gameresult = true;
    }
  }

  private void GameResult()
  {
    // Called every frame while in Result; GameChaeck either starts the bonus animation once or
    // switches to GameOver.
    GameChaeck();
  }

  /// <summary>
  /// Test and created stages always return to stage select. Normal play either plays the next-stage
  /// motion after a first clear or opens the ready window for the stage WorldManager now points at.
  /// </summary>
  private void Retry()
  {
    if (retryFlag) {
      return;
    }
    if (TryFlag == true || CreateFlag == true) {
      SceneManager2.instance.Load("StageSelect000");
      return;
    }
    retryFlag = true;
    if (firstClearFlag == true) {
      firstClearFlag = false;
      StageMapManager.SetNextStageMotion();
      SceneManager2.instance.Load("StageSelect000");
    }

    else {
      StageSelectManager.ReadyWindowStartOpen = true;
      SceneManager2.instance.Load("StageSelect000");
    }
  }

  /// <summary>
  /// Resets the static in-game item flags so the reload starts without them, then replays stageNo,
  /// which GameClear may have moved past. With no chance points left, the life purchase window
  /// opens instead.
  /// </summary>
  private void RetrySameStage()
  {
    if (retryFlag) {
      return;
    }
    PaddleManager.itemBarrier = false;
    PaddleManager.itemBig = false;
    PaddleManager.itemLazer = false;
    if (SaveData.instance.data.chancePoint > 0) {
      retryFlag = true;
      WorldManager.SetStageNumber(stageNo);
      SceneManager2.instance.Load("NewStage");
    }

    //残りのハート数が０だったら、ライフ購入の画面を表示
    else {
      lifeBuyButton.OpenBuyWindow();
    }
  }

  public void GameChaeck()
  {
    // Zero stars (the stage was not cleared) means game over; otherwise the life bonus runs and
    // ends in Clear.
    starTotal = StarCheck();
    if (starTotal > 0) {
      if (!animationflag) {
        animationflag = true;
        ScorePlusAnimation();
      }
    }
    else {
      gameMode = GameMode.GameOver;
    }
  }

  /// <summary>
  /// Chains through the spare lives: life2 rotates and calls Animation2End, which calls this again
  /// for life1, and Animation1End then sets Clear. Each life adds 10%, e.g. 1000 becomes 1100 and
  /// then 1210. With no spare lives it goes straight to Clear.
  /// </summary>
  public void ScorePlusAnimation()
  {
    if (life2.gameObject.activeSelf) {
      iTween.RotateTo(AnimationObject2, iTween.Hash("z", -30f, "time", 1.0f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "Animation2End"));
    }
    else if (life1.gameObject.activeSelf) {
      iTween.RotateTo(AnimationObject1, iTween.Hash("z", -35f, "time", 1.0f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "Animation1End"));
    }
    else {
      starTotal = StarCheck();
      gameMode = GameMode.Clear;
    }
  }



  public void Animation1End()
  {
    life1.transform.position = lifeParticle.transform.position;
    lifeParticle.Play();
    life1.gameObject.SetActive(false);
    // The int cast truncates, e.g. 1005 × 1.1 = 1105.5 gives 1105. Stars are counted again
    // afterwards, so the bonus can raise the rank.
    score.currentValue = (int)(score.currentValue * 1.1f);
    starTotal = StarCheck();
    gameMode = GameMode.Clear;
  }

  public void Animation2End()
  {
    life2.transform.position = lifeParticle.transform.position;
    lifeParticle.Play();
    life2.gameObject.SetActive(false);
    score.currentValue = (int)(score.currentValue * 1.1f);
    ScorePlusAnimation();
  }

  /// <summary>
  /// Returns 0 when the stage was not cleared and at least 1 when it was. Otherwise the highest
  /// threshold the current score reaches decides; ties count as reached.
  /// </summary>
  public int StarCheck()
  {
    if (clearCondition) {
      if (star3Score <= score.currentValue) {
        return 3;
      }
      if (star2Score <= score.currentValue) {
        return 2;
      }
      return 1;
    }
    else
      return 0;
  }

  /// <summary>
  /// Rebuilds the whole star list with stage stageNumber set to starTotal and hands it to
  /// WorldManager. firstClearFlag is set only for a first clear when at least one more stage
  /// follows.
  /// </summary>
  public static void SaveStarData(int stageNumber, int starTotal)
  {
    firstClearFlag = false;
    int stageStarsCount = WorldManager.GetStageStarsCount();
    List<int> stageStarsList = WorldManager.GetStageStars();

    // 現在のステージ数がスターをつけたかを引いて1だったら初めてのクリア
    if (CheckFirstClear(stageStarsCount) == true) {
      if (stageStarsCount + 1 < WorldManager.GetStageTotal()) {
        firstClearFlag = true;
      }
    }
    List<int> starsList = new List<int>();
    // Copies the existing entries and swaps in the new value at stageNumber - 1, stopping once i
    // passes the end of the list. Stars [3,2,1] and stage 4 with 2 stars give [3,2,1,2]; stage 2
    // with 3 stars gives [3,3,1]. A stage beyond count + 1 is never reached, so it is not added.
    for (int i = 0; ; i++) {
      if (i == stageNumber - 1) {
        starsList.Add(starTotal);
      }
      else {
        if (i < stageStarsCount) {
          starsList.Add(stageStarsList[i]);
        }
      }
      if (i >= starsList.Count) {
        break;
      }
    }
    WorldManager.SaveStarData(starsList, stageNumber, starTotal);
  }

  /// <summary>
  /// Taken when the continue offer is declined: the window closes and the result path runs with the
  /// current score.
  /// </summary>
  public void ModeResult()
  {
    continueWindow.Close();
    gameMode = GameMode.Result;
  }

  //ワールド移動の処理
  private void StageBack()
  {
    // 初めてのステージクリア時はワールドをめくるアニメーション処理
    if (firstClearFlag == true) {
      firstClearFlag = false;
      StageMapManager.SetNextStageMotion();
    }
    StageSelectManager.ReadyWindowStartOpen = false;
    SceneManager2.instance.Load("StageSelect000");
  }

  /// <summary>
  /// Points the level meter's callback at the level-up window if a level was gained, otherwise at
  /// CloseLevelUpAnime. Without new stars it skips the star tween and closes at once.
  /// </summary>
  private void StartLevelUpAnime()
  {
    if (levelUpManager.levelUp) {
      levelMeter.callMethod.target = levelUpManager.gameObject;
      levelMeter.callMethod.methodName = "Open";
    }
    else {
      levelMeter.callMethod.target = gameObject;
      levelMeter.callMethod.methodName = "CloseLevelUpAnime";
    }
    if (starManager.newStarFlag) {
      starManager.StartNewStarTween();
    }
    else {
      CloseLevelUpAnime();
    }
  }

  /// <summary>
  /// Adds only the stars gained in this clear, using prevStarTotal.
  /// </summary>
  private void EndLevelUpAnime()
  {
    levelMeter.AddHaveStar(starTotal - prevStarTotal);
  }

  /// <summary>
  /// Final step of the result sequence; the ad, or AllEnd directly, follows.
  /// </summary>
  private void CloseLevelUpAnime()
  {
    endFlag = true;
    levelUpManager.Finish();
    ShowAd();
  }

  private void LastStageCheck()
  {
    if (!endFlag) {
      return;
    }
    // Compares the captured stageNo, because GameClear does not advance past the last stage
    // anyway.
    if (stageNo == WorldManager.GetStageTotal()) {
      if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult) {
        lastStageClearWindow.text = MainManager.instance.GetLanguageIsJapanese(false) == true ? "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。" : "Last stage is cleared!\nPlease wait until \naddition of more stages.";
        lastStageClearWindow.openFlag = true;
      }
    }
  }

  /// <summary>
  /// Best stars previously saved for the stage, or 0 when it has none yet.
  /// </summary>
  int GetPrevStarTotal(int stageNumber, int stageStarsCount)
  {
    if (stageNumber > stageStarsCount) {
      return 0;
    }
    return WorldManager.GetStageStars()[stageNumber - 1];
  }

  void LikePosting(string answer)
  {
    // Only the exact string "Yes" counts as a like.
    int goodFlag = answer == "Yes" ? 1 : 0;

    List<string> makeJson = new List<string>();
    makeJson.Add("device_id");
    makeJson.Add(Global.deviceId);
    makeJson.Add("psId");
    makeJson.Add(Psid);
    makeJson.Add("star");
    makeJson.Add(starTotal.ToString());
    makeJson.Add("play_time");
    makeJson.Add(((int)playTime).ToString());
    makeJson.Add("score");
    makeJson.Add(score.currentValue.ToString());
    makeJson.Add("good");
    makeJson.Add(goodFlag.ToString());

    if (BlockManager.testFlag == false) {
      JsonOperation jsonUpdatePostingStage = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/user/updatePostingStage", makeJson.ToArray());
      jsonUpdatePostingStage.Start();
    }
  }

  /// <summary>
  /// Uploads the created stage and grants one chance point per post until the daily count reaches
  /// CreatesStageAddHaertNum. It then clears the pending test data and the saved creation key so
  /// the same stage is not posted again.
  /// </summary>
  void PostingStage()
  {
    List<string> makeJson = new List<string>();
    makeJson.Add("device_id");
    makeJson.Add(Global.deviceId);
    makeJson.Add("stage_data");
    makeJson.Add(CreateStageModeManager.createStageData);

    if (BlockManager.testFlag == false) {
      JsonOperation jsonInsertPostingStage = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/user/insertPostingStage", makeJson.ToArray());
      jsonInsertPostingStage.Start();
    }

    //投稿回数を増やす
    if (DiamondShop.CreatesStageAddHaertNum > SaveData.instance.data.stageCreateDaily) {
      SaveData.instance.data.stageCreateDaily++;
      SaveData.instance.data.chancePoint++;
    }
    // ステージ管理データを消しておく
    StageData.ClearTryStageData();

    PlayerPrefs.SetString(CreateStageModeManager.ReadCreateStageKey, string.Empty);
  }

  /// <summary>
  /// Failure record for test stages, carrying only the device and category.
  /// </summary>
  public void SendActionTestFeiled()
  {
    List<string> makeJson = new List<string>();
    makeJson.Add("device_id");
    makeJson.Add(Global.deviceId);
    makeJson.Add("action_category");
    makeJson.Add("3");
    makeJson.Add("app_ver");
    makeJson.Add("1");

    JsonOperation jsonInsertUserAction2 = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserAction_2", makeJson.ToArray());
    jsonInsertUserAction2.Start();
  }

  /// <summary>
  /// Null-tolerant; shows or hides every end-of-result button at once.
  /// </summary>
  void SetResultEndButton(bool dispFlag)
  {
    if (resultEndButtonList != null) {
      for (int i = 0, max = resultEndButtonList.Count; i < max; i++) {
        resultEndButtonList[i].SetActive(dispFlag);
      }
    }
  }

  /// <summary>
  /// Ads go only to players with at least adDispStage - 1 starred stages, e.g. 4 when adDispStage
  /// is 5. Either way AllEnd runs next, from the ad's callback or directly.
  /// </summary>
  private void ShowAd()
  {
    //セーブデータのステージをクリアした数を参照して一定ステージをクリアしているユーザーのみ広告を表示
    if (SaveData.instance.data.stageStars.Count >= adDispStage - 1)
      adResultInterstitial.Show(AllEnd);
    else
      AllEnd(false);
  }

  /// <summary>
  /// The bool parameter is unused. For created stages with stars, the like window opens only if the
  /// star count was stored; otherwise a zero like is posted. Test stages with stars offer to add
  /// the stage to the list, and normal play checks for the final stage.
  /// </summary>
  void AllEnd(bool dummy)
  {
    Debug.Log("AllEnd");
    animationFilter.SetActive(false);

    if (CreateFlag) {
      //作成ステージの星の数を保存
      if (starTotal > 0) {
        if (SaveData.instance.oRMAccess.UpdateStageCreate(int.Parse(Psid), starTotal))
          likeWindow.Open();
        else
          LikePosting("NO");

      }
    }
    else if (TryFlag) {
      //テストフラグのステージで星を１個以上獲得した場合は一覧に追加ウィンドウを表示
      if (starTotal > 0) {
        stagedataWindow.Open();
      }
    }
    else {
      LastStageCheck();
    }
    if (StarGiftOpenFlag) {
      starGiftWindow.Open();
    }
    SetResultEndButton(true);
    MainManager.instance.OpenInformationDialog(2);

    // Social buttons appear only after a clear in Normal or Difficult mode.
    social.SetActive(!gameOver && (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult));
  }

  /// <summary>
  /// Accepts the gift offer. The static flag carries into the next load, where Start shows the
  /// marker only on the following stage.
  /// </summary>
  void ChallengeButton()
  {
    StarGiftFlag = true;

    // 初めてのステージクリア時はワールドをめくるアニメーション処理
    if (firstClearFlag == true) {
      firstClearFlag = false;
      StageMapManager.SetNextStageMotion();
      SceneManager2.instance.Load("StageSelect000");
    }
    else {
      StageSelectManager.ReadyWindowStartOpen = true;
      SceneManager2.instance.Load("StageSelect000");
    }
  }

  /// <summary>
  /// Pause and resume: Stop halts UpdateGame's timers by switching to Stop, and CloseMenu puts the
  /// mode back to Game, whatever it was before.
  /// </summary>
  private void Stop()
  {
    gameMode = NewStageModeManager.GameMode.Stop;
    obj.SetActive(false);
  }

  private void CloseMenu()
  {
    gameMode = NewStageModeManager.GameMode.Game;
    obj.SetActive(true);
  }

  public NormalTweetButton snsButton;
  public GameObject social;

  /// <summary>
  /// Hidden until AllEnd. The share text names the current stage (with a prefix in Difficult mode),
  /// and every non-null icon shows LINE or Twitter depending on the shuffled flag.
  /// </summary>
  void InitSocial()
  {
    social.SetActive(false);
    //ランダムの実行
    DiamondShop.ResultSocialLineFlagRnadomShuffle();
    // ボタンの、アクティブの表示
    snsButton.gameObject.SetActive(DiamondShop.ResultSocialFlag);

    snsButton.text = MainManager.instance.GetLanguageIsJapanese(false) == true ? ((WorldManager.worldMode == WorldManager.Mode.Difficult ? "裏" : "") + "ステージ" + WorldManager.GetStageNumber() + "をクリアしたよ！！\n\nいっしょにあそぼう！！\n\nAndroid\n" + DiamondShop.ResultSocialURL + "\n\n#hittingball") : ((WorldManager.worldMode == WorldManager.Mode.Difficult ? "Difficult " : "") + "Stage " + WorldManager.GetStageNumber() + " I was clear.\nLet's play together.\n\nAndroid\n" + DiamondShop.ResultSocialURL + "\n\n#hittingball");

    // ラインか、twitterか
    for (int index = 0, max = snsButton.socialIconList.Count; index < max ; index++) {
      if (snsButton.socialIconList[index] == null)
        continue;
      if (DiamondShop.ResultSocialLineFlag) {
        snsButton.socialIconList[index].spriteName = "LINE_icon02";
      } else {
        snsButton.socialIconList[index].spriteName = "twitter_logo";
      }
    }
  }

  //Ad用の変数郡
  public List<GameObject> adIconRewardTopList;
  public List<GameObject> adIconRewardDownList;
  private int adDispStage;

  /// <summary>
  /// Reward icons use the same starred-stage threshold as ShowAd. The lower list's odds and count
  /// depend on AdUserCheck.
  /// </summary>
  void InitAd()
  {
    //広告を表示するステージ条件を取得
    adDispStage = DiamondShop.AdDispStage;
    //一定条件クリアしているか確認
    if (SaveData.instance.data.stageStars.Count >= adDispStage - 1) {
      //条件クリアしていればアイコン表示
      SetResultFooterIconAd(adIconRewardTopList, DiamondShop.ResultHeaderPercentage, DiamondShop.ResultHeaderNum);
      if (DiamondShop.AdUserCheck) {
        SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterAdPercentage, DiamondShop.ResultFooterAdNum);
      } else {
        SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterNormalPercentage, DiamondShop.ResultFooterNormalNum);
      }
    }
  }

  /// <summary>
  /// One roll decides the whole list: below percentage, entries with index under dispNum are shown,
  /// e.g. 30 and 2 give a 30% chance of showing entries 0 and 1. Null entries are skipped but still
  /// count as an index.
  /// </summary>
  void SetResultFooterIconAd(List<GameObject> list,int percentage,int dispNum)
  {
    if (Random.Range(0, 100) < percentage)
    {
      for (int index = 0, max = list.Count; index < max ; index++) {
        if (list[index] == null)
          continue;

        if (index < dispNum) {// 表示が100の場合は一番下のリストの中身は１つだが、エラーが出ないようにする
          list[index].SetActive(true);
        }
      }
    }
  }

  public StageItem lazerItem;
  public StageItem barrierItem;
  public StageItem bigItem;
  public UILabel itemHelpLabel;       // アイテム説明ラベル

  public MessageWindow diamondShopWindow;
  public MessageWindow itemShopWindow;

  public GameObject itemObj;          // アイテムボタンオブジェクト
   
  public int diamondDummy = 0;        // ショップを開いたときの画面表示用ダミー
  public int diamondDummyNow = 0;     // ショップを開いたときの画面表示用ダミー

  public UISprite saleSprite;

  public void InitItem()
  {
    // アイテム
    checkItemLock(lazerItem, StageSelectManager.UNLOCK_LAZER, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
    checkItemLock(barrierItem, StageSelectManager.UNLOCK_BARRIER, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
    checkItemLock(bigItem, StageSelectManager.UNLOCK_BIGITEM, SaveData.instance.data.bigItem, PaddleManager.Type.Big);
  }

  /// <summary>
  /// An item is unlocked once the next stage to play reaches unlockStageNum, or in any mode other
  /// than Normal. An unlocked item with none owned loses its check; a locked item is dimmed and
  /// unchecked.
  /// </summary>
  void checkItemLock(StageItem stageItem, int unlockStageNum, int itemNum, PaddleManager.Type itemNo)
  {
    if (SaveData.instance.data.stageStars.Count + 1 >= unlockStageNum || WorldManager.worldMode != WorldManager.Mode.Normal)
    {
      // 開放
      stageItem.numLabel.text = "x" + itemNum;
      stageItem.itemSprite.alpha = 256;
      if (stageItem.lockSprite.gameObject.activeSelf == true)
        stageItem.lockSprite.gameObject.SetActive(false);
      // 個数によってチェックの有無
      if (itemNum <= 0)
      {
        if (stageItem.checkSprite.gameObject.activeSelf == true)
          stageItem.checkSprite.gameObject.SetActive(false);
      }
    }
    else
    {
      // ロック
      stageItem.numLabel.text = " ";
      stageItem.itemSprite.alpha = 0.3f;
      if (stageItem.lockSprite.gameObject.activeSelf == false)
        stageItem.lockSprite.gameObject.SetActive(true);
      if (stageItem.checkSprite.gameObject.activeSelf == true)
        stageItem.checkSprite.gameObject.SetActive(false);
    }
  }

  /// <summary>アイテム使用有無</summary>
  void UseItem(string itemName)
  {
    int itemNo = 0;
    int hasItemNum = 0;
    StageItem stageItem = null;

    // Maps the name to the enum value by string; an unmatched name leaves itemNo at 0.
    for (int index = 0; index < 3; index++)
    {
      if (((PaddleManager.Type)index).ToString() == itemName)
      {
        itemNo = index;
        break;
      }
    }
    switch ((PaddleManager.Type)itemNo)
    {
    case PaddleManager.Type.Barrier:
      if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_BARRIER && WorldManager.worldMode == WorldManager.Mode.Normal)
        return;
      hasItemNum = SaveData.instance.data.barrierItem;
      stageItem = barrierItem;
      break;
    case PaddleManager.Type.Lazer:
      if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_LAZER && WorldManager.worldMode == WorldManager.Mode.Normal)
        return;
      hasItemNum = SaveData.instance.data.lazerItem;
      stageItem = lazerItem;
      break;
    case PaddleManager.Type.Big:
      if (SaveData.instance.data.stageStars.Count + 1 < StageSelectManager.UNLOCK_BIGITEM && WorldManager.worldMode == WorldManager.Mode.Normal)
        return;
      hasItemNum = SaveData.instance.data.bigItem;
      stageItem = bigItem;
      break;
    }

    if (stageItem == null)
      return;
    // アイテム販売価格取得
    int price = BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);

    itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(stageItem.buyButton.itemType);    // アイテム説明更新
    // 保有数とアイテム個数の差分で比較
    if (hasItemNum > 0 || SaveData.instance.data.diamondPoint - diamondDummy >= price || stageItem.checkSprite.gameObject.activeSelf == true)
    {
      // The check follows whatever SetItemInGame returns, so a refused item stays unticked.
      stageItem.checkSprite.gameObject.SetActive(paddleManager.SetItemInGame((PaddleManager.Type)itemNo));
      // For unowned items diamondDummy tracks the pending cost: with 100 diamonds, ticking a
      // 30-diamond item makes it 30, and a further 80-diamond item is refused because 100 - 30 <
      // 80.
      if (hasItemNum <= 0)
      {
        if (stageItem.checkSprite.gameObject.activeSelf == true) // チェックを入れたら支払い予定ダイヤを増やす
          diamondDummy += price;
        else // チェックを外したら支払い予定ダイヤを減らす
          diamondDummy -= price;
      }
    }
    else
    {
      diamondShopWindow.openFlag = true;
    }
  }

  /// <summary>アイテム購入処理</summary>
  void BuyItem()
  {
    if (lazerItem.checkSprite.gameObject.activeSelf == true)
    {
      if (SaveData.instance.data.lazerItem <= 0)
      {
        SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(lazerItem.buyButton.itemType);
        lazerItem.buyButton.BuySccessItem();
      }
      SaveData.instance.data.lazerItem--;
    }
    if (barrierItem.checkSprite.gameObject.activeSelf == true)
    {
      if (SaveData.instance.data.barrierItem <= 0)
      {
        SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(barrierItem.buyButton.itemType);
        barrierItem.buyButton.BuySccessItem();
      }
      SaveData.instance.data.barrierItem--;
    }
    if (bigItem.checkSprite.gameObject.activeSelf == true)
    {
      if (SaveData.instance.data.bigItem <= 0)
      {
        SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(bigItem.buyButton.itemType);
        bigItem.buyButton.BuySccessItem();
      }
      SaveData.instance.data.bigItem--;
    }
    buyFlag = true;
    diamondDummy = diamondDummyNow = 0;
  }

  void BuyEnd()
  {
    lazerItem.checkSprite.gameObject.SetActive(false);
    barrierItem.checkSprite.gameObject.SetActive(false);
    bigItem.checkSprite.gameObject.SetActive(false);
  }

  /// <summary>
  /// Unticks each checked item through UseItem, which also takes its price back out of
  /// diamondDummy.
  /// </summary>
  void CancelItem()
  {
    if (lazerItem.checkSprite.gameObject.activeSelf == true)
      UseItem("Lazer");
    if (barrierItem.checkSprite.gameObject.activeSelf == true)
      UseItem("Barrier");
    if (bigItem.checkSprite.gameObject.activeSelf == true)
      UseItem("Big");
  }

  /// <summary>
  /// Set by BuyItem and cleared by Miss and Continue; while set, Update hides the item button
  /// unless the shop is open.
  /// </summary>
  public bool buyFlag = false;

  public UILabel diamondNum;
  public UILabel diamondNumDummy;

  /// <summary>
  /// While a purchase is pending or being animated, the dummy label counts toward the balance after
  /// purchase one diamond per frame: a pending 30 lowers the shown number by 1 each frame for 30
  /// frames. Otherwise the real balance is shown.
  /// </summary>
  void UpdateDiamond()
  {
    diamondNumDummy.gameObject.SetActive(diamondDummyNow != diamondDummy || diamondDummy != 0);
    if (diamondNumDummy.gameObject.activeSelf)
    {
      diamondNum.gameObject.SetActive(false);
      if (diamondDummyNow > diamondDummy)
      {
        diamondDummyNow--;
      }
      else if (diamondDummyNow < diamondDummy)
      {
        diamondDummyNow++;
      }
      diamondNumDummy.text = (SaveData.instance.data.diamondPoint - diamondDummyNow).ToString();
    }
    else
    {
      diamondNum.gameObject.SetActive(true);
      diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
    }

    if(saleSprite != null)
      saleSprite.gameObject.SetActive(DiamondShop.SaleFlag);
  }
}
