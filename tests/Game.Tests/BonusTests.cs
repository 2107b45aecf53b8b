// The daily login bonus, the install rewards, the pet skills, the scratch card and the collection.
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class BonusTests : ProgramTest
{
	/// The server remembers the device's last login on a day this many days ago.
	void LastLoginDaysAgo(int days)
	{
		Server(state => state["users"][DeviceId]["check"]["day"] = DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd"));
	}

	[Fact]
	public void TheDaysFirstStartGivesTheBonusAndResetsTheDailyCounts()
	{
		Run(DataDir);
		Engine.Seconds(2);
		Assert.Contains("ContinueLabel \"連続ログイン1日目\"", Host.Screen());
		Assert.Equal(100, Data.coinNum);
		Data.unityAdsDaily = 1;
		Data.facebookInviteNum = 3;
		Data.friendStrokeGetNum = 3;
		Data.stageCreateDaily = 1;
		Restart();
		Engine.Seconds(2);
		Assert.DoesNotContain("BonusWindow", Host.Screen());
		Assert.Equal(1, Data.unityAdsDaily);

		LastLoginDaysAgo(1);
		int hearts = Data.chancePoint;
		Restart();
		Engine.Seconds(2);
		Assert.Contains("TotalLabel \"通算ログイン2日目\"", Host.Screen());
		Assert.Equal(hearts + 1, Data.chancePoint);
		Assert.Equal((0, 0, 0, 0), (Data.unityAdsDaily, Data.facebookInviteNum, Data.friendStrokeGetNum, Data.stageCreateDaily));
		Assert.DoesNotContain("BonusWindow", Host.Command("tap BonusWindow/Window/Close"));
	}

	[Fact]
	public void ConsecutiveDaysStartAgainAfterADayWithoutLogin()
	{
		Run(DataDir);
		LastLoginDaysAgo(1);
		Restart();
		Assert.Equal((2, 2), (Data.continueLoginTotal, Data.totalLoginDay));
		LastLoginDaysAgo(2);
		Restart();
		Assert.Equal((1, 3), (Data.continueLoginTotal, Data.totalLoginDay));
	}

	[Fact]
	public void AnInstalledPartnerAppGivesItsJewelsOnce()
	{
		Server(state =>
		{
			state["adList"] = JsonNode.Parse("[{\"id\":19,\"percentage\":100}]");
			state["rewardApps"] = JsonNode.Parse("[{\"app_id\":7,\"name_jp\":\"ねこライフ\",\"desc_jp\":\"ねこを育てよう\",\"market_url\":\"market://cat\",\"push_type\":2,\"pckg_name\":\"com.example.cat\"}]");
		});
		Run(DataDir);
		Host.Command("tap Close");
		Assert.Contains("RewardBox(Clone)/Name \"ねこライフ\"", Host.Command("tap RewardButton"));
		Host.Command("tap RewardBox(Clone)/Button");
		Assert.Contains("market://cat", Engine.OpenedUrls);

		Server(state => state["installs"] = new JsonObject { [DeviceId] = new JsonObject { ["com.example.cat"] = "2026/01/01" } });
		Host.Command("tap RewardButton");
		Assert.Contains("RewardMessage/Window/Label \"宝石を5つプレゼント\"", Host.Command("tap RewardBox(Clone)/Button"));
		Host.Command("tap RewardMessage/Window/Close");
		Host.Command("tap RewardBox(Clone)/Button");
		Restart();
		Assert.Equal(5, Data.diamondPoint);
	}

	[Fact]
	public void ALoveMaxDogsSkillShowsItsCoolDownAndIsUnlockedForCoinsOrOpensTheCoinShop()
	{
		Run(DataDir);
		Data.stageStars.AddRange(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 });
		SaveData.instance.oRMAccess.UpdateDataItem(ORMAccess.CategoryType.Cat, 1, 0, ORMAccess.UseFlagType.Cage1);
		SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, 1, 0, 6, 600);
		SaveData.instance.LoadUserCat();
		SaveData.instance.LoadSkillCoolTimeCat();
		Host.Command("tap Title/Cage");
		Assert.Contains("CatSkill/Skill/RestTime \"00:09:5", Host.Screen());
		Data.coinNum = 200;
		Host.Command("tap SkillButton");
		Assert.Contains("SkillUnlockWindow/Window/Coin \"x300\"", Host.Command("tap CatIcon1_0"));
		Assert.Contains("CoinShopWindow/Window", Host.Command("tap UnlockButton"));
		Data.coinNum = 500;
		Host.Command("tap UnlockButton");
		Assert.Equal(200, Data.coinNum);
		Assert.Equal(1, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1, 0).state07);
	}

	[Fact]
	public void AScratchCardCosts300CoinsAndPutsItsItemInTheCollection()
	{
		Run(DataDir);
		Host.Command("tap Title/Cage");
		Data.coinNum = 350;
		Host.Command("tap ScratchButton");
		var card = Host.Find("Card(Clone)").GetComponent<ScratchObject>();
		Host.Command("tap Card(Clone)");
		Assert.Equal(50, Data.coinNum);
		Engine.Seconds(2);
		Assert.Contains("GetWindow/Window/Item [collection_" + card.itemNo + "]", Host.Screen());
		Host.Command("tap GetWindow/Window/Close");
		Host.Command("tap ScratchWindow/Window/Close");
		Assert.Contains("Item" + card.itemNo + "/Num \"X1\"", Host.Command("tap CollectionButton"));
	}

	[Fact]
	public void AScratchCardIsRefusedWithoutTheCoins()
	{
		Run(DataDir);
		Host.Command("tap Title/Cage");
		Data.coinNum = 299;
		Host.Command("tap ScratchButton");
		Assert.Contains("ErrorWindow/Window/Text \"コインが足りません\"", Host.Command("tap Card(Clone)"));
		Assert.Equal(299, Data.coinNum);
		Assert.DoesNotContain("GetWindow", Host.Command("wait 2"));
	}
}
