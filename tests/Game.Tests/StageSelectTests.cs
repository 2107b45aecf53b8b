// The mode select and the stage select map, run from the Title screen as the player runs them, and the
// rules they rest on: which items a stage offers, and how a locked stage opens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the Title with a chosen number of played stages. It then taps through
/// windows and checks the returned screen text, the loaded scene and the save data.
/// </summary>
public class StageSelectTests : GameTest
{
	/// <summary>
	/// Shorthand for the live save data, which tests edit directly before tapping.
	/// </summary>
	static SaveData.Data Data { get { return SaveData.instance.data; } }

	/// The program started anew (a new process: no world or stage chosen yet), on the Title screen.
	void Start()
	{
		// Static values outlive a test in the same process. They are reset here so that each start
		// behaves like a new launch: no device id or country, no map page chosen for any mode, and
		// first-visit notices pending.
		Global.deviceId = null;
		Global.country = null;
		StageTest.NewWorlds();
		StageSelectManager.firstFlag = StageSelectManager.difficultFirstFlag = StageSelectManager.eventFirstFlag = true;
		StageMapManager.autoNextStageOpen = false;
		Host.Start(DataDir);
	}

	static string Tap(string name)
	{
		return Host.Command("tap " + name);
	}

	/// The stage select with this many stages played, each with these stars (the notice of the first visit closed).
	void StageSelect(int stages, int stars = 1)
	{
		Start();
		// The length of stageStars is the number of stages played. For example, StageSelect(25, 3)
		// adds 25 entries of 3, giving a star total of 75 and opening the page with stage 26.
		Data.stageStars.AddRange(Enumerable.Repeat(stars, stages));
		Tap("Stage");
		// The first-visit notice set pending in Start has to be closed before the map can be
		// tapped.
		Tap("UnlockWindow/Window/OK");
	}

