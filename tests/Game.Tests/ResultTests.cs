// The end of a stage: the score for the lives left, the stars and the best kept, the heart of a first clear, the
// level-up, sharing, where the buttons lead, the star gift, and the user stages rated and posted.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests reach the end of a stage by breaking every block or by missing. They then check the result
/// windows, the star list, the hearts and what the server keeps.
/// </summary>
public class ResultTests : StageTest
{
	[Fact]
	public void ClearingTheFrontierStageKeepsItsStarsGivesAHeartAndShowsTheLevelUp()
	{
		// Two star entries come before stage 3.
		Data.stageStars.AddRange(new[] { 3, 1 });
		Data.level = 2;
		Data.chancePoint = 3;
		DiamondShop.ResultSocialFlag = true;
		EnterStage(3);
		Launch(330);
		Follow(10000);
		// The expected score is the block score raised by 10% twice, each step cut to an int. For
		// example, 1000 becomes 1100 and then 1210.
		int score = (int)((int)(Score * 1.1f) * 1.1f);
		// This stage gives three stars from 2100 and two stars from 1680.
		int stars = score >= 2100 ? 3 : score >= 1680 ? 2 : 1;

		Assert.True(WaitFor("LevelUp/Window/Level \"3\""));
		Assert.True(Shows("ResultWindow/Window/Score \"" + score + "\""));
		Assert.Equal(new[] { 3, 1, stars }, Data.stageStars);
		// Entering cost a heart, yet hearts are back at 3, because the first clear gives one.
		Assert.Equal(3, Data.chancePoint);
		string error;
		// The server's category-2 rank holds the star total, 3 + 1 + stars, and 3 stages as
		// selfScore2.
		Assert.Contains("\"selfScore\":" + (4 + stars) + ",\"selfScore2\":3", GameServer.Server.Answer(ObveZa.MonoBehaviour.WWW.Json.URL.LoadUserRank2,
			new Dictionary<string, string> { ["device_id"] = Global.deviceId, ["category_id"] = "2" }, out error));
		Host.Command("tap LevelUp/Window/Close");
		Assert.True(WaitFor("ResultWindow/Window/Retry [bt_next]"));
		Host.Command("tap Share");
		Assert.StartsWith("ステージ3をクリアしたよ", Cross.Android.TwitterManager.Sent.Last());
	}

	[Theory]
	[InlineData(1211, 2000, 1)]
	[InlineData(1210, 1211, 2)]
	[InlineData(1000, 1210, 3)]
	public void StarsComeFromTheTwoAndThreeStarScores(int twoStarScore, int threeStarScore, int stars)
	{
		// The third and fourth fields are the two-star and three-star scores. Breaking everything
		// scores 1210, so (1211,2000) gives 1 star, (1210,1211) gives 2, and (1000,1210) gives 3.
		StageData.SetTryStageData("14,17," + twoStarScore + "," + threeStarScore + ",1111111111,");
		NewStageModeManager.TryFlag = true;
		SceneManager2.instance.Load("NewStage");
		Host.Settle();
		BreakAll();
		Engine.Seconds(10);
		Assert.True(Shows("CreateResultWindow/Window/Score \"1210\""));
		Assert.Equal(stars, Host.Screen().Split('\n').Count(line => line.Contains("CreateResultWindow/Window/Stars/Star_")));
	}

	[Fact]
	public void AStageKeepsItsBestStars()
	{
		// With 3 stars kept, a 2-star clear shows 2 stars, but the list still holds 3.
		Data.stageStars.Add(3);
		EnterStage(1);
		BreakAll();
		Assert.True(WaitFor("ResultWindow/Window/Retry [bt_next]"));
		Assert.Equal(2, Host.Screen().Split('\n').Count(line => line.Contains("ResultWindow/Window/Stars/Star_")));
		Assert.Equal(new[] { 3 }, Data.stageStars);

		// With 1 star kept, the 2-star clear replaces it.
		Data.stageStars[0] = 1;
		EnterStage(1);
		BreakAll();
		Assert.True(WaitFor("ResultWindow/Window/Retry [bt_next]"));
		Assert.Equal(new[] { 2 }, Data.stageStars);
	}

	[Fact]
	public void NextOpensTheNextStageAndBackReturnsToTheMap()
	{
		EnterStage(1);
		BreakAll();
		// After stage 1 the Retry button reads as next, and it leads to the map with stage 2's
		// ready window open.
		Assert.True(WaitFor("ResultWindow/Window/Retry/Label \"次へ\""));
		Host.Command("tap Retry");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.True(WaitFor("ReadyWindow/Window/Stage \"STAGE:2\""));

		Host.Command("tap ReadyWindow/Window/Close");
		EnterStage(1);
		BreakAll();
		Assert.True(WaitFor("ResultWindow/Window/StageBack [bt_back]"));
		// StageBack goes to the map with no ready window open.
		Host.Command("tap StageBack");
		Engine.Seconds(3);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.False(Shows("ReadyWindow/Window"));
	}

