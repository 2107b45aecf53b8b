// The records window (RecordManager): play time, logins, cleared stages and the endless score on the Record tab,
// the 45 trophies on the Trophy tab; RecordButton opens it.
using UnityEngine;

public static class RecordWindow
{
	/// <summary>
	/// Makes RecordWindow under parent with RecordButton showing it, then puts RecordManager on a
	/// Records node inside the window body and returns it; both tabs send SwitchTab to that node.
	/// </summary>
	public static RecordManager Build(GameObject parent)
	{
		var window = Make.Window("RecordWindow", parent);
		Windows.Opener("RecordButton", parent, window, "record");

		var records = Make.Add<RecordManager>("Records", window.window);
		var root = records.gameObject;
		records.draggableCamera = Make.Add<Camera>("Camera", root);
		// The parameter "Record" or "Trophy" tells SwitchTab which list to show; each tab's filter
		// sprite is its child.
		records.recordTabFilter = Make.Sprite("Filter", Windows.Send("RecordTab", root, root, "SwitchTab", "Record", "tab_record"), "tab_filter").gameObject;
		records.trophyTabFilter = Make.Sprite("Filter", Windows.Send("TrophyTab", root, root, "SwitchTab", "Trophy", "tab_trophy"), "tab_filter").gameObject;

		// Each list holds a drag collider and a single index row; the heights given are 60 for a
		// record row and 120 for a trophy row.
		records.recordWindow = Make.Node("RecordList", root);
		records.cameraDragCollider_record = Make.Add<UIDragCamera>("Drag", records.recordWindow);
		records.recordIndexOriginal = Make.Add<RecordIndex>("Index", records.recordWindow);
		records.recordIndexOriginal.titleText = Make.Label("Title", records.recordIndexOriginal.gameObject);
		records.recordIndexOriginal.valueText = Make.Label("Value", records.recordIndexOriginal.gameObject);
		records.recordIndexHeight = 60;

		records.trophyWindow = Make.Node("TrophyList", root);
		records.cameraDragCollider_trophy = Make.Add<UIDragCamera>("Drag", records.trophyWindow);
		records.trophyIndexOriginal = Make.Add<TrophyIndex>("Index", records.trophyWindow);
		records.trophyIndexOriginal.titleText = Make.Label("Title", records.trophyIndexOriginal.gameObject);
		records.trophyIndexOriginal.trophy = Make.Sprite("Trophy", records.trophyIndexOriginal.gameObject, "trophy");
		records.trophyIndexHeight = 120;
		return records;
	}
}
