// The furniture shop, and visits to another player's house (another data folder on the same server).
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test launches a player's data folder and acts through Host.Command taps. It checks the
/// screen text the tap returns and the saved values in Data or the item table.
/// </summary>
public class ShopVisitTests : DogHouseTest
{
	/// <summary>
	/// Reads the player's row for one furniture item; its use_flag reads Cage1 while the item is
	/// set in the room and Get while it is only owned.
	/// </summary>
	static Tbl_User_Item Furniture(ORMAccess.CategoryType category, int itemId)
	{
		return SaveData.instance.oRMAccess.GetDataItemOne(category, itemId, 0);
	}

	[Fact]
	public void ABoughtItemIsSetInTheRoomAndTakenOutButTheFloorStays()
	{
		Launch(DataDir);
		FirstVisit();
		// Bed 1 costs 10 jewels, so 20 leaves exactly 10 after the purchase checked below.
		Data.diamondPoint = 20;
		Host.Command("tap MenuButton");
		Assert.Contains("Items/Bed 1/BuyButton/Price \"10宝石\"", Host.Command("tap Bed"));
		Host.Command("tap Bed 1/BuyButton");
		Assert.Contains("BuySuccessWindow/Window/Text \"購入しました！\"", Host.Command("tap Buy"));
		Assert.Equal(10, Data.diamondPoint);
		Host.Command("tap BuySuccessWindow/Window/Close");
		// Buying only makes the bed owned; it is not set in the room until UseButton is tapped.
		Assert.DoesNotContain("Room/house", Host.Screen());
		Assert.Contains("Room/house/Sprite [house_1]", Host.Command("tap Bed 1/UseButton"));
		Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Furniture(ORMAccess.CategoryType.Bed, 1).use_flag);
		// A second tap on UseButton takes the bed back out: the house sprite goes and use_flag
		// returns from Cage1 to Get.
		Assert.DoesNotContain("Room/house", Host.Command("tap Bed 1/UseButton"));
		Assert.Equal((int)ORMAccess.UseFlagType.Get, Furniture(ORMAccess.CategoryType.Bed, 1).use_flag);

		Host.Command("tap ShopWindow/Window/Close");
		Host.Command("tap MenuButton");
		Host.Command("tap Ground");
		Host.Command("tap Floor 1/BuyButton");
		Host.Command("tap Buy");
		Host.Command("tap BuySuccessWindow/Window/Close");
		Host.Command("tap Floor 1/UseButton");
		// Unlike the bed, the floor stays in use on a second tap: the label still reads 使用中 and
		// use_flag stays Cage1.
		Assert.Contains("Items/Floor 1/UseButton/Label \"使用中\"", Host.Command("tap Floor 1/UseButton"));
		Assert.Equal((int)ORMAccess.UseFlagType.Cage1, Furniture(ORMAccess.CategoryType.Ground, 1).use_flag);
		// Engine.Exceptions collects whatever the game threw during the run, so a scenario that
		// looks right on screen still fails here.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AGradeOpensOnceThePreviousOneIsOwnedAndItsLevelReachedADogWithItsLevel()
	{
		Launch(DataDir);
		FirstVisit();
		// Level 5 meets the level of the next bed grade, so ownership of the previous grade is
		// what decides each grade in this test.
		Data.level = 5;
		Host.Command("tap MenuButton");
		string screen = Host.Command("tap Bed");
		Assert.Contains("Items/Bed 2/Grade \"グレード1購入\"", screen);
		Assert.DoesNotContain("Items/Bed 2/BuyButton", screen);

		// Grants bed 1 directly, without a purchase, so that grade 2 can open.
		BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Bed, 1, 1, 0, false);
		Host.Command("tap ShopWindow/Window/Close");
		Host.Command("tap MenuButton");
		Host.Command("tap Bowl");
		Host.Command("tap ShopWindow/Window/Close");
		Host.Command("tap MenuButton");
		screen = Host.Command("tap Bed");
		Assert.Contains("Items/Bed 2/BuyButton", screen);
		// Bed 3 still shows a lock, because bed 2 is only buyable and not yet owned.
		Assert.Contains("Items/Bed 3/Lock [lock]", screen);
		Assert.Contains("Items/Bed 3/Grade \"グレード2購入\"", screen);