	[Fact]
	public void RetryingTheSameStageTakesAHeartOrOffersHearts()
	{
		DiamondShop.ResultSocialFlag = true;
		Data.chancePoint = 2;
		EnterStage(1);
		BreakAll();
		Assert.True(WaitFor("ResultWindow/Window/RetrySameStage [bt_retry]"));
		Assert.Equal(2, Data.chancePoint);
		// Retrying spends a heart, 2 to 1, and restarts stage 1 without leaving it.
		Host.Command("tap RetrySameStage");
		Assert.Equal(1, Data.chancePoint);
		Assert.True(Shows("StageName \"STAGE1\""));
		Assert.False(Shows("ResultWindow"));

		// With no hearts, the first two misses show MISS, and the third opens the result window
		// with GAMEOVER.
		Data.chancePoint = 0;
		Launch(500);
		for (int miss = 0; miss < 3; miss++) {
			Assert.True(WaitFor(miss < 2 ? "Miss \"MISS\"" : "ResultWindow/Window/RetrySameStage [bt_retry]", 60));
			TapScreen();
			Launch(500);
		}
		Assert.True(WaitFor("ResultWindow/Window/Result \"GAMEOVER\""));
		Engine.Seconds(5);
		// After a game over no share is offered, even with ResultSocialFlag on.
		Assert.False(Shows("Social/Share"));
		Host.Command("tap RetrySameStage");
		// With zero hearts, retrying opens the energy buy window.
		Assert.True(Shows("BuyWindow/Window/Window/Title \"エナジー\""));
	}

	[Fact]
	public void ClearingTheNextStageAfterTheStarGiftChallengeGivesThePreviousStageThreeStars()
	{
		// At 100 percent, the star gift offer follows the stage 1 clear.
		DiamondShop.StageStarsGiftPercent = 100;
		EnterStage(1);
		BreakAll();
		Assert.True(WaitFor("StarGiftWindow/Window/Message \"ステージ2をクリアできればこのステージに星を追加できます。\\nチャレンジしますか？\""));
		// Until the challenge is won, stage 1 keeps its 2 stars.
		Assert.Equal(new[] { 2 }, Data.stageStars);
		Host.Command("tap Challenge");
		Assert.True(NewStageModeManager.StarGiftFlag);

		EnterStage(2);
		Assert.True(Shows("GiftStar [gift_star]"));
		BreakAll();
		Assert.True(WaitFor("LevelUp/Window/Close"));
		Host.Command("tap LevelUp/Window/Close");
		Assert.True(WaitFor("StarGiftWindow/Window/Message \"ステージ1に星が追加されました。\""));
		// Clearing stage 2, once its level-up window is closed, raises stage 1 to 3 stars.
		Assert.Equal(3, Data.stageStars[0]);
	}

	[Fact]
	public void ClearingAUserStageKeepsItsStarsAndAsksOnceForARating()
	{
		// The create flags and Psid 7 load the user stage by Maker in place of a numbered one.
		NewStageModeManager.CreateFlag = true;
		NewStageModeManager.Psid = "7";
		NewStageModeManager.ProducerName = "Maker";
		StageData.SetCreateStageData("14,17,120,150,11,");
		SceneManager2.instance.Load("NewStage");
		Host.Settle();
		Assert.True(Shows("StageNo \"Maker\""));
		BreakAll();
		Assert.True(WaitFor("LikeWindow/Window/Yes [bt_yes]"));
		// The 3 stars are stored in create record 7 before the rating is answered.
		Assert.Equal(3, SaveData.instance.oRMAccess.LoadStageCreate(7).Stage_Data);
		Host.Command("tap Yes");
		Assert.False(Shows("LikeWindow"));

		// A second clear of the same stage does not ask for a rating again.
		SceneManager2.instance.Load("NewStage");
		Host.Settle();
		BreakAll();
		Assert.True(WaitFor("CreateResultWindow/Window/Back [bt_next]"));
		Engine.Seconds(5);
		Assert.False(Shows("LikeWindow"));
	}

	[Fact]
	public void PostingAStageClearedInItsTestPlayGivesAHeartUpToTheDailyCap()
	{
		// Each post that counts adds one heart, so 2 becomes 3.
		DiamondShop.CreatesStageAddHaertNum = 1;
		Data.stageStars.Add(1);
		Data.chancePoint = 2;
		// The second post finds stageCreateDaily already at 1, so the hearts stay 3. Both stages
		// are still posted, since UserStage2 is listed.
		for (int post = 1; post <= 2; post++) {
			OpenEditor();
			Place("PaletteLife1", "5_5");
			Host.Command("tap Try");
			Host.Command("tap Play");
			BreakAll();
			Assert.True(WaitFor("StageDataWindow/Window/Post [bt_ok]"));
			Host.Command("tap Post");
			Assert.Equal(3, Data.chancePoint);
			Assert.Equal(1, Data.stageCreateDaily);
			// Posting leaves the saved draft under ReadCreateStageKey empty.
			Assert.Equal("", PlayerPrefs.GetString(CreateStageModeManager.ReadCreateStageKey));
			Host.Command("tap Back");
			Host.Command("tap End");
		}
		Host.Command("tap UserStages");
		Assert.True(Shows("UserStage2/Producer"));
	}
}
