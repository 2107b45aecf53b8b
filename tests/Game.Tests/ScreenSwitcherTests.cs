/*
 * A SceneManager with a title screen, a game screen and a LoadManager overlay is built by hand.
 * The test then checks that changing to the title leaves only the title active and unparented,
 * with the overlay off and no exception thrown after 1.5 seconds.
 */
using UnityEngine;
using Xunit;

public class ScreenSwitcherTests : GameTest
{
	[Fact]
	public void SceneChangeFadesToTheRequestedScreen()
	{
		var manager = new GameObject("Scenes").AddComponent<SceneManager>();
		GameObject title = new GameObject("TitleScreen"), game = new GameObject("GameScreen");
		var load = new GameObject("Load").AddComponent<LoadManager>();
		load.background = load.gameObject.AddComponent<UISprite>();
		load.scene = manager;
		manager.load = load;
		manager.sceneObject = new[] { new SceneManager.SceneObject(title, SceneManager.Scene.Title), new SceneManager.SceneObject(game, SceneManager.Scene.Game) };
		Engine.Frame();

		manager.SceneChange(SceneManager.Scene.Title);
		Engine.Seconds(1.5f);

		Assert.True(title.activeSelf);
		Assert.Null(title.transform.parent);
		Assert.False(game.activeSelf);
		Assert.False(load.background.enabled);
		Assert.Empty(Engine.Exceptions);
	}
}
