// The Start scene: the objects that live for the whole run (the scene loader with its loading object and fade panel,
// MainManager with its sounds and dialogs, SaveData, SaveData2, the video ads), GrowthPush, and StartManager, which
// leads on to Title.
using UnityEngine;

/// <summary>
/// Build creates the Start scene in a fixed order, and the order matters. BuildMainManager must
/// finish before SharedWindows.ForStart gets the MainManager. The ads manager is then stored into
/// that same MainManager.
/// </summary>
public static class Start
{
	public static void Build()
	{
		// The MainManager, SaveData2 and UnityAdsManager are made under this root. SaveData,
		// GrowthPush and StartManager further down are made without a parent argument.
		var root = Make.Node("SceneManager");
		var scenes = root.AddComponent<SceneManager2>();
		scenes.fadeTime = 0.3f;
		scenes.LoadingTime = 0.5f;
		scenes.loading = Make.Node("Loading", root);
		Make.Label("Label", scenes.loading, "Loading...");
		// The fade is a UIPanel whose only child here is the "Black" sprite.
		scenes.fadeSprite = Make.Add<UIPanel>("Fade", root);
		Make.Sprite("Black", scenes.fadeSprite.gameObject, "black");

		var main = BuildMainManager(root);
		SharedWindows.ForStart(main);
		Make.Add<SaveData2>("SaveData2", root);
		main.unityAdsManager = Make.Add<UnityAdsManager>("UnityAdsManager", root);
		// The ads manager is stored in MainManager first and then deactivated, so it stays
		// inactive until something else enables it.
		main.unityAdsManager.gameObject.SetActive(false);

		Make.Add<SaveData>("SaveData");
		Make.Add<GrowthPushComponent>("GrowthPush");
		Make.Add<StartManager>("StartManager");
	}

	static MainManager BuildMainManager(GameObject root)
	{
		var main = Make.Add<MainManager>("MainManager", root);
		var bgm = Make.Node("Bgm", main.gameObject);
		// Each BgmType value gets one looping AudioSource named after it. Enum.GetValues returns
		// the values in ascending order, so bgmList follows the enum's value order.
		foreach (MainManager.BgmType type in System.Enum.GetValues(typeof(MainManager.BgmType)))
		{
			var source = Make.Add<AudioSource>(type.ToString(), bgm);
			source.loop = true;
			main.bgmList.Add(source);
		}
		var sounds = Make.Node("Sound", main.gameObject);
		// The loop stops before SoundType.Max, so Max gets no source. soundList index i holds the
		// source for SoundType i, for example type 0 at index 0. These sources are not set to
		// loop.
		for (var type = (MainManager.SoundType)0; type < MainManager.SoundType.Max; type++)
			main.soundList.Add(Make.Add<AudioSource>(type.ToString(), sounds));

		// The information dialog: a positive button for the campaigns and one for the version check, a negative one.
		main.informationDialog = Make.Window("InformationDialog", main.gameObject);
		var dialog = main.informationDialog;
		main.informationDialogTitle = Make.Label("Title", dialog.window);
		dialog.textMesh = Make.Label("Message", dialog.window);
		main.informationDialogPositiveObject = Make.Button("Positive", dialog.window, "bt_ok");
		main.informationDialogPositiveObject.transform.localPosition = new Vector3(-100, -100, 0);
		main.informationDialogPositiveLabel = Make.Label("Label", main.informationDialogPositiveObject);
		main.positiveMessage = Make.Touch(main.informationDialogPositiveObject, main.gameObject, "InformationDialogPositive");
		main.positiveMessage.sendObjects.Add(new CountDown.SendObject { sendObject = dialog.gameObject, methodName = "Close" });
		// The positive button carries two TouchMessages. The first sends InformationDialogPositive
		// to MainManager and also Close to the dialog. This second one, positiveMessageVerCheck,
		// sends only InformationDialogPositive, so on its own it leaves the dialog open.
		main.positiveMessageVerCheck = main.informationDialogPositiveObject.AddComponent<TouchMessage>();
		main.positiveMessageVerCheck.sendObjects.Add(new CountDown.SendObject { sendObject = main.gameObject, methodName = "InformationDialogPositive" });
		main.informationDialogNegativeObject = Make.Button("Negative", dialog.window, "bt_cancel");
		main.informationDialogNegativeObject.transform.localPosition = new Vector3(100, -100, 0);
		main.informationDialogNegativeLabel = Make.Label("Label", main.informationDialogNegativeObject);
		// The negative button gets two separate touches: InformationDialogNegative to MainManager,
		// then Close to the dialog.
		Make.Touch(main.informationDialogNegativeObject, main.gameObject, "InformationDialogNegative");
		Make.Touch(main.informationDialogNegativeObject, dialog.gameObject, "Close");
		// Transform.Find returns null when no child named "Close" exists, so this line needs
		// Make.Window to have created that child.
		Object.Destroy(dialog.window.transform.Find("Close").gameObject);

		// The Tapjoy message: "You got Jewel!" and the number of jewels.
		main.tapJoyMessageObject = Make.Node("TapJoyMessage", main.gameObject, false);
		main.tapJoyMessageWindow = Make.Window("TapJoyWindow", main.tapJoyMessageObject);
		main.tapJoyMessageWindowTitle = Make.Label("Title", main.tapJoyMessageWindow.window);
		main.tapJoyMessageWindow.textMesh = Make.Label("Message", main.tapJoyMessageWindow.window);
		// This window keeps its "Close" child and wires it to FinishTapJoyMessage on MainManager,
		// where the information dialog removed its own.
		Make.Touch(main.tapJoyMessageWindow.window.transform.Find("Close").gameObject, main.gameObject, "FinishTapJoyMessage");

		// The dogs' sprites, eight dogs an atlas.
		main.catAtlasList = Make.Add<CatAtlasList>("CatAtlasList", main.gameObject);
		// DogAtlas1 to DogAtlas3 are added in order, so catAtlasList index 0 is DogAtlas1.
		for (int i = 1; i <= 3; i++)
			main.catAtlasList.catAtlasList.Add(Make.Add<UIAtlas>("DogAtlas" + i, main.catAtlasList.gameObject));

		main.referrerInterstitial = Make.Add<Cross.Android.Ad.AdController>("ReferrerInterstitial", main.gameObject);
		main.referrerInterstitial.gameObject.SetActive(false);
		// specialAd and displayFillter are given to MainManager by field name through Make.Set,
		// not by direct assignment.
		Make.Set(main, "specialAd", Make.Add<Cross.Android.Ad.AdController>("SpecialAd", main.gameObject));
		var fillter = Make.Node("DisplayFillter", main.gameObject, false);
		// The filter node gets a BoxCollider with no size set here.
		fillter.AddComponent<BoxCollider>();
		Make.Set(main, "displayFillter", fillter);

		return main;
	}
}
