// Talking to the game server as the game does: JsonManager posts through WWW to the in-process server.
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	public ServerTests()
	{
		GameServer.Server.Directory = null;
	}

	[Fact]
	public void ServerErrorRunsFailureThenFinally()
	{
		var calls = new List<string>();
		var operation = JsonManager.Create("https://api.service.example/HittingBall_2Web/rest/device/loadChangeCode", jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"),
			"device_id", "unknown-device");
		operation.Start();
		Assert.Empty(calls);
		Engine.Frame();
		Assert.Equal(new[] { "failure", "finally" }, calls);
		Assert.Null(operation.GetJson<MainManager.UserStatus>());
	}
}
