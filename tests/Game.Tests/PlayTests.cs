// Playing a stage: launching and breaking blocks, misses and continues, the in-game item shop, and the rules the
// ball follows on each kind of block.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters a stage through the helpers inherited from StageTest, lets the engine run a set
/// number of frames or seconds, and checks the screen text, the save data and the ball's speed.
/// </summary>
public class PlayTests : StageTest
{
	[Fact]
	public void TouchAimsReleaseLaunchesAndBreakingEveryBlockClearsTheStage()
	{
		// Entering a stage costs one heart, so 5 hearts become 4 here.
		Data.chancePoint = 5;
		EnterStage(1);
		Assert.Equal(4, Data.chancePoint);
		Assert.True(Shows("StageName \"STAGE1\""));
		// Before any launch no ball is shown, and the paddle is on screen at 320,150.
		Assert.False(Shows("Game/Ball"));
		Assert.True(Shows("Game/Paddle [bar] @320,150"));

		// The launch point is 10 units right of the screen's horizontal centre.
		Launch(Screen.width / 2f + 10);
		Assert.True(Shows("Game/Ball [ball_1]"));
		// Three seconds are enough for the first shot to break the block at row 2, column 5, which
		// is worth 100 points.
		Engine.Seconds(3);
		Assert.Equal(100, Score);
		Assert.False(BlockAt(2, 5).sprite.enabled);

		// After Follow(5000) and six more seconds, every block is gone and the result window reads
		// CLEAR.
		Follow(5000);
		Engine.Seconds(6);
		Assert.True(Shows("ResultWindow/Window/Result \"CLEAR\""));
	}

	[Fact]
	public void AMissCostsALifeAndTheLastLifeGoesOnForTenJewelsOrOpensTheJewelShop()
	{
		EnterStage(1);
		// A launch at 500 is expected to miss, and tapping after MISS plays on with one life icon
		// fewer, since Life2 is gone.
		Launch(500);
		Assert.True(WaitFor("Miss \"MISS\""));
		TapScreen();
		Assert.True(Shows("Life1 [life]"));
		Assert.False(Shows("Life2"));

		// The second miss removes Life1 as well, which leaves no lives shown.
		Launch(400);
		Assert.True(WaitFor("Miss \"MISS\""));
		TapScreen();
		Assert.False(Shows("Life1"));

		// With no lives left, 12 jewels pay for one continue at 10. The count falls to 2 and the
		// mode goes back to Init for a new launch.
		Data.diamondPoint = 12;
		Launch(200);
		Assert.True(WaitFor("ContinueWindow/Window/Continue [bt_continue]"));
		Host.Command("tap Continue");
		Assert.Equal(2, Data.diamondPoint);
		Assert.False(Shows("ContinueWindow"));
		Assert.Equal(NewStageModeManager.GameMode.Init, NewStageModeManager.gameMode);

		// Now 2 jewels are less than a continue costs, so Continue opens the jewel shop and spends
		// nothing.
		Launch(200);
		Assert.True(WaitFor("ContinueWindow/Window/Continue [bt_continue]"));
		Host.Command("tap Continue");
		Assert.True(Shows("DiamondShopWindow/Window/DiamondShop"));
		Assert.Equal(2, Data.diamondPoint);
	}

	[Fact]
	public void TheItemShopBeforeALaunchReservesJewelsForTheChosenItemsAndBuyingSpendsThem()
	{
		// Eight star entries come before stage 9, so stage 9 can be entered.
		Data.stageStars.AddRange(new[] { 1, 1, 1, 1, 1, 1, 1, 1 });
		Data.diamondPoint = 10;
		EnterStage(9);
		// The item button is absent before the first launch and is tapped only after the miss and
		// the tap.
		Assert.False(Shows("ItemButton"));
		Launch(500);
		Assert.True(WaitFor("Miss \"MISS\""));
		TapScreen();

		Host.Command("tap ItemButton");
		Assert.True(Shows("ItemShop/Window/Lazer/Num \"x0\""));
		// Checking the laser reserves 3 of the 10 jewels, so 7 would be left.
		Host.Command("tap Lazer");
		Assert.True(Shows("Lazer/Check [check]"));
		Assert.True(Shows("JewelsAfterShopping \"7\""));
		// Tapping Barrier twice checks it and then unchecks it, so only the laser stays reserved
		// at 7.
		Host.Command("tap Barrier");
		Host.Command("tap Barrier");
		Assert.True(Shows("JewelsAfterShopping \"7\""));

		// Buying spends the reserved 3 jewels. lazerItem stays 0, and the laser shows up as Lazer1
		// within a second of the next launch.
		Host.Command("tap BuyItems");
		Assert.Equal(7, Data.diamondPoint);
		Assert.True(Shows("Jewels \"7\""));
		Assert.Equal(0, Data.lazerItem);
		Assert.False(Shows("ItemShop/Window"));
		Launch(320);
		Assert.True(WaitFor("Game/Lazer1 [lazer]", 1));
	}

