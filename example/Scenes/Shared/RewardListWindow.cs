// The install-reward list (RewardWindow, RewardBox): partner apps from the reward server, each with its market
// button or, once installed, its Get button; RewardButton opens the list. It shows only while the server's ad
// setting 19 is at 100%.
using System.Collections.Generic;
using UnityEngine;

public static class RewardListWindow
{
	/// <summary>
	/// Builds a Reward node holding RewardWindow and a RewardCamera child, the list window, a
	/// message window and one RewardBox, and returns the RewardWindow.
	/// </summary>
	public static RewardWindow Build(GameObject parent)
	{
		var root = Make.Node("Reward", parent);
		var reward = root.AddComponent<RewardWindow>();
		reward.uiCamera = Make.Add<UICamera>("RewardCamera", root);

		// RewardButton is placed under parent, not under the Reward node, yet sends InitReward to
		// it; it and its New sprite are the only entries of their two lists.
		var opener = Windows.Send("RewardButton", parent, root, "InitReward", null, "bt_reward");
		reward.rewardButtonList = new List<GameObject> { opener };
		reward.newLogoList = new List<GameObject> { Make.Sprite("New", opener, "new").gameObject };

		reward.rewardWindow = Make.Window("RewardListWindow", root);
		var body = reward.rewardWindow.window;
		reward.title = Make.Label("Title", body, "無料で宝石をゲット");
		reward.description = Make.Label("Description", body, "アプリを初めて起動したあと、このページのGetボタンを押すと報酬を受け取れます。");
		// NoApp carries its own fixed text, apart from the boxes.
		reward.rewardBoxZero = Make.Node("NoApp", body, false);
		reward.rewardZerotext = Make.Label("Text", reward.rewardBoxZero, "現在対象のアプリはありません。");

		reward.messageWindow = Make.Window("RewardMessage", root);
		var message = reward.messageWindow.window;

		// The single RewardBox is made inside the list body; its button sends GoMarket to the box
		// itself, and its TouchMessage and label are kept on the box.
		var box = Make.Add<RewardBox>("RewardBox", body);
		reward.rewardBox = box.gameObject;
		box.name = Make.Label("Name", box.gameObject);
		box.description = Make.Label("Description", box.gameObject);
		box.install_Data = Make.Label("InstallDate", box.gameObject);
		box.rewardTitleLabel = Make.Label("RewardTitle", box.gameObject);
		box.rewardNumLabel = Make.Label("RewardNum", box.gameObject);
		box.renderer = Make.Add<MeshRenderer>("Icon", box.gameObject);
		var button = Windows.Send("Button", box.gameObject, box.gameObject, "GoMarket");
		box.touchMessage = button.GetComponent<TouchMessage>();
		box.buttonTitle = Make.Label("Label", button);
		// The box refers back to RewardWindow and both windows; its three message fields are built
		// in the message window's body.
		box.rewardWindow = reward;
		box.window = reward.rewardWindow;
		box.massageWindow = reward.messageWindow;
		box.massageWindowTitle = Make.Label("Title", message);
		box.massageWindowLabel = Make.Label("Label", message);
		box.massageWindowSprite = Make.Sprite("Item", message);
		return reward;
	}
}
