/*
 * The master database (master.db): dog kinds, skills, mix patterns and furniture. Its tables are
 * filled at the first start from the CSV files shipped in Data/ (one header line, then one row a
 * line, comma separated).
 */
using UnityEngine;
using System.Collections.Generic;
using ZDatabase;
using ZDatabase.Datas;
using ZDatabase.Definition;

public class ORMAccessMst
{
	public DBManager dbManager;

	public ORMAccessMst()
	{
		DBManager manager = new DBManager(DBName.Master);
		manager.Execute("CREATE TABLE IF NOT EXISTS Mst_Cat (id INTEGER PRIMARY KEY, stage_no INTEGER NOT NULL, need_stroke INTEGER NOT NULL, need_eat INTEGER NOT NULL, pattern_id INTEGER NOT NULL, condition_patterns1 INTEGER NOT NULL, name TEXT NOT NULL, name_en TEXT NOT NULL, skill_id INTEGER NOT NULL, skill_score_id INTEGER NOT NULL, skill_value INTEGER NOT NULL, image_id INTEGER NOT NULL)");
		manager.Execute("CREATE TABLE IF NOT EXISTS Mst_Skill (id INTEGER PRIMARY KEY, description TEXT NOT NULL, description_en TEXT NOT NULL)");
		manager.Execute("CREATE TABLE IF NOT EXISTS Mst_Mix (pattern_id INTEGER NOT NULL, born_id INTEGER NOT NULL, probability INTEGER NOT NULL)");
		manager.Execute("CREATE TABLE IF NOT EXISTS Mst_Item (category INTEGER NOT NULL, item_id INTEGER NOT NULL, name TEXT NOT NULL, name_en TEXT NOT NULL, price INTEGER NOT NULL, unlock_level INTEGER NOT NULL, PRIMARY KEY (category, item_id))");
		if (manager.created) {
			Fill(manager, "Mst_Cat", "INSERT INTO Mst_Cat (id, stage_no, need_stroke, need_eat, pattern_id, condition_patterns1, name, name_en, skill_id, skill_score_id, skill_value, image_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)");
			Fill(manager, "Mst_Skill", "INSERT INTO Mst_Skill (id, description, description_en) VALUES (@p0, @p1, @p2)");
			Fill(manager, "Mst_Mix", "INSERT INTO Mst_Mix (pattern_id, born_id, probability) VALUES (@p0, @p1, @p2)");
			Fill(manager, "Mst_Item", "INSERT INTO Mst_Item (category, item_id, name, name_en, price, unlock_level) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)");
		}
		dbManager = manager;
	}

	/// <summary>
	/// The dog kinds whose stage_no is this route.
	/// </summary>
	public List<Mst_Cat> GetMstCatStageConditionAll(ORMAccess.UseFlagType condition)
	{
		return dbManager.Query("SELECT id, stage_no, need_stroke, need_eat, pattern_id, condition_patterns1, name, name_en, skill_id, skill_score_id, skill_value, image_id FROM Mst_Cat WHERE stage_no = @p0 ORDER BY id", ReadCat, (int)condition);
	}

	/// <summary>
	/// Every dog kind, in id order.
	/// </summary>
	public List<Mst_Cat> GetMstCatAll()
	{
		return dbManager.Query("SELECT id, stage_no, need_stroke, need_eat, pattern_id, condition_patterns1, name, name_en, skill_id, skill_score_id, skill_value, image_id FROM Mst_Cat ORDER BY id", ReadCat);
	}

	/// <summary>
	/// Every skill, in id order.
	/// </summary>
	public List<Mst_Skill> GetMstSkillAll()
	{
		return dbManager.Query("SELECT id, description, description_en FROM Mst_Skill ORDER BY id", reader => new Mst_Skill {
			id = reader.GetInt32(0),
			description = reader.GetString(1),
			description_en = reader.GetString(2),
		});
	}

	/// <summary>
	/// Every possible puppy of every mix pattern, by pattern.
	/// </summary>
	public List<Mst_Mix> GetMstMixAll()
	{
		return dbManager.Query("SELECT pattern_id, born_id, probability FROM Mst_Mix ORDER BY pattern_id, rowid", reader => new Mst_Mix {
			pattern_id = reader.GetInt32(0),
			born_id = reader.GetInt32(1),
			probability = reader.GetInt32(2),
		});
	}

	/// <summary>
	/// The furniture of one category, in item_id order.
	/// </summary>
	public List<Mst_Item> GetMstItemList(ORMAccess.CategoryType category)
	{
		return dbManager.Query("SELECT category, item_id, name, name_en, price, unlock_level FROM Mst_Item WHERE category = @p0 ORDER BY item_id", reader => new Mst_Item {
			category = reader.GetInt32(0),
			item_id = reader.GetInt32(1),
			name = reader.GetString(2),
			name_en = reader.GetString(3),
			price = reader.GetInt32(4),
			unlock_level = reader.GetInt32(5),
		}, (int)category);
	}

	private static Mst_Cat ReadCat(Microsoft.Data.Sqlite.SqliteDataReader reader)
	{
		return new Mst_Cat {
			id = reader.GetInt32(0),
			stage_no = reader.GetInt32(1),
			need_stroke = reader.GetInt32(2),
			need_eat = reader.GetInt32(3),
			pattern_id = reader.GetInt32(4),
			condition_patterns1 = reader.GetInt32(5),
			name = reader.GetString(6),
			name_en = reader.GetString(7),
			skill_id = reader.GetInt32(8),
			skill_score_id = reader.GetInt32(9),
			skill_value = reader.GetInt32(10),
			image_id = reader.GetInt32(11),
		};
	}

	/// <summary>
	/// Inserts the rows of Data/NAME.csv; the header line is skipped.
	/// </summary>
	private static void Fill(DBManager manager, string name, string insert)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
		List<object[]> rows = new List<object[]>();
		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Length > 0) {
				rows.Add(lines[i].Split(','));
			}
		}
		manager.ExecuteAll(insert, rows);
	}
}
