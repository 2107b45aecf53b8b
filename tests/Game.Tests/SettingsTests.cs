// Settings, the device takeover, the jewel and coin shops, sign-in and sharing, and the small parts.
using System.IO;
using System.Text.Json.Nodes;
using Cross.Android;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the program with Run and then drives the settings, shops and social buttons by
/// typed commands.
/// </summary>
public class SettingsTests : ProgramTest
{
	static string Text(string path)
	{
		return Host.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void SettingsAreKeptAcrossARestart()
	{
		Run(DataDir);
		Host.Command("tap SettingButton");
		// Each button is tapped once, which turns its setting away from its start.
		foreach (var button in new[] { "BgmButton", "SeButton", "NotificationButton", "BabyNotificationButton", "PushButton", "NameDispButton", "LanguageEnButton", "ButtonLanguageEnButton", "PolicyButton", "NameInputButton" })
			Host.Command("tap " + button);
		Host.Command("type NameField Pochi");
		Host.Command("tap OkButton");
		Assert.Contains("http://policy-site.example/policy.html", Engine.OpenedUrls);
		// Turning push off tags the push service with OFF.
		Assert.Equal("OFF", GrowthPush.Tags["PushNotification"]);

		Restart();
		// After the restart, BGM and SE are muted, notifications are on, and baby notifications,
		// push and name display are off.
		Assert.Equal((true, true, true, false, false, false), (Data.muteFlag, Data.muteSEFlag, Data.notificationFlag, Data.babyNotificationFlag, Data.pushNotificationFlag, Setting.SettingNameDispFlag));
		Assert.Equal("Pochi", Data.userName);
		string screen = Host.Command("tap SettingButton");
		// The English language choice shows English logos and the English check.
		Assert.Contains("Title/Subtitle [logo_30]", screen);
		Assert.Contains("SeButton/Label [logo_13]", screen);
		Assert.Contains("LanguageEnButton/Check [check]", screen);
		Assert.DoesNotContain("LanguageJpButton/Check", screen);
		Assert.Contains("DeviceChangeTitle \"Game data at device change\"", screen);
	}

	[Fact]
	public void AnotherPhoneTakesOverTheProgressWithTheCodes()
	{
		// Both installs share one server folder, each with its own data folder, old and new.
		string server = Path.Combine(DataDir, "server");
		Run(Path.Combine(DataDir, "old"), server);
		Data.stageStars.AddRange(new[] { 3, 3, 2 });
		Host.Command("tap SettingButton");
		Host.Command("tap IssueCodeButton");
		string invitation = Text("CodeWindow/Window/InvitationCode"), change = Text("CodeWindow/Window/ChangeCode");
		Engine.Quit();

		Run(Path.Combine(DataDir, "new"), server);
		Host.Command("tap SettingButton");
		Host.Command("tap EnterCodeButton");
		Host.Command("type InvitationCode " + invitation);
		// A change code with a 1 put in front is refused with an error window.
		Host.Command("type ChangeCode 1" + change);
		Assert.Contains("ErrorWindow/Window/Error \"無効なコードです。\"", Host.Command("tap ExecuteButton"));
		Host.Command("type ChangeCode " + change);
		Host.Command("tap ExecuteButton");
		// The right code brings over the old stars and returns to the title.
		Assert.Equal(new[] { 3, 3, 2 }, Data.stageStars);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void ACodeIsIssuedOnceTheNetworkIsBackAfterAFailedSave()
	{
		Run(DataDir);
		Host.Command("tap SettingButton");
		// The first issue fails while the server is offline. Once it is back online, the same
		// button issues a code.
		GameServer.Server.Offline = true;
		Host.Command("tap IssueCodeButton");
		GameServer.Server.Offline = false;
		Assert.Contains("CodeWindow/Window/ChangeCode \"", Host.Command("tap IssueCodeButton"));
	}

	[Fact]
	public void JewelsAreSoldInTheStoreAndCoinsForJewels()
	{
		Run(DataDir);
		string screen = Host.Command("tap JewelShopButton");
		Assert.Contains("DiamondShopItem_5/Num \"x600\"", screen);
		// Tapping the first pack adds no jewels.
		Host.Command("tap DiamondShopItem_1");
		Assert.Equal(0, Data.diamondPoint);

		Data.diamondPoint = 10;
		int coins = Data.coinNum;
		Host.Command("tap CoinShopButton");
		// Coin item 1 turns the 10 jewels into 1000 coins.
		Assert.Contains("BuySuccessWindow/Window/Text \"コイン x1000\"", Host.Command("tap CoinShopItem_1/BuyButton"));
		Assert.Equal((0, coins + 1000), (Data.diamondPoint, Data.coinNum));
	}

	[Fact]
	public void TheGooglePlaySignInPromptRemembersTheAnswer()
	{
		const string key = "GooglePlayGamesInitialize.GooglePlayGameLoginKey";
		Run(DataDir);
		// After the first run the key reads -1.
		Assert.Equal(-1, PlayerPrefs.GetInt(key));

		// Setting the key to 0 and init to true makes the title ask again, and the dialog answers
		// yes.
		PlayerPrefs.SetInt(key, 0);
		SetStatic(typeof(GooglePlayGamesLoginDialog), "init", true);
		AlertDialog.Answer = AlertDialog.Button.Positive;
		Application.LoadLevel("Title");
		bool spinner = false;
		// Ten frames are sampled to catch the spinner while sign-in runs. Afterwards it is gone,
		// the key is 1 and the sign-in button is hidden.
		for (int i = 0; i < 10; i++, Engine.Frame())
			spinner |= Host.Screen().Contains("Spinner/Sprite [loading]");
		Assert.True(spinner);
		Assert.DoesNotContain("Spinner", Host.Screen());
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.True(Cross.GooglePlayGamesManager.IsLoggedIn);
		Assert.DoesNotContain("GooglePlayGamesLoginButton", Host.Screen());
	}

	[Fact]
	public void TheTimerShowsAFaceEveryThirdTap()
	{
		Run(DataDir);
		Host.Command("tap TimerFace");
		// The second tap shows no face, and the third shows Face1.
		Assert.DoesNotContain("Face1", Host.Command("tap TimerFace"));
		Assert.Contains("TimerFace/Face1 [face_1]", Host.Command("tap TimerFace"));
	}

	/// The server switches Facebook on (119) and shows the no-life window to every player without hearts (ad 22).
	void FacebookOnAndNoLifeWindow()
	{
		Server(state =>
		{
			state["othersList"] = JsonNode.Parse("[{\"id\":119,\"volume\":0}]");
			state["adList"] = JsonNode.Parse("[{\"id\":22,\"percentage\":100}]");
		});
	}

	[Fact]
	public void TheFirstFacebookLoginGivesThreeJewelsAndTheSettingsLogOut()
	{
		FacebookOnAndNoLifeWindow();
		Run(DataDir);
		Host.Command("tap Start");
		// The first Facebook login from Start gives 3 jewels and removes the login button.
		Assert.DoesNotContain("FacebookLoginButton", Host.Command("tap FacebookLoginButton"));
		Assert.Equal(3, Data.diamondPoint);
		Host.Command("tap Back");
		Host.Command("tap SettingButton");
		// In the settings, the one button logs out and then logs back in.
		Assert.Contains("FacebookLoginLogoutButton/Login [bt_facebook_login]", Host.Command("tap FacebookLoginLogoutButton"));
		Assert.False(FB.IsLoggedIn);
		Host.Command("tap FacebookLoginLogoutButton");
		Assert.True(FB.IsLoggedIn);

		Engine.Quit();
		Run(DataDir);
		Cross.FacebookManager.Logout();
		Host.Command("tap Start");
		Host.Command("tap FacebookLoginButton");
		// After a restart and a logout, logging in again adds no jewels, so the count stays 3.
		Assert.Equal((true, 3), (FB.IsLoggedIn, Data.diamondPoint));
	}

	[Fact]
	public void InvitingAFriendGivesAHeartThreeTimesADay()
	{
		FacebookOnAndNoLifeWindow();
		Run(DataDir);
		// Four friends are added, so a fourth is still left to invite after three invites.
		for (int i = 1; i <= 4; i++)
			Cross.FacebookManager.Friends.Add(new Cross.FacebookResult.Friend { id = "friend" + i, first_name = "Friend" + i });
		Cross.FacebookManager.Login();
		Data.chancePoint = 0;
		Host.Command("tap Stage");
		for (int invited = 0; invited < 3; invited++)
		{
			// Each invite lists the next friend first and gives one heart.
			Assert.Contains("InviteWindow/Window/facebookInviteButton 0/Name \"Friend" + (invited + 1) + "\"", Host.Command("tap FacebookButton"));
			Host.Command("tap facebookInviteButton 0");
			Assert.Contains("InviteSuccessWindow", Host.Command("tap InviteWindow/Window/OkButton"));
			Host.Command("tap InviteSuccessWindow/Window/Close");
			Assert.Equal(invited + 1, Data.chancePoint);
		}
		// A fourth try on the same day opens the invite error window.
		Assert.Contains("InviteErrorWindow/Window/Text \"今日はもう招待出来ないよ！\"", Host.Command("tap FacebookButton"));
	}

	[Fact]
	public void ALineMessageGivesAHeartOnceADay()
	{
		FacebookOnAndNoLifeWindow();
		Run(DataDir);
		Data.chancePoint = 0;
		Host.Command("tap Stage");
		// The first LINE message gives a heart. The second is still sent, making 2, but gives
		// none.
		Host.Command("tap LineButton");
		Assert.Equal(1, Data.chancePoint);
		Host.Command("tap LineButton");
		Assert.Equal(1, Data.chancePoint);
		Assert.Equal(2, LineManager.Sent.Count);
	}
}
