using System.Collections.Generic;
using Dranorel;
using Dranorel.Utility;

namespace Host
{
	/// <summary>
	/// The sprite names the blank atlas holds: the fixed ones the code names and the ones it builds from the game
	/// database's names.
	/// </summary>
	static class Sprites
	{
		public static readonly string[] Fixed =
		{
			"ui_button_open_2731x1536", "ui_button_pause_2731x1536", "ui_button_play_2731x1536",
			"mgui_global_tick_002_2731x1536", "quest_icon_blinkicon_2731x1536",
			"icn_eff_basic_2731x1536", "icon_symptom",
			"icon_face_happy", "icon_face_neutral", "icon_face_angry",
		};

		static UIAtlas _filled;

		/// <summary>
		/// Adds the names built from the database; the game scene reads it in its own Awake calls too.
		/// </summary>
		public static void FromData()
		{
			if (_filled == Art.Atlas)
			{
				return;
			}
			_filled = Art.Atlas;
			List<string> names = _filled.spriteNames;
			foreach (string name in Column("SELECT name FROM diseases", "name"))
			{
				names.Add("icon_disease_" + name.Slug("_"));
			}
			foreach (string name in Column("SELECT name FROM disease_categories", "name"))
			{
				names.Add("icon_disease_category_" + name.Slug("_"));
			}
			foreach (string name in Column("SELECT name FROM symptoms", "name"))
			{
				names.Add("icon_symptom_" + name.Slug("_"));
			}
			foreach (string name in Column("SELECT name FROM treatments", "name"))
			{
				names.Add("item_" + name.LowerCaseJoinWord() + "_2731x1536");
			}
			foreach (string name in Column("SELECT name FROM rooms", "name"))
			{
				names.Add("icn_" + name.Slug("_") + "_2731x1536");
			}
			foreach (string name in Column("SELECT name FROM room_categories", "name"))
			{
				names.Add("mgui_building_icon" + name.Slug("_") + "room_2731x1536");
			}
			foreach (string column in new string[] { "image", "icon1", "icon2", "icon3", "icon4" })
			{
				foreach (string name in Column("SELECT " + column + " FROM rooms", column))
				{
					if (name.Length > 0 && !names.Contains(name))
					{
						names.Add(name);
					}
				}
			}
		}

		static List<string> Column(string sql, string column)
		{
			List<string> values = new List<string>();
			foreach (Dictionary<string, object> row in WSql.Exec(sql))
			{
				values.Add(row[column] as string ?? string.Empty);
			}
			return values;
		}
	}
}