		Host.Command("tap ShopWindow/Window/Close");
		Host.Command("tap MenuButton");
		screen = Host.Command("tap Cat");
		// At level 5 the Maltese sells for 1000 coins, while the Corgi shows its level 10 in place
		// of a buy button.
		Assert.Contains("Items/Maltese/BuyButton/Price \"1000コイン\"", screen);
		Assert.Contains("Items/Corgi/Grade \"レベル10\"", screen);
		Assert.DoesNotContain("Items/Corgi/BuyButton", screen);
	}

	/// Another player (a data folder on the same server) puts dog 1 in their house and leaves the game; then this player
	/// starts, opens the visit list and enters that house.
	string VisitAFriend()
	{
		// Both players use the same server folder, which is how the second player can find the
		// first.
		string server = Path.Combine(DataDir, "server");
		Launch(Path.Combine(DataDir, "friend"), server);
		FirstVisit("Friend");
		// Pausing sends the friend's progress to the shared server, which StartTests' reinstall
		// test also relies on; ten frames run before the friend quits.
		Engine.Pause(true);
		Engine.Frames(10);
		Engine.Quit();
		Launch(Path.Combine(DataDir, "me"), server);
		FirstVisit();
		Host.Command("tap MenuButton");
		// The friend is the only other player, so the friend's entry is at index 0.
		Assert.Contains("VisitWindow/Window/VisitUserButton 0/Name \"Friend\"", Host.Command("tap VisitButton"));
		// The house screen is captured before the description window over it is closed.
		string house = Host.Command("tap VisitUserButton 0");
		Host.Command("tap VisitDesWindow/Window/Close");
		return house;
	}

	/// Strokes the friend's dog enough to fill the meter (ten strokes of 100; one may only wake it up).
	static void FillTheMeter()
	{
		var dog = HouseDog(1);
		// The dog is called first, then stroked 12 times: ten strokes fill the meter, and the
		// extra two cover a stroke that only wakes the dog.
		Call(Vector3.zero);
		for (int i = 0; i < 12; i++)
			Stroke(dog);
		// Two seconds pass after the last stroke before any test reads the heart count.
		Engine.Seconds(2);
	}

	[Fact]
	public void AFriendsHouseShowsTheirDogsAndStrokingFillsTheMeterForAHeartThenBackHome()
	{
		string house = VisitAFriend();
		Assert.Contains("UI/FriendHeader/Name \"Friend\"", house);
		Assert.Contains("Room/Cat1/Sprite [dog_1_", house);
		Data.chancePoint = 4;
		FillTheMeter();
		// One full meter gives one heart: the 4 hearts become 5, and today's friend-heart count
		// goes from 0 to 1.
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal(1, Data.friendStrokeGetNum);
		Assert.Equal(0, Row(1).state01);

		string home = Host.Command("tap ReturnButton");
		// Return leaves visit mode, and the friend's header is gone from the home screen.
		Assert.False(VisitManager.VisitMode);
		Assert.DoesNotContain("FriendHeader/Name", home);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FriendsGiveThreeHeartsADayAtMost()
	{
		VisitAFriend();
		// Starting at 2 makes this visit give the third and last heart of the day: hearts go from
		// 0 to 1 and the count from 2 to 3.
		Data.friendStrokeGetNum = 2;
		Data.chancePoint = 0;
		FillTheMeter();
		Assert.Equal(1, Data.chancePoint);
		Assert.Equal(3, Data.friendStrokeGetNum);

		Host.Command("tap ReturnButton");
		Host.Command("tap MenuButton");
		Host.Command("tap VisitButton");
		// Once the count reaches 3, the next visit shows no meter at all, and the strokes below
		// change neither value.
		Assert.DoesNotContain("MeterAndHeart", Host.Command("tap VisitUserButton 0"));
		FillTheMeter();
		Assert.Equal(1, Data.chancePoint);
		Assert.Equal(3, Data.friendStrokeGetNum);
	}
}
