// Playing a stage: launching and breaking blocks, misses and continues, the in-game item shop, and the rules the
// ball follows on each kind of block.
using UnityEngine;
using Xunit;

public class PlayTests : StageTest
{
	[Fact]
	public void TouchAimsReleaseLaunchesAndBreakingEveryBlockClearsTheStage()
	{
		Data.chancePoint = 5;
		EnterStage(1);
		Assert.Equal(4, Data.chancePoint);
		Assert.True(Shows("StageName \"STAGE1\""));
		Assert.False(Shows("Game/Ball"));

		Launch(Screen.width / 2f + 10);
		Assert.True(Shows("Game/Ball [ball_1]"));
		Engine.Seconds(3);
		Assert.Equal(100, Score);
		Assert.False(BlockAt(2, 5).sprite.enabled);

		Follow(5000);
		Engine.Seconds(6);
		Assert.True(Shows("ResultWindow/Window/Result \"CLEAR\""));
	}
}
