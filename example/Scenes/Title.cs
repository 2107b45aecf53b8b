// The Title scene: the buttons that lead on (ModeSelect, the stages, the dog house), the old game's button, the
// "more apps" buttons, the title ad, and the exit dialog that the back key opens (after the referrer's ad, when
// the player came through a referrer).
using UnityEngine;

public static class Title
{
	public static void Build()
	{
		var root = Make.Node("Title");
		var title = root.AddComponent<TitleManager>();
		Make.Sprite("Logo", root, "title_logo");
		Make.Sprite("Subtitle", root, "logo_30");
		Make.Touch(Make.Button("Start", root, "bt_start"), null, null, null, "ModeSelect");
		Make.Touch(Make.Button("Stage", root, "bt_stage"), null, null, null, "StageSelect000");
		Make.Touch(Make.Button("Cage", root, "go_home"), null, null, null, "Cage");
		title.oldGameButton = Make.Button("OldGame", root, "bt_old_game");
		Make.Touch(title.oldGameButton, null, null, null, "Title_old");
		title.androidMoreButton = Make.Button("More", root, "bt_more");
		title.iOSMoreButton = Make.Button("MoreIOS", root, "bt_more");

		var ad = Make.Add<TitleAdOpner>("TitleAd", root);
		ad.adController = Make.Add<Cross.Android.Ad.AdController>("Interstitial", ad.gameObject);

		// The exit dialog: Positive quits (TitleManager.Positive), Negative closes it.
		var exit = Make.Window("ExitDialog", root);
		exit.textMesh = Make.Label("Message", exit.window, "ゲームを終了しますか？");
		Make.Touch(Make.Button("Positive", exit.window, "bt_ok"), root, "Positive");
		Make.Touch(Make.Button("Negative", exit.window, "bt_cancel"), exit.gameObject, "Close");
		Object.Destroy(exit.window.transform.Find("Close").gameObject);
		title.exitDialog = exit.gameObject;
		title.adExitDialog = ExitKey("AdExitDialog", root, exit.gameObject, false);
		title.adExitDialogReferrer = ExitKey("AdExitDialogReferrer", root, exit.gameObject, true);
		SharedWindows.ForTitle(root);
	}

	static GameObject ExitKey(string name, GameObject parent, GameObject dialog, bool openOnEnable)
	{
		var key = Make.Add<Cross.Android.Ad.AdExitDialog>(name, parent);
		key.dialog = dialog;
		key.openOnEnable = openOnEnable;
		key.gameObject.SetActive(false);
		return key.gameObject;
	}
}