	[Fact]
	public void ModeSelectOpensItsWindowWhoseStageButtonLeadsToTheStageSelect()
	{
		Start();
		Assert.Contains("ModeWindow/Window/Buttons/Stage", Tap("Start"));
		Tap("Stage");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void WorldsTurnPageByPageAndTheStarTotalFollowsTheMode()
	{
		StageSelect(25, 3);
		string screen = Host.Screen();
		// A page holds ten icons, so 25 played stages opens the page of stages 21 to 30 and there
		// is no Icon11. No NextWorld appears beyond the page the player has reached.
		Assert.Contains("StageMap/Icon1/Number \"21\"", screen);
		Assert.Contains("StageMap/Icon10/Number \"30\"", screen);
		Assert.DoesNotContain("Icon11", screen);
		Assert.Contains("StarTotal/Stars \"75\"", screen);
		Assert.DoesNotContain("NextWorld", screen);

		screen = Tap("PrevWorld");
		Assert.Contains("StageMap/Icon1/Number \"1\"", screen);
		Assert.Contains("NextWorld", screen);
		// Difficult mode keeps its own stars, 0 here, and colours the star total magenta.
		screen = Tap("Difficult");
		Assert.Contains("StageMap/Background [map_difficult_1]", screen);
		Assert.Contains("StarTotal/Stars \"0\"", screen);
		Assert.Equal(Color.magenta, Host.Find("StarTotal").GetComponent<UISprite>().color);
		// Sunday switches the mode to Saturday_Sunday and leaves the stage map.
		screen = Tap("Sunday");
		Assert.Equal(WorldManager.Mode.Saturday_Sunday, WorldManager.worldMode);
		Assert.DoesNotContain("StageMap", screen);
	}

	[Fact]
	public void EachModeKeepsItsOwnWorldPage()
	{
		StageSelect(20);
		Assert.Contains("StageMap/Icon1/Number \"1\"", Tap("Difficult"));
		// A second tap on Difficult goes back to Normal, which still shows its page of stages 21
		// to 30 rather than the page just seen.
		Assert.Contains("StageMap/Icon1/Number \"21\"", Tap("Difficult"));
	}

	[Fact]
	public void ReadyWindowReservesJewelsForAnItemOutOfStockAndPlaySpendsThemOnTheWayToTheStage()
	{
		StageSelect(2, 2);
		Data.diamondPoint = 10;
		string screen = Tap("Icon2");
		Assert.Contains("ReadyWindow/Window/Stage \"STAGE:2\"", screen);
		Assert.Contains("Star2 [result_star_1]", screen);
		Assert.Contains("Star3 [result_star_2]", screen);
		// With no Big item in stock the window shows x0. Barrier is still locked after only 2
		// played stages.
		Assert.Contains("Big/Num \"x0\"", screen);
		Assert.Contains("Barrier/Lock", screen);

		Assert.Contains("Big/Check", Tap("Big"));
		// Checking an out-of-stock item reserves its price: the header shows 7 after a second,
		// while the saved jewels stay at 10 until Play.
		Assert.Contains("Header/Jewel \"7\"", Host.Command("wait 1"));
		Assert.Equal(10, Data.diamondPoint);
		Tap("Play");
		// Play spends the 3 reserved jewels and gives one Big item: (7, 1).
		Assert.Equal((7, 1), (Data.diamondPoint, Data.bigItem));
		Host.Command("wait 3");
		Assert.Equal("NewStage", Application.loadedLevelName);
	}

	[Fact]
	public void ReopeningTheReadyWindowUnchecksAnItemOutOfStockAndFreesItsJewels()
	{
		StageSelect(2, 2);
		Data.diamondPoint = 10;
		Tap("Icon2");
		Tap("Big");
		Tap("ReadyWindow/Window/Close");
		// Closing and reopening the window drops the check, so the header is back to 10 and Play
		// spends nothing and leaves itemBig off.
		Assert.DoesNotContain("Big/Check", Tap("Icon2"));
		Assert.Contains("Header/Jewel \"10\"", Host.Command("wait 1"));
		Tap("Play");
		Assert.Equal((10, 0), (Data.diamondPoint, Data.bigItem));
		Assert.False(PaddleManager.itemBig);
	}

	[Fact]
	public void WithoutHeartsPlayOpensTheHeartShopWhereJewelsBuyThem()
	{
		StageSelect(0);
		Data.chancePoint = 0;
		Data.diamondPoint = 10;
		Tap("Icon1");
		// With 0 hearts, Play opens the heart shop instead of entering the stage.
		Assert.Contains("BuyWindow/Window/Window/Buy", Tap("Play"));
		Tap("BuyWindow/Window/Window/Buy");
		// One purchase turns 10 jewels into 5 hearts, and the player stays on the stage select.
		Assert.Equal((5, 0), (Data.chancePoint, Data.diamondPoint));
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void NoLifeWindowOpensWithoutHeartsAndItsLifeButtonSellsThem()
	{
		// The operator shows the window to every player without hearts.
		System.IO.File.WriteAllText(System.IO.Path.Combine(DataDir, "server.json"), "{\"adList\":[{\"id\":22,\"percentage\":100}]}");
		Start();
		Data.chancePoint = 0;
		Data.diamondPoint = 10;
		// With the listed entry at 100 percent, the window already opens on the Title's Stage tap.
		Assert.Contains("NoLifeWindow/Window/Life", Tap("Stage"));
		Tap("Life");
		Tap("BuyWindow/Window/Window/Buy");
		Assert.Equal(5, Data.chancePoint);
	}

	[Fact]
	public void ItemsOpenAtStages3And6And9()
	{
		StageSelect(0);
		Data.diamondPoint = 100;
		foreach (var (played, item, locked) in new[] { (1, "Big", true), (2, "Big", false), (4, "Barrier", true), (5, "Barrier", false), (7, "Lazer", true), (8, "Lazer", false) })
		{
			// The played count sets which items the stage 1 window offers. For example, 1 played
			// leaves Big locked and 2 opens it; the same holds for Barrier at 4 and 5 and for
			// Lazer at 7 and 8.
			Data.stageStars = Enumerable.Repeat(1, played).ToList();
			Tap("ReadyWindow/Window/Close");
			string screen = Tap("Icon1");
			Assert.Equal(locked, screen.Contains(item + "/Lock"));
			// A locked item ignores the tap. An open one checks, which 100 jewels allow even with
			// no stock.
			Assert.Equal(!locked, Tap(item).Contains(item + "/Check"));
			// The checked item is unchecked again so that its reserved jewels do not carry into
			// the next round.
			if (!locked) Tap(item);
		}
	}

	[Fact]
	public void LockedStageOpensForTenJewels()
	{
		StageSelect(20);
		Data.diamondPoint = 10;
		string screen = Tap("Icon1");
		Assert.Contains("STAGE:21", screen);
		// With 20 stages played, stage 21 is behind the play lock, and Play cannot be tapped.
		Assert.Contains("PlayLock/Lock", screen);
		Assert.StartsWith("not tappable", Tap("Play"));
		Assert.Contains("PlayLockWindow/Window/Ways/UnlockJewel/Value \"x10\"", Tap("Unlock"));

		Tap("UnlockJewel");
		Host.Command("wait 2");
		// Opening the lock costs all 10 jewels and moves the lock 10 stages on: playLockStage goes
		// from 21 to 31.
		Assert.Equal((31, 0), (Data.playLockStage, Data.diamondPoint));
		Assert.DoesNotContain("PlayLock/", Host.Screen());
		Assert.DoesNotContain("not tappable", Tap("Play"));
	}

	[Fact]
	public void PlayLockHoldsFromStage21InNormalModeOnly()
	{
		StageSelect(20);
		Assert.Contains("PlayLock/Lock", Tap("Icon1"));
		Tap("ReadyWindow/Window/Close");
		Tap("PrevWorld");
		// Stage 20 in Normal and stage 1 in Difficult have no lock, so the lock starts at 21 and
		// holds only in Normal.
		Assert.DoesNotContain("PlayLock/Lock", Tap("Icon20"));
		Tap("ReadyWindow/Window/Close");
		Tap("Difficult");
		Assert.DoesNotContain("PlayLock/Lock", Tap("Icon1"));
	}

	/// Opens the ready window of stage 21 anew, its lock window, and taps one way of opening the lock.
	static string Unlock(string way)
	{
		// Closes whatever windows a previous try left open, from the topmost down, before opening
		// the stage 21 ready window again.
		Tap("PlayLockTextWindow/Window/Close");
		Tap("PlayLockWindow/Window/Close");
		Tap("ReadyWindow/Window/Close");
		Tap("Icon1");
		Tap("Unlock");
		return Tap(way);
	}

	/// Sets the player one short of a way of opening the lock, or just enough.
	static void Reach(string way, bool enough)
	{
		switch (way) {
		case "UnlockStar":
			// Two stars a stage over stages 11 to 20; stage 10 does not count.
			Data.stageStars[9] = 3;
			// Indices 10 to 19 are stages 11 to 20, giving 20 stars when enough. One short drops
			// the last stage to 1 star, for 19. Stage 10's 3 stars would otherwise make up the
			// difference, which shows that it does not count.
			for (int i = 10; i < 20; i++) Data.stageStars[i] = 2;
			Data.stageStars[19] = enough ? 2 : 1;
			break;
		case "UnlockPoker":
			// Fifteen poker battles open the lock, and 14 do not.
			Data.battleNum = enough ? 15 : 14;
			break;
		case "UnlockTime":
			// The timer starts at 3 hours when the locked stage is first looked at.
			if (enough) Data.playLockTimer = 0;
			break;
		case "UnlockJewel":
			// Ten jewels pay for the lock; with 9, the jewel shop opens instead.
			Data.diamondPoint = enough ? 10 : 9;
			break;
		}
	}

	[Theory]
	[InlineData("UnlockStar", "★が足りないよ！")]
	[InlineData("UnlockPoker", "ポーカー回数が足りないよ！")]
	[InlineData("UnlockTime", "もう少し待ってね！")]
	[InlineData("UnlockJewel", "DiamondShopWindow/Window")]
	public void EachWayOpensTheLockWhenReachedAndNotOneShort(string way, string shortOf)
	{
		StageSelect(20);
		Reach(way, false);
		Assert.Contains(shortOf, Unlock(way));
		// A failed try leaves the lock at 21; a successful one moves it to 31.
		Assert.Equal(21, Data.playLockStage);
		Reach(way, true);
		Unlock(way);
		Assert.Equal(31, Data.playLockStage);
	}

	[Fact]
	public void PokerTablesSetTheBetUnitAndBattleLeavesTheLoaderStuck()
	{
		StageSelect(0);
		Data.coinNum = 1000;
		Tap("Poker");
		Tap("Poker3");
		Assert.Equal("VideoPoker", Application.loadedLevelName);
		// Table 3 sets the bet unit to 100 coins.
		Assert.Contains("VideoPoker/BetCoin \"100\"", Tap("Bet"));

		Tap("Title");
		Tap("Poker");
		// Battle shows the loading screen and loads nothing; even after a table is tapped, the
		// scene is still the stage select.
		Assert.Contains("SceneManager/Loading", Tap("Battle"));
		Tap("Poker1");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void AStagePostedByAnotherPlayerOpensTheReadyWindowInCreateMode()
	{
		string error;
		// The server is made to answer as if another device had posted a stage. The user-stage
		// list then has one entry, whose blocks show as block_1 and block_h.
		GameServer.Server.Answer(ObveZa.MonoBehaviour.WWW.Json.URL.InsertPostingStage,
			new Dictionary<string, string> { ["device_id"] = "other", ["stage_data"] = "\"2\",\n\"1\",\n\"240\",\n\"300\",\n\"1h\",\n" }, out error);
		StageSelect(2);
		Tap("UserStages");
		string screen = Host.Screen();
		Assert.Contains("UserStage1/Block(Clone) [block_1]", screen);
		Assert.Contains("UserStage1/Block(Clone) [block_h]", screen);
		screen = Tap("UserStage1/Open");
		// Opening it enters create mode, with Psid set to "1", the posted stage's id.
		Assert.Contains("ReadyWindow/Window/Stage \"CREATE:\"", screen);
		Assert.True(NewStageModeManager.CreateFlag);
		Assert.Equal("1", NewStageModeManager.Psid);
	}

	[Fact]
	public void CreateButtonLeadsToTheStageEditor()
	{
		Start();
		Data.stageStars.Add(1);
		// One played stage is enough for the first-visit notice to announce the Create button.
		Assert.Contains("UnlockWindow/Window/Item [bt_create]", Tap("Stage"));
		Tap("Create");
		Assert.Equal("CreateStage", Application.loadedLevelName);
	}

	[Fact]
	public void FirstClearsOfStages2And3And6And9AnnounceWhatTheyOpen()
	{
		foreach (var (stage, text, item) in new[] { (2, "ステージ作成とユーザーステージの\\nプレイが開放されました！", ""), (3, "バドル巨大化", "Big"), (6, "バリア", "Barrier"), (9, "レーザー", "Lazer") })
		{
			Start();
			// PlayerPrefs.SetInt("StageCreateFirst", 1) is set before each round.
			PlayerPrefs.SetInt("StageCreateFirst", 1);
			Data.stageStars = Enumerable.Repeat(1, stage - 1).ToList();
			// SetNextStageMotion is called before the map is entered, so the map moves on and
			// opens the newly cleared-to stage's ready window by itself.
			StageMapManager.SetNextStageMotion();
			Tap("Stage");
			string screen = Host.Command("wait 1");
			Assert.Contains("UnlockWindow/Window/Name \"" + text + "\"", screen);
			Assert.Contains("ReadyWindow/Window/Stage \"STAGE:" + stage + "\"", screen);
			if (item != "")
				Assert.Contains(item + "/Check", screen);
			else
				Assert.Contains("Create/CreateArrow", screen);
			// Each round quits, so the next starts fresh. The item counts carry over: stages 3, 6
			// and 9 each leave one item, checked at the end.
			Engine.Quit();
		}
		Assert.Equal((1, 1, 1), (Data.bigItem, Data.barrierItem, Data.lazerItem));
	}
}
