// What the tests that restart the program share: the program started as the player starts it, and the server's memory.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public abstract class ProgramTest : GameTest
{
	protected static SaveData.Data Data { get { return SaveData.instance.data; } }

	/// Starts the program anew (a new process, whose static fields start over) on a data folder.
	protected static void Run(string dataDir, string serverDir = null)
	{
		Global.deviceId = null;
		Global.country = null;
		LoginBonus.isBonus = false;
		WorldManager.worldMode = WorldManager.Mode.Normal;
		SetStatic(typeof(GooglePlayGamesLoginDialog), "init", true);
		SetStatic(typeof(RankingManager), "NormalStarSave", false);
		SetStatic(typeof(RankingManager), "DifficultStarSave", false);
		SetStatic(typeof(RankingManager), "successTime", DateTime.MinValue);
		Host.Start(dataDir, serverDir);
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
	}

	/// The player quits and starts the game again.
	protected void Restart()
	{
		Engine.Quit();
		Run(DataDir);
	}

	/// Changes what the server stand-in keeps (server.json in the data folder) before the program starts.
	protected void Server(Action<JsonObject> change)
	{
		string file = Path.Combine(DataDir, "server.json");
		var state = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
		change(state);
		File.WriteAllText(file, state.ToJsonString());
	}

	/// The device id of the data folder (the program makes one on its first start).
	protected string DeviceId
	{
		get { return File.ReadAllText(Path.Combine(DataDir, "device_id")).Trim(); }
	}
}