	[Fact]
	public void ItemsCaughtByThePaddleAct()
	{
		EnterStage(1);
		Launch(320);
		// The item object of the block at row 1, column 0 is reused for every drop below.
		Item item = BlockAt(1, 0).itemBase;
		// Item 11 adds 500 points and shows a +500 label.
		Drop(item, 11);
		Assert.Equal(500, Score);
		Assert.True(Shows("ItemLabel1 \"+500\""));
		// Item 1 puts a second ball in play.
		Drop(item, 1);
		Assert.True(Shows("Game/Ball2 [ball_1]"));
		// Item 3 sets the paddle sprite to 115 wide.
		Drop(item, 3);
		Assert.Equal(115, Host.Find("Paddle").GetComponent<UISprite>().width);
	}

	/// Lets an item of that number fall onto the paddle, as a broken block drops it.
	static void Drop(Item item, int itemNum)
	{
		item.itemNum = itemNum;
		// The item starts at local x 0, y -200. After two seconds it must be inactive, which means
		// the paddle caught it.
		item.transform.localPosition = new Vector3(0, -200, 0);
		item.gameObject.SetActive(true);
		Engine.Seconds(2);
		Assert.False(item.gameObject.activeSelf);
	}

	[Fact]
	public void ItemsChosenForTheStageAreSpentAtItsStart()
	{
		Data.stageStars.AddRange(new[] { 1, 1, 1, 1, 1, 1, 1, 1 });
		// One of each item is owned. Naming all three when entering spends them at the stage's
		// start, so their sum is 0.
		Data.bigItem = Data.lazerItem = Data.barrierItem = 1;
		EnterStage(9, "Big", "Barrier", "Lazer");
		Assert.Equal(0, Data.bigItem + Data.lazerItem + Data.barrierItem);
		// The Big item gives the same 115-wide paddle as item 3 does.
		Assert.Equal(115, Host.Find("Paddle").GetComponent<UISprite>().width);
		Launch(320);
		Assert.True(Shows("Game/Barrier [barrier]"));
		Assert.True(WaitFor("Game/Lazer1 [lazer]", 1));
	}

	/// Puts the ball in play below (or, with a falling ball, above) the block at row, column of a test stage.
	static Ball Shoot(int row, int column, float moveY, float distance = 120)
	{
		Ball ball = Ball;
		// Block centres are 33 units apart from -215,322. Row 8, column 7, for example, is at x
		// -215 + 231 = 16 and y 322 - 264 = 58.
		float x = -215 + 33 * column, y = 322 - 33 * row;
		// A rising ball (moveY > 0) starts distance below the block and a falling one starts above
		// it, with no sideways speed.
		ball.transform.localPosition = new Vector3(x, moveY > 0 ? y - distance : y + distance, 0);
		ball.moveX = 0;
		ball.moveY = moveY;
		// Setting Game mode puts the ball in motion without going through Launch.
		NewStageModeManager.gameMode = NewStageModeManager.GameMode.Game;
		return ball;
	}

	[Fact]
	public void BumperSendsTheBallBackFaster()
	{
		// Each string is one row from the top. The ninth string's 'b' at index 7 puts a bumper at
		// row 8, column 7.
		EnterTestStage("", "", "", "", "", "", "", "", "0000000b");
		Ball ball = Shoot(8, 7, 8);
		Engine.Frames(15);
		// Rising at 8, the ball comes back at -10, and the bumper is still there.
		Assert.Equal(-10f, ball.moveY);
		Assert.True(BlockAt(8, 7).sprite.enabled);
	}

	[Fact]
	public void TheBallTurnsOnceAlongABumpersSideAndLeavesABottomHardBlocksLeftSideLeftward()
	{
		EnterTestStage("", "", "", "", "", "0000000000u", "", "", "0000000b");
		// w and h are half the bumper sprite's width and height.
		int w = BlockAt(8, 7).sprite.width / 2, h = BlockAt(8, 7).sprite.height / 2;
		Ball ball = Shoot(8, 7, 8);
		// The ball starts 5 left of the bumper's corner and 28 below it, moving right 1 and up 8.
		// It leaves at -1.1, 8.8: each speed is times 1.1, and x is reversed only once.
		ball.transform.localPosition = BlockAt(8, 7).transform.localPosition + new Vector3(-w - 5, -h - 28, 0);
		ball.moveX = 1;
		Engine.Frames(15);
		Assert.Equal((-1.1f, 8.8f), ((float)System.Math.Round(ball.moveX, 3), (float)System.Math.Round(ball.moveY, 3)));

		// Next, the ball moves right at 8 into the left side of the bottom hard block at row 5,
		// column 10, and it must come back at -8.
		ball.transform.localPosition = BlockAt(5, 10).transform.localPosition + new Vector3(-w - 30, 0, 0);
		ball.moveX = 8;
		ball.moveY = 0;
		Engine.Frames(15);
		Assert.Equal(-8f, ball.moveX);
	}

