/*
 * One SQLite database file under Application.persistentDataPath. Each call opens its own
 * connection, and values always travel as parameters (@p0, @p1, ... in the order given).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace ZDatabase
{
	public class DBManager
	{
		private readonly string connectionString;

		public readonly bool created;

		public DBManager(string fileName)
		{
			string path = Path.Combine(Application.persistentDataPath, fileName);
			// True only when no file is at the path before this database is first opened, so a
			// caller can tell that its tables still need creating.
			created = !File.Exists(path);
			// Pooling is off, so disposing each connection closes the file instead of keeping it
			// open in a pool.
			connectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
		}

		public int Execute(string sql, params object[] values)
		{
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = CreateCommand(connection, sql, values))
			{
				return command.ExecuteNonQuery();
			}
		}

		public object Scalar(string sql, params object[] values)
		{
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = CreateCommand(connection, sql, values))
			{
				object result = command.ExecuteScalar();
				// A NULL column comes back as null rather than DBNull; a query that returns no
				// rows also gives null.
				return result == DBNull.Value ? null : result;
			}
		}

		public List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
		{
			List<T> list = new List<T>();
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = CreateCommand(connection, sql, values))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read()) {
					// read runs once per row while the reader sits on that row, so it must copy
					// values out and not keep the reader.
					list.Add(read(reader));
				}
			}
			return list;
		}

		/// <summary>
		/// Runs the statement once for each row of values, in one transaction.
		/// </summary>
		public void ExecuteAll(string sql, List<object[]> rows)
		{
			using (SqliteConnection connection = Open())
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				for (int i = 0; i < rows.Count; i++) {
					using (SqliteCommand command = CreateCommand(connection, sql, rows[i])) {
						// Every row's command joins the one transaction; if any row throws, Commit
						// is never reached and disposal rolls back every earlier row.
						command.Transaction = transaction;
						command.ExecuteNonQuery();
					}
				}
				transaction.Commit();
			}
		}

		private SqliteConnection Open()
		{
			SqliteConnection connection = new SqliteConnection(connectionString);
			connection.Open();
			return connection;
		}

		private static SqliteCommand CreateCommand(SqliteConnection connection, string sql, object[] values)
		{
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = sql;
			for (int i = 0; i < values.Length; i++) {
				// Parameters are named by position: Execute("UPDATE t SET a=@p0 WHERE id=@p1",
				// null, 5) binds @p0 to SQL NULL and @p1 to 5.
				command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
			}
			return command;
		}
	}
}
