using UnityEngine;
using System.Collections.Generic;

#if UNITY_IPHONE
using UnityEngine.SocialPlatforms;
#endif

public class CageManager : MonoBehaviour 
{
	//!< 子犬配列数(猫)
	public List<CatManager> catList = new List<CatManager>();
	//!< 猫画像ベース
	public CatManager catBase;
	//!< 猫選択ウィンドウ
	public CatSelectWindow catSelectWindow;
	//!< Achieveマネージャー
	public AchieveManager achieveManager;
	//!< ボウルマネージャー
	public BowlManager bowl;
	//!< ベッドマネージャー
	public FurnitureManager bed;
	//!< プールマネージャー
	public FurnitureManager pool;
	//!< ぐっずマネージャー
	public FurnitureManager ground;
	//!< フェンスマネージャー
	public FurnitureManager fence;
	//!< ハードルマネージャー
	public FurnitureManager hurdle;
	//!< おもちゃマネージャー
	public FurnitureManager toy;
	//!< エンプティ衝突判定
	public EmptyCollision emptyCollision;
	//!< 背景オブジェ
	public GameObject background;
	public List<StationaryMove> moveItemList;
	
	//!< カメラ
	public Camera catCamera;
	//!< visitモードマネージャー
	public VisitManager visitManager;
	//!< ハードルアニメーター
	public Animator hurdleAnimator;
	public MessageWindow catOverWindow;
	public UnlockManager unlockManager;
	public UIScrollView catDraggablePanel;
	public GameObject achieveButton;
	//!< メニューウィンドウ
	public MessageWindow menuWindow;
	//!< メッセージウィンドウリスト(ウィンドウが開いてるかどうかのチェック)
	private MessageWindow[] messageWindowList;

	//!< 表示箱No.
	private int cageNo = 0;
	//!< 座標用
	private Vector3 pos;
	//!< 猫数
	public static int catNum = 0;
	//!< 猫配置の最大横数
	public const int XMax = 1;
	//!< 猫配置の大きさ格子
	public const int ScaleX = 480;
	//!< 猫最大数
	public const int CreateCatMax = 12;
	//!< Key
	private const string CatTutorialFlagKey = "CatTutorialFlagKey";

	/// <summary>
	/// 猫リスト並び替え用クラス
	/// </summary>

	#region CatObject
	public class CatObject
	{
		//!< 比較用のposition
		public Vector3 pos;
		//!< 描画用element
		public UISprite sprite;
		
		#region CatObject
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="pos">比較用のposition.</param>
		/// <param name="sprite">描画用element.</param>
		public CatObject(Vector3 pos, UISprite sprite)
		{
			this.pos = pos;
			this.sprite = sprite;
		}
		#endregion
	}
	#endregion

	//!< 猫の大きさ半分Pixel
	private float catScaleHalf = 0f;

	#region Awake
	private static bool TiredFirst = true;
	/// <summary>
	/// スプライトのテキストを更新
	/// </summary>
	void Awake()
	{
		MainManager.instance.AllSpriteTranslationInit ();
	}
	#endregion
	#region Start
	/// <summary>
	/// スタート
	/// </summary>
	void Start () 
	{
		SaveData.instance.LoadUserCat ();
		CreateBackground ();
		CreateCat();
		InitAchieve ();
		InitTutorial ();
		InitItem ();
		messageWindowList = (Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[]);
		InitLoveMax ();
	}
	#endregion

	#region Update
	/// <summary>
	/// アップデート
	/// </summary>
	void Update () 
	{
		MainManager.instance.updateUserOuchiInfo = !VisitManager.VisitMode;
		UpdateCatDepth ();
		UpdateTutorial ();
		UpdateStrokeNumLabel ();
		UpdateLoveMax ();
	}
	#endregion

	#region DoubleTouch
	/// <summary>
	/// 猫がダブルタッチしてるか
	/// </summary>
	/// <param name="touchPos">Touch position.</param>
	public void DoubleTouch(Vector3 touchPos)
	{
		List<CatManager> comeCats = new List<CatManager> ();
		for(int i=0;i<CreateCatMax;i++)
		{
			if(catList[i].gameObject.activeSelf && catList[i].CheckDoubleTouchCome())
			{
				comeCats.Add(catList[i]);
			}
		}

		if(comeCats.Count > 0)
		{
			comeCats [Random.Range (0, comeCats.Count)].SetTouchVelocity (touchPos, true);
		}
	}
	#endregion

	#region CreateBackground
	private void CreateBackground()
	{
	}

	#endregion

