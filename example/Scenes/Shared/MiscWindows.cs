// The misc jobs' windows that each scene holds: one call in the scene's builder.
using UnityEngine;

public static class MiscWindows
{
	/// Title: the login bonus, the install-reward list, the Google Play Games prompt, the settings (with the device
	/// takeover), the records and the jewel and coin shops.
	public static void ForTitle(GameObject root)
	{
		LoginBonusWindow.Build(root);
		RewardListWindow.Build(root);
		SocialButtons.BuildGooglePlayGames(root);
		SettingWindow.Build(root);
		RecordWindow.Build(root);
		JewelShopWindow.Build(root);
	}
}
