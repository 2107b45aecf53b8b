// The rankings and the records.
using System;
using System.Linq;
using Xunit;

public class RankingTests : MiscTest
{
	/// The trophy line shown under a trophy's title.
	static string Trophy(string screen, string title)
	{
		var lines = screen.Split('\n').ToList();
		return lines[lines.FindIndex(line => line.EndsWith("\"" + title + "\"")) + 1];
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
		Assert.Contains("Index(Clone)/Title \"Logins\"\nTitle/RecordWindow/Window/Records/RecordList/Index(Clone)/Value \"10\"", screen);
		Assert.Contains("Index(Clone)/Value \"1234\"", screen);

		screen = Host.Command("tap TrophyTab");
		Assert.Equal(45, screen.Split('\n').Count(line => line.EndsWith("/Trophy [trophy]") || line.EndsWith("/Trophy [trophy](alpha 0.3)")));
		Assert.EndsWith("[trophy]", Trophy(screen, "3 hour play"));
		Assert.EndsWith("(alpha 0.3)", Trophy(screen, "5 hour play"));
		Assert.EndsWith("[trophy]", Trophy(screen, "10 logins"));
		Assert.EndsWith("[trophy]", Trophy(screen, "5 stage clear"));
		Assert.EndsWith("(alpha 0.3)", Trophy(screen, "10 stage clear"));
	}
}