	#region CreateCat
	/// <summary>
	/// 子犬を作る
	/// </summary>
	public void CreateCat()
	{
		catNum = 0;
		CatManager catCopy = null;
		catList.Clear ();
		catBase.gameObject.SetActive (true);
		catScaleHalf = (catBase.catSprite.width / 2f);

		List<Tbl_User_Item> useCatList = GetCageCats (cageNo);
		int useCatIndex = 0;
		bool usedCatFlag = false;
		for(int i=0;i<CreateCatMax;i++)
		{
			catCopy = (CatManager)Instantiate(catBase);
			if (VisitManager.VisitMode) {
				//犬
				if (VisitManager.userOuchiInfo != null &&
					VisitManager.userOuchiInfo.cats != null &&
					useCatIndex < VisitManager.userOuchiInfo.cats.Length &&
					VisitManager.userOuchiInfo.cats [useCatIndex].id > 0 &&
					VisitManager.userOuchiInfo.cats [useCatIndex].id <= CatManager.CatMax) {
					catCopy.catNo = VisitManager.userOuchiInfo.cats [useCatIndex].id;
					catCopy.identityNo = -1;
					catCopy.ChangeInfo (-1, -1, 0, 0);
					if (VisitManager.userOuchiInfo.cats [useCatIndex].s > 0) {
						catCopy.scale = VisitManager.userOuchiInfo.cats [useCatIndex].s / 100f;
					}
					usedCatFlag = true;
					useCatIndex++;
				}
				else {
					catCopy.catNo = 1;
					catCopy.identityNo = 0;
					catCopy.scale = 1f;
					usedCatFlag = false;
				}
			}
			else
			{
				if(useCatIndex < useCatList.Count &&
					useCatList[useCatIndex].item_id > 0 &&
					useCatList [useCatIndex].item_id <= CatManager.CatMax)
				{
					catCopy.catNo = useCatList [useCatIndex].item_id;
					catCopy.identityNo = useCatList [useCatIndex].state03;
					Mst_Cat cat = SaveData.instance.SearchCat (useCatList [useCatIndex].item_id);
					catCopy.ChangeInfo (useCatList [useCatIndex].state01, useCatList [useCatIndex].state02, cat.need_stroke, cat.need_eat);
					if(useCatList [useCatIndex].state04 > 0)
					{
						catCopy.scale = (useCatList [useCatIndex].state04/100f);
					}
					usedCatFlag = true;
					useCatIndex++;
				}
				else
				{
					catCopy.catNo = 1;
					catCopy.identityNo = 0;
					catCopy.scale = 1f;
					usedCatFlag = false;
				}
			}
			catCopy.name = "Cat"+catCopy.catNo;
			catCopy.transform.parent = catBase.transform.parent;
			catCopy.transform.localScale = catBase.transform.localScale;
			catCopy.transform.localEulerAngles = catBase.transform.localEulerAngles;
			catCopy.transform.localPosition = GetRandomPosition();
			if(usedCatFlag && SaveData.instance.data.catCapacityCurrent > i)
			{
				catNum += 1;
				catCopy.gameObject.SetActive(true);
			}else{
				catCopy.gameObject.SetActive (false);
			}
			catList.Add (catCopy);
		}
		catBase.gameObject.SetActive (false);
	}
	#endregion
	#region GetCageCats
	/// <summary>
	/// 選択中のゲージの猫リストを取得
	/// </summary>
	/// <returns>The cages.</returns>
	public static List<Tbl_User_Item> GetCageCats(int cageNo)
	{
		List<Tbl_User_Item> ret = new List<Tbl_User_Item> ();
		for (int i = 0, j = SaveData.instance.tbl_user_catList.Count; i < j; i++) {
			if(SaveData.instance.tbl_user_catList[i].use_flag == cageNo)
			{
				ret.Add(SaveData.instance.tbl_user_catList[i]);
				if(ret.Count >= CreateCatMax)
				{
					break;
				}
			}
		}

		return ret;
	}
	#endregion

	#region GetRandomPosition
	/// <summary>
	/// ランダムで座標を決める
	/// </summary>
	/// <returns>The random position.</returns>
	private Vector3 GetRandomPosition()
	{
		pos = catBase.transform.localPosition;
		pos.x += Random.Range (-240 + catScaleHalf, 240 - catScaleHalf);
		pos.y += Random.Range (-400 + catScaleHalf + 100, 400 - catScaleHalf - 100);
		return pos;
	}
	#endregion

