// The stage editor: blocks placed from the palette, the stage exported and test-played, the draft kept, and the
// export refused when the warps or the breakable blocks are wrong.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the editor through taps, then reads the result back from the screen lines, the
/// saved export and the save data.
/// </summary>
public class EditorTests : StageTest
{
	[Fact]
	public void PlacedBlocksExportWithTheirThresholdsTestPlayAndStayAsTheDraft()
	{
		Data.stageStars.Add(1);
		Data.chancePoint = 2;
		OpenEditor();
		Assert.Equal("CreateStage", Application.loadedLevelName);
		// Tapping 3_3 twice with the same entry still leaves one block there: BlockNum counts 4
		// for cells 3_3, 3_4, 0_0 and 1_1.
		Place("PaletteLife2", "3_3", "3_3");
		Assert.True(Shows("Grid/Block3_3 [block_0]"));
		Place("PaletteLife2", "3_3", "3_4");
		Place("PaletteHard", "0_0");
		Place("PaletteUp", "1_1");
		Assert.True(Shows("Grid/Block1_1 [block_arrow_2]"));
		Assert.True(Shows("BlockNum \"4\""));

		Host.Command("tap Try");
		Assert.True(Shows("TryWindow/Window/Message"));
		string stage = PlayerPrefs.GetString(CreateStageModeManager.ReadCreateStageKey);
		// Rows come out in row_column order: 0_0 gives the leading "h" of row 0, 1_1 the arrow in
		// row 1, and 3_3 and 3_4 the two 2s in row 3.
		Assert.StartsWith("\"14\",\n\"17\",\n\"240\",\n\"300\",\n\"h0000000000000\"+\n\"0↑000000000000\"+\n\"00000000000000\"+\n\"00022000000000\"+\n", stage);
		Host.Command("tap Play");
		Host.Settle();
		Assert.True(Shows("StageNo \"Test\""));
		Assert.True(Shows("Game/Blocks/Block3_4 [block_2]"));
		// The test play must not spend the chance points set before the editor opened.
		Assert.Equal(2, Data.chancePoint);

		BreakAll();
		Assert.True(WaitFor("StageDataWindow/Window/Close"));
		Host.Command("tap StageDataWindow/Window/Close");
		Host.Command("tap Back");
		// Back in the editor after the test play, the placed blocks are still there as the draft.
		Assert.True(Shows("Grid/Block3_4 [block_2]"));
		Host.Command("tap End");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		OpenEditor();
		Assert.True(Shows("Grid/Block3_4 [block_2]"));
		Host.Command("tap Clear");
		Assert.False(Shows("Grid/Block3_4 [block_2]"));
		Assert.True(Shows("BlockNum \"0\""));
	}

	[Theory]
	[InlineData("PaletteLife1 5_5, PaletteWarp 0_0", "ワープは必ず2つ配置してください。")]
	[InlineData("PaletteLife1 5_5, PaletteWarp 0_0 0_1 0_2", "ワープが2つ以上配置されています。")]
	[InlineData("PaletteHard 0_0, PaletteBumper 0_1, PaletteWarp 0_2 0_3", "ブロックを１つ以上配置してください。")]
	public void ExportRefusesAStageWithOtherThanNoneOrTwoWarpsOrNoBlockToBreak(string placements, string message)
	{
		Data.stageStars.Add(1);
		OpenEditor();
		// Each group is a palette entry followed by the cells it is tapped on.
		foreach (string placement in placements.Split(", ")) {
			string[] words = placement.Split(' ');
			Place(words[0], words[1..]);
		}
		Host.Command("tap Try");
		Assert.True(Shows("ErrorWindow/Window/Message \"" + message + "\""));
		// A refused export must not open the test-play window.
		Assert.False(Shows("TryWindow/Window"));
	}
}
