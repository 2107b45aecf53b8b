/*
 * Builds the reward-app window and credits pending rewards, driven by server responses. Start
 * checks ad entry 19: if it is missing or below 100 percent, the feature is hidden; otherwise
 * InitNewFlg asks for the new-status flag. A positive list_size submits all pending rewards, and
 * each returned entry is credited through the template rewardBox's RewardBox. RewardSuccess
 * rebuilds the rows by cloning that template for each app, and icons load in coroutines. Update
 * keeps the UI camera on only while either window is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Cross;
using ObveZa.MonoBehaviour.WWW.Json;

public class RewardWindow : MonoBehaviour {
	public UICamera uiCamera;

	public GameObject rewardBox;
	public GameObject rewardBoxZero;

	ObveZa.MonoBehaviour.WWW.Json.JsonOperation operation;

	ObveZa.MonoBehaviour.WWW.Json.JsonOperation newoperation;

	ObveZa.MonoBehaviour.WWW.Json.JsonOperation submitreward;

	[Serializable]
	public class RewardList
	{		
		[Serializable]
		public class Reward
		{
			public int app_id;
			public string name_jp;
			public string name_en;
			public string desc_jp;
			public string desc_en;
			public string icon_path;
			public string market_url;
			public int push_type;
			public string install_date;
			public string pckg_name;
		}

		public Reward[] app_list;
	}
	
	/// <summary>
	/// Filled from operation in RewardSuccess. Each RewardBox row calls back into RewardSuccess
	/// after a claim, which re-reads the same response.
	/// </summary>
	RewardList rewardList;

	private const string GetRewardListURL = "http://203.0.113.10:8080/Reward/rest/user/get_appli_list";
	void InitReward() {
		string deviceID = Cross.Android.UserData.DeviceId;
		if( string.IsNullOrEmpty(deviceID) )
		{
			deviceID = Cross.Android.UserData.MacAddress;
		}
		
		this.operation = JsonManager.Create(
			GetRewardListURL,
			this.RewardSuccess,
			this.RewardFailed,
			null,
			"device_id", deviceID,
			"package_name", Cross.Android.UserData.PackageName);
		// RewardSuccess reads its data from this field rather than from its argument, so the field
		// must still hold this operation when the callback runs.
		this.operation.Start();
	}

	private const string GetNewFlgURL = "http://203.0.113.10:8080/Reward/rest/user/check_new_status";
	[Serializable]
	public class NewFlg
	{		

			public bool status;
			public int list_size;

	}
	
	// Use this for initialization
	void Start () {
		// null entries in rewardButtonList are skipped in both branches. The buttons are shown or
		// hidden together with the gate.
		MainManager.AdList.Ad ad = MainManager.instance.GetAdFlag(19);
		if (ad != null && ad.percentage >= 100) {
			InitNewFlg ();
			for(int i = 0, max = rewardButtonList.Count; i < max; ++i)
			{
				if( rewardButtonList[i] == null )
				{
					continue;
				}
				rewardButtonList[i].SetActive(true);
			}
		} else {
			this.gameObject.SetActive(false);
			for(int i = 0, max = rewardButtonList.Count; i < max; ++i)
			{
				if( rewardButtonList[i] == null )
				{
					continue;
				}
				rewardButtonList[i].SetActive(false);
			}
		}
		// Only non-JP countries get their text replaced; under JP the labels keep whatever text
		// they already hold.
		if(Global.country != "JP"){
			title.text = "How to get";
			description.text = "After starting application first time,\npress the Get button on this page\nto receive reward.\nIt takes few minutes to reflect reward in game.";
			rewardZerotext.text = "Currently no application can use this.";
		}
	}
	
	void Update () {
		// Evaluated every frame, so the camera switches off as soon as both windows are closed.
		uiCamera.gameObject.SetActive (rewardWindow.gameObject.activeSelf || messageWindow.gameObject.activeSelf);
	}

	void InitNewFlg() {
		string deviceID = Cross.Android.UserData.DeviceId;
		if( string.IsNullOrEmpty(deviceID) )
		{
			deviceID = Cross.Android.UserData.MacAddress;
		}
	
		this.newoperation = JsonManager.Create(
			GetNewFlgURL,
			this.NewFlgSuccess,
			this.NewFlgFailed,
			null,
			"device_id", deviceID,
			"package_name", Cross.Android.UserData.PackageName);
		this.newoperation.Start();
	}

	private const string SubmitRewardAll = "http://203.0.113.10:8080/Reward/rest/user/submit_reward_all";
	void NewFlgSuccess(JsonOperation jo){
		// Reads from the newoperation field, not from jo, so InitNewFlg must not be restarted
		// before this runs.
		NewFlg newFlg = newoperation.GetJson<NewFlg> ();
		// A list_size of zero or less hides this whole object, and no rewards are submitted.
		if (newFlg.list_size <= 0) {
			this.gameObject.SetActive(false);
			return;
		}

		string deviceID = Cross.Android.UserData.DeviceId;
		if( string.IsNullOrEmpty(deviceID) )
		{
			deviceID = Cross.Android.UserData.MacAddress;
		}
		
		this.submitreward = JsonManager.Create(
			SubmitRewardAll,
			this.RewardSuccess2,
			this.RewardFailed2,
			null,
			"device_id", deviceID,
			"package_name", Cross.Android.UserData.PackageName);
		this.submitreward.Start();

		// The logos are toggled right after the submit starts, not after it answers. Every
		// non-null logo takes status.
		for(int i = 0, max = newLogoList.Count; i < max; ++i)
		{
			if( newLogoList[i] == null )
			{
				continue;
			}
			newLogoList[i].SetActive(newFlg.status);
		}
	}

	[Serializable]
	public class RewardFlg
	{		
		
		public class Reward
		{
			public int app_id;
			public int push_type;
		}
		
		public Reward[] reward_list;
	}

	void RewardSuccess2(JsonOperation jo){
		RewardFlg rewardFlg = submitreward.GetJson<RewardFlg> ();
		// Each entry is credited in turn: a list with push_type 1 then 2 adds 3 and then 5
		// diamonds, logs two actions, raises the claim counter twice and opens the message window
		// twice. The second entry's text is the one left showing.
		for (int i = 0; i < rewardFlg.reward_list.Length; i++) {
			rewardBox.GetComponent<RewardBox>().RewordSuccess (rewardFlg.reward_list[i].push_type, rewardFlg.reward_list[i].app_id);
		}
	}

	void RewardFailed2(JsonOperation jo){

	}

	void NewFlgFailed(JsonOperation jo){
		
	}

	public MessageWindow rewardWindow;
	public MessageWindow messageWindow;
		
	public UILabel title;
	public UILabel description;
	public UILabel rewardZerotext;

	public List<GameObject> newLogoList;
	public List<GameObject> rewardButtonList;

	/// <summary>
	/// Clones built by the last RewardSuccess, kept so the next rebuild can destroy them.
	/// </summary>
	List<RewardBox> rewardBoxList = new List<RewardBox> ();

	public void RewardSuccess(JsonOperation jo){
		rewardList = operation.GetJson<RewardList> ();
		
		// The template is activated before cloning so the clones start active; it is hidden again
		// once the rows exist.
		this.rewardBox.SetActive (true);
		
		for (int i = 0; i < rewardBoxList.Count; i++) {
			// DestroyImmediate removes the old rows before the new ones are laid out in the same
			// parent.
			DestroyImmediate(rewardBoxList[i].gameObject);
		}
		rewardBoxList.Clear ();
		
		if (rewardList.app_list == null || rewardList.app_list.Length <= 0) {
			this.rewardBox.SetActive (false);
			rewardBoxZero.SetActive (true);
		} 
		else {	
			for (int i = 0; i < rewardList.app_list.Length; i++) {
				var newRewardBox = (GameObject)Instantiate (this.rewardBox);
				newRewardBox.transform.parent = this.rewardBox.transform.parent;
				newRewardBox.transform.localScale = this.rewardBox.transform.localScale;
				// Rows stack 100 units apart below the template: row 0 sits at the template's y,
				// row 2 at y - 200.
				newRewardBox.transform.localPosition = new Vector3 (0f, this.rewardBox.transform.localPosition.y - i * 100, 0f);
				
				RewardBox newReward = newRewardBox.GetComponent<RewardBox> ();
				newReward.name.text = (Global.country == "JP") ? rewardList.app_list [i].name_jp : rewardList.app_list [i].name_en;
				newReward.description.text = (Global.country == "JP") ? rewardList.app_list [i].desc_jp : rewardList.app_list [i].desc_en;
				newReward.install_Data.text = rewardList.app_list [i].install_date;
				newReward.package_name = rewardList.app_list [i].pckg_name;
				newReward.market_URL = rewardList.app_list [i].market_url;
				newReward.app_id = rewardList.app_list [i].app_id;
				// RewardLabel_jp has 2 entries, so push_type 2 or higher is stored as 2 and 1 is
				// kept. This keeps [push_type - 1] within the tables.
				if (rewardList.app_list [i].push_type >= RewardBox.RewardLabel_jp.Length) {
					newReward.push_type = RewardBox.RewardLabel_jp.Length;
				} else {
					newReward.push_type = rewardList.app_list [i].push_type;
				}
				
				// An empty install date makes the row's touch target call GoMarket and show the
				// reward amount. A filled one calls GetReword and shows a "Get" button instead.
				if (string.IsNullOrEmpty (newReward.install_Data.text)) {
					newReward.touchMessage.sendObjects [0].methodName = "GoMarket";
					newReward.rewardTitleLabel.text = (Global.country == "JP") ? RewardBox.RewardTitle_jp [newReward.push_type - 1] : RewardBox.RewardTitle_en [newReward.push_type - 1];
					newReward.rewardNumLabel.text = (Global.country == "JP") ? RewardBox.RewardLabel_jp [newReward.push_type - 1] : RewardBox.RewardLabel_en [newReward.push_type - 1];
					newReward.buttonTitle.text = string.Empty;
				} else {
					newReward.touchMessage.sendObjects [0].methodName = "GetReword";
					newReward.buttonTitle.text = "Get";
					newReward.rewardTitleLabel.text = string.Empty;
					newReward.rewardNumLabel.text = string.Empty;
				}
				
				// The icon arrives later through a coroutine; the row is listed right away.
				GetIcon (rewardList.app_list [i].icon_path, newReward.renderer);
				
				rewardBoxList.Add (newReward);
			}
			this.rewardBox.SetActive (false);
		}
		this.rewardWindow.Open ();
		
		uiCamera.gameObject.SetActive (true);
	}
	
	void RewardFailed(JsonOperation jo){
		
	}
	
	public void GetIcon(string icon, MeshRenderer SetIcon){
		StartCoroutine (GetIconThread (icon,SetIcon));
	}
	
	/// <summary>
	/// An empty URL ends the coroutine at once. Otherwise it yields each frame until the download
	/// is done, and it sets the texture only on success with a non-null renderer. The loop always
	/// ends through break.
	/// </summary>
	public IEnumerator GetIconThread(string icon,MeshRenderer SetIcon) {
		if (!string.IsNullOrEmpty (icon)) {
			var www = new WWW (icon);
			while (www != null) {
				if (www.isDone) {
					if (string.IsNullOrEmpty (www.error)) {
						if(SetIcon != null)
							SetIcon.material.mainTexture = www.textureNonReadable;
					}
					break;
				}
				yield return null;
			}
		}
	}
}