	#region OpenCatWindow
	/// <summary>
	/// 猫選択ウィンドウを開く
	/// </summary>
	public void OpenCatSelectWindow()
	{
		catSelectWindow.Open ();
	}
	#endregion
	#region OpenCatOverWindow
	/// <summary>
	/// 猫選択ウィンドウが閉じれないときに出てくるウィンドウを開く
	/// </summary>
	public void OpenCatOverWindow(string text)
	{
		SetCatOverWindow (false);
		catOverWindow.text = text;
		catOverWindow.Open ();
	}
	#endregion
	#region SetCatOverWindow
	/// <summary>
	/// メッセージ表示座標をずらすかどうか
	/// </summary>
	private void SetCatOverWindow(bool buttonActive)
	{
		pos = catOverWindow.textMesh.transform.localPosition;
		pos.y = (buttonActive) ? 30 : 0;
		catOverWindow.textMesh.transform.localPosition = pos;
		if(!buttonActive)
		{
			catSelectWindow.catBuyButtonObject.SetActive(buttonActive);
			catSelectWindow.selectButtonObject.SetActive(buttonActive);
		}
	}
	#endregion

	#region OpenMenuWindow
	/// <summary>
	/// メニューウィンドウを開く
	/// </summary>
	public void OpenMenuWindow()
	{
		menuWindow.Open ();
	}
	#endregion
	#region CheckWindowOpen
	/// <summary>
	/// ウィンドウが開いてるかどうか
	/// </summary>
	/// <returns><c>true</c>, if window open was checked, <c>false</c> otherwise.</returns>
	public bool CheckWindowOpen()
	{
		if(messageWindowList != null)
		{
			for (int i = 0, j = messageWindowList.Length; i < j; i++) {
				if(messageWindowList[i] == null)
				{
					continue;
				}
				if(messageWindowList[i].GetWindowActiveInHierarchy())
				{
					return true;
				}
			}
		}
		return false;
	}
	#endregion

	/// <summary>
	/// 犬をタップしていて、他でタップしていないか
	/// </summary>
	/// <returns><c>true</c> if this instance check dog catch; otherwise, <c>false</c>.</returns>
	public bool CheckEmptyCollisionCatch()
	{
		return emptyCollision.catchFlag;
	}

