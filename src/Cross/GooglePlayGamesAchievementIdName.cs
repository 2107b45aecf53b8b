namespace Cross
{
	/// <summary>
	/// The Google Play Games achievements; the names are the first column of the achievement table
	/// (Data/GooglePlayGamesAchievementId.txt).
	/// </summary>
	public enum GooglePlayGamesAchievementIdName
	{
		Stroke1,
		Stroke2,
		Stroke3,
		Eat1,
		Eat2,
		Eat3,
	}
}
