// The scenes the code loads by name, each built by its builder in this folder.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Start", Start.Build);
		Engine.RegisterScene("Title", Title.Build);
		Engine.RegisterScene("ModeSelect", ModeSelect.Build);
		Engine.RegisterScene("StageSelect000", StageSelect000.Build);
		StageMaps.Register();
		Engine.RegisterScene("VideoPoker", VideoPoker.Build);
		Engine.RegisterScene("Cage", CageScene.Build);
		Engine.RegisterScene("NewStage", NewStage.Build);
		Engine.RegisterScene("CreateStage", CreateStage.Build);
	}
}