	/// <summary>
	/// 犬を触っているか（チュートリアルフラグ判定用）
	/// </summary>
	/// <returns><c>true</c> if this instance check dogs catch; otherwise, <c>false</c>.</returns>
	public bool CheckCatsCatch()
	{
		return catBase.CheckCatchAll ();
	}
	public bool CheckItemCatch()
	{
		for (int i = 0, j = moveItemList.Count; i < j; i++) {
			if(moveItemList[i] != null && moveItemList[i].gameObject.activeSelf && moveItemList[i].catchFlag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アイテム表示前の初期化処理
	/// </summary>
	public void InitStationaryNotCat()
	{
		emptyCollision.InitStationary ();
	}

	/// <summary>
	/// アトラスを変更する
	/// </summary>
	/// <returns><c>true</c>, if cat atlas was ed, <c>false</c> otherwise.</returns>
	public bool ChangeCatAtlas(int catNo, int identityNo, float scale)
	{
		CatIcon catIcon = catSelectWindow.GetCatIcon (catNo, identityNo);
		if(catIcon == null)
		{
			return false;
		}
		//解放されていて、使用中の場合はOFFにする
		for(int i=0;i<CreateCatMax;i++)
		{
			if(catList[i].gameObject.activeSelf && catList[i].catNo == catNo && catList[i].identityNo == identityNo)
			{
				catList[i].gameObject.SetActive(false);
				catIcon.checkSprite.gameObject.SetActive (false);
				catNum -= 1;
				SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, ORMAccess.UseFlagType.Get);
				return true;
			}
		}
		//変更
		if(catNum < SaveData.instance.data.catCapacityCurrent)
		{
			for(int i=0;i<CreateCatMax;i++)
			{
				if(!catList[i].gameObject.activeSelf)
				{
					catList[i].gameObject.SetActive(true);
					if(catList[i].catNo != catNo || catList[i].identityNo != identityNo)
					{
						catList[i].gameObject.transform.localPosition = GetRandomPosition();
					}
					catList[i].catNo = catNo;
					catList[i].identityNo = identityNo;
					catList[i].scale = scale;
					catList[i].ChangeAtlas(catNo, identityNo);
					catList[i].ChangeMotion(CatManager.MotionType.None);
					Tbl_User_Item tbl = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
					Mst_Cat cat = SaveData.instance.SearchCat(tbl.item_id);
					catList[i].ChangeInfo(tbl.state01, tbl.state02, cat.need_stroke, cat.need_eat);
					catIcon.checkSprite.gameObject.SetActive (true);
					catNum += 1;
					SaveData.instance.UpdateItemUseFlag(ORMAccess.CategoryType.Cat, catNo, identityNo, (ORMAccess.UseFlagType)cageNo);
					SetFinger(2);
					break;
				}
			}

		}
		else
		{
			OpenCatMaxUp();
			return false;
		}
		return true;
	}

	/// <summary>
	/// 猫最大数アップウィンドウを開く
	/// </summary>
	private void OpenCatMaxUp()
	{
		if (CreateCatMax > SaveData.instance.data.catCapacityCurrent)
		{
			catSelectWindow.button.itemType = (BuyDiamondButton.ItemType)(((int)BuyDiamondButton.ItemType.DogCapacityUp12) + SaveData.instance.data.catCapacityCurrent - 1);
			catSelectWindow.button.OpenBuyWindow ();
		}
		else
		{
			OpenCatOverWindow((MainManager.instance.GetLanguageIsJapanese(false))?"わんこがいっぱいです。\nこれ以上拡張出来ません。":"Dog is full!");
		}
	}

	/// <summary>
	/// 猫取得通信 成功したら「OK」か「リロード」ボタン
	/// </summary>
	/// <returns><c>true</c>, if communication cat was opened, <c>false</c> otherwise.</returns>
	public void CatOpenCommunication(int catNo, int identityNo, int scale)
	{
		if(SaveData.instance.SendGetCatData (catNo, identityNo, scale, ORMAccess.CategoryType.Cat, catSelectWindow.SetUseFlag))
		{
			OpenCatOverWindow((MainManager.instance.GetLanguageIsJapanese(false))?"通信しています。":"Communicating.");
			catSelectWindow.catOverBackButton.SetActive (false);
		}
		else
		{
			OpenCatOverWindow((MainManager.instance.GetLanguageIsJapanese(false))?"他のわんこが通信してるよ。":"Others dog communicating");
		}
	}

	/// <summary>
	/// 猫が解放されてないときに出てくるコメントを表示する
	/// </summary>
	/// <param name="openDescription">Open description.</param>
	/// <param name="catBuyButtonActive">If set to <c>true</c> cat buy button active.</param>
	public void DispCatOpenDescription(string openDescription, bool catBuyButtonActive)
	{
		OpenCatOverWindow (openDescription);
		if (catBuyButtonActive) 
		{
			SetCatOverWindow(true);
			catSelectWindow.catBuyButtonObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// 猫の最大数がいるのに、猫選択ウィンドウで拾わない猫がいて、子犬を拾う予定のときに使うメソッド
	/// </summary>
	/// <param name="openDescription">Open description.</param>
	public void BabyCatMaxOpenDescription(string openDescription)
	{
		OpenCatOverWindow (openDescription);
		if (!catSelectWindow.catSelectWindow.GetWindowActiveInHierarchy()) 
		{
			SetCatOverWindow(true);
			catSelectWindow.selectButtonObject.SetActive(true);
			catSelectWindow.selectButtonLabel.text = (MainManager.instance.GetLanguageIsJapanese(true))?
				"お別れする":"Good bye";
		}
	}

	#region InitAchieve
	private void InitAchieve()
	{
		if(!Cross.GooglePlayGamesManager.IsLoggedIn)
		{
			achieveButton.SetActive(false);
		}
	}

	/// <summary>
	/// Gpaのでぃおを表示
	/// </summary>
	public void ShowAchievementsUI()
	{
		Cross.GooglePlayGamesManager.ShowAchievementsUI();
	}
	#endregion

	#region DebugCatButton
	/// <summary>
	/// テスト用  残す
	/// </summary>
	private void DebugCatButton()
	{
	}
	#endregion
	#region InitTutorial
		#region CatTutorialFlag
		/// <summary>
		/// 猫のチュートリアルを一度通ったかどうか
		/// </summary>
		public static bool CatTutorialFlag
		{
			get{
				return PlayerPrefs.GetInt (CatTutorialFlagKey, 0) == 1;
			}
			set{
				if(value)
				{
					PlayerPrefs.SetInt(CatTutorialFlagKey, 1);
				}
			}
		}
		#endregion

	/// <summary>
	/// 説明書が終わったかどうかのチェック、終わったらフラグの初期化
	/// </summary>
	private void InitTutorial()
	{
		if(!catHelpManager.HelpFlag) //!< 説明書の初期化処理が終わってない場合
		{
			//!< 名前を入れるフラグが立ってなくて、猫が一匹以上でてる場合はもう一度通ってるのでチュートリアルを通っていないことにする
			if((catNum > 0 || CatManager.StrokeNum > 0))
			{
				CatTutorialFlag = true;
				catHelpManager.HelpFlag = true;
				nameInputWindow.Start();
			}
			else
			{
				catHelpManager.OpenHelp();//!< 説明書を開く
			}
		}
		else if(!CatTutorialFlag)
		{
			InitFinger ();//!< 指を出す処理
		}
	}
	#endregion
	#region UpdateTutorial
	/// <summary>
	/// チュートリアルフラグが立ってなくて、terms配下が非表示の場合のみ指を表示させる
	/// </summary>
	private void UpdateTutorial()
	{
		if (tutorialFlag) 
		{
			finger.gameObject.SetActive (!nameInputMessageWindowPanel.gameObject.activeSelf);
		}
	}
	#endregion

	//!< チュートリアルフラグ
	private bool tutorialFlag = false;
	//!< 指番号
	private int fingerIndex = -1;
	//!< 指のローカルポジション
	private List<Vector3> fingerPos = new List<Vector3> () 
	{
		new Vector3(61f, 318f, 0f),
		new Vector3(-116f, 46f, 0f),
		new Vector3(201f, 190f, 0f),
		new Vector3(114f, -212f, 0f)
	};
	//!< 指のローカルエンジェル
	private List<Vector3> fingerRot = new List<Vector3> () 
	{
		new Vector3 (0f, 0f, 0f), //!< 0
		new Vector3 (0f, 0f, 0f), //!< 1
		new Vector3 (0f, 0f, 0f), //!< 2
		new Vector3 (0f, 0f, 180f), //!< 3
	};
	//!< 指
	public UISprite finger;
	//!< 説明書のマネージャー
	public HelpManager catHelpManager;
	//!< 名前を受け取るポストフィールド
	public NameInputWindow nameInputWindow;
	//!< 名前を受け取るメッセージウィンドウ
	public MessageWindow nameInputMessageWindowPanel;
	#region InitFinger
	/// <summary>
	/// 説明書のチュートリアルが終わった後の初回起動
	/// </summary>
	private void InitFinger()
	{
		tutorialFlag = true;
		SetFinger (0); //!< まず解放ボタンを押させる
		catDraggablePanel.enabled = false; //!< ドラッグできなくさせる
	}
	#endregion

	#region CheckCatDisp
	/// <summary>
	/// 猫が表示されているかチェック
	/// </summary>
	private void CheckCatDisp()
	{
		if(catNum > 0) //!< 箱の犬が一匹以上いる場合
		{
			SetFinger(3);//!< 「犬を撫でよう」と指を動かす
			catDraggablePanel.enabled = true;//!< ドラッグを有効化
			CatTutorialFlag = true; //!< フラグ初期化
		}
		else
		{
			SetFinger(0);
		}
	}
		#region SetFinger
		/// <summary>
		/// 指のPositionを変更する
		/// </summary>
		/// <param name="index">Index.</param>
		private void SetFinger(string index)
		{
			SetFinger (int.Parse (index));
		}
		/// <summary>
		/// 指のPositionを変更する
		/// </summary>
		/// <param name="index">Index.</param>
		private void SetFinger(int index)
		{
			if (!tutorialFlag) 
			{
				return;
			}
			if (CatTutorialFlag) 
			{
				return;
			}
			
			fingerIndex = index;
			if (fingerPos.Count <= index || fingerRot.Count <= index || index < 0)
			{
				return;
			}
			finger.gameObject.SetActive(true);
			finger.transform.localPosition = fingerPos [fingerIndex];
			finger.transform.localEulerAngles = fingerRot [fingerIndex];
		}
		#endregion

	/// <summary>
	/// 新聞読み終わったあと呼ばれる
	/// </summary>
	private void EndPaper()
	{
		if(!CatTutorialFlag
			&& !NameInputWindow.AlreadyNameInputFlag) //<! 猫チュートリアルが通ってない場合　&& 名前を付ければ終了しているかどうかをチェック
		{
			nameInputWindow.Start();
			InitFinger();
		}
	}
	#endregion

	#region DebugAchieveButton
	/// <summary>
	/// テスト用  残す
	/// </summary>
	private void DebugAchieveButton()
	{
		unlockManager.UnlockAchieve(BuyDiamondWindow.Category.Diamond, 1, 1);
	}
	#endregion

	#region OpenCatStatusWindow
	/// <summary>
	/// 猫説明ウィンドウを出す
	/// </summary>
	/// <param name="catNo">Cat no.</param>
	/// <param name="identityNo">Identity no.</param>
	public CatStatusWindow catStatusWindow;
	public void OpenCatStatusWindow(int catNo, int identityNo, float scale)
	{
		CatIcon catIcon = catSelectWindow.GetCatIcon (catNo, identityNo);
		if(catIcon == null)
		{
			return;
		}

		if (!catIcon.lockSprite.gameObject.activeSelf)
		{
			catSelectWindow.SetDesLabel();
			catStatusWindow.Open(catNo, identityNo, scale, catIcon);
		}
	}
	#endregion
	public MessageWindow userTiredWindow;
	public MessageWindow userTiredMaxWindow;
	public UILabel buyLifeLabel;
	#region InitItem
	/// <summary>
	/// ギミック持ちのアイテムの初期化
	/// </summary>
	private void InitItem()
	{
		if(bed != null && bed.stationaryMove != null)
		{
			bed.stationaryMove.catchAction = CatchBed;
		}
		if(toy != null && toy.stationaryMove != null)
		{
			toy.stationaryMove.catchAction = CatchToy;
			toy.stationaryMove.throwAction = ThrowToy;
			toy.stationaryMove.stopAction = StopToy;
		}
	}
	#endregion
	#region Catch
	/// <summary>
	/// ベッドを持ち上げたときの動き
	/// </summary>
	/// <param name="movePos">Move position.</param>
	private void CatchBed(Vector3 movePos)
	{
		for(int i=0;i<CreateCatMax;i++)
		{
			if(catList[i].gameObject.activeSelf && catList[i].bedSleepFlag)
			{
				catList[i].SetItemPos(movePos);
			}
		}
	}
	/// <summary>
	/// きーやスティックを持ち上げたときの動き
	/// </summary>
	/// <param name="toyPos">Toy position.</param>
	private void CatchToy(Vector3 toyPos)
	{
		CatManager seeCat = catBase.CheckSeeToyCat ();//!< 他ですでに追っかけられてるかどうかのチェック
		if(seeCat == null)
		{
			float nearestRange = 99999f;
			float range = 99999f;
			for(int i=0;i<CreateCatMax;i++)
			{
				if(catList[i].gameObject.activeSelf && catList[i].CheckDoubleTouchCome())
				{
					range = Vector2.Distance (catList [i].gameObject.transform.localPosition, toyPos);
					if(nearestRange > range)
					{
						nearestRange = range;
						seeCat = catList[i];
					}
				}
			}
		}
		if(seeCat != null)
		{
			seeCat.SetToy(toyPos);
		}
	}
	/// <summary>
	/// きーやスティックを動かしたときの動き
	/// </summary>
	/// <param name="toyPos">Toy position.</param>
	private void ThrowToy(Vector3 toyPos)
	{
		for(int i=0;i<CreateCatMax;i++)
		{
			if(catList[i].gameObject.activeSelf && catList[i].toySeeFlag)
			{
				catList[i].SetTouchVelocityToy(toyPos);
			}
		}
		toy.SetRotate (true, -toyPos.z/2);
	}
	/// <summary>
	/// きーやスティックを離したときの動き
	/// </summary>
	/// <param name="toyPos">Toy position.</param>
	private void StopToy(Vector3 toyPos)
	{
		toy.SetRotate (false, 0f);
	}
	#endregion


	#region ChangeFurnitureSprite
	/// <summary>
	/// 家具 スプライトを変える
	/// </summary>
	/// <param name="furnitureSpriteData">Furniture sprite data.</param>
	public void ChangeFurnitureSprite(BuyDiamondWindow.Category category, int itemId)
	{
		switch(category)
		{
		case BuyDiamondWindow.Category.Cat:
			break;
		case BuyDiamondWindow.Category.Bed:
			bed.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Bowl:
			bowl.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Pool:
			pool.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Ground:
			ground.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Food:
			bowl.ChangeFoodSprite (itemId);
			break;
		case BuyDiamondWindow.Category.BackGround:
			break;
		case BuyDiamondWindow.Category.Fence:
			fence.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Hurdle:
			hurdle.ChangeSprite (itemId);
			break;
		case BuyDiamondWindow.Category.Toy:
			toy.ChangeSprite (itemId);
			break;
		}
	}
	#endregion

	#region UpdateCatDepth
	/// <summary>
	/// 猫の描画順を変更する
	/// </summary>
	private void UpdateCatDepth()
	{
		List<CatManager> activeCats = new List<CatManager>();
		List<CatObject> catObjectList = new List<CatObject>();
		for (int i = 0, j = catList.Count; i < j; i++) {
			if(catList[i] == null || !catList[i].gameObject.activeSelf)
			{
				continue;
			}
			activeCats.Add(catList[i]);
			catObjectList.Add(new CatObject(catList[i].transform.localPosition, catList[i].catSprite));
		}
		catObjectList.Add (new CatObject (toy.transform.localPosition, toy.itemSprite));
		catObjectList.Add (new CatObject (hurdle.transform.localPosition, hurdle.itemSprite));
		//Position.y が大きい順に並べ、Depthを 0 から順に振る
		catObjectList.Sort((a, b) => (int)b.pos.y - (int)a.pos.y);
		for (int i = 0, j = catObjectList.Count; i < j; i++) {
			if(catObjectList[i] == null)
			{
				continue;
			}
			catObjectList [i].sprite.depth = i;
		}
		int catDepth = catObjectList.Count * 2;
		catObjectList.Clear ();
		catObjectList = null;
		//捕まれている猫とハート・びっくりマークを一番手前にする
		for (int i = 0, j = activeCats.Count; i < j; i++) {
			if(activeCats[i] == null)
			{
				continue;
			}
			if(activeCats[i].catchFlag)
			{
				activeCats[i].catSprite.depth = catDepth+1;
			}
			activeCats[i].heartSprite.depth = catDepth;
			activeCats[i].exclamationSprite.depth = catDepth;
		}
		activeCats.Clear ();
		activeCats = null;
		//toyのzをyに合わせて設定
		pos = toy.gameObject.transform.localPosition;
		pos.z = catBase.catPosZ;
		pos.z += (pos.y-400f)/800f*100f;
		toy.gameObject.transform.localPosition = pos;
		//hurdleのzをyに合わせて設定
		pos = hurdle.gameObject.transform.localPosition;
		pos.z = catBase.catPosZ;
		pos.z += (pos.y-400f)/800f*100f;
		hurdle.gameObject.transform.localPosition = pos;
	}
	#endregion
	#region OpenUserTiredWindow
	/// <summary>
	/// ライフ消費ウィンドウを開く
	/// </summary>
	public void OpenUserTiredWindow()
	{
		if(SaveData.instance.data.chancePoint <= 0 && TiredFirst)
		{
			OpenUserTiredMaxWindow();
		}
		else
		{
			if(!userTiredMaxWindow.openFlag)
			{
				userTiredWindow.text = (MainManager.instance.GetLanguageIsJapanese(false))?"わんこが疲れました。":"Dog was tired.";
				userTiredWindow.openFlag = true;
			}
		}
	}
	/// <summary>
	/// ライフ消費 最大ウィンドウを開く
	/// </summary>
	public void OpenUserTiredMaxWindow()
	{
		if(TiredFirst && !userTiredWindow.openFlag)
		{
			TiredFirst = false;
			userTiredMaxWindow.text = (MainManager.instance.GetLanguageIsJapanese(false))?
				"わんこの元気がないよ。\nライフ回復までもう少し待ってね。\n回復しないと撫で数は増えないよ。":"Dog was tired.\nPlease wait until life recovery.\nWill not increase the number of times you have stroked until recovery.";
			buyLifeLabel.text = (MainManager.instance.GetLanguageIsJapanese(false))?
				"今すぐ撫でる":"Let's stroked";
			userTiredMaxWindow.openFlag = true;
		}
	}
	#endregion

	#region PlayStrokeNum
	private const float StrokeNumStartClearlyDispTime = 0.5f;
	private const float StrokeNumDispTime = 2.5f;
	private const float StrokeNumClearlyDispTime = 2f;
	[SerializeField]private UISprite strokeNumSprite;
	[SerializeField]private UILabel strokeNumLabel;
	[SerializeField]private GameObject rouletteButton;
	private float strokeNumStartClearDsipTimer = 0;
	private float strokeNumDispTimer = 0;
	/// <summary>
	/// 撫で数の演出を再生する
	/// </summary>
	public void PlayStrokeNum()
	{
		strokeNumDispTimer = StrokeNumDispTime;
	}
	void UpdateStrokeNumLabel ()
	{
		if(strokeNumLabel == null || strokeNumSprite == null)
		{
			return;
		}
		if(rouletteButton != null && rouletteButton.activeInHierarchy)
		{
			strokeNumSprite.alpha = 0;
			strokeNumStartClearDsipTimer = 0;
			return;
		}
		if(strokeNumDispTimer > 0)
		{
			strokeNumDispTimer -= Time.deltaTime;
			if(strokeNumDispTimer <= 0)
			{
				strokeNumDispTimer = 0;
			}
			float alpha = 0;
			if(strokeNumStartClearDsipTimer < StrokeNumStartClearlyDispTime && strokeNumDispTimer >= StrokeNumClearlyDispTime)
			{
				strokeNumStartClearDsipTimer += Time.deltaTime;
				alpha = strokeNumStartClearDsipTimer/StrokeNumStartClearlyDispTime;
			}
			else
			{
				float timeMax = StrokeNumStartClearlyDispTime;
				if(timeMax <= 0)
				{
					timeMax = 0.001f;
				}
				alpha = strokeNumDispTimer/timeMax;
				strokeNumStartClearDsipTimer = alpha * StrokeNumStartClearlyDispTime;
			}
			strokeNumSprite.alpha = alpha;
			strokeNumLabel.text = CatManager.StrokeNum+"";
		}
		else
		{
			strokeNumSprite.alpha = 0;
			strokeNumStartClearDsipTimer = 0;
		}
	}
	#endregion

	#region PlayLoveMax
	private const float LoveMaxDispTime = 0.25f;
	const float loveMaxDiffX = 160f;

	private const float LoveMaxSpriteChangeTime = 0.25f;
	private const float LoveMaxSpriteAlphaTime = 0.25f  + 2f;
	private const float LoveMaxSpriteAlphaClearlyTime = 1.75f;

	private int loveMaxCatNo = 0;
	private List<int> loveMaxSpriteList = new List<int>(){13,14};
	[SerializeField]private UISprite loveMaxSprite;
	[SerializeField]private UILabel loveMaxLabel;
	[SerializeField]private UISprite loveMaxDogSprite;
	[SerializeField]private UILabel loveMaxDogNameLabel;

	private float loveMaxDispTimer;
	private Vector3 loveMaxDefaultPos;
	private Vector3 loveMaxStartPos;

	private float loveMaxSpriteChangeTimer;
	private int loveMaxSpriteIndex = 0;
	private float loveMaxSpriteAlphaTimer;

	private void InitLoveMax()
	{
		if(loveMaxSprite != null)
		{
			loveMaxDefaultPos = loveMaxSprite.transform.localPosition;
			loveMaxSprite.alpha = 0;
			loveMaxStartPos = loveMaxDefaultPos;
			loveMaxStartPos.x += loveMaxDiffX;
			loveMaxSprite.transform.localPosition = loveMaxStartPos;
		}
	}

	/// <summary>
	/// 愛情度MAX演出を再生する
	/// </summary>
	public void PlayLoveMax(int catNo, int identityNo)
	{
		if (loveMaxSprite == null || loveMaxDogSprite == null || loveMaxDogNameLabel == null || loveMaxLabel == null) 
		{
			return;
		}
		if(rouletteButton != null && rouletteButton.activeInHierarchy)
		{
			return;
		}
		loveMaxDispTimer = LoveMaxDispTime;
		loveMaxSprite.transform.localPosition = loveMaxStartPos;
		loveMaxSprite.alpha = 1;
		loveMaxSpriteAlphaTimer = LoveMaxSpriteAlphaTime;
		List<Tbl_User_Item> useCatList = GetCageCats (0);
		for (int i = 0, j = useCatList.Count; i < j; i++) {
			if(useCatList[i] == null)
			{
				continue;
			}
			if(useCatList[i].item_id == catNo &&
				useCatList[i].state03 == identityNo)
			{
				loveMaxDogNameLabel.text = useCatList[i].name;
				if(useCatList[i].state04 != 0)
				{
					loveMaxDogSprite.transform.localScale = (useCatList[i].state04 / 100f) * Vector3.one;
				}
				else
				{
					loveMaxDogSprite.transform.localScale = Vector3.one;
				}
				break;
			}
		}
		loveMaxSpriteChangeTimer = 0f;
		loveMaxCatNo = catNo;
		loveMaxDogSprite.spriteName = "dog_"+loveMaxCatNo+"_"+loveMaxSpriteList[loveMaxSpriteIndex];
		loveMaxDogSprite.atlas = MainManager.instance.catAtlasList.GetAtlas (catNo);

	}

	private void UpdateLoveMax()
	{
		if (loveMaxSprite == null || loveMaxDogSprite == null || loveMaxDogNameLabel == null || loveMaxLabel == null) 
		{
			return;
		}

		if(loveMaxDispTimer > 0)
		{
			loveMaxDispTimer -= Time.deltaTime;
			if(loveMaxDispTimer <= 0)
			{
				loveMaxDispTimer = 0;
			}
			loveMaxSprite.transform.localPosition = Vector3.Lerp(loveMaxStartPos, loveMaxDefaultPos, 1f - loveMaxDispTimer/LoveMaxDispTime);
		}
		if(loveMaxSprite.alpha > 0)
		{
			loveMaxSpriteChangeTimer += Time.deltaTime;
			if(loveMaxSpriteChangeTimer >= LoveMaxSpriteChangeTime)
			{
				loveMaxSpriteChangeTimer = 0;
				loveMaxSpriteIndex++;
				if(loveMaxSpriteIndex >= loveMaxSpriteList.Count)
				{
					loveMaxSpriteIndex = 0;
				}
				loveMaxDogSprite.spriteName = "dog_"+loveMaxCatNo+"_"+loveMaxSpriteList[loveMaxSpriteIndex];
			}
			if(loveMaxDefaultPos == loveMaxSprite.transform.localPosition)
			{
				loveMaxSpriteAlphaTimer -= Time.deltaTime;
				if(loveMaxSpriteAlphaTimer < 0)
				{
					loveMaxSpriteAlphaTimer = 0;
				}
				loveMaxSprite.alpha = loveMaxSpriteAlphaTimer/(LoveMaxSpriteAlphaTime - LoveMaxSpriteAlphaClearlyTime);
			}
			loveMaxLabel.text = (MainManager.Japanese(false))?"愛情度MAX！":"Love Max!";
		}
	}

	#endregion
}
