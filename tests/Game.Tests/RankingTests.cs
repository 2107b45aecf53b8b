// The rankings and the records.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using Xunit;

public class RankingTests : ProgramTest
{
	/// The line shown under the first line that ends so (a trophy under its title, a name under its rank); lines are
	/// read without where they are.
	static string LineAfter(string screen, string ending)
	{
		var lines = screen.Split('\n').Select(line => Regex.Replace(line, " @-?\\d+,-?\\d+$", "")).ToList();
		return lines[lines.FindIndex(line => line.EndsWith(ending)) + 1];
	}

	/// 25 other players: player i has i stars in the Normal ranking and i * 100 coins in the coin battle, and stroked
	/// i * 10 times today.
	void OtherPlayers()
	{
		Server(state =>
		{
			var users = new JsonObject();
			for (int i = 1; i <= 25; i++)
				users["device" + i] = JsonNode.Parse("{\"user_id\":" + (100 + i) + ",\"status\":{\"user_name\":\"P" + i + "\",\"country_code\":\"us\"}," +
					"\"scores\":{\"2\":{\"score\":" + i + ",\"score2\":" + i + ",\"time\":\"\"},\"1\":{\"score\":" + i * 100 + ",\"score2\":0,\"time\":\"\"}}," +
					"\"logins\":{\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\":{\"stroke\":" + i * 10 + ",\"eat\":0}}}");
			state["users"] = users;
		});
	}

	static int Entries(string screen)
	{
		return screen.Split('\n').Count(line => line.Contains("Index(Clone)/Rank "));
	}

	[Fact]
	public void RankingsListTheTop20WithThePlayersRankAndKeepThemTenMinutes()
	{
		OtherPlayers();
		Run(DataDir);
		Data.stageStars.AddRange(Enumerable.Repeat(3, 7));
		Host.Command("tap Start");
		string screen = Host.Command("tap RankingButton");
		Assert.Equal(20, Entries(screen));
		Assert.EndsWith("Name \"P25\"", LineAfter(screen, "Rank \"1th\""));
		Assert.Contains("SelfRankLabel \"現在の順位 : [2222FF]6位\"", screen);
		Assert.Contains("Name \"P7\"", screen);
		Assert.DoesNotContain("Name \"P6\"", screen);

		Server(state => state["users"]["device1"]["scores"]["2"]["score"] = 99);
		Host.Command("tap RankingWindow/Window/Close");
		Assert.DoesNotContain("Point \"★99\"", Host.Command("tap RankingButton"));
		SetStatic(typeof(RankingManager), "successTime", DateTime.Now.AddMinutes(-11));
		Host.Command("tap RankingWindow/Window/Close");
		Assert.Contains("Point \"★99\"", Host.Command("tap RankingButton"));

		Assert.Contains("Point \"2500Coin\"", Host.Command("tap CoinRankingButton"));
		screen = Host.Command("tap StrokeRankingButton");
		Assert.Contains("Point \"250Coin\"", screen);
		Assert.Contains("SelfRankLabel \"今日の順位", screen);
		screen = Host.Command("tap NextButton");
		Assert.Equal(0, Entries(screen));
		Assert.Contains("SelfRankLabel \"昨日の順位", screen);
		Assert.Contains("Point \"250Coin\"", Host.Command("tap PrevButton"));
	}

	/// The event world has no star ranking of its own; the coin ranking still opens, and the world ranking, which
	/// answers no event list, says so.
	[Fact]
	public void RankingsOpenAndLoadWhileTheEventWorldIsChosen()
	{
		OtherPlayers();
		Run(DataDir);
		foreach (string button in new[] { "Start", "Stage", "Event", "Back", "Start", "RankingButton" })
			Host.Command("tap " + button);
		Assert.Contains("Point \"2500Coin\"", Host.Command("tap CoinRankingButton"));
		Host.Command("tap WorldTab");
		Host.Command("tap RankingWindow/Window/Close");
		Assert.Contains("MessageText \"Network error\"", Host.Command("tap RankingButton"));
	}

	/// How high on the screen the first line that ends so is shown.
	static int Y(string screen, string ending)
	{
		return int.Parse(Regex.Match(screen, Regex.Escape(ending) + " @-?\\d+,(-?\\d+)").Groups[1].Value);
	}

	[Fact]
	public void RecordsShowThePlayersFiguresAndMarkTheTrophiesReached()
	{
		Run(DataDir);
		Data.playTime = 3 * 3600 + 5;
		Data.loginTotal = 9;
		Data.stageStars.AddRange(new[] { 3, 3, 2, 1, 3 });
		Data.endressScore = 1234;
		Restart();
		string screen = Host.Command("tap RecordButton");
		Assert.Contains("Index(Clone)/Value \"03:00:0", screen);
		Assert.EndsWith("Value \"10\"", LineAfter(screen, "\"Logins\""));
		Assert.Contains("Index(Clone)/Value \"1234\"", screen);

		int recordRow = Y(screen, "\"Play time\"") - Y(screen, "\"Logins\"");
		screen = Host.Command("tap TrophyTab");
		Assert.Equal(2 * recordRow, Y(screen, "\"1 hour play\"") - Y(screen, "\"3 hour play\""));
		Assert.Equal(45, screen.Split('\n').Count(line => line.Contains("/Trophy [trophy]")));
		Assert.EndsWith("[trophy]", LineAfter(screen, "\"3 hour play\""));
		Assert.EndsWith("(alpha 0.3)", LineAfter(screen, "\"5 hour play\""));
		Assert.EndsWith("[trophy]", LineAfter(screen, "\"10 logins\""));
		Assert.EndsWith("[trophy]", LineAfter(screen, "\"5 stage clear\""));
		Assert.EndsWith("(alpha 0.3)", LineAfter(screen, "\"10 stage clear\""));
	}
}
