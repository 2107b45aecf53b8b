// Choosing the house's dogs, mixing two into a puppy, a dog's profile and names.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DogTests : DogHouseTest
{
	/// A dog the player owns (as a stage, a purchase or a mix brings it): strokes, meals, size in percent.
	static void Own(int catNo, int identityNo, int strokes = 0, int meals = 0, int size = 0, ORMAccess.UseFlagType useFlag = ORMAccess.UseFlagType.Get)
	{
		SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Cat, catNo, strokes, meals, identityNo, size, 0, 0, 0, 0, 0, 0, useFlag);
	}

	/// A long press on a dog's icon in the select window.
	static string LongPress(string icon)
	{
		Vector3 at = Host.Find(icon).transform.position;
		Touch("down", at);
		Engine.Seconds(1);
		return Touch("up", at);
	}

	[Fact]
	public void TheSelectWindowShowsTheKindsPutsDogsInAndOutAndPastTheRoomSellsMoreForJewels()
	{
		Launch(DataDir);
		Own(3, 0);
		Own(4, 0, useFlag: ORMAccess.UseFlagType.Waiting);
		FirstVisit();
		string screen = Host.Command("tap SelectButton");
		Assert.Equal(16, screen.Split('\n').Count(line => line.EndsWith("/Dog/Sprite") || line.Contains("/Dog/Sprite [")));
		Assert.Contains("Grid/CatIcon1_0/Check [check]", screen);
		Assert.Contains("Grid/CatIcon2/Lock [lock]", screen);
		Assert.DoesNotContain("CatIcon11", screen);
		Assert.Contains("ステージ3をクリアすると", Host.Command("tap CatIcon2"));
		Host.Command("tap CatOverWindow/Window/Close");
		Assert.Contains("CatOverWindow/Window/Text \"わんこゲットしたよ。\"", Host.Command("tap CatIcon4_0"));
		Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(4).use_flag);
		Host.Command("tap CatOverWindow/Window/Close");

		Assert.Contains("BuyWindow/Window/Window/Title \"わんこ枠\"", Host.Command("tap CatIcon3_0"));
		Data.diamondPoint = 10;
		Host.Command("tap Buy");
		Assert.Equal(2, Data.catCapacityCurrent);
		Assert.Equal(0, Data.diamondPoint);
		Assert.Contains("Grid/CatIcon3_0/Check [check]", Host.Command("tap CatIcon3_0"));
		Assert.DoesNotContain("Grid/CatIcon1_0/Check", Host.Command("tap CatIcon1_0"));
		Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(1).use_flag);
		Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Row(3).use_flag);
		Assert.Contains("/Sprite [dog_3_", Host.Command("tap CatSelectWindow/Window/Close"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADogGotAfterTwoOfAKindIsMarkedOwnedAndGoesIntoTheHouse()
	{
		Launch(DataDir);
		Own(1, 1);
		Own(4, 0, useFlag: ORMAccess.UseFlagType.Waiting);
		FirstVisit();
		Host.Command("tap SelectButton");
		Assert.Contains("\"わんこゲットしたよ。\"", Host.Command("tap CatIcon4_0"));
		Host.Command("tap CatOverWindow/Window/Close");
		Assert.Contains("BuyWindow/Window/Window/Title \"わんこ枠\"", Host.Command("tap CatIcon4_0"));
	}

	[Fact]
	public void TheRoomOnSaleFollowsTheRoomHeldUpToTwelveDogsAndThirtyPuppies()
	{
		Launch(DataDir);
		for (int i = 1; i <= 12; i++)
			Own(1, i, 0, 0, 60, i < 12 ? ORMAccess.UseFlagType.Cage1 : ORMAccess.UseFlagType.Get);
		Data.catCapacityCurrent = 12;
		FirstVisit();
		Data.catCapacityCurrent = 11;
		Host.Command("tap SelectButton");
		Assert.Contains("BuyWindow/Window/Window/Description \"わんこを\\n12匹に増やせるよ\"", Host.Command("tap CatIcon1_12"));
		Host.Command("tap BuyWindow/Window/Window/Close");
		Data.catCapacityCurrent = 12;
		Host.Command("tap CatIcon1_12");
		Assert.Contains("CatOverWindow/Window/Text \"わんこがいっぱいです。\\nこれ以上拡張出来ません。\"", Host.Command("tap CatIcon1_12"));
		Host.Command("tap CatOverWindow/Window/Close");

		Data.level = 5;
		Data.babyCatCapacityCurrent = 12;
		Assert.Contains("BuyWindow/Window/Window/Title \"こども枠\"", Host.Command("tap BabyButton"));
		Host.Command("tap BuyWindow/Window/Window/Close");
		for (int i = 13; i <= 30; i++)
			Own(1, i, 0, 0, 60);
		SaveData.instance.LoadUserCat();
		Data.babyCatCapacityCurrent = 30;
		Assert.Contains("CatOverWindow/Window/Text \"こどもがいっぱいです。\\nこれ以上拡張出来ません。\"", Host.Command("tap BabyButton"));
	}

	[Fact]
	public void AMixFromLevelFiveTakesBothParentsAwayUntilPaidForThenThePuppyIsBornAndNamed()
	{
		Launch(DataDir);
		Own(2, 0, 60, 12);
		FirstVisit();
		Host.Command("tap MenuButton");
		Assert.Contains("LevelWindow/Window/Message \"レベル5で遊べるよ！\"", Host.Command("tap MenuWindow/Window/MixButton"));
		Host.Command("tap LevelWindow/Window/Close");
		Data.level = 5;
		Host.Command("tap MenuButton");
		Host.Command("tap MenuWindow/Window/MixButton");
		Host.Command("tap CatIcon1_0");
		Host.Command("tap CatIcon2_0");
		Assert.Contains("\"この2匹をミックスしますか？", Host.Command("tap CouplingButton"));
		Host.Command("tap StartButton");
		Assert.Equal((int)ORMAccess.UseFlagType.CouplingInProgress, Row(1).use_flag);
		Assert.Equal(12 * 60 * 60, Row(2).state05);
		Assert.DoesNotContain("Room/Cat1", Host.Screen());
		Assert.DoesNotContain("CouplingCheckWindow", Host.Command("tap CouplingCheckWindow/Window/Close"));

		Engine.Seconds(2);
		Host.Command("tap MenuButton");
		Assert.Contains("CouplingCheckWindow/Window/Time \"11:59:5", Host.Command("tap MenuWindow/Window/MixButton"));
		Data.diamondPoint = 5;
		Host.Command("tap FinishNowButton");
		Host.Command("tap Buy");
		Assert.Equal(0, Data.diamondPoint);
		Host.Command("tap FinishButton");
		Engine.Seconds(1.5f);
		Assert.DoesNotContain("BuyWindow", Host.Command("type BabyNameWindow/Window/Input Koro"));
		string screen = Host.Command("tap BabyNameWindow/Window/OkButton");
		Assert.Contains("UI/CatSelect/CatSelectWindow/Window/Title", screen);
		var puppy = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat).Single(row => row.name == "Koro");
		Assert.Contains(puppy.item_id, new[] { 1, 2, 3, 11 });
		Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(1).use_flag);
		Assert.Equal((int)ORMAccess.UseFlagType.Get, Row(2).use_flag);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThePuppyIsDrawnByTheParentsMixWeightsAndIsSmallUnlessItIsANewKind()
	{
		Launch(DataDir);
		Own(2, 0, 60, 12);
		FirstVisit();
		var select = Cage.catSelectWindow;
		select.couplingCatList[0] = select.GetCatIcon(1, 0);
		select.couplingCatList[1] = select.GetCatIcon(2, 0);
		for (int i = 0; i < 200; i++)
			select.SendMessage("FinishCoupling");

		var puppies = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat).Skip(2).ToList();
		var kinds = puppies.GroupBy(row => row.item_id).ToDictionary(group => group.Key, group => group.Count());
		Assert.Equal(new[] { 1, 2, 3, 11 }, kinds.Keys.OrderBy(kind => kind));
		Assert.True(kinds[1] > kinds[2] && kinds[2] > kinds[3] && kinds[3] > kinds[11]);
		Assert.All(puppies.Where(row => row.item_id <= 2 || row.state03 > 0), row => Assert.Contains(row.state04, new[] { 50, 60, 70, 80, 90 }));
		Assert.Equal(100, Row(3).state04);
		Assert.Equal(100, Row(11).state04);
	}

	[Fact]
	public void TheProfileShowsTheDogAndAPuppyIsGivenAwayForAJewel()
	{
		Launch(DataDir);
		Own(2, 0, 5, 2, 60);
		FirstVisit();
		Host.Command("tap SelectButton");
		string screen = LongPress("CatIcon2_0");
		Assert.Contains("CatStatusWindow/Window/Breed \"トイプードル\"", screen);
		Assert.Contains("CatStatusWindow/Window/Stroke \"5\"", screen);
		Assert.Contains("CatStatusWindow/Window/Eat \"2\"", screen);
		Assert.Contains("CatStatusWindow/Window/Baby [baby]", screen);
		Assert.Contains("CatStatusWindow/Window/GoodByeButton/Num \"+1\"", screen);
		Assert.Equal(0.5f * 5 / 60 + 0.5f * 2 / 12, Cage.catStatusWindow.loveBarSprite.fillAmount, 3);

		Assert.Contains("本当によろしいですか？", Host.Command("tap GoodByeButton"));
		Host.Command("tap YesButton");
		Host.Command("tap GoodByeWindow/Window/StartButton");
		Engine.Seconds(8);
		Host.Settle();
		Assert.Equal((int)ORMAccess.UseFlagType.Sell, Row(2).use_flag);
		Assert.Equal(1, Data.diamondPoint);
		Assert.DoesNotContain("GoodByeWindow", Host.Screen());
		Assert.DoesNotContain("CatIcon2_0", Host.Command("tap SelectButton"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheHouseIsNamedOnTheFirstVisitAndADogIsNamedFromItsProfile()
	{
		Launch(DataDir);
		FirstVisit("Pochi house");
		Assert.Equal("Pochi house", Data.userName);
		Assert.Contains("\"user_name\":\"Pochi house\"", File.ReadAllText(Path.Combine(DataDir, "server.json")));

		Host.Command("tap SelectButton");
		LongPress("CatIcon1_0");
		Assert.Contains("CatNameWindow/Window/Title \"わんこの名前を決めましょう！\"", Host.Command("tap NameButton"));
		Host.Command("type CatNameWindow/Window/Input Shiro");
		string screen = Host.Command("tap CatNameWindow/Window/OkButton");
		Assert.Contains("CatStatusWindow/Window/Name \"Shiro\"", screen);
		Assert.Equal("Shiro", Row(1).name);
		Engine.Seconds(1.1f);
		Assert.Contains("Grid/CatIcon1_0/Name \"Shiro\"", Host.Screen());
	}
}
