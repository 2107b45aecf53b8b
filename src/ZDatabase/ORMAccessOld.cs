/*
 * Reads the progress of the previous app from its database (old.db in
 * Application.persistentDataPath), when one is there. It is never written.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using ZDatabase.Definition;

namespace ZDatabase
{
	[Serializable]
	public class ORMAccessOld
	{
		/// <summary>
		/// The stage the player had reached in the previous app (its stages before it are
		/// cleared), or 0 when there is no such database.
		/// </summary>
		public int GetStage()
		{
			string path = Path.Combine(Application.persistentDataPath, DBName.Old);
			if (!File.Exists(path)) {
				return 0;
			}
			string connectionString = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString();
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = "SELECT MAX(stage_no) FROM Tbl_Stage";
					object result = command.ExecuteScalar();
					return result == null || result == DBNull.Value ? 0 : Convert.ToInt32(result);
				}
			}
		}
	}
}
