// Talking to the game server as the game does: JsonManager posts through WWW to the in-process server.
using System.Collections.Generic;
using System.IO;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs the program or a server call and then checks what the game shows and what
/// server.json keeps.
/// </summary>
public class ServerTests : ProgramTest
{
	public ServerTests()
	{
		GameServer.Server.Directory = null;
	}

	[Fact]
	public void ServerErrorRunsFailureThenFinally()
	{
		var calls = new List<string>();
		// The device is unknown to the server, so the call ends in an error.
		var operation = JsonManager.Create("https://api.service.example/HittingBall_2Web/rest/device/loadChangeCode", jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"),
			"device_id", "unknown-device");
		// Start alone calls nothing. On the next frame failure runs and then finally, and success
		// does not run.
		operation.Start();
		Assert.Empty(calls);
		Engine.Frame();
		Assert.Equal(new[] { "failure", "finally" }, calls);
		// A failed operation has no JSON to read.
		Assert.Null(operation.GetJson<MainManager.UserStatus>());
	}

	string Kept { get { return File.ReadAllText(Path.Combine(DataDir, "server.json")); } }

	/// The program started anew on the data folder, then these typed commands.
	void Play(params string[] commands)
	{
		Run(DataDir);
		foreach (var command in commands) {
			Host.Command(command);
		}
	}

	[Fact]
	public void TheOperatorsDeleteFlagBringsThePausedGameBackToTitleWithItsDataAndTheFurnitureSetInTheHouseReloaded()
	{
		Play("tap Stage");
		Data.stageStars.AddRange(new[] { 3, 2 });
		// The flag and a house entry are set for this device while the game sits on the stage
		// select. Pause and resume then bring the game back to the title.
		Server(state => {
			state["users"][DeviceId]["delete_flg"] = 1;
			state["users"][DeviceId]["house"] = new System.Text.Json.Nodes.JsonObject { ["house"] = "2_-150_200" };
		});
		Host.Command("pause");
		Host.Command("resume");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(new[] { 3, 2 }, Data.stageStars);
		// The game sets the flag back to 0 and keeps the stars.
		Assert.Contains("\"delete_flg\":0", Kept);
		Assert.Null(SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Bed, 1, 0));
		var bed = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Bed, 2, 0);
		// The house entry "2_-150_200" places bed 2 in Cage1 at -150,200 with state05 1, and bed 1
		// is no longer found.
		Assert.Equal(new[] { (int)ORMAccess.UseFlagType.Cage1, -150, 200, 1 }, new[] { bed.use_flag, bed.state01, bed.state02, bed.state05 });
	}

	[Fact]
	public void APokerGameIsLoggedWhenThePlayerLeavesTheTable()
	{
		Play("tap Stage", "tap Poker", "tap Poker1", "tap Bet", "tap Play", "wait 2", "tap Draw", "wait 2", "tap Title");
		// Leaving the table logs a user action with category 1 into server.json.
		Assert.Contains("{\"path\":\"history/insertUserAction_2\",\"device_id\":\"" + Global.deviceId + "\",\"action_category\":\"1\",\"action_state01\":\"1\"", Kept);
	}

	[Fact]
	public void ARatingOfAPlayedUserStageIsKeptOnThatStage()
	{
		string error;
		// Another device posts a stage first, so it is listed as UserStage1.
		GameServer.Server.Answer(URL.InsertPostingStage, new Dictionary<string, string> { ["device_id"] = "other", ["stage_data"] = "\"1\",\n\"1\",\n\"240\",\n\"300\",\n\"1\",\n" }, out error);
		// The touch launches the ball, and after 20 seconds Yes answers the rating window.
		Play("tap Stage", "tap UserStages", "tap UserStage1/Open", "tap Play", "wait 15", "touch down 320 700", "touch up 320 700", "wait 20", "tap Yes");
		// The rating kept names this device, stage 1, one star and good.
		Assert.Contains("\"ratings\":[{\"device_id\":\"" + Global.deviceId + "\",\"psId\":\"1\",\"star\":\"1\",", Kept);
		Assert.Contains("\"good\":\"1\"}]", Kept);
	}
}
