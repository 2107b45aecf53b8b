// The stage editor: the 14 x 17 grid made from one cell template, the palette of block kinds, hit counts and arrows,
// the block count, Clear, Try (export and test-play) and End, the export field and the windows the editor opens.
using UnityEngine;

public static class CreateStage
{
	public static void Build()
	{
		var root = Make.Node("UI Root");
		// The camera sits under UI Root, so Host.Where reads every editor object's place through
		// it, at one unit a pixel.
		Make.Add<Camera>("Camera", root).orthographicSize = Screen.height / 2f;
		var manager = Make.Add<CreateStageModeManager>("CreateStageModeManager", root);
		GameObject self = manager.gameObject;

		var grid = Make.Node("Grid", root);
		var blockManager = Make.Add<CreateBlockManager>("CreateBlockManager", root);
		// The single cell uses the block_0 sprite and becomes the block manager's template.
		var cell = Make.Button("Block", grid, "block_0").AddComponent<CreateBlock>();
		cell.sprite = cell.GetComponent<UISprite>();
		blockManager.blockBase = cell;
		manager.blockManager = blockManager;
		manager.blockNumLabel = Make.Label("BlockNum", root);

		var palette = Make.Node("Palette", root);
		for (int life = 1; life <= 5; life++) {
			// Life 1 to 5 give PaletteLife1 to PaletteLife5 with sprites block_1 to block_5; life
			// 3, for example, is PaletteLife3 with block_3.
			Palette("PaletteLife" + life, palette, "block_" + life, CreateBlock.Mode.Normal, life, 0);
		}
		Palette("PaletteBottomHard", palette, "block_1_3", CreateBlock.Mode.BottomHard, 1, 0);
		Palette("PaletteHard", palette, "block_h", CreateBlock.Mode.Hard, 1, 0);
		Palette("PaletteBumper", palette, "bumper", CreateBlock.Mode.Bumper, 1, 0);
		Palette("PaletteBomb", palette, "bom", CreateBlock.Mode.Bomb, 1, 0);
		Palette("PaletteWarp", palette, "warp", CreateBlock.Mode.Warp, 1, 0);
		string[] arrows = { "Up", "Down", "Left", "Right" };
		for (int direction = 1; direction <= 4; direction++) {
			// Direction runs 1 to 4 and picks arrows[direction - 1]: direction 3 makes
			// PaletteLeft. All four share the block_arrow_2 sprite.
			Palette("Palette" + arrows[direction - 1], palette, "block_arrow_2", CreateBlock.Mode.Direction, 1, direction);
		}

		// Clear goes to the block manager; Try and End go to the mode manager.
		Make.Touch(Make.Button("Clear", root, "bt_clear"), blockManager.gameObject, "Clear");
		Make.Touch(Make.Button("Try", root, "bt_try"), self, "ExportStage");
		Make.Touch(Make.Button("End", root, "bt_end"), self, "End");
		manager.stageDataExport = Make.Add<UIInput>("StageData", root);
		// The export field shows its text through its Text label.
		manager.stageDataExport.label = Make.Label("Text", manager.stageDataExport.gameObject);

		manager.errorWindow = Make.Window("ErrorWindow", root);
		manager.errorLabel = Make.Label("Message", manager.errorWindow.window);
		manager.tryMessageWindow = Make.Window("TryWindow", root);
		manager.tryMessageWindow.textMesh = Make.Label("Message", manager.tryMessageWindow.window, "Play this stage as a test?");
		// Play sends SendActionTestStage to the manager, with the extra arguments null and
		// "NewStage".
		Make.Touch(Make.Button("Play", manager.tryMessageWindow.window, "bt_play"), self, "SendActionTestStage", null, "NewStage");
	}

	static void Palette(string name, GameObject parent, string spriteName, CreateBlock.Mode mode, int life, int direction)
	{
		// Non-arrow entries pass direction 0. Each entry gets its own Check sprite.
		var palette = Make.Button(name, parent, spriteName).AddComponent<Palette>();
		palette.mode = mode;
		palette.life = life;
		palette.direction = direction;
		palette.check = Make.Sprite("Check", palette.gameObject, "check");
	}
}
