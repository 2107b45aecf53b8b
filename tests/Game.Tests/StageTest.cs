// What the stage, result and editor tests share: the game started from the start command, a stage entered, the
// ball launched by touch, the paddle dragged under the ball, and the stage's state read back.
using System.Linq;
using System.Reflection;
using UnityEngine;

public abstract class StageTest : GameTest
{
	protected static SaveData.Data Data { get { return SaveData.instance.data; } }

	protected StageTest()
	{
		Global.deviceId = null;
		NewWorlds();
		WorldManager.SetStageNumber(1);
		StageSelectManager.firstFlag = StageSelectManager.difficultFirstFlag = StageSelectManager.eventFirstFlag = true;
		StageMapManager.autoNextStageOpen = false;
		NewStageModeManager.TryFlag = false;
		NewStageModeManager.CreateFlag = false;
		NewStageModeManager.StarGiftFlag = false;
		typeof(NewStageModeManager).GetField("firstClearFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PaddleManager.itemBarrier = PaddleManager.itemBig = PaddleManager.itemLazer = false;
		DiamondShop.ResultSocialFlag = false;
		DiamondShop.CreatesStageAddHaertNum = 0;
		StageData.ClearTryStageData();
		Host.Start(DataDir);
	}

	/// No mode's map page chosen yet (as in a new process), Normal the mode.
	internal static void NewWorlds()
	{
		foreach (WorldManager.Mode mode in System.Enum.GetValues(typeof(WorldManager.Mode))) {
			WorldManager.worldMode = mode;
			WorldManager.SetWorldNumber(-1);
		}
		WorldManager.worldMode = WorldManager.Mode.Normal;
	}

	/// Plays a stage of the map as the player does: from the Title's Stage button (or the result's Back) to the stage
	/// select, where the map settles (after a first clear it moves on and opens the next stage's ready window), whose
	/// icon opens the ready window, where the items are chosen and Play enters the stage.
	protected static void EnterStage(int stage, params string[] items)
	{
		if (Application.loadedLevelName == "Title") {
			Host.Command("tap Stage");
		} else if (Application.loadedLevelName == "NewStage") {
			Host.Command("tap StageBack");
		}
		for (int i = 0; i < 40 && (i < 12 || Shows("StageSelect/AnimeFilter")); i++) {
			Engine.Seconds(0.25f);
		}
		if (Shows("UnlockWindow/Window/OK")) {
			Host.Command("tap UnlockWindow/Window/OK");
		}
		if (!Shows("ReadyWindow/Window/Play")) {
			Host.Command("tap Icon" + ((stage - 1) % 10 + 1));
		}
		foreach (string item in items) {
			Host.Command("tap ReadyWindow/Window/" + item);
		}
		Play();
	}

	/// Taps Play on the ready window and waits for the stage.
	protected static void Play()
	{
		Host.Command("tap Play");
		for (int i = 0; i < 40 && Application.loadedLevelName != "NewStage"; i++) {
			Engine.Seconds(0.25f);
		}
		Host.Settle();
	}

	/// Opens the stage editor from the stage select's Create button, as the player does.
	protected static void OpenEditor()
	{
		if (Application.loadedLevelName == "Title") {
			Host.Command("tap Stage");
		}
		if (Shows("UnlockWindow/Window/OK")) {
			Host.Command("tap UnlockWindow/Window/OK");
		}
		Host.Command("tap Create");
	}

	/// Picks a palette entry and taps each of the cells ("row_column") with it.
	protected static void Place(string palette, params string[] cells)
	{
		Host.Command("tap " + palette);
		foreach (string cell in cells) {
			Host.Command("tap Block" + cell);
		}
	}

	/// Enters a test play of a 14 x 17 stage whose top rows are given (the rest stays empty).
	protected static void EnterTestStage(params string[] rows)
	{
		string blocks = string.Concat(rows.Select(row => row.PadRight(14, '0'))).PadRight(14 * 17, '0');
		StageData.SetTryStageData("14,17,120,150," + blocks + ",");
		NewStageModeManager.TryFlag = true;
		SceneManager2.instance.Load("NewStage");
		Host.Settle();
	}

	/// Touches the screen at (x, y) and lifts the finger there: the first touch readies the ball, the release
	/// launches it toward the touch.
	protected static void Launch(float x, float y = 700)
	{
		Host.Command("touch down " + x + " " + y);
		Host.Command("touch up " + x + " " + y);
	}

	/// Drags the paddle under the ball, now to one side of it and now to the other so that the ball leaves at
	/// changing angles, until the stage leaves play or the frames run out.
	protected static void Follow(int frames)
	{
		Ball ball = Ball;
		for (int i = 0; i < frames && NewStageModeManager.gameMode == NewStageModeManager.GameMode.Game; i++) {
			float x = ball.transform.localPosition.x + Screen.width / 2f;
			Engine.Touch(TouchPhase.Moved, x + i * 37 % 71 - 35, 100);
			Engine.Frame();
		}
	}

	/// Breaks every block that breaks, each with the hits a ball gives it, so that the stage ends.
	protected static void BreakAll()
	{
		foreach (Block block in ((BlockManager)Object.FindObjectOfType(typeof(BlockManager))).blocks) {
			while (block != null && block.sprite.enabled && (block.blockmode == Block.Mode.Normal || block.blockmode == Block.Mode.BottomHard)) {
				block.NONHIT();
				block.HIT();
			}
		}
	}

	/// Taps the screen away from any button.
	protected static void TapScreen()
	{
		Host.Command("touch down 320 600");
		Host.Command("touch up 320 600");
	}

	/// Runs frames until the screen shows the line, for at most the seconds given; tells whether it showed.
	protected static bool WaitFor(string line, float seconds = 30)
	{
		for (float waited = 0; waited < seconds; waited += 0.25f) {
			if (Shows(line)) {
				return true;
			}
			Engine.Seconds(0.25f);
		}
		return Shows(line);
	}

	protected static Ball Ball
	{
		get { return Host.Find("Game/Ball").GetComponent<Ball>(); }
	}

	protected static Block BlockAt(int row, int column)
	{
		return ((BlockManager)Object.FindObjectOfType(typeof(BlockManager))).blocks[row, column];
	}

	protected static int Score
	{
		get { return ((Score)Object.FindObjectOfType(typeof(Score))).currentValue; }
	}

	/// Whether the screen shows this line (an object's path ending, then what it shows).
	protected static bool Shows(string line)
	{
		return Host.Screen().Split('\n').Any(shown => ("/" + shown).Contains("/" + line));
	}
}
