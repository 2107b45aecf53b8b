/*
 * Shows one app row in the reward list and grants jewels when a reward claim succeeds. push_type
 * is a 1-based index that picks entries from the parallel text and sprite tables and also sets the
 * diamond amount. GoMarket opens the row's store link and logs the action. GetReword posts a
 * claim, and its success callback fills and opens the message window, adds the diamonds, rebuilds
 * the owning RewardWindow, logs the action and updates a persisted claim counter through
 * SetRewardCount. The (push_type, app_id) overload does the same for bulk grants, except that it
 * does not rebuild the window.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using LitJson;

public class RewardBox : MonoBehaviour {
	/// <summary>
	/// Every table below has two entries and is read at [push_type - 1]: push_type 1 picks the
	/// 3-jewel entries and 2 picks the 5-jewel entries. RewardWindow lowers larger push_type values
	/// to the table length, so 7 becomes 2.
	/// </summary>
	public static readonly string[] RewardTitle_jp = { "宝石", "宝石" };
	public static readonly string[] RewardLabel_jp = {	"3",    "5" };
	public static readonly string[] RewardTitle_en = { "Jewel", "Jewel" };
	public static readonly string[] RewardLabel_en = { "3"    , "5"  };
	public static readonly string[] MessageTitle_jp = { "インストール\nありがとうございました",
												        "インストール\nありがとうございました"};
	public static readonly string[] MessageLabel_jp = { "宝石を3つプレゼント",
													    "宝石を5つプレゼント"};
	public static readonly string[] MessageTitle_en = { "Thankyou Install"   ,
														"Thankyou Install"};
	public static readonly string[] MessageLabel_en = { "Presents three Jewel",
														"Presents five Jewel"};
	public static readonly string[] MessageSpriteName = {	"diamond",
															"diamond"};
	
	/// <summary>
	/// PlayerPrefs key for the running count of successful claims; SetRewardCount raises it by one
	/// per success.
	/// </summary>
	private string RewardCountKey = "RewardCount";

	public UILabel name;
	public UILabel description;
	public UILabel install_Data;
	public UILabel buttonTitle;
	public UILabel rewardNumLabel;
	public UILabel rewardTitleLabel;
	public string icon_URL;
	public string market_URL;
	public string package_name;
	public int push_type;
	public int app_id;

	private const string SubmitRewardURL = "http://203.0.113.10:8080/Reward/rest/user/submit_reward";

	public TouchMessage touchMessage;
	public const string PostPackageName = "package_name";
	public const string PackageName = "com.obveza.doglife";
	public string url;
	public MeshRenderer renderer;
	
	public RewardWindow rewardWindow;
	public MessageWindow window;
	
	/// <summary>
	/// Opens the store page, closes the message window, then sends a fire-and-forget action log
	/// tagged with this row's app_id.
	/// </summary>
	public void GoMarket(){
		Application.OpenURL(market_URL);
		window.Close();
		
		JsonOperation marketOperation = JsonManager.Create("https://tracking.example/HittingBall_2Web/rest/history/insertUserAction",new string[] {
			"device_id",Global.deviceId
			,"action_state01", app_id.ToString()
			,"action_category", "10000" //カテゴリ10000 マーケット遷移
			,"app_ver","1"});
		marketOperation.Start();

	}

	/// <summary>
	/// Sends the device id and this row's package_name. The result arrives asynchronously in
	/// RewordSuccess or RewordFailed.
	/// </summary>
	public void GetReword(){

		string deviceID = Cross.Android.UserData.DeviceId;

		this.operation = JsonManager.Create(
			SubmitRewardURL,
			this.RewordSuccess,
			this.RewordFailed,
			null,
			"device_id", deviceID,
			PostPackageName, package_name);

		this.operation.Start();
	}
	
	ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation;

	public UILabel massageWindowTitle;
	public UILabel massageWindowLabel;
	public UISprite massageWindowSprite;
	public MessageWindow massageWindow;
	
	
	public void RewordSuccess(JsonOperation jo){
		// This overload chooses text by the language setting, while the (push_type, app_id)
		// overload chooses by Global.country being "JP".
		massageWindowTitle.text = MainManager.instance.GetLanguageIsJapanese()? MessageTitle_jp[push_type - 1]: MessageTitle_en[push_type - 1];
		massageWindowLabel.text = MainManager.instance.GetLanguageIsJapanese ()? MessageLabel_jp[push_type - 1]: MessageLabel_en[push_type - 1];
		massageWindowSprite.spriteName = MessageSpriteName[push_type - 1];
		
		// Only push_type 1 (+3) and 2 (+5) change diamondPoint; any other value grants nothing.
		switch(this.push_type){
		case 1:
			SaveData.instance.data.diamondPoint += 3;
			break;
			
		case 2:
			SaveData.instance.data.diamondPoint += 5;
			break;
		}
		this.massageWindow.Open();
		
		// Passing null is enough because RewardWindow.RewardSuccess ignores its argument and
		// rebuilds every row from that window's last list response.
		this.rewardWindow.RewardSuccess(null);

		JsonOperation actionOperation = JsonManager.Create("https://tracking.example/HittingBall_2Web/rest/history/insertUserAction",new string[] {
			"device_id",Global.deviceId
			,"action_state01", app_id.ToString()
				,"action_category", "10001" //カテゴリ10001 リワード解放
			,"app_ver","1"});
		actionOperation.Start();
		
		SetRewardCount ();
	}

	void SetRewardCount(){
		// The count is written before it is read back for the request, so a stored 4 is saved as 5
		// and sent as user_state06 "5".
		PlayerPrefs.SetInt (RewardCountKey, PlayerPrefs.GetInt (RewardCountKey, 0) + 1);
		
		JsonOperation statusOperation = JsonManager.Create("https://tracking.example/HittingBall_2Web/rest/user/updateUserStatus"
			,new string[] {"country_code", Global.country //端末言語
            ,"device_id", Global.deviceId //端末ID
            ,"user_state06", PlayerPrefs.GetInt(RewardCountKey,0).ToString()
		}
		);
		
		statusOperation.Start();
	}

	/// <summary>
	/// Takes push_type and app_id as parameters, which hide the fields of the same names.
	/// RewardWindow.RewardSuccess2 calls it once per bulk-granted entry, and the row list is left
	/// as it is.
	/// </summary>
	public void RewordSuccess (int push_type, int app_id) {//Obvezaインストールリワード
		massageWindowTitle.text = (Global.country == "JP") ? MessageTitle_jp [push_type - 1] : MessageTitle_en [push_type - 1];
		massageWindowLabel.text = (Global.country == "JP") ? MessageLabel_jp [push_type - 1] : MessageLabel_en [push_type - 1];
		massageWindowSprite.spriteName = MessageSpriteName [push_type - 1];
		
		switch(push_type){
		case 1:
			SaveData.instance.data.diamondPoint += 3;
			break;
			
		case 2:
			SaveData.instance.data.diamondPoint += 5;
			break;
		}
		this.massageWindow.Open();
		
		JsonOperation actionOperation = JsonManager.Create("https://tracking.example/HittingBall_2Web/rest/history/insertUserAction",new string[] {
			"device_id",Global.deviceId
			,"action_state01",  app_id.ToString()
			,"action_category", "10001"
			,"app_ver","1"});
		actionOperation.Start();

		SetRewardCount ();
	}

	/// <summary>
	/// A failed claim changes no diamonds, counter or UI.
	/// </summary>
	public void RewordFailed(JsonOperation jo){

	}
}
