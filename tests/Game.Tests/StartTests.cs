// The start: the game started as the player starts it (Start scene, then Title), on a fresh data folder.
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the program on a fresh data folder, sometimes with a server.json or an old
/// database placed first. It then checks what the start, a restart or a quit left in the save data,
/// the screen and the files.
/// </summary>
public class StartTests : GameTest
{
	static SaveData.Data Data { get { return SaveData.instance.data; } }

	/// Starts the program anew (a new process: no device id known yet) on a data folder.
	static void Start(string dataDir, string serverDir = null)
	{
		// Clearing the device id makes the start take it from the data folder, as a new process
		// would; the reinstall test depends on this.
		Global.deviceId = null;
		Global.country = null;
		Host.Start(dataDir, serverDir);
	}

	/// The player leaves the game (the engine saves what it saves on quit) and starts it again.
	void Restart()
	{
		// Quit runs the engine's quit saving before the next start reads the folder.
		Engine.Quit();
		Start(DataDir);
	}

	[Fact]
	public void HeartsRefillEvery1800SecondsUpToTheCapAlsoWhileClosed()
	{
		Start(DataDir);
		Data.chancePoint = 1;
		// The timer is 1 second from a refill: after 0.5 seconds hearts are still 1, after 1.5
		// seconds they are 2, and the timer restarts near 1800.
		Data.addChanceTimer = 1f;
		Engine.Seconds(0.5f);
		Assert.Equal(1, Data.chancePoint);
		Engine.Seconds(1);
		Assert.Equal(2, Data.chancePoint);
		Assert.InRange(Data.addChanceTimer, 1799f, 1800f);

		// Ten hours offline is 36000 seconds, or 20 refills of 1800, but hearts stop at the cap of
		// 5.
		Data.logoutTime = DateTime.Now.AddHours(-10).Ticks;
		Restart();
		Assert.Equal(5, Data.chancePoint);
	}

	[Fact]
	public void QuitLeavesAsTheDeviceDoesSoSpentHeartsStaySpent()
	{
		Start(DataDir);
		Data.chancePoint = 4;
		Host.Command("quit");
		Start(DataDir);
		// The "quit" command exits as the device does, so the 4 hearts come back as saved.
		Assert.Equal(4, Data.chancePoint);
	}

	[Fact]
	public void ProgressSavedOnPauseComesBackOnAFirstStartOfTheSamePhone()
	{
		string server = Path.Combine(DataDir, "server"), reinstalled = Path.Combine(DataDir, "reinstalled");
		Start(Path.Combine(DataDir, "phone"), server);
		Data.stageStars.AddRange(new[] { 3, 2, 1 });
		Data.diamondPoint = 7;
		// Pausing sends the progress to the server.
		Engine.Pause(true);

		Directory.CreateDirectory(reinstalled);
		// The new folder holds only the device id, so the stars and jewels can only come back from
		// the server.
		File.Copy(Path.Combine(DataDir, "phone", "device_id"), Path.Combine(reinstalled, "device_id"));
		Start(reinstalled, server);
		Assert.Equal(new[] { 3, 2, 1 }, Data.stageStars);
		Assert.Equal(7, Data.diamondPoint);
	}

