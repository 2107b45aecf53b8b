/*
 * Holds a table that maps each GooglePlayGamesAchievementIdName to an id string and an int value.
 * The table is rebuilt from a tab-separated text asset each time the asset is validated in the
 * editor. Lookups scan the serialized list in order and return the first match, or an empty string
 * or zero when there is none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cross
{
	public class GooglePlayGamesAchievementId : ScriptableObject
	{
		[System.Serializable]
		public class Data
		{
			public GooglePlayGamesAchievementIdName name;
			public string id;
			public int value;

			public Data(GooglePlayGamesAchievementIdName name, string id, int value)
			{
				this.name = name;
				this.id = id;
				this.value = value;
			}
		}

		[SerializeField]
		protected TextAsset excel;
		[SerializeField]
		protected List<Data> data = new List<Data>();

		protected void OnValidate()
		{
			if (this.excel == null)
				return;

			// Carriage returns are stripped so that CRLF and LF files split the same way. Each
			// non-empty line needs three tab-separated columns: an enum member name, an id, and an
			// integer. For example, a line whose third column is 10 gives value 10. Enum.Parse and
			// int.Parse throw on an unknown name or a non-numeric value.
			string[] row = this.excel.text.Replace("\r", string.Empty).Split(new string[] { "\n" }, StringSplitOptions.None);
			this.data = new List<Data>();
			for (int i = 0, n = row.Length; i < n; i++)
			{
				if (string.IsNullOrEmpty(row[i]))
					continue;

				string[] col = row[i].Split(new string[] { "\t" }, StringSplitOptions.None);
				this.data.Add(new Data(
					(GooglePlayGamesAchievementIdName)Enum.Parse(typeof(GooglePlayGamesAchievementIdName), col[0]),
					col[1],
					int.Parse(col[2])
				));
			}
		}

		public string GetId(GooglePlayGamesAchievementIdName name)
		{
			if (this.data == null || this.data.Count <= 0)
				return string.Empty;

			for (int i = 0, n = this.data.Count; i < n; i++)
			{
				if (this.data[i] == null)
					continue;

				// Duplicate names are allowed in the list, and the earliest entry wins.
				if (this.data[i].name == name)
					return this.data[i].id;
			}

			return string.Empty;
		}

		public int GetValue(GooglePlayGamesAchievementIdName name)
		{
			if (this.data == null || this.data.Count <= 0)
				return 0;
			
			for (int i = 0, n = this.data.Count; i < n; i++)
			{
				if (this.data[i] == null)
					continue;
				
				if (this.data[i].name == name)
					return this.data[i].value;
			}
			
			return 0;
		}
	}
}
