/*
 * The stage layouts. The built-in stages of a mode ship as Data/Stage<Mode>.txt, in the text
 * form that the stage editor exports: for each stage "numX", "numY", "2-star score",
 * "3-star score", then the block rows joined by +, each field closed by a comma. A test play
 * (NewStageModeManager.TryFlag) reads the editor's stage and a user-made stage
 * (NewStageModeManager.CreateFlag) the one set for it, whatever the stage index.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StageData
{
	public enum DataOffset
	{
		numX = 0,
		numY = 1,
		TwoStarScore = 2,
		ThreeStarScore = 3,
		Blocks = 4,
		Total = 5,
	}

	public static bool EndlessEventFlag;
	public static bool EventTicketFlag;
	public static bool NotUpdateFlag;
	public static bool OldMapEventFlag;
	public static bool OldMapFlag;

	public static int stageNumber;

	/// <summary>
	/// The editor's empty 14 x 17 grid.
	/// </summary>
	private static readonly string[] EmptyStage = { "14", "17", "0", "0", new string('0', 14 * 17) };

	private static readonly Dictionary<WorldManager.Mode, string[]> stageTable = new Dictionary<WorldManager.Mode, string[]>();

	private static string[] tryStageData = EmptyStage;
	private static string[] createStageData = EmptyStage;

	public static string Get(int stageIndex, DataOffset offset)
	{
		if (NewStageModeManager.CreateFlag) {
			return createStageData[(int)offset];
		} else if (NewStageModeManager.TryFlag) {
			return tryStageData[(int)offset];
		}
		return GetStageTable(WorldManager.worldMode)[stageIndex * (int)DataOffset.Total + (int)offset];
	}

	/// <summary>
	/// The number of built-in stages of a mode.
	/// </summary>
	public static int GetStageTotal(WorldManager.Mode mode)
	{
		return GetStageTable(mode).Length / (int)DataOffset.Total;
	}

	public static void SetTryStageData(string data)
	{
		tryStageData = Parse(data);
	}

	public static void ClearTryStageData()
	{
		tryStageData = EmptyStage;
	}

	public static void SetCreateStageData(string data)
	{
		createStageData = Parse(data);
	}

	private static string[] GetStageTable(WorldManager.Mode mode)
	{
		string[] table;
		if (!stageTable.TryGetValue(mode, out table)) {
			TextAsset asset = Resources.Load<TextAsset>("Stage" + mode);
			table = asset != null ? Parse(asset.text) : new string[0];
			stageTable[mode] = table;
		}
		return table;
	}

	/// <summary>
	/// Splits exported stage text into its fields (the same reading as UserStage), dropping the
	/// empty field after the last comma.
	/// </summary>
	private static string[] Parse(string data)
	{
		string text = data.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("+", string.Empty).Replace("\"", string.Empty);
		List<string> fields = new List<string>(text.Split(','));
		if (fields.Count % (int)DataOffset.Total == 1 && fields[fields.Count - 1].Trim().Length == 0) {
			fields.RemoveAt(fields.Count - 1);
		}
		return fields.ToArray();
	}
}
