// The daily login bonus (LoginBonus): on the day's first visit the server grants it and the window shows the
// consecutive and total days and the week of items, the day's one checked; CloseButton closes it. The copy with
// catBonus shows the dog bonus on the day the login bonus was granted.
using System.Collections.Generic;
using UnityEngine;

public static class LoginBonusWindow
{
	static readonly LoginBonus.Items[] week = {
		LoginBonus.Items.Coin1, LoginBonus.Items.Heart, LoginBonus.Items.Diamond1, LoginBonus.Items.Coin2,
		LoginBonus.Items.Continue, LoginBonus.Items.BigItem, LoginBonus.Items.Diamond2,
	};
	static readonly string[] textJp = { "コイン100枚", "ハート1個", "宝石1個", "コイン300枚", "コンティニュー1回", "ビッグ1個", "宝石3個" };
	static readonly string[] textEn = { "Coin x100", "Heart x1", "Jewel x1", "Coin x300", "Continue x1", "Big x1", "Jewel x3" };

	public static LoginBonus Build(GameObject parent, bool catBonus = false)
	{
		var root = Make.Node(catBonus ? "CatBonus" : "LoginBonus", parent);
		var bonus = root.AddComponent<LoginBonus>();
		bonus.catBonusFlag = catBonus;
		bonus.dispFilter = Make.Sprite("Filter", root, "filter").gameObject;
		bonus.loginBonusPanel = Make.Node("Panel", root);
		bonus.loginBonusLogo = Make.Sprite("Logo", bonus.loginBonusPanel, "login_bonus_tx");

		bonus.messageWindow = Make.Window("BonusWindow", bonus.loginBonusPanel);
		bonus.messageWindow.closeFinishMethodList.Add(new Cross.CallMethod(root, "FinishClose"));
		var body = bonus.messageWindow.window;
		bonus.continueLabel = Make.Label("ContinueLabel", body);
		bonus.totalLabel = Make.Label("TotalLabel", body);
		bonus.itemLabel = Make.Label("ItemLabel", body);
		Windows.CloseBy(bonus.messageWindow, root, "close");

		var days = Make.Node("Days", body);
		bonus.bonusBase = Make.Add<LoginBonusBase>("Bonus", days);
		bonus.bonusBase.frame = Make.Sprite("Frame", bonus.bonusBase.gameObject, "bonus_frame");
		bonus.bonusBase.icon = Make.Sprite("Icon", bonus.bonusBase.gameObject);
		bonus.bonusBase.icon.gameObject.AddComponent<BreathMove>();
		bonus.bonusBase.check = Make.Sprite("Check", bonus.bonusBase.gameObject, "bonus_check");
		bonus.bonusBase.filter = Make.Sprite("Received", bonus.bonusBase.gameObject, "bonus_filter");
		bonus.bonusBase.desLabel = Make.Label("Des", bonus.bonusBase.gameObject);
		bonus.bonusParticle = Make.Node("Particle", body, false);

		bonus.items = new List<LoginBonus.Items>(week);
		bonus.desList = new List<string>(textJp);
		bonus.desEnList = new List<string>(textEn);
		bonus.spriteScls = new List<Vector2>();
		for (int i = 0; i <= (int)LoginBonus.Items.BigItem; i++)
			bonus.spriteScls.Add(new Vector2(80, 80));
		bonus.offsetPos = new Vector3(100, 120, 0);
		return bonus;
	}
}
