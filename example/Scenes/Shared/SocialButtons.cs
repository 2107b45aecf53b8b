// The sign-in and sharing parts: the Google Play Games sign-in prompt and button, the Facebook login and
// login/logout buttons, the Facebook friend invitation window (a heart, or the stage play lock), and the
// LINE message button (a heart).
using UnityEngine;

public static class SocialButtons
{
	/// The sign-in prompt shown once at start while the player is signed out and has not declined, and the
	/// sign-in button.
	public static GooglePlayGamesLoginDialog BuildGooglePlayGames(GameObject parent)
	{
		var dialog = Make.Add<GooglePlayGamesLoginDialog>("GooglePlayGamesLoginDialog", parent);
		Make.Set(dialog, "googlePlayGameLoginDialogJp", new Cross.Android.AlertDialog.Paramater {
			title = "Google Play ゲーム", message = "Google Play ゲームにログインしますか？",
			positive = "はい", neutral = "あとで", negative = "いいえ", target = dialog.gameObject });
		Make.Set(dialog, "googlePlayGameLoginDialogUs", new Cross.Android.AlertDialog.Paramater {
			title = "Google Play Games", message = "Sign in to Google Play Games?",
			positive = "Yes", neutral = "Later", negative = "No", target = dialog.gameObject });
		Make.Button("GooglePlayGamesLoginButton", parent, "bt_google_play").AddComponent<Cross.GooglePlayGamesLoginButton>();
		return dialog;
	}

	/// The Facebook login button (+3 jewels on the first login), hidden once logged in.
	public static Cross.FacebookLoginButtonCustom BuildFacebookLogin(GameObject parent)
	{
		var button = Make.Node("FacebookLoginButton", parent);
		var login = button.AddComponent<Cross.FacebookLoginButtonCustom>();
		Make.Set(login, "boxCollider", button.AddComponent<BoxCollider>());
		Make.Set(login, "toggle", new System.Collections.Generic.List<GameObject> { Make.Sprite("Sprite", button, "bt_facebook_login").gameObject });
		Make.Set(login, "baloon", Make.Label("Balloon", button, "+3").gameObject);
		return login;
	}

	/// The button that logs in or out: its login sprite shows while logged out, its logout sprite while logged in
	/// (neither while the server keeps Facebook off).
	public static Cross.FacebookLoginLogoutButtonCustom BuildFacebookLoginLogout(GameObject parent)
	{
		var button = Make.Node("FacebookLoginLogoutButton", parent);
		button.AddComponent<BoxCollider>();
		var loginLogout = button.AddComponent<Cross.FacebookLoginLogoutButtonCustom>();
		var login = Make.Sprite("Login", button, "bt_facebook_login");
		login.enabled = false;
		Make.Set(loginLogout, "target", new System.Collections.Generic.List<MonoBehaviour> { login });
		var logout = Make.Sprite("Logout", button, "bt_facebook_logout");
		logout.enabled = false;
		var logoutSwitch = logout.gameObject.AddComponent<Cross.FacebookLoginLogoutButtonCustom>();
		Make.Set(logoutSwitch, "switch", false);
		Make.Set(logoutSwitch, "target", new System.Collections.Generic.List<MonoBehaviour> { logout });
		return loginLogout;
	}

	/// The friend invitation window that MainManager holds, and the invitation button for a heart.
	public static FacebookInviteManager BuildFacebookInvite(GameObject parent)
	{
		var invite = Make.Add<FacebookInviteManager>("FacebookInvite", parent);
		var root = invite.gameObject;
		Make.Set(invite, "activeFalse", Make.Node("ActiveFalse", root, false));

		var window = Windows.Popup("InviteWindow", root, "");
		window.window.SetActive(false);
		Make.Set(invite, "facebookInviteWindow", window);
		Make.Set(invite, "facebookInviteWindowTitleLabel", Make.Label("Title", window.window));
		Make.Set(invite, "facebookInviteWindowNotesLabel", Make.Label("Notes", window.window));
		Make.Set(invite, "facebookInviteButton", Friend("Friend", window.window, invite));
		Make.Set(invite, "facebookInviteButtonDecision", Friend("Slot", window.window, invite));
		Make.Set(invite, "okButton", Windows.Send("OkButton", window.window, root, "AppRequest", null, "bt_ok"));

		var success = Windows.Popup("InviteSuccessWindow", root, "");
		success.closeFinishMethodList.Add(new Cross.CallMethod(root, "Success"));
		Make.Set(invite, "facebookInviteSuccessWindow", success);
		var error = Windows.Popup("InviteErrorWindow", root, "");
		Make.Set(invite, "facebookInviteErrorWindow", error);
		var description = Windows.Popup("InviteDesWindow", root, "");
		Make.Set(invite, "facebookInviteDesWindow", description);
		Make.Set(invite, "facebookInviteDesWindowTitleLabel", Make.Label("Title", description.window));
		return invite;
	}

	static FacebookInviteButton Friend(string name, GameObject parent, FacebookInviteManager invite)
	{
		var friend = Make.Button(name, parent, "friend_frame").AddComponent<FacebookInviteButton>();
		friend.facebookInviteManager = invite;
		friend.friendIcon = Make.Add<MeshRenderer>("Icon", friend.gameObject);
		friend.friendName = Make.Label("Name", friend.gameObject);
		friend.checkSprite = Make.Sprite("Check", friend.gameObject, "check");
		friend.dummySprite = Make.Sprite("Dummy", friend.gameObject, "friend_dummy");
		return friend;
	}

	/// The LINE button (Japanese only): a message sent gives a heart, once a day.
	public static LineSendMessageButtonCustom BuildLine(GameObject parent)
	{
		var button = Make.Button("LineButton", parent, "bt_line");
		var line = button.AddComponent<LineSendMessageButtonCustom>();
		line.message = "いっしょにあそぼう！";
		Make.Set(line, "limit", 1);
		line.buttonLabel = Make.Label("Label", button);
		line.errorWindow = Make.Window("LineErrorWindow", parent);
		line.errorLabel = Make.Label("Error", line.errorWindow.window);
		return line;
	}
}
