/*
 * The part of SaveData that follows the player's language setting: the skill texts.
 */
public partial class SaveData
{
	/// <summary>
	/// The skill text of a 0-based skill index in the player's language, or "".
	/// </summary>
	public string GetSkillDescription(int index)
	{
		if (index < 0 || index >= mst_skillList.Count) {
			return string.Empty;
		}
		return MainManager.Japanese(false) ? mst_skillList[index].description : mst_skillList[index].description_en;
	}
}
