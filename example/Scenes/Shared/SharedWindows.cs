// The shared windows that each scene holds: one call in the scene's builder.
using UnityEngine;

public static class SharedWindows
{
	/// Start (MainManager's persistent root): the Facebook wrapper that MainManager initializes and the friend
	/// invitation window it holds, and the loading spinner.
	public static void ForStart(MainManager main)
	{
		Make.Set(main, "facebookManager", Make.Add<Cross.FacebookManager>("FacebookManager", main.gameObject));
		main.facebookInviteManager = SocialButtons.BuildFacebookInvite(main.gameObject);
		MinorParts.BuildLoading(main.gameObject);
	}

	/// Title: the login bonus, the install-reward list, the Google Play Games prompt, the settings (with the device
	/// takeover and the Facebook login/logout), the records and the jewel and coin shops (their
	/// buttons animate on a tap), the banner ad and the timer face.
	public static void ForTitle(GameObject root)
	{
		LoginBonusWindow.Build(root);
		RewardListWindow.Build(root);
		SocialButtons.BuildGooglePlayGames(root);
		SocialButtons.BuildFacebookLoginLogout(SettingWindow.Build(root).window.window);
		RecordWindow.Build(root);
		JewelShopWindow.Build(root);
		MinorParts.BuildBanner(root);
		MinorParts.BuildTimerFace(root);
		foreach (var button in new[] { "SettingButton", "RecordButton", "JewelShopButton", "CoinShopButton" })
			MinorParts.AddTapAnimation(root.transform.Find(button).gameObject);
	}

	/// ModeSelect: the rankings and the Facebook login.
	public static void ForModeSelect(GameObject root)
	{
		RankingWindow.Build(root);
		SocialButtons.BuildFacebookLogin(root);
	}

	/// StageSelect000: in the no-life window, the Facebook invitation for a heart and the LINE message for a heart.
	public static void ForStageSelect(NoLifeWindow noLife)
	{
		noLife.noLifeWindow.window.transform.Find("FacebookButton").gameObject.AddComponent<FacebookAppRequestButtonCustom>();
		SocialButtons.BuildLine(noLife.noLifeWindow.window);
	}

	/// Cage (its UI): the dog login bonus, the pet skill, the scratch card and the collection.
	public static void ForCage(GameObject ui)
	{
		LoginBonusWindow.Build(ui, true);
		SkillWindows.Build(ui, ui.GetComponentsInChildren<BuyDiamondWindow>(true)[0].coinShopWindow);
		ScratchWindow.Build(ui);
		ScratchWindow.BuildCollection(ui);
	}
}
