/*
 * The stage map loaded beside the stage select scene. Its static part carries what the stage
 * select and stage scenes share with it: the map layout of each mode (stages per map page, and the
 * number of Difficult map scenes) and the request to move on to the next stage after a first clear.
 * The map itself numbers its stage icons for the current world page, shows their stars and locks,
 * hands the stage select screen the icon of the current stage, and after a first clear opens the
 * next stage's ready window once the map has moved on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageMapManager : MonoBehaviour
{
	public enum Mode
	{
		Normal,
		Difficult,
	}

	public class StageMap
	{
		/// <summary>
		/// Stages on one map page (world).
		/// </summary>
		public int stageMax;

		/// <summary>
		/// Map scenes that the pages cycle through ("StageMapDifficult1" to "StageMapDifficult" + mapMax).
		/// </summary>
		public int mapMax;
	}

	private static readonly StageMap[] stageMaps = {
		new StageMap { stageMax = 20, mapMax = 1 },
		new StageMap { stageMax = 20, mapMax = 1 },
	};

	public static Mode CurrentMode = Mode.Normal;

	/// <summary>
	/// Set when the player has just cleared a stage for the first time; the map opens the next one.
	/// </summary>
	public static bool autoNextStageOpen;

	public static StageMap CurrentStageMap
	{
		get
		{
			return stageMaps[(int)CurrentMode];
		}
	}

	public static void SetNextStageMotion()
	{
		autoNextStageOpen = true;
	}

	/// <summary>
	/// The stage select screen of the map, set by it before the map loads.
	/// </summary>
	public static StageSelectManager stageSelectManager;

	/// <summary>
	/// The icons of one world page, in stage order.
	/// </summary>
	public List<StageIcon> stageIconList = new List<StageIcon>();
	public float nextStageMotionTime = 1f;

	void Start()
	{
		int firstStage = WorldManager.GetWorldNumber() * CurrentStageMap.stageMax;
		int total = WorldManager.GetStageTotal();
		List<int> stageStars = WorldManager.GetStageStars();
		StageIcon currentIcon = null;

		for (int i = 0; i < stageIconList.Count; i++) {
			StageIcon icon = stageIconList[i];
			icon.stageNumber = firstStage + i + 1;
			if (icon.stageNumber > total) {
				icon.gameObject.SetActive(false);
				continue;
			}
			int stars = icon.stageNumber <= stageStars.Count ? stageStars[icon.stageNumber - 1] : 0;
			icon.SetView(stars, icon.stageNumber > stageStars.Count + 1);
			if (icon.stageNumber == WorldManager.GetStageNumber()) {
				currentIcon = icon;
			}
		}

		stageSelectManager.targetStageIcon = currentIcon;
		stageSelectManager.stageIcon = currentIcon;

		if (autoNextStageOpen) {
			autoNextStageOpen = false;
			if (currentIcon != null) {
				StartCoroutine(NextStageMotion());
			}
		}
	}

	private IEnumerator NextStageMotion()
	{
		yield return new WaitForSeconds(nextStageMotionTime);
		MainManager.instance.PlaySound(MainManager.SoundType.StageOpen);
		stageSelectManager.SendMessage("SetNextStageReadyWindow");
	}
}
