/*
 * The part of StageData that follows the stage scene: a test play reads the editor's stage and a
 * user-made stage the one set for it.
 */
public static partial class StageData
{
	static partial void GetPlayStage(ref string[] stage)
	{
		if (NewStageModeManager.CreateFlag) {
			stage = createStageData;
		} else if (NewStageModeManager.TryFlag) {
			stage = tryStageData;
		}
	}
}