	[Fact]
	public void InformationDialogGivesItsRewardOnceForAPlayerWithProgress()
	{
		// The second entry is the dialog under test, with a reward volume of 5, which shows up
		// below as 5 jewels.
		File.WriteAllText(Path.Combine(DataDir, "server.json"), @"{""incentive_list"": [
			{""id"": 1, ""activeFlg"": 1, ""dispType"": 3, ""intervalType"": 46},
			{""id"": 2, ""activeFlg"": 1, ""dispType"": 0, ""intervalType"": 0, ""isOneTimeOnly"": -1, ""incentiveType"": 4, ""incentiveVolume"": 5,
			 ""title"": ""Rate us"", ""message"": ""Do you like it?"", ""textOk"": ""Yes"", ""textNg"": ""No"", ""url"": ""market://details""}]}");
		Start(DataDir);
		// A player with no stage played sees no dialog.
		Assert.DoesNotContain("Rate us", Host.Screen());

		Data.stageStars.Add(3);
		Restart();
		Assert.Contains("InformationDialog/Window/Title \"Rate us\"", Host.Screen());
		// Positive closes the dialog, gives the 5 jewels and opens the url.
		Assert.DoesNotContain("InformationDialog", Host.Command("tap InformationDialog/Window/Positive"));
		Assert.Equal(5, Data.diamondPoint);
		Assert.Contains("market://details", Engine.OpenedUrls);

		Restart();
		// After the reward has been given once, the dialog does not come back.
		Assert.DoesNotContain("Rate us", Host.Screen());
	}

	[Fact]
	public void TapjoyMessageShowsTheJewelsUntilClosed()
	{
		Start(DataDir);
		MainManager.instance.OpenTapJoyMessage(5);
		Assert.Contains("TapJoyWindow/Window/Message \"x5\"", Host.Screen());
		Assert.DoesNotContain("TapJoyWindow", Host.Command("tap TapJoyWindow/Window/Close"));
	}

	[Fact]
	public void TitleAdShowsOnceProgressReachesTheServersStage()
	{
		// The ad is set for stage 3.
		File.WriteAllText(Path.Combine(DataDir, "server.json"), @"{""othersList"": [{""id"": 108, ""volume"": 3}]}");
		Start(DataDir);
		Assert.False(Host.Find("TitleAd").GetComponent<TitleAdOpner>().play);

		// Two played stages put the player on stage 3, so the ad plays after the restart.
		Data.stageStars.AddRange(new[] { 3, 3 });
		Restart();
		Assert.True(Host.Find("TitleAd").GetComponent<TitleAdOpner>().play);
	}

	[Fact]
	public void MusicAndSoundsFollowTheMuteFlags()
	{
		Start(DataDir);
		Assert.True(MainManager.instance.bgmList[(int)MainManager.BgmType.BgmMap].isPlaying);

		Data.muteFlag = true;
		Data.muteSEFlag = true;
		Restart();
		// The sound is played by hand after the restart, to show that the mute flag stops it.
		MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
		Assert.False(MainManager.instance.bgmList[(int)MainManager.BgmType.BgmMap].isPlaying);
		Assert.False(MainManager.instance.soundList[(int)MainManager.SoundType.TouchSound].isPlaying);
	}

	[Fact]
	public void EscapeOnTitleOpensTheExitDialogAndPositiveQuitsSaving()
	{
		Start(DataDir);
		Data.stageStars.Add(3);
		Assert.Contains("ExitDialog/Window/Positive", Host.Command("key Escape"));
		Host.Command("tap Positive");
		Assert.True(Engine.HasQuit);
		// Quitting from the exit dialog writes the progress both to server.json and to
		// SaveData.xml.
		Assert.Contains("\"user_achieve\":\"3\"", File.ReadAllText(Path.Combine(DataDir, "server.json")));
		Assert.Contains("<stageStars>", File.ReadAllText(Path.Combine(DataDir, "SaveData.xml")));
	}

	[Fact]
	public void AfterAReferrersInstallEscapePlaysItsAdBeforeTheExitDialog()
	{
		File.WriteAllText(Path.Combine(DataDir, "server.json"), @"{""referrerTypeList"": [{""referrerType"": 2}]}");
		Environment.SetEnvironmentVariable("GAME_REFERRER", "2");
		// The variable is set only for the start and cleared in finally, so other tests start
		// without it.
		try { Start(DataDir); } finally { Environment.SetEnvironmentVariable("GAME_REFERRER", null); }
		Assert.True(MainManager.instance.backbuttonAdFlag);
		Assert.Null(Host.Find("AdExitDialog"));

		Assert.Contains("ExitDialog/Window/Positive", Host.Command("key Escape"));
		// With the referrer's flag set, Escape brings out the referrer's ad dialog along with the
		// exit dialog.
		Assert.NotNull(Host.Find("AdExitDialogReferrer"));
	}

	[Fact]
	public void TitleMigratesTheOldAppsStagesOnce()
	{
		using (var old = new SqliteConnection("Data Source=" + Path.Combine(DataDir, "old.db") + ";Pooling=False"))
		{
			old.Open();
			var command = old.CreateCommand();
			// The old table holds one row, with stage_no 4.
			command.CommandText = "CREATE TABLE Tbl_Stage (stage_no INTEGER); INSERT INTO Tbl_Stage VALUES (4)";
			command.ExecuteNonQuery();
		}
		Start(DataDir);
		Assert.Contains("Title/Start [bt_start]", Host.Screen());
		// stage_no 4 becomes three played stages at 2 stars each.
		Assert.Equal(new[] { 2, 2, 2 }, Data.stageStars);

		Data.stageStars[0] = 3;
		Restart();
		// The edited 3 survives the restart, so the migration runs only once.
		Assert.Equal(new[] { 3, 2, 2 }, Data.stageStars);
	}

	[Fact]
	public void ItemsAreBoughtWithJewelsOrCoinsAndJewelsOnlyInTheStore()
	{
		Start(DataDir);
		var title = Host.Find("Title");
		// Builds a buy window on the Title, with buttons for hearts, a dog and jewels. Its jewel
		// shop and coin shop are plain windows.
		MessageWindow jewelShop = Make.Window("JewelShop", title), coinShop = Make.Window("CoinShop", title);
		var buy = BuyWindow.Build(title, jewelShop, coinShop);
		BuyWindow.Button("Hearts", title, BuyDiamondButton.ItemType.Heart, buy);
		BuyWindow.Button("Dog", title, BuyDiamondWindow.GetItemType(BuyDiamondWindow.Category.Cat), buy);
		var store = Make.Button("Jewels", title).AddComponent<Cross.Android.BillingControllerCustom>();
		store.target = buy.gameObject;
		store.successMethodName = "BuySuccessDiamond";
		Data.chancePoint = 0;
		Data.diamondPoint = 10;
		Data.coinNum = 1000;

		Host.Command("tap Hearts");
		Host.Command("tap Buy");
		// The first purchase turns 10 jewels into 5 hearts; the second, with 0 jewels, opens the
		// jewel shop and adds nothing.
		Assert.Equal((5, 0), (Data.chancePoint, Data.diamondPoint));
		Host.Command("tap Hearts");
		Assert.Contains("JewelShop/Window", Host.Command("tap Buy"));
		Assert.Equal(5, Data.chancePoint);

		Host.Command("tap Dog");
		Host.Command("tap Buy");
		Assert.Equal(0, Data.coinNum);
		// The dog costs all 1000 coins and adds one Cat item row.
		Assert.Single(SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat, BuyDiamondButton.itemList[(int)BuyDiamondWindow.GetItemType(BuyDiamondWindow.Category.Cat)].addNum));

		Host.Command("tap Jewels");
		// Without a Store answer the tap adds no jewels; once Store approves, one tap adds the
		// first entry's count.
		Assert.Equal(0, Data.diamondPoint);
		Cross.Android.BillingControllerCustom.Store = product => true;
		Host.Command("tap Jewels");
		Assert.Equal(DiamondShop.diamondInfoList[0].num, Data.diamondPoint);
	}
}
