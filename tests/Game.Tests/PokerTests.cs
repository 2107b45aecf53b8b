// Video poker for coins, entered from the stage select as the player enters it, and the judging of each hand.
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens a table through Table in a freshly started program and plays by taps, reading
/// coins and rounds from the save data.
/// </summary>
public class PokerTests : GameTest
{
	static SaveData.Data Data { get { return SaveData.instance.data; } }

	static string Tap(string name)
	{
		return Host.Command("tap " + name);
	}

	/// The poker table of that bet unit ("1" to "4"), entered from the stage select with these coins, in a new
	/// process (no rounds counted yet).
	void Table(string unit, int coins)
	{
		// These static values are cleared as a new process would start them. getcoin is private,
		// so it is set by reflection.
		Global.deviceId = null;
		Global.country = null;
		VideoPokerManager.count = 0;
		typeof(VideoPokerManager).GetField("getcoin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		Host.Start(DataDir);
		// The coins are set once the program has started, and then the stage select leads to the
		// chosen table.
		Data.coinNum = coins;
		Tap("Stage");
		Tap("Poker");
		Tap("Poker" + unit);
	}

	[Fact]
	public void ARoundBetsDealsHoldsDrawsPaysAndCountsAndTitlePostsTheCoins()
	{
		Table("2", 100);
		// At unit 2, two Bet taps make a bet of 20, and MAXBet raises it to 50.
		Assert.Contains("VideoPoker/BetCoin \"20\"", Tap("Bet") + Tap("Bet"));
		Assert.Contains("VideoPoker/BetCoin \"50\"", Tap("MAXBet"));
		// Play takes the 50 from the 100 coins and counts one round in battleNum.
		Tap("Play");
		Assert.Equal((50, 1), (Data.coinNum, Data.battleNum));
		Host.Command("wait 2");
		Assert.Contains("Cards/Card1/Hold \"HOLD\"", Tap("Card1"));
		Tap("Draw");
		string screen = Host.Command("wait 2");
		// The test does not set the cards here, so the payout is read from the GetCoin label and
		// then checked against coinNum.
		int won = int.Parse(Regex.Match(screen, "GetCoin \"Get:(\\d+)\"").Groups[1].Value);
		Assert.Equal(50 + won, Data.coinNum);

		Tap("Title");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		// Leaving for the title posts the winnings as score, and the round count 1 as score2,
		// under category 1 in server.json.
		Assert.Contains("\"1\":{\"score\":" + won + ",\"score2\":1", File.ReadAllText(Path.Combine(DataDir, "server.json")));
	}

	[Fact]
	public void WithoutCoinsTheTableSaysSoAndTakesNoBet()
	{
		// With 0 coins the no-coin window opens, and Bet leaves the bet at 0.
		Table("1", 0);
		Assert.Contains("NoCoinWindow/Window/Title \"コインがなくなりました\"", Host.Screen());
		Assert.Contains("VideoPoker/BetCoin \"0\"", Tap("Bet"));
	}

	[Fact]
	public void EachHandIsJudgedAndPaidByItsTable()
	{
		Table("1", 10);
		Tap("Bet");
		var manager = Host.Find("Manager").GetComponent<VideoPokerManager>();
		// A card is suit * 13 + rank, the rank 0 for an ace, 10 to 12 for jack, queen and king.
		var hands = new (int[] cards, int role, string logo, int pay)[] {
			(new[] { 9, 10, 11, 12, 0 }, VideoPokerManager.ROLE_ROYALSTRAIGHTFLUSH, "royal_straight_flush", 800),
			(new[] { 17, 18, 19, 20, 21 }, VideoPokerManager.ROLE_STRAIGHTFLUSH, "straight_flush", 50),
			(new[] { 6, 19, 32, 45, 12 }, VideoPokerManager.ROLE_FOUROFAKIND, "four_of_a_kind", 25),
			(new[] { 2, 15, 28, 1, 14 }, VideoPokerManager.ROLE_FULLHOUSE, "full_house", 9),
			(new[] { 40, 43, 45, 47, 49 }, VideoPokerManager.ROLE_FLUSH, "flush", 6),
			(new[] { 4, 18, 32, 46, 8 }, VideoPokerManager.ROLE_STRAIGHT, "straight", 4),
			(new[] { 9, 23, 37, 51, 13 }, VideoPokerManager.ROLE_STRAIGHT, "straight", 4),
			(new[] { 0, 14, 28, 42, 4 }, VideoPokerManager.ROLE_STRAIGHT, "straight", 4),
			(new[] { 7, 20, 33, 12, 1 }, VideoPokerManager.ROLE_THREEOFAKIND, "three_pf_a_kind", 3),
			(new[] { 3, 16, 8, 21, 12 }, VideoPokerManager.ROLE_TWOPAIR, "two_pair", 2),
			(new[] { 10, 23, 1, 4, 8 }, VideoPokerManager.ROLE_ONEPAIR, "jacks_or_better", 1),
			(new[] { 0, 13, 2, 4, 8 }, VideoPokerManager.ROLE_ONEPAIR, "jacks_or_better", 1),
			(new[] { 9, 22, 1, 4, 7 }, VideoPokerManager.ROLE_NOPAIR, "no_pair", 0),
			(new[] { 0, 15, 30, 45, 8 }, VideoPokerManager.ROLE_NOPAIR, "no_pair", 0),
		};
		// Reading the hands, 0,14,28,42,4 is ace, two, three, four, five, which makes an ace-low
		// straight. 9,23,37,51,13 is ten to king plus an ace. 0,13 is a pair of aces, which counts
		// as jacks or better, while 9,22 is a pair of tens, which pays nothing.
		foreach (var hand in hands)
		{
			int coins = Data.coinNum;
			// Each hand goes straight into the card manager before Judge runs, so no dealing takes
			// part.
			manager.cardManager.a_hand = hand.cards;
			manager.Judge();
			// Coins are read just before each hand, so every pay is checked on its own and not as
			// a running total.
			Assert.Equal((hand.role, hand.logo, coins + hand.pay), (manager.roleId, manager.rollLogo.spriteName, Data.coinNum));
		}
	}
}
