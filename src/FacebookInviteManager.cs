/*
 * Runs the Facebook friend-invite window for two rewards: unlocking a stage, which needs three
 * friends, or earning a heart, which needs one friend and is capped by a saved daily count of
 * three. Opening the window fetches the player's friends and sends their ids to
 * FacebookService.LoadCanInvite. Friends the server does not return are dropped, and the rest fill
 * a grid of selectable buttons above a row of decision slots. SetDecision moves picks into the
 * slots and shows OK once all are filled. AppRequest sends the Facebook request to the checked
 * friends and, on a matching reply, records the invites through FacebookService.Invite. Any
 * failure ends in the error window.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

public class FacebookInviteManager : MonoBehaviour 
{
	/// <summary>
	/// Sent to the server as its int value (None 0, StagePlayLock 1, Heart 2) and used by Success
	/// to pick the reward.
	/// </summary>
	public enum SuccessType { None, StagePlayLock, Heart }

	/// <summary>
	/// Number of columns in the friend button grid.
	/// </summary>
	private const int Row = 3;
	public const float Scale = 0.8f;
	public const float DistanceX = 150;
	private const float DistanceY = 150;

	public const float ScaleFacebookIcon = 0.6666f;
	public const float UnderDistanceX = 100f;

	[SerializeField]
	private GameObject activeFalse;
	[SerializeField]
	private GameObject okButton;
	[SerializeField]
	private MessageWindow facebookInviteWindow;
	[SerializeField]
	private MessageWindow facebookInviteSuccessWindow;
	[SerializeField]
	private MessageWindow facebookInviteErrorWindow;
	[SerializeField]
	private MessageWindow facebookInviteDesWindow;
	[SerializeField]
	private UILabel facebookInviteWindowTitleLabel;
	[SerializeField]
	private UILabel facebookInviteWindowNotesLabel;
	[SerializeField]
	private UILabel facebookInviteDesWindowTitleLabel;
	[SerializeField]
	private FacebookInviteButton facebookInviteButton;
	[SerializeField]
	private FacebookInviteButton facebookInviteButtonDecision;
	[SerializeField]
	private List<FacebookInviteButton> facebookInviteButtonList = new List<FacebookInviteButton>();
	[SerializeField]
	private List<FacebookInviteButton> facebookInviteButtonDecisionList = new List<FacebookInviteButton>();

	/// <summary>
	/// Number of decision slots that must be filled before OK appears: 3 for a stage unlock, 1 for
	/// a heart.
	/// </summary>
	private int needUserNum = 1;

	/// <summary>
	/// Set while a friend list load is in flight so that OpenFacebookInviteWindow refuses to start
	/// another. It is cleared on success and on every failure path.
	/// </summary>
	private bool facebookInviteUserLoad = false;

	private Vector3 pos;

	private System.Action success;
	/// <summary>
	/// Null for stage unlocks and 1440 for hearts. It is passed to the server and also chooses
	/// which note text the window shows.
	/// </summary>
	private System.Nullable<int> timeLimit;

	/// <summary>
	/// Ids of friends whose check sprite was active when AppRequest ran. AppRequestFinish compares
	/// its count with the Facebook reply and sends the ids to the server.
	/// </summary>
	private List<string> trueFriendIdList = new List<string>();

	/// <summary>
	/// Friend data kept between the Facebook fetch and the server reply. Entries the server rejects
	/// are set to null in place, so later loops skip them.
	/// </summary>
	private FacebookResult fr;
	private SuccessType successType;

	private void Start()
	{
	}

	private void Update()
	{
	}

	// ========== [通信] ==========

	private string GetTitleText()
	{
		return MainManager.instance.GetLanguageIsJapanese(false) ? "わんこライフ" : "Dog Life";
	}

	private string GetMessageText()
	{
		return MainManager.instance.GetLanguageIsJapanese(false) ? "いっしょにあそぼう！！" : "Let's play together!";
	}

	public void OpenFacebookInviteWindowStagePlayLock()
	{
		// The load has already been started inside OpenFacebookInviteWindow, so the values below
		// reach ReceiveFacebookID only if the friend request answers after this method returns.
		if (OpenFacebookInviteWindow())
		{
			this.needUserNum = 3;
			this.successType = SuccessType.StagePlayLock;
			this.timeLimit = null;
		}
	}

	public void OpenFacebookInviteWindowHeart()
	{
		// facebookInviteNum is incremented only by Success for hearts, so this blocks a fourth
		// heart invite.
		if (SaveData.instance.data.facebookInviteNum >= 3)
		{
			this.activeFalse.SetActive(true);
			this.LoadFacebookInviteListFailure(null, MainManager.instance.GetLanguageIsJapanese(false)
			                                         ? "今日はもう招待出来ないよ！"
			                                         : "You can not invite today.");
			return;
		}
		if (OpenFacebookInviteWindow())
		{
			this.needUserNum = 1;
			this.successType = SuccessType.Heart;
			this.timeLimit = 1440;
		}
	}

	/// <summary>
	/// Returns true only when a new load begins. If the player is not logged in, a Facebook login
	/// starts and false is returned, so the player must open the window again afterwards. An open
	/// window or a pending load also returns false.
	/// </summary>
	public bool OpenFacebookInviteWindow()
	{
		if (!FB.IsLoggedIn)
		{
			FacebookManager.Login();
			return false;
		}
		if (this.facebookInviteWindow.window.gameObject.activeSelf || this.facebookInviteUserLoad)
		{
			return false;
		}
		this.LoadFacebookInviteList();
		return true;
	}

	private void LoadFacebookInviteList()
	{
		this.facebookInviteUserLoad = true;

		this.activeFalse.SetActive(true);

		List<string> hashTableUserIdList = new List<string>();
		hashTableUserIdList.Add("device_id");
		hashTableUserIdList.Add(Global.deviceId);
		
		// Asks for up to 100 friends with their first names. The raw result is deserialized before
		// ReceiveFacebookID checks it.
		FacebookManager.GetFriends(100, delegate(FBResult fbr) {
			this.ReceiveFacebookID(FBResultCustom.Deserialize(fbr));
		}, FacebookManager.Fields.first_name);
	}

	private void ReceiveFacebookID(FacebookResult facebookResult)
	{
		this.fr = facebookResult;
		if (this.fr == null)
		{
			this.LoadFacebookInviteListFailure(null);
			return;
		}
		if (this.fr.friends == null || this.fr.friends.data.Length <= 0)
		{
			this.LoadFacebookInviteListFailureNoFriends();
			return;
		}

		// Joins the friend ids with underscores, e.g. ids a, b and c become "a_b_c", which is the
		// form LoadCanInvite receives.
		string ids = string.Empty;
		for (int i = 0, n = this.fr.friends.data.Length; i < n; i++)
		{
			if (this.fr.friends.data[i] == null)
				continue;

			if (i == 0)
				ids += this.fr.friends.data[i].id;
			else
				ids += "_" + this.fr.friends.data[i].id;
		}

		FacebookService.LoadCanInvite(
			Global.deviceId,
			this.fr.id,
			(int)this.successType,
			ids,
			this.timeLimit,
			LoadFacebookInviteListSuccess,
			LoadFacebookInviteListFailure
		);
	}

	private void LoadFacebookInviteListSuccess(JsonOperation json)
	{
		FacebookRecceiver.FacebookInviteList inviteList = json.GetJson<FacebookRecceiver.FacebookInviteList>();

		if (this.fr == null || inviteList == null)
		{
			this.LoadFacebookInviteListFailure(null);
			return;
		}

		if (this.fr.friends == null ||
			this.fr.friends.data.Length <= 0 ||
			inviteList.list == null ||
			inviteList.list.Count <= 0)
		{
			this.LoadFacebookInviteListFailureNoFriends();
			return;
		}

		bool canInvite = false;
		// Keeps a friend only if their id appears in the server's facebookId list, comparing every
		// friend with every list entry.
		for (int i = this.fr.friends.data.Length - 1; i >= 0; i--)
		{
			if (this.fr.friends.data[i] == null)
				continue;

			canInvite = false;
			for (int j = 0, n2 = inviteList.list.Count; j < n2; j++)
			{
				if (inviteList.list[j] == null)
					continue;

				if (this.fr.friends.data[i].id == inviteList.list[j].facebookId)
					canInvite = true;
			}
			// Rejected friends are set to null so that the button loop below skips them.
			if (!canInvite)
			{
				this.fr.friends.data[i] = null;
			}
		}

		// Destroys the buttons built the last time the window opened before the lists are cleared
		// and rebuilt.
		for (int i = 0, n = this.facebookInviteButtonList.Count; i < n; i++)
		{
			if (this.facebookInviteButtonList[i] == null)
				continue;
			Destroy(this.facebookInviteButtonList[i].gameObject);
		}
		for (int i = 0, n = this.facebookInviteButtonDecisionList.Count; i < n; i++)
		{
			if (this.facebookInviteButtonDecisionList[i] == null)
				continue;
			Destroy(this.facebookInviteButtonDecisionList[i].gameObject);
		}
		
		this.facebookInviteWindowTitleLabel.text = MainManager.instance.GetLanguageIsJapanese(false)
			? "友達招待"
			: "Invitation";
		// A positive time limit means heart mode, which uses the three-per-day note; otherwise the
		// once-per-friend note is shown.
		if (this.timeLimit != null && (int)this.timeLimit > 0)
		{
			this.facebookInviteWindowNotesLabel.text = MainManager.instance.GetLanguageIsJapanese(false)
				? "お友達を招待出来るのは一日三回までだよ！"
				: "Friend can be invited only three times in a day.";
		}
		else
		{
			this.facebookInviteWindowNotesLabel.text = MainManager.instance.GetLanguageIsJapanese(false)
				? "お友達を招待出来るのはそれぞれ一回までだよ！"
				: "Each friend can be invited only once.";
		}
		this.facebookInviteWindow.text = MainManager.instance.GetLanguageIsJapanese(false)
			? "どのお友達を誘いますか？"
			: "Which friend do you want to invite?";
		this.facebookInviteWindow.openFlag = true;

		this.facebookInviteUserLoad = false;

		// The templates are enabled so that their clones start active, then disabled again once
		// cloning is done.
		this.facebookInviteButton.gameObject.SetActive(true);
		this.facebookInviteButtonList.Clear();

		this.facebookInviteButtonDecision.gameObject.SetActive(true);
		this.facebookInviteButtonDecisionList.Clear();

		FacebookInviteButton fib = null;
		float startX = -120;
		float pY = this.facebookInviteButton.transform.localPosition.y;
		
		int k = 0;
		for (int i = 0, n = this.fr.friends.data.Length; i < n; i++)
		{
			if (this.fr.friends.data[i] == null)
				continue;

			fib = Instantiate(this.facebookInviteButton) as FacebookInviteButton;
			fib.transform.name = "facebookInviteButton " + k;
			fib.transform.parent = this.facebookInviteButton.transform.parent;
			fib.transform.localScale = this.facebookInviteButton.transform.localScale * FacebookInviteManager.Scale;
			fib.transform.localEulerAngles = this.facebookInviteButton.transform.localEulerAngles;
			
			this.pos = this.facebookInviteButton.transform.localPosition;
			// Buttons fill rows of three, scaled by 0.8. For k = 4: the column is 1, so x = -120 +
			// 150*1*0.8 = 0, and the row is 1, so y = pY - 120.
			this.pos.x = startX + DistanceX * (k % FacebookInviteManager.Row) * FacebookInviteManager.Scale;
			this.pos.y = pY - DistanceY * (k / FacebookInviteManager.Row) * FacebookInviteManager.Scale;
			fib.transform.localPosition = this.pos;
			
			fib.friendName.text = this.fr.friends.data[i].first_name;
			fib.userId = this.fr.friends.data[i].id;
			fib.InitFriendIcon();

			this.facebookInviteButtonList.Add(fib);
			
			k++;
		}

		fib = null;

		FacebookInviteButton fibd = null;
		// Centres the slots around x = 0. With needUserNum = 3, startX = -100 and the slots sit at
		// -100, 0 and 100; with 1, the single slot sits at 0. Because i is always below
		// needUserNum, i % needUserNum equals i.
		startX = -(needUserNum - 1) * UnderDistanceX / 2;

		for (int i = 0, n = this.needUserNum; i < n; i++)
		{
			fibd = Instantiate(this.facebookInviteButtonDecision) as FacebookInviteButton;
			fibd.transform.name = "facebookInviteButtonDecision " + i;
			fibd.transform.parent = this.facebookInviteButtonDecision.transform.parent;
			fibd.transform.localScale = this.facebookInviteButtonDecision.transform.localScale;
			fibd.transform.localEulerAngles = this.facebookInviteButtonDecision.transform.localEulerAngles;
			
			this.pos = this.facebookInviteButtonDecision.transform.localPosition;
			this.pos.x = startX + UnderDistanceX * (i % needUserNum);
			fibd.transform.localPosition = this.pos;

			fibd.friendName.text = string.Empty;

			this.facebookInviteButtonDecisionList.Add(fibd);
		}

		this.facebookInviteButton.gameObject.SetActive(false);
		this.facebookInviteButtonDecision.gameObject.SetActive(false);

		// OK stays hidden until SetDecision has filled every slot.
		this.okButton.SetActive(false);
	}
	
	/// <summary>
	/// Shared end point for every error. It clears the load flag so the window can be opened again
	/// and shows errorText, or a generic network message when errorText is empty.
	/// </summary>
	private void LoadFacebookInviteListFailure(JsonOperation json, string errorText = "")
	{
		this.facebookInviteUserLoad = false;

		if (string.IsNullOrEmpty(errorText))
		{
			this.facebookInviteErrorWindow.text = MainManager.instance.GetLanguageIsJapanese(false)
				? "通信エラーです。"
				: "Network Error.";
		}
		else
		{
			this.facebookInviteErrorWindow.text = errorText;
		}
		this.facebookInviteErrorWindow.openFlag = true;
	}

	private void LoadFacebookInviteListFailureNoFriends()
	{
		this.LoadFacebookInviteListFailure(null
		                                   , MainManager.instance.GetLanguageIsJapanese(false)
		                                     ? "招待出来るお友達が\nいません。"
		                                     : "No friends to invite.");
	}

	/// <summary>
	/// Collects the friends whose check sprite is active. If none are checked, it returns without
	/// sending anything.
	/// </summary>
	private void AppRequest()
	{
		this.trueFriendIdList = new List<string>();
		for (int i = 0, n = this.facebookInviteButtonList.Count; i < n; i++)
		{
			if (this.facebookInviteButtonList[i] == null)
				continue;
			
			if (this.facebookInviteButtonList[i].checkSprite.gameObject.activeSelf)
			{
				this.trueFriendIdList.Add(this.facebookInviteButtonList[i].userId);
			}
		}

		if (this.trueFriendIdList.Count <= 0)
		{
			return;
		}
		
		FacebookManager.AppRequest(
			this.GetTitleText(),
			this.GetMessageText(),
			AppRequestFinish,
			this.trueFriendIdList.ToArray()
		);
	}

	private void AppRequestFinish(FBResult fbr)
	{
		if (fbr == null)
		{
			this.LoadFacebookInviteListFailure(null);
			return;
		}

		FacebookResult fr = FBResultCustom.Deserialize(fbr);
		// A missing or empty recipient list in the Facebook reply is treated as cancelled and asks
		// the player to try again.
		if (fr == null || fr.to == null || fr.to.Length <= 0)
		{
			this.LoadFacebookInviteListFailure(null
			                                   , MainManager.instance.GetLanguageIsJapanese(false)
			                                     ? "もう一度お試し下さい。"
			                                     : "Please try again.");
			return;
		}

		// The number of recipients in the reply must equal the number of selected friends before
		// the server is told about the invites.
		if (this.trueFriendIdList == null ||
			this.trueFriendIdList.Count <= 0 ||
			fr.to.Length != this.trueFriendIdList.Count)
		{
			this.LoadFacebookInviteListFailure(null
			                                   , MainManager.instance.GetLanguageIsJapanese(false)
			                                     ? "もう一度お試し下さい。"
			                                     : "Please try again.");
			return;
		}

		string ids = string.Empty;
		for (int i = 0, n = this.trueFriendIdList.Count; i < n; i++)
		{
			if (this.trueFriendIdList[i] == null)
				continue;
			
			if (i == 0)
				ids += this.trueFriendIdList[i];
			else
				ids += "_" + this.trueFriendIdList[i];
		}

		// Records the sent invites on the server, using the same success type and time limit that
		// were used when the list was loaded.
		FacebookService.Invite(
			Global.deviceId,
			(int)this.successType,
			ids,
			this.timeLimit,
			this.AppRequestSuccess,
			this.AppRequestFailure
		);
	}

	private void AppRequestSuccess(JsonOperation json)
	{
		this.facebookInviteSuccessWindow.text = MainManager.instance.GetLanguageIsJapanese(false)
			? "通信が成功しました！"
			: "Success!";
		this.facebookInviteSuccessWindow.openFlag = true;
	}

	private void AppRequestFailure(JsonOperation json)
	{
		this.LoadFacebookInviteListFailure(null);
	}

	/// <summary>
	/// Closes the invite window, runs the optional success callback, then grants the reward. A
	/// heart adds one chance point, raises the daily invite count checked by
	/// OpenFacebookInviteWindowHeart, and saves.
	/// </summary>
	private void Success()
	{
		this.facebookInviteWindow.openFlag = false;

		if (this.success != null)
			this.success();

		switch (this.successType)
		{
			case SuccessType.Heart:
				SaveData.instance.data.chancePoint++;
				SaveData.instance.data.facebookInviteNum++;
				SaveData.instance.Save();
				break;
			case SuccessType.StagePlayLock:
				SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Facebook);
				break;
		}
	}

	/// <summary>
	/// When active is true, the friend is being unpicked: the slot holding their id is emptied and
	/// shows the dummy sprite again. When it is false, the friend goes into the first slot with an
	/// empty id. Returns false only when no empty slot exists.
	/// </summary>
	public bool SetDecision(FacebookInviteButton button, bool active)
	{
		if (active)
		{
			for (int i = 0, n = this.facebookInviteButtonDecisionList.Count; i < n; i++)
			{
				if (this.facebookInviteButtonDecisionList[i] == null)
					continue;

				if (this.facebookInviteButtonDecisionList[i].userId == button.userId)
				{
					this.facebookInviteButtonDecisionList[i].userId = string.Empty;
					this.facebookInviteButtonDecisionList[i].friendName.gameObject.SetActive(false);
					this.facebookInviteButtonDecisionList[i].friendIcon.gameObject.SetActive(false);
					this.facebookInviteButtonDecisionList[i].dummySprite.gameObject.SetActive(true);
					break;
				}
			}

			// Any removal leaves at least one slot empty, so OK is hidden.
			this.okButton.SetActive(false);
		}
		else
		{
			int index = -1;
			for (int i = 0, n = this.facebookInviteButtonDecisionList.Count; i < n; i++)
			{
				if (this.facebookInviteButtonDecisionList[i] == null)
					continue;

				if(string.IsNullOrEmpty(this.facebookInviteButtonDecisionList[i].userId))
				{
					index = i;
					break;
				}
			}
			
			if (index < 0 || index >= this.facebookInviteButtonDecisionList.Count)
			{
				return false;
			}

			if (this.facebookInviteButtonDecisionList[index] == null)
				return false;

			this.facebookInviteButtonDecisionList[index].userId = button.userId;
			this.facebookInviteButtonDecisionList[index].friendName.text = button.friendName.text;
			// Copies the friend's loaded icon texture and scale so that the slot looks like the
			// grid button.
			this.facebookInviteButtonDecisionList[index].friendIcon.renderer.material.mainTexture = button.friendIcon.renderer.material.mainTexture;
			this.facebookInviteButtonDecisionList[index].friendIcon.transform.localScale = button.friendIcon.transform.localScale;
			this.facebookInviteButtonDecisionList[index].friendName.gameObject.SetActive(true);
			this.facebookInviteButtonDecisionList[index].friendIcon.gameObject.SetActive(true);
			this.facebookInviteButtonDecisionList[index].dummySprite.gameObject.SetActive(false);

			// OK becomes visible only when every non-null slot holds a user id.
			bool allDecided = true;
			for (int i = 0, n = facebookInviteButtonDecisionList.Count; i < n; i++)
			{
				if (this.facebookInviteButtonDecisionList[i] == null)
					continue;

				if (string.IsNullOrEmpty(this.facebookInviteButtonDecisionList[i].userId))
				{
					allDecided = false;
				}
			}
			this.okButton.SetActive(allDecided);
		}

		return true;
	}
}
