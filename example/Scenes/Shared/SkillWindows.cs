// The pet skill (CatSkillSelectWindow, CatSkillUnlockWindow): the skill button shows the love-MAX dog whose skill is
// used and its cool-down; SkillButton opens the list of love-MAX dogs, whose icons pick a dog or offer to unlock its
// skill for coins (UnlockButton), or open the coin shop.
using UnityEngine;

public static class SkillWindows
{
	public static CatSkillSelectWindow Build(GameObject parent, MessageWindow coinShopWindow)
	{
		var select = Make.Add<CatSkillSelectWindow>("CatSkill", parent);
		select.catSkillObject = Make.Node("Skill", select.gameObject);
		select.catSkillButton = IconCat("SkillButton", select.catSkillObject);
		select.catSkillButton.gameObject.AddComponent<BoxCollider>();
		Make.Touch(select.catSkillButton.gameObject, select.gameObject, "Open");
		select.restTimeLabel = Make.Label("RestTime", select.catSkillObject);
		select.catSelectWindow = Windows.Popup("CatSkillWindow", select.gameObject);
		var icon = Make.Add<CatIcon>("CatIconBase", select.catSelectWindow.window);
		icon.gameObject.AddComponent<BoxCollider>();
		icon.catManager = IconCat("Dog", icon.gameObject);
		icon.iconSprite = icon.catManager.catSprite;
		icon.loveSprite = Mark("Love", icon.gameObject, "love");
		icon.loveMeterSprite = Mark("LoveMeter", icon.gameObject, "love_meter");
		icon.babySprite = Mark("Baby", icon.gameObject, "baby");
		icon.nameLabel = Make.Label("Name", icon.gameObject);
		icon.loveMaxLabel = Make.Label("LoveMax", icon.gameObject, "MAX");
		select.catIconBase = icon;

		var unlock = Make.Add<CatSkillUnlockWindow>("CatSkillUnlock", parent);
		unlock.baloon = Make.Label("Balloon", select.catSkillObject, "スキルをアンロックしよう！").gameObject;
		unlock.unlockWindow = Windows.Popup("SkillUnlockWindow", unlock.gameObject);
		var body = unlock.unlockWindow.window;
		var unlockIcon = Make.Add<CatIcon>("Icon", body);
		unlockIcon.catManager = IconCat("Dog", unlockIcon.gameObject);
		unlockIcon.nameLabel = Make.Label("Name", unlockIcon.gameObject);
		unlockIcon.babySprite = Mark("Baby", unlockIcon.gameObject, "baby");
		unlockIcon.loveSprite = Mark("Love", unlockIcon.gameObject, "love");
		unlock.unlockCatIcon = unlockIcon;
		unlock.coinValueLabel = Make.Label("Coin", body);
		Make.Touch(Make.Button("UnlockButton", body, "bt_unlock"), unlock.gameObject, "Unlock");
		unlock.coinShopWindow = coinShopWindow;
		return select;
	}

	/// A dog drawn as an icon (CatManager in icon mode).
	static CatManager IconCat(string name, GameObject parent)
	{
		var cat = Make.Add<CatManager>(name, parent);
		cat.iconFlag = true;
		cat.catSprite = Make.Sprite("Sprite", cat.gameObject);
		cat.heartSprite = Make.Sprite("Heart", cat.gameObject, "heart");
		cat.heartSprite.alpha = 0;
		return cat;
	}

	static UISprite Mark(string name, GameObject parent, string spriteName)
	{
		var mark = Make.Sprite(name, parent, spriteName);
		mark.gameObject.SetActive(false);
		return mark;
	}
}
