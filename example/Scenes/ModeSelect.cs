// The ModeSelect scene: its window opens after a moment and offers the stages, the dog house and the ranking.
using UnityEngine;

public static class ModeSelect
{
	public static void Build()
	{
		var root = Make.Node("ModeSelect");
		var manager = Make.Add<ModeSelectManager>("Manager", root);
		manager.window = Make.Window("ModeWindow", root);
		manager.defaultButtons = Make.Node("Buttons", manager.window.window);
		manager.stageButton = Make.Touch(Make.Button("Stage", manager.defaultButtons, "bt_stage"), null, null, null, "StageSelect000");
		Make.Touch(Make.Button("Cage", manager.defaultButtons, "bt_cage"), null, null, null, "Cage");
		// The ranking, whose back button returns here.
		var ranking = RankingWindow.Build(manager.defaultButtons);
		Make.Touch(ranking.transform.Find("RankingButton").gameObject, manager.gameObject, "SetRankingToTitle");
		Make.Touch(Make.Button("Back", root, "bt_back"), null, null, null, "Title");
		MiscWindows.ForModeSelect(root);
	}
}
