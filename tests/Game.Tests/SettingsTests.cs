// Settings, the device takeover, the jewel and coin shops, sign-in and sharing, and the small parts.
using System.IO;
using System.Text.Json.Nodes;
using Cross.Android;
using UnityEngine;
using Xunit;

public class SettingsTests : MiscTest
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
		foreach (var button in new[] { "BgmButton", "SeButton", "NotificationButton", "BabyNotificationButton", "PushButton", "NameDispButton", "LanguageEnButton", "ButtonLanguageEnButton", "PolicyButton", "NameInputButton" })
			Host.Command("tap " + button);
		Host.Command("type NameField Pochi");
		Host.Command("tap OkButton");
		Assert.Contains("http://policy-site.example/policy.html", Engine.OpenedUrls);
		Assert.Equal("OFF", GrowthPush.Tags["PushNotification"]);

		Restart();
		Assert.Equal((true, true, true, false, false, false), (Data.muteFlag, Data.muteSEFlag, Data.notificationFlag, Data.babyNotificationFlag, Data.pushNotificationFlag, Setting.SettingNameDispFlag));
		Assert.Equal("Pochi", Data.userName);
		string screen = Host.Command("tap SettingButton");
		Assert.Contains("Title/Subtitle [logo_30]", screen);
		Assert.Contains("SeButton/Label [logo_13]", screen);
		Assert.Contains("LanguageEnButton/Check [check]", screen);
		Assert.DoesNotContain("LanguageJpButton/Check", screen);
		Assert.Contains("DeviceChangeTitle \"Game data at device change\"", screen);
	}

	[Fact]
	public void AnotherPhoneTakesOverTheProgressWithTheCodes()
	{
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
		Host.Command("type ChangeCode 1" + change);
		Assert.Contains("ErrorWindow/Window/Error \"無効なコードです。\"", Host.Command("tap ExecuteButton"));
		Host.Command("type ChangeCode " + change);
		Host.Command("tap ExecuteButton");
		Assert.Equal(new[] { 3, 3, 2 }, Data.stageStars);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void JewelsAreSoldInTheStoreAndCoinsForJewels()
	{
		Run(DataDir);
		string screen = Host.Command("tap JewelShopButton");
		Assert.Contains("DiamondShopItem_5/Num \"x600\"", screen);
		Host.Command("tap DiamondShopItem_1");
		Assert.Equal(0, Data.diamondPoint);

		Data.diamondPoint = 10;
		int coins = Data.coinNum;
		Host.Command("tap CoinShopButton");
		Assert.Contains("BuySuccessWindow/Window/Text \"コイン x1000\"", Host.Command("tap CoinShopItem_1/BuyButton"));
		Assert.Equal((0, coins + 1000), (Data.diamondPoint, Data.coinNum));
	}

	[Fact]
	public void TheGooglePlaySignInPromptRemembersTheAnswer()
	{
		const string key = "GooglePlayGamesInitialize.GooglePlayGameLoginKey";
		Run(DataDir);
		Assert.Equal(-1, PlayerPrefs.GetInt(key));

		PlayerPrefs.SetInt(key, 0);
		SetStatic(typeof(GooglePlayGamesLoginDialog), "init", true);
		AlertDialog.Answer = AlertDialog.Button.Positive;
		Application.LoadLevel("Title");
		bool spinner = false;
		for (int i = 0; i < 10; i++, Engine.Frame())
			spinner |= Host.Screen().Contains("Spinner/Sprite [loading]");
		Assert.True(spinner);
		Assert.DoesNotContain("Spinner", Host.Screen());
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.True(Cross.GooglePlayGamesManager.IsLoggedIn);
		Assert.DoesNotContain("GooglePlayGamesLoginButton", Host.Screen());
	}

	[Fact]
	public void ButtonsAnimateOnPressAndTheTimerShowsAFaceEveryThirdTap()
	{
		Run(DataDir);
		var button = Host.Find("SettingButton");
		var animator = button.GetComponent<Animator>();
		button.SendMessage("OnPress", true);
		Assert.Equal("ButtonDownAnimation", animator.runtimeAnimatorController.name);
		button.SendMessage("OnDragOut");
		Assert.Equal("ButtonTapAnimation", animator.runtimeAnimatorController.name);

		Host.Command("tap TimerFace");
		Assert.DoesNotContain("Face1", Host.Command("tap TimerFace"));
		Assert.Contains("TimerFace/Face1 [face_1]", Host.Command("tap TimerFace"));
	}
}
