// The stage editor: the 14 x 17 grid made from one cell template, the palette of block kinds, hit counts and arrows,
// the block count, Clear, Try (export and test-play) and End, the export field and the windows the editor opens.
using UnityEngine;

public static class CreateStage
{
	public static void Build()
	{
		var root = Make.Node("UI Root");
		Make.Add<Camera>("Camera", root).orthographicSize = Screen.height / 2f;
		var manager = Make.Add<CreateStageModeManager>("CreateStageModeManager", root);
		GameObject self = manager.gameObject;

		var grid = Make.Node("Grid", root);
		var blockManager = Make.Add<CreateBlockManager>("CreateBlockManager", root);
		var cell = Make.Button("Block", grid, "block_0").AddComponent<CreateBlock>();
		cell.sprite = cell.GetComponent<UISprite>();
		blockManager.blockBase = cell;
		manager.blockManager = blockManager;
		manager.blockNumLabel = Make.Label("BlockNum", root);

		var palette = Make.Node("Palette", root);
		for (int life = 1; life <= 5; life++) {
			Palette("PaletteLife" + life, palette, "block_" + life, CreateBlock.Mode.Normal, life, 0);
		}
		Palette("PaletteBottomHard", palette, "block_1_3", CreateBlock.Mode.BottomHard, 1, 0);
		Palette("PaletteHard", palette, "block_h", CreateBlock.Mode.Hard, 1, 0);
		Palette("PaletteBumper", palette, "bumper", CreateBlock.Mode.Bumper, 1, 0);
		Palette("PaletteBomb", palette, "bom", CreateBlock.Mode.Bomb, 1, 0);
		Palette("PaletteWarp", palette, "warp", CreateBlock.Mode.Warp, 1, 0);
		string[] arrows = { "Up", "Down", "Left", "Right" };
		for (int direction = 1; direction <= 4; direction++) {
			Palette("Palette" + arrows[direction - 1], palette, "block_arrow_2", CreateBlock.Mode.Direction, 1, direction);
		}

		Button("Clear", root, blockManager.gameObject, "Clear");
		Button("Try", root, self, "ExportStage");
		Button("End", root, self, "End");
		manager.stageDataExport = Make.Add<UIInput>("StageDataExport", root);
		manager.stageDataExport.label = Make.Label("StageDataExportText", manager.stageDataExport.gameObject);

		manager.errorWindow = Window("ErrorWindow", root);
		manager.errorLabel = manager.errorWindow.textMesh;
		Button("ErrorClose", manager.errorWindow.window, manager.errorWindow.gameObject, "Close");
		manager.tryMessageWindow = Window("TryWindow", root);
		manager.tryMessageWindow.textMesh.text = "Play this stage as a test?";
		Button("Play", manager.tryMessageWindow.window, self, "SendActionTestStage").nextSceneName = "NewStage";
		Button("TryClose", manager.tryMessageWindow.window, manager.tryMessageWindow.gameObject, "Close");
	}

	static void Palette(string name, GameObject parent, string spriteName, CreateBlock.Mode mode, int life, int direction)
	{
		var palette = Make.Button(name, parent, spriteName).AddComponent<Palette>();
		palette.mode = mode;
		palette.life = life;
		palette.direction = direction;
		palette.check = Make.Sprite(name + "Check", palette.gameObject, "check");
	}

	static TouchMessage Button(string name, GameObject parent, GameObject target, string methodName)
	{
		var touch = Make.Button(name, parent, "button").AddComponent<TouchMessage>();
		touch.sendObjects.Add(new CountDown.SendObject { sendObject = target, methodName = methodName });
		Make.Label(name + "Label", touch.gameObject, name);
		return touch;
	}

	static MessageWindow Window(string name, GameObject parent)
	{
		var window = Make.Add<MessageWindow>(name, parent);
		window.window = Make.Sprite(name + "Panel", window.gameObject, "window").gameObject;
		window.textMesh = Make.Label(name + "Text", window.window);
		window.window.SetActive(false);
		return window;
	}
}
