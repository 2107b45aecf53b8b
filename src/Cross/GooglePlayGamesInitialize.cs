using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Unlocks the Google Play Games achievements that the dogs' totals have reached: the strokes and
	/// the meals of all the dogs, against the values of the achievement table. An achievement reached
	/// while logged out is unlocked by UpdateStatus after the login.
	/// </summary>
	public static class GooglePlayGamesInitialize
	{
		private const string TableName = "GooglePlayGamesAchievementId";

		private static readonly GooglePlayGamesAchievementIdName[] StrokeAchievements = {
			GooglePlayGamesAchievementIdName.Stroke1,
			GooglePlayGamesAchievementIdName.Stroke2,
			GooglePlayGamesAchievementIdName.Stroke3,
		};

		private static readonly GooglePlayGamesAchievementIdName[] EatAchievements = {
			GooglePlayGamesAchievementIdName.Eat1,
			GooglePlayGamesAchievementIdName.Eat2,
			GooglePlayGamesAchievementIdName.Eat3,
		};

		/// <summary>
		/// The achievement table read from its tab-separated text (name, id, value), as the editor fills it.
		/// </summary>
		private class Table : GooglePlayGamesAchievementId
		{
			public Table(TextAsset excel)
			{
				this.excel = excel;
				this.OnValidate();
			}
		}

		private static Table table;

		public static void UpdateStatus()
		{
			CheckAchieveStroke();
			CheckAchieveEat();
		}

		public static void CheckAchieveStroke()
		{
			Check(StrokeAchievements, CatManager.StrokeNum);
		}

		public static void CheckAchieveEat()
		{
			Check(EatAchievements, CatManager.EatNum);
		}

		private static void Check(GooglePlayGamesAchievementIdName[] achievements, int count)
		{
			if (!GooglePlayGamesManager.IsLoggedIn)
				return;

			if ((object)table == null)
				table = new Table(Resources.Load<TextAsset>(TableName));

			for (int i = 0, n = achievements.Length; i < n; i++)
			{
				if (count >= table.GetValue(achievements[i]))
				{
					GooglePlayGamesManager.UnlockAchievement(table.GetId(achievements[i]));
				}
			}
		}
	}
}
