// Talking to the game server as the game does: Service and JsonManager post through WWW to the in-process server.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	public ServerTests()
	{
		GameServer.Server.Directory = null;
	}

	class UserStatus { public string deviceId; public string user_name; public int isFirst; }

	class UserStatusItems { public bool status; public string userAchieve; public string userDifficult; public string userItems; }

	[Fact]
	public void StatusSentByUpdateUserStatusLoadsBack()
	{
		JsonOperation saved = null, loaded = null;
		Service.UpdateUserStatus(jo => saved = jo, null, null, "1", "device-1", "JP", "Pochi", 3, 12.9, 0, 7, 2, 0, 0, 5, 100,
			"332", "", "1", "1_0_2", true, "jp", -1, -1);
		Assert.Null(saved);
		Engine.Frame();
		var status = saved.GetJson<UserStatus>();
		Assert.Equal(("device-1", "Pochi", 1), (status.deviceId, status.user_name, status.isFirst));

		Service.LoadUserStatusJewel12(jo => loaded = jo, null, null, "device-1");
		Engine.Frame();
		var items = loaded.GetJson<UserStatusItems>();
		Assert.Equal((true, "332", "1", "1_0_2"), (items.status, items.userAchieve, items.userDifficult, items.userItems));
	}

	[Fact]
	public void ServerErrorRunsFailureThenFinally()
	{
		var calls = new List<string>();
		Service.DeviceLoadChangeCode(jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"), "unknown-device");
		Assert.Empty(calls);
		Engine.Frame();
		Assert.Equal(new[] { "failure", "finally" }, calls);
	}
}
