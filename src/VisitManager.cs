/*
 * Lets the player visit friends' houses. It requests a house list, lays out one button per friend,
 * and on a choice loads that house's layout into static fields, sets VisitMode and reloads the
 * Cage scene. The static fields survive the scene load, so code running afterwards can read the
 * visited layout through GetItemInfo and add stroke points through AddFriendStrokeValue. While
 * visiting, Update fills a meter from those points. Once the meter is full, it grants one chance
 * point, saves, logs it and plays the heart animation, up to three grants as counted by
 * friendStrokeGetNum.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class VisitManager : MonoBehaviour
{
	/// <summary>
	/// Buttons built by the last list load; they are destroyed and replaced on each successful
	/// load.
	/// </summary>
	[UnityEngine.SerializeField] private List<VisitUserButton> visitUserButtonList = new List<VisitUserButton>();
	public MessageWindow visitWindow;															//訪問リストWindow.
	public MessageWindow visitErrorWindow;														//訪問リストエラーWindow.
	public MessageWindow visitDesWindow;														//訪問リスト説明Window.
	[UnityEngine.SerializeField] private UILabel visitWindowTitleLabel;							//訪問List説明用ラベル.
	[UnityEngine.SerializeField] private UILabel visitWindowNotesLabel;							//訪問List説明用ラベル.
	[UnityEngine.SerializeField] private UILabel visitDesWindowTitleLabel;						//訪問List説明用ラベル.
	/// <summary>
	/// Used as the column count: index i goes to column i % 2 and row i / 2.
	/// </summary>
	private const int Row = 2;                                                                  //リストの行数.
	private const float Scale = 1;                                                              //スケール.
	private const float DistanceX = 180;                                                        //表示位置幅.
	private const float DistanceY = 180;                                                        //表示位置高さ.
	[UnityEngine.SerializeField] private VisitUserButton visitUserButton;							//訪問userボタン.
	[UnityEngine.SerializeField] private UISprite levelLockSprite;								//LevelLock用Sprite.
	/// <summary>
	/// Each flag blocks a second request while the list or house request is still pending; the
	/// matching success or failure handler clears it.
	/// </summary>
	private bool visitUserLoad = false;															//ロード中フラグ.
	private bool visitLoad = false;																//ロード中フラグ.
	public static bool VisitMode = false;
	private Vector3 pos;

	public class VisitUser
	{
		public class UserInfo
		{
			public int userId = 0;
			public string userName = null;
			public int catId = 0;
			public int bedId = 0;
		}
		public List<UserInfo> userList = null;
	}

	public class Cats
	{
		public int id;
		public int s;
	}

	public class Item
	{
		public int id;
		public int x;
		public int y;
	}

	public class UserOuchiInfo
	{
		public Cats[] cats = null;
		public Item bowl = null;
		public Item curtain = null;
		public Item dangle = null;
		public Item floor = null;
		public Item food = null;
		public Item house = null;
		public Item mat = null;
		public Item toy = null;
		public Item trimmer = null;
		public Item wall = null;
		public Item window = null;
	}

	VisitUser visitUser = null;
	public static UserOuchiInfo userOuchiInfo = null;

	/// <summary>
	/// Id of the house being visited, stored when the request is sent and reported in both action
	/// logs.
	/// </summary>
	private static int UserId = -1;
	public static string FriendName = string.Empty;

	[UnityEngine.SerializeField] private GameObject friendHeader = null;
	[UnityEngine.SerializeField] private UILabel friendName = null;
	[UnityEngine.SerializeField] private GameObject fliendMeterAndHeartObject = null;
	[UnityEngine.SerializeField] private GameObject friendHeartMeterObject = null;
	[UnityEngine.SerializeField] private UISprite friendStrokeMeterSprite = null;
	[UnityEngine.SerializeField] private UISprite friendHeartSprite = null;
	[UnityEngine.SerializeField] private GameObject friendHeartParticle = null;
	[UnityEngine.SerializeField] private GameObject friendHeartScale = null;
	[UnityEngine.SerializeField] private UISprite getItemSprite = null;
	[UnityEngine.SerializeField] private UILabel getItemName = null;
	[UnityEngine.SerializeField] private MessageWindow getItemWindow = null;
	/// <summary>
	/// Stroke points for the current visit: a stroke adds 100 and eating adds 200, so ten strokes
	/// or five eats reach the 1000 that fills the meter.
	/// </summary>
	public static float FriendStrokeValue = 0;
	const float FriendStrokeValueMax = 1000;
	/// <summary>
	/// Set once the heart for this visit is granted; it blocks further points and grants until the
	/// next house load resets it.
	/// </summary>
	private static bool FriendHeartGet = false;

	public enum StrokeType : int
	{
		Stroke,
		Eat,
	};

	void Start()
	{
		friendName.text = FriendName.ToString();
		friendHeader.SetActive(VisitMode);
		// The meter and heart are hidden once three hearts have been earned.
		fliendMeterAndHeartObject.SetActive(SaveData.instance.data.friendStrokeGetNum < 3);
		levelLockSprite.gameObject.SetActive(SaveData.instance.data.newUser == 1 && SaveData.instance.data.level < 21);

		// The explanation window opens only once per device, as stored in PlayerPrefs, and only on
		// a visit before any heart was earned.
		if (VisitFirstFlag == false && VisitMode == true && SaveData.instance.data.friendStrokeGetNum <= 0) {
			VisitFirstFlag = true;
			visitDesWindowTitleLabel.text = MainManager.instance.GetLanguageIsJapanese(false)
				? "お友達のわんこをなでると\nハートがもらえるよ！"
				: "You receive a life when you pat a friend's dog!";
			visitDesWindow.openFlag = true;
		}
	}

	void Update()
	{
		UpdateFriendHeart();
	}

	private string VisitFirstFlagKey = "VisitFirstFlagKey";

	/// <summary>
	/// The setter writes only true, so the flag cannot be cleared through this property.
	/// </summary>
	private bool VisitFirstFlag {
		get {
			return PlayerPrefs.GetInt( VisitFirstFlagKey , 0 ) == 1;
		}
		set {
			if ( value == true ) {
				PlayerPrefs.SetInt( VisitFirstFlagKey , 1 );
			}
		}
	}

	public void OpenVisitWindow()
	{
		// Ignored while the list window is open or a list request is pending.
		if (visitWindow.window.gameObject.activeSelf == true || visitUserLoad == true)
			return;
		LoadVisitList();
	}

	private void LoadVisitList()
	{
		visitUserLoad = true;
		List<string> lists = new List<string>();
		lists.Add("device_id");
		lists.Add(Global.deviceId);
		JsonOperation ope = JsonManager.Create("https://server.example/HittingBall_2Web/rest/friend/loadOuchiUserList",
			LoadVisitListSuccess,
			LoadVisitListFailure,
			null,
			lists.ToArray());
		ope.Start();
	}

	private void LoadVisitListSuccess(JsonOperation jo)
	{
		visitUser = jo.GetJson<VisitUser>();
		// A missing or empty list is handled as a failure and shows the network error window.
		if (visitUser == null || visitUser.userList == null || visitUser.userList.Count <= 0) {
			LoadVisitListFailure(jo);
			return;
		}
		// Old buttons are destroyed first; null entries are skipped since their objects are
		// already gone.
		for (int i = 0, max = visitUserButtonList.Count; i < max; i++) {
			if (visitUserButtonList[i] == null)
				continue;
			Destroy(visitUserButtonList[i].gameObject);
		}
		visitWindowTitleLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "お家選択" : "House Select";
		visitWindowNotesLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "1日3人までハートがもらえるよ！" : "You can receive life from upto 3 people each day!";
		visitWindow.text = MainManager.instance.GetLanguageIsJapanese(false) ? "どのお家に遊びに行きますか？" : "Please select house.";
		visitWindow.openFlag = true;
		visitUserLoad = false;
		// The template is activated so its clones start active, then deactivated again once every
		// button is built.
		visitUserButton.gameObject.SetActive(true);
		visitUserButtonList.Clear();
		VisitUserButton vUser = null;
		float baseX = -90;
		float baseY = visitUserButton.transform.localPosition.y;
		for (int i = 0, max = visitUser.userList.Count; i < max; i++) {
			if (visitUser.userList[i] == null)
				continue;
			vUser = Instantiate(visitUserButton) as VisitUserButton;
			vUser.transform.name = "VisitUserButton " + i;
			vUser.transform.parent = visitUserButton.transform.parent;
			vUser.transform.localScale = visitUserButton.transform.localScale * Scale;
			vUser.transform.localEulerAngles = visitUserButton.transform.localEulerAngles;
			pos = visitUserButton.transform.localPosition;
			// Worked example: i = 3 gives column 1 and row 1, so x = -90 + 180 = 90 and y = baseY
			// - 180. A null user entry still uses up its index, leaving a gap in the grid.
			pos.x = baseX + DistanceX * (i % Row);
			pos.y = baseY - DistanceY * (i / Row);
			vUser.transform.localPosition = pos;
			vUser.userName.text = visitUser.userList[i].userName;
			vUser.userId = visitUser.userList[i].userId;
			// Out-of-range ids are ignored, leaving the button's default cat and bed; beds accept
			// only 1 to 4.
			if (visitUser.userList[i].catId > 0 && visitUser.userList[i].catId <= CatManager.CatMax)
				vUser.catId = visitUser.userList[i].catId;
			if (visitUser.userList[i].bedId > 0 && visitUser.userList[i].bedId <= 4)
				vUser.bedId = visitUser.userList[i].bedId;
			visitUserButtonList.Add(vUser);
		}
		visitUserButton.gameObject.SetActive(false);

		Debug.Log("訪問List取得成功");
	}

	private void LoadVisitListFailure(JsonOperation jo)
	{
		visitUserLoad = false;
		visitErrorWindow.text = MainManager.instance.GetLanguageIsJapanese(false) ? "通信エラーです。" : "Network Error.";
		visitErrorWindow.openFlag = true;
		Debug.Log("訪問List取得失敗");
	}

	public void SetVisitCage( int userId )
	{
		if (visitLoad == true)
			return;
		visitLoad = true;
		LoadUserOuchiInfo( userId );
	}

	public void SetVisitReturnCage()
	{
		// VisitMode is static, so it must be cleared before the reload or the new scene would
		// still see a visit.
		VisitMode = false;
		SceneManager2.instance.Load( "Cage" );
	}

	public void LoadUserOuchiInfo(int userId)
	{
		List<string> lists = new List<string>();
		UserId = userId;
		lists.Add("device_id");
		lists.Add(Global.deviceId);
		lists.Add("ouchi_user_id");
		lists.Add(userId.ToString());
		JsonOperation ope = JsonManager.Create("https://server.example/HittingBall_2Web/rest/friend/loadUserOuchiInfo",
			LoadUserOuchiInfoSuccess,
			LoadUserOuchiInfoFailure,
			null,
			lists.ToArray());
		ope.Start();
    }

	public void LoadUserOuchiInfoSuccess(JsonOperation jo)
	{
		visitLoad = false;
		// A response that does not parse to a house is handled as a failure.
		userOuchiInfo = jo.GetJson<UserOuchiInfo>();
		if (userOuchiInfo == null) {
			LoadUserOuchiInfoFailure(jo);
			return;
		}
		// Visit state is reset before the scene load, so each visit starts with an empty meter and
		// no heart granted.
		VisitMode = true;
		FriendStrokeValue = 0;
		FriendHeartGet = false;

		// Logs the visit with category 103, together with the visited id, chance points and hearts
		// earned so far; no result is examined here.
		JsonOperation operation = JsonManager.Create("https://server.example/HittingBall_2Web/rest/history/insertUserAction",
			"device_id" , Global.deviceId ,
			"action_state01" , UserId.ToString() ,
			"action_state02" , SaveData.instance.data.chancePoint.ToString() ,
			"action_state03" , SaveData.instance.data.friendStrokeGetNum.ToString(),
			"action_category" , "103" ,
			"app_ver" , "1"
		);
		operation.Start();

		SceneManager2.instance.Load("Cage");
		Debug.Log("訪問Load成功");
	}

	public void LoadUserOuchiInfoFailure(JsonOperation jo)
	{
		visitLoad = false;
		userOuchiInfo = null;
		visitErrorWindow.text = MainManager.instance.GetLanguageIsJapanese(false) ? "通信エラーです。" : "Network Error.";
		visitErrorWindow.openFlag = true;
		Debug.Log("訪問Load失敗");
	}

	public static Item GetItemInfo( ORMAccess.CategoryType category )
	{
		if (userOuchiInfo == null)
			return null;

		// Categories map onto differently named fields: Bed reads house, Pool trimmer, Ground
		// floor, BackGround wall, Fence window, Hurdle mat and Toy dangle; any other category
		// gives null.
		switch ( category ) {
			case ORMAccess.CategoryType.Bed:
				return userOuchiInfo.house;
			case ORMAccess.CategoryType.Bowl:
				return userOuchiInfo.bowl;
			case ORMAccess.CategoryType.Pool:
				return userOuchiInfo.trimmer;
			case ORMAccess.CategoryType.Ground:
				return userOuchiInfo.floor;
			case ORMAccess.CategoryType.Food:
				return userOuchiInfo.food;
			case ORMAccess.CategoryType.BackGround:
				return userOuchiInfo.wall;
			case ORMAccess.CategoryType.Fence:
				return userOuchiInfo.window;
			case ORMAccess.CategoryType.Hurdle:
				return userOuchiInfo.mat;
			case ORMAccess.CategoryType.Toy:
				return userOuchiInfo.dangle;
		}
		return null;
	}

	public static void AddFriendStrokeValue( StrokeType strokeType )
	{
		// Points are ignored after three hearts or once this visit's heart was granted.
		if (SaveData.instance.data.friendStrokeGetNum >= 3)
			return;
		if (FriendHeartGet == true)
			return;

		switch ( strokeType ) {
			case StrokeType.Stroke:
				FriendStrokeValue += 100;
				break;
			case StrokeType.Eat:
				FriendStrokeValue += 200;
				break;
		}
	}

	private void UpdateFriendHeart()
	{
		if (SaveData.instance.data.friendStrokeGetNum >= 3)
			return;
		// A ratio of 1 or more, e.g. 1100 / 1000, triggers the grant below.
		if (FriendHeartGet == false)
			friendStrokeMeterSprite.fillAmount = FriendStrokeValue / FriendStrokeValueMax;
		if (friendStrokeMeterSprite.fillAmount >= 1 && FriendHeartGet == false) {
			// Setting FriendHeartGet first keeps the grant to once per visit; after that the meter
			// stops updating and the points are zeroed.
			FriendHeartGet = true;
			SaveData.instance.data.chancePoint++;
			SaveData.instance.data.friendStrokeGetNum++;
			SaveData.instance.Save();

			FriendStrokeValue = 0;
			// Logs the grant with category 104, sending the updated chance point and heart counts.
			JsonOperation operation = JsonManager.Create("https://server.example/HittingBall_2Web/rest/history/insertUserAction",
				"device_id" , Global.deviceId ,
				"action_state01" , UserId.ToString() ,
				"action_state02" , SaveData.instance.data.chancePoint.ToString() ,
				"action_state03" , SaveData.instance.data.friendStrokeGetNum.ToString(),
				"action_category" , "104" ,
				"app_ver" , "1"
			);
			operation.Start();

			getItemSprite.gameObject.SetActive(false);
			friendHeartParticle.SetActive(true);
			// The cast to float avoids integer division: a 120-wide item sprite and a 60-wide
			// heart give 2, so the heart grows to the item's size while it moves.
			float scaleRatio = (float)getItemSprite.width / friendHeartSprite.width;

			// When the 1.25-second move ends, iTween calls TweenEnd on this object.
			iTween.MoveTo(friendHeartSprite.gameObject, iTween.Hash(
				"x", getItemSprite.gameObject.transform.position.x,
				"y", getItemSprite.gameObject.transform.position.y,
				"time", 1.25f,
				"oncomplete", "TweenEnd",
				"oncompletetarget", gameObject,
				"easetype", iTween.EaseType.easeInOutCubic
			));

			iTween.ScaleTo(friendHeartScale.gameObject, iTween.Hash(
				"x", scaleRatio,
				"y", scaleRatio,
				"z", scaleRatio,
				"time", 1.25f,
				"easetype", iTween.EaseType.easeInOutCubic
			));
		}
	}

	/// <summary>
	/// Opens the get-item window with its localized title once the heart reaches the item sprite.
	/// </summary>
	private void TweenEnd()
	{
		getItemWindow.openFlag = true;
		getItemName.text = MainManager.instance.GetLanguageIsJapanese(false)
			? "アイテムゲット！"
			: "Get Item!";
	}

	private void OpenFinish()
	{
		getItemSprite.gameObject.SetActive(true);
		friendHeartParticle.transform.parent = getItemSprite.gameObject.transform;
		friendHeartSprite.gameObject.SetActive(false);
		// The meter shrinks to nothing over the window's auto-close time, starting after the same
		// delay; with 2 seconds it starts at 2 and ends at 4.
		iTween.ScaleTo(friendHeartMeterObject, iTween.Hash(
			"x", 0f,
			"y", 0f,
			"z", 0f,
			"delay", getItemWindow.autoCloseTime,
			"time", getItemWindow.autoCloseTime,
			"easetype", iTween.EaseType.easeInBack
		));
	}

	public void PlaySpecialAd( string indexString )
	{
		// int.Parse throws on text that is not a whole number.
		int index = int.Parse( indexString );
		MainManager.instance.PlaySpecialAd( index );
	}
}
