// The map scenes loaded beside StageSelect000: StageMap1 (Normal), StageMapDifficult1 to StageMapDifficultN (one
// for each Difficult map) and StageMapOld. Each holds the map camera (panned by touch) over its background and one
// icon for each stage of a world page (Icon1, Icon2...): the map gives them their stage numbers.
using UnityEngine;

public static class StageMaps
{
	public static void Register()
	{
		Engine.RegisterScene("StageMap1", () => Build("map_1"));
		Engine.RegisterScene("StageMapOld", () => Build("map_old"));
		StageMapManager.Mode mode = StageMapManager.CurrentMode;
		StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
		for (int n = 1; n <= StageMapManager.CurrentStageMap.mapMax; n++)
		{
			string background = "map_difficult_" + n;
			Engine.RegisterScene("StageMapDifficult" + n, () => Build(background));
		}
		StageMapManager.CurrentMode = mode;
	}

	static void Build(string background)
	{
		var root = Make.Node("StageMap");
		var map = root.AddComponent<StageMapManager>();
		var touchMove = Make.Add<TouchMove>("MapCamera", root);
		touchMove.camera = touchMove.gameObject.AddComponent<Camera>();
		touchMove.background = Make.Sprite("Background", root, background).gameObject;
		touchMove.background.transform.localScale = new Vector3(640, 1600, 1);

		for (int i = 1; i <= StageMapManager.CurrentStageMap.stageMax; i++)
		{
			var icon = Make.Button("Icon" + i, root, "stage_icon").AddComponent<StageIcon>();
			icon.numberLabel = Make.Label("Number", icon.gameObject);
			for (int star = 1; star <= 3; star++)
				icon.starSprites.Add(Make.Sprite("Star" + star, icon.gameObject, "icon_star"));
			icon.lockSprite = Make.Sprite("Lock", icon.gameObject, "icon_lock");
			map.stageIconList.Add(icon);
		}
		// A treasure box half way through a page, a dog at its end.
		StageIcon treasure = map.stageIconList[map.stageIconList.Count / 2 - 1], dog = map.stageIconList[map.stageIconList.Count - 1];
		treasure.treasureFlag = true;
		treasure.treasureCategory = BuyDiamondWindow.Category.Bed;
		treasure.treasureNum = 1;
		dog.treasureFlag = true;
		dog.catFlag = true;
	}
}
