// The ModeSelect scene: its window opens after a moment and offers the stages, the dog house and the ranking.
using UnityEngine;

public static class ModeSelect
{
	public static void Build()
	{
		var root = Make.Node("ModeSelect");
		var manager = Make.Add<ModeSelectManager>("Manager", root);
		manager.window = Make.Window("ModeWindow", root);
		Object.Destroy(manager.window.window.transform.Find("Close").gameObject);
		manager.defaultButtons = Make.Node("Buttons", manager.window.window);
		manager.stageButton = Make.Touch(Make.Button("Stage", manager.defaultButtons, "bt_stage"), null, null, null, "StageSelect000");
		Make.Touch(Make.Button("Cage", manager.defaultButtons, "bt_cage"), null, null, null, "Cage");
		Make.Touch(Make.Button("Back", root, "bt_back"), null, null, null, "Title");
		SharedWindows.ForModeSelect(root);
		// The ranking's back button returns here.
		Make.Touch(root.transform.Find("Ranking/RankingButton").gameObject, manager.gameObject, "SetRankingToTitle");
	}
}
