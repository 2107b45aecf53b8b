// Talking to the game server as the game does: JsonManager posts through WWW to the in-process server.
// (Service.cs makes these same calls; it compiles once the Facebook stand-in's FB is in.)
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	const string Rest = "https://api.service.example/HittingBall_2Web/rest/";

	public ServerTests()
	{
		GameServer.Server.Directory = null;
	}

	class UserStatus { public string deviceId; public string user_name; public int isFirst; }

	class UserStatusItems { public bool status; public string userAchieve; public string userDifficult; public string userItems; }

	[Fact]
	public void StatusSentByUpdateUserStatusLoadsBack()
	{
		global::JsonOperation saved = null, loaded = null;
		JsonManager.Create(Rest + "user/updateUserStatus", jo => saved = jo, null, null,
			"app_ver", "1", "device_id", "device-1", "country_code", "JP", "user_name", "Pochi", "user_state01", "3",
			"user_achieve", "332", "user_event", "", "user_difficult", "1", "user_items", "1_0_2").Start();
		Assert.Null(saved);
		Engine.Frame();
		var status = saved.GetJson<UserStatus>();
		Assert.Equal(("device-1", "Pochi", 1), (status.deviceId, status.user_name, status.isFirst));

		JsonManager.Create(Rest + "user/loadUserStatusJewel12d", jo => loaded = jo, null, null, "device_id", "device-1").Start();
		Engine.Frame();
		var items = loaded.GetJson<UserStatusItems>();
		Assert.Equal((true, "332", "1", "1_0_2"), (items.status, items.userAchieve, items.userDifficult, items.userItems));
	}

	[Fact]
	public void ServerErrorRunsFailureThenFinally()
	{
		var calls = new List<string>();
		var operation = JsonManager.Create(Rest + "device/loadChangeCode", jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"),
			"device_id", "unknown-device");
		operation.Start();
		Assert.Empty(calls);
		Engine.Frame();
		Assert.Equal(new[] { "failure", "finally" }, calls);
		Assert.Null(operation.GetJson<UserStatus>());
	}
}
