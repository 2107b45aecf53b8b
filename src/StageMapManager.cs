/*
 * The stage map loaded beside the stage select scene. Its static part carries what the stage
 * select and stage scenes share with it: the map layout of each mode (stages per map page, and the
 * number of Difficult map scenes) and the request to move on to the next stage after a first clear.
 */
using UnityEngine;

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
}