	[Fact]
	public void WarpMovesTheBallToTheOtherWarp()
	{
		// The two warps are at columns 2 and 10 of row 8.
		EnterTestStage("", "", "", "", "", "", "", "", "00w0000000w");
		Ball ball = Shoot(8, 2, 8, 240);
		Engine.Frames(30);
		// The ball comes out at column 10's x, -215 + 330 = 115, and is still rising at 8.
		Assert.Equal(-215 + 33 * 10, ball.transform.localPosition.x);
		Assert.Equal(8f, ball.moveY);
	}

	[Fact]
	public void ArrowTurnsTheBallItsWay()
	{
		// An arrow pointing right is at row 8, column 7.
		EnterTestStage("", "", "", "", "", "", "", "", "0000000→");
		Ball ball = Shoot(8, 7, 5);
		// A ball rising at 5 leaves moving right at 8 with no vertical speed.
		Engine.Frames(25);
		Assert.Equal(8f, ball.moveX);
		Assert.Equal(0f, ball.moveY);
	}

	[Fact]
	public void HardBlocksHoldAndABottomHardBlockBreaksOnlyFromAbove()
	{
		// Row 8 holds a hard block 'h' at column 2 and a bottom hard block 'u' at column 7.
		EnterTestStage("", "", "", "", "", "", "", "", "00h0000u");
		// Hit from below, the hard block sends the ball back at -8 and stays.
		Ball ball = Shoot(8, 2, 8);
		Engine.Frames(15);
		Assert.Equal(-8f, ball.moveY);
		Assert.True(BlockAt(8, 2).sprite.enabled);

		// Hit from below, the bottom hard block also holds.
		ball = Shoot(8, 7, 8);
		Engine.Frames(15);
		Assert.Equal(-8f, ball.moveY);
		Assert.True(BlockAt(8, 7).sprite.enabled);

		// Hit from above (moveY -8), the bottom hard block breaks, and the ball bounces up at 8.
		ball = Shoot(8, 7, -8);
		Engine.Frames(15);
		Assert.Equal(8f, ball.moveY);
		Assert.False(BlockAt(8, 7).sprite.enabled);
	}

	[Fact]
	public void BlocksTakeTheirHitCountAndABombBreaksItsNeighbours()
	{
		// Row 7 has 1s at columns 6 to 8 and a 2 at column 12. Row 8 has a bomb 'B' at column 7,
		// with 1s on either side.
		EnterTestStage("", "", "", "", "", "", "", "0000001110002", "0000001B1");
		// One hit turns the two-hit block at 7,12 to sprite block_1 and leaves it standing.
		Shoot(7, 12, 8);
		Engine.Frames(15);
		Assert.Equal("block_1", BlockAt(7, 12).sprite.spriteName);
		Assert.True(BlockAt(7, 12).sprite.enabled);

		// Hitting the bomb breaks its neighbours to the left, above and to the right.
		Shoot(8, 7, 8);
		Engine.Seconds(1);
		Assert.False(BlockAt(8, 6).sprite.enabled);
		Assert.False(BlockAt(7, 7).sprite.enabled);
		Assert.False(BlockAt(8, 8).sprite.enabled);
		Assert.Equal(5 * (100 + 10 * 2), Score);
	}

	[Fact]
	public void StrongBallGoesThroughTheBlocksItBreaks()
	{
		// Column 7 has a block in each of rows 6, 7 and 8.
		EnterTestStage("", "", "", "", "", "", "0000000100", "0000000100", "0000000100");
		Ball ball = Shoot(8, 7, 8);
		// A strong ball keeps rising at 8 after breaking all three blocks. The expected score,
		// 330, is 100 + 110 + 120, so each later block in the run is worth 10 more.
		ball.Strong();
		Engine.Frames(30);
		Assert.Equal(8f, ball.moveY);
		Assert.False(BlockAt(6, 7).sprite.enabled);
		Assert.Equal(100 + 110 + 120, Score);
	}
}
