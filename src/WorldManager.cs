/*
 * The stage game's current place: the mode (world), each mode's map page (world number) and the
 * stage picked, plus the stars of each mode. Normal stars live in SaveData.data.stageStars, Difficult
 * and Event1 stars in SaveData.stageStarsData; the other modes keep none.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WorldManager
{
	public enum Mode
	{
		Normal,
		Difficult,
		Event1,
		Saturday_Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
	}

	public class WorldMode
	{
		/// <summary>
		/// The mode of the main stage game, where stages unlock items.
		/// </summary>
		public const Mode GameMode = Mode.Normal;
	}

	/// <summary>
	/// Order of the values of one dog in the server's cat status.
	/// </summary>
	public enum EditCatStatus
	{
		sname,
		stroke,
		eat,
		identity,
		scale,
		couple,
		skill_strenght,
		skill_unlock,
		eType,
		useFlag,
	}

	/// <summary>
	/// One decimal digit of SaveData.data.incentiveParam for each information dialog.
	/// </summary>
	public enum FlexibleFlag
	{
		NotUsed = 0,
		Used = 1,
	}

	/// <summary>
	/// textCode of an information dialog: which single button it shows.
	/// </summary>
	public enum IncentiveCode
	{
		Positive = 1,
		Negative = 2,
	}

	/// <summary>
	/// incentiveType of an information dialog: what its OK button gives.
	/// </summary>
	public enum IncentiveType
	{
		Food = 1,
		Hammer = 2,
		Lightning = 3,
		Jewel = 4,
	}

	/// <summary>
	/// Index of each local notification in MainManager's parameters.
	/// </summary>
	public enum PushParamIndex
	{
		Recover,
		RecoverEnglish,
		RecoverToilet,
		RecoverToiletEnglish,
		RecoverMat,
		RecoverMatEnglish,
		RecoverBaby,
		RecoverBabyEnglish,
	}

	public static Mode worldMode = Mode.Normal;

	/// <summary>
	/// A debug user reports no stars to the server.
	/// </summary>
	public static bool DebugUser = false;

	private static Mode prevWorldMode = Mode.Normal;
	private static int stageNumber = 1;
	private static int[] worldNumber = { -1, -1, -1, -1, -1, -1, -1, -1, -1 };

	public static int GetStageNumber()
	{
		return stageNumber;
	}

	public static void SetStageNumber(int number)
	{
		stageNumber = number;
	}

	/// <summary>
	/// The stage as the server counts it: the stage number, plus 10000 for each mode after Normal.
	/// </summary>
	public static int GetStageNumberAsServer()
	{
		return (int)worldMode * 10000 + stageNumber;
	}

	/// <summary>
	/// The current mode's map page; below 0 until one is chosen.
	/// </summary>
	public static int GetWorldNumber()
	{
		return worldNumber[(int)worldMode];
	}

	public static void SetWorldNumber(int number)
	{
		worldNumber[(int)worldMode] = number;
	}

	public static void SetWorld(Mode mode)
	{
		prevWorldMode = worldMode;
		worldMode = mode;
	}

	public static void SetPrevWorld()
	{
		worldMode = prevWorldMode;
	}

	/// <summary>
	/// The stars of the current mode, one entry for each stage played, in stage order.
	/// </summary>
	public static List<int> GetStageStars()
	{
		return GetStageStars(worldMode);
	}

	public static int GetStageStarsCount()
	{
		return GetStageStars().Count;
	}

	/// <summary>
	/// The number of stages of the current mode.
	/// </summary>
	public static int GetStageTotal()
	{
		return StageData.GetStageTotal(worldMode);
	}

	public static int getStageStarsNum()
	{
		return getStageStarsNum(worldMode);
	}

	public static int getStageStarsNum(Mode mode)
	{
		int total = 0;
		List<int> stars = GetStageStars(mode);
		for (int i = 0; i < stars.Count; i++) {
			total += stars[i];
		}
		return total;
	}

	public static int getStageStarsNumAll()
	{
		return getStageStarsNum(Mode.Normal) + getStageStarsNum(Mode.Difficult) + getStageStarsNum(Mode.Event1);
	}

	/// <summary>
	/// Stores the stars of the current mode, keeping for each stage the best of the stored and the
	/// given stars, writes the stage's stars to the stage table and saves.
	/// </summary>
	public static void SaveStarData(List<int> stars, int stageNumber, int starTotal)
	{
		List<int> stageStars = GetStageStars();
		for (int i = 0; i < stars.Count; i++) {
			if (i < stageStars.Count) {
				stageStars[i] = System.Math.Max(stageStars[i], stars[i]);
			} else {
				stageStars.Add(stars[i]);
			}
		}
		if (worldMode == Mode.Normal || worldMode == Mode.Difficult || worldMode == Mode.Event1) {
			SaveData.instance.StageSave(GetModeType(worldMode), stageNumber, starTotal);
		}
		SaveData.instance.Save();
	}

	private static List<int> GetStageStars(Mode mode)
	{
		switch (mode) {
		case Mode.Normal:
			return SaveData.instance.data.stageStars;
		case Mode.Difficult:
			return SaveData.instance.stageStarsData.difficult;
		case Mode.Event1:
			return SaveData.instance.stageStarsData.eventStage1;
		default:
			return new List<int>();
		}
	}

	/// <summary>
	/// The stage table's mode type: 0 Normal, 1 Difficult, 2 Event.
	/// </summary>
	private static int GetModeType(Mode mode)
	{
		switch (mode) {
		case Mode.Difficult:
			return 1;
		case Mode.Event1:
			return 2;
		default:
			return 0;
		}
	}
}
