/*
 * Runs raw SQLite queries and returns each result row as a dictionary from column name to value.
 * Exec opens the game database read-only and gets its file name from GameDBName. GameDBName reads
 * the config key DB.Game, or else picks the largest numeric .db file name in the private path and
 * stores it. ExecUser opens the writable player database named by DB.Player in the public path.
 * When that file does not exist, it first copies a skeleton in, and it returns rows only for
 * SELECT statements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Mono.Data.Sqlite;
using Dranorel.Utility;

namespace Dranorel 
{
	public class WSql {
		public WSql(){}

		public static string GameDBName {
			get {
				if (Configure.HasKey("DB.Game")) return Configure.GetString("DB.Game");
				// The scan runs only while DB.Game is unset; its result is stored below, so later
				// calls return the stored name.
				string[] gamedbs = Directory.GetFiles(Apps.Paths.Private, "*.db");
				ulong largest = 0;
				foreach (string gamedb in gamedbs) {
					string gvalue = Path.GetFileName(gamedb).ReplaceSuffix(".db", string.Empty);
					// Names of up to 14 characters are parsed by Convert.ToUInt64, which throws on
					// any non-digit; longer names are skipped. Files 100.db and 250.db give
					// 250.db, and no match gives 0.db.
					if (gvalue.Length <= 14) {
						ulong check = Convert.ToUInt64(gvalue);
						if (check > largest) largest = check;
					}
				}		
				string dbName = largest+".db";
			Configure.SetString ("DB.Game", dbName);
				return dbName;
			}
		}

		public static List<Dictionary<string, object>> Exec(string query) {
			SqliteConnectionStringBuilder cnbuilder = new SqliteConnectionStringBuilder();
			// The path is joined by concatenation, so Apps.Paths.Private must already end with a
			// separator.
			cnbuilder.DataSource = Apps.Paths.Private + WSql.GameDBName;
			cnbuilder.ReadOnly = true;
			cnbuilder.PageSize = 4096;
			cnbuilder.CacheSize = 10000;
			cnbuilder.JournalMode = SQLiteJournalModeEnum.Persist;
			cnbuilder.SyncMode = SynchronizationModes.Off; 
			cnbuilder.UseUTF16Encoding = true;
			List<Dictionary<string,object>> table = new List<Dictionary<string,object>>();
			Dictionary<string,object> rowValue;

			using (SqliteConnection connection = new SqliteConnection(cnbuilder.ToString())) 
			{
				connection.Open();
				using (SqliteCommand cmd = new SqliteCommand(query, connection))
				{
					using (SqliteDataReader datareader = cmd.ExecuteReader()) 
					{
						while (datareader.Read()) {
							if (datareader.HasRows) {
								rowValue = new Dictionary<string, object>();
								// Each row becomes a new dictionary keyed by column name, so
								// duplicate column names make Add throw; values are rebuilt by
								// Convertor.getTypeValue from each cell's runtime type name and
								// string form.
								for (int i = datareader.VisibleFieldCount, j = 0; j < i; j++) {
									string fname = datareader.GetName(j);
									object value = Convertor.getTypeValue((datareader[fname]).GetType().ToString(), (datareader[fname]).ToString());
									rowValue.Add(fname, value);
								}
								table.Add(rowValue);
							}
						}
					}
				}
			}
			// A query with no rows gives an empty list, not null.
			return table;
		}

        public static List<Dictionary<string, object>> ExecUser(string query)
        {
            string source = Apps.Paths.Private;
            string target = Apps.Paths.Public;
            string skelton = "Skeleton/users.sqlite";
            string playerDb = Path.Combine(target, Configure.GetString("DB.Player"));
            string skeletonDb = Path.Combine(source, skelton);
            // The skeleton is copied only when the player file is absent, so an existing player
            // database is not replaced here.
            if (File.Exists(skeletonDb) && !File.Exists(playerDb))
            {
                try
                {
                    File.Copy(skeletonDb, playerDb, true);
                }
                catch
                {
                    // Any copy failure becomes a SystemException naming both paths; the original
                    // exception is not kept.
                    throw new SystemException("ERROR: the file failed to be copied to public path " + playerDb + " from source " + skeletonDb);
                }
            }
            SqliteConnectionStringBuilder cnbuilder = new SqliteConnectionStringBuilder();
            cnbuilder.DataSource = playerDb;
            cnbuilder.ReadOnly = false;

            using (SqliteConnection connection = new SqliteConnection(cnbuilder.ToString()))
            {
                connection.Open();
                using (SqliteCommand cmd = new SqliteCommand(query, connection))
                {
                    List<Dictionary<string, object>> table = new List<Dictionary<string, object>>();
                    // Case-insensitive prefix test: a statement with leading whitespace, or any
                    // reading statement not starting with SELECT, takes the non-query branch.
                    if (query.ToUpper().StartsWith("SELECT"))
                    {
                        Dictionary<string, object> rowValue;                        
                        using (SqliteDataReader datareader = cmd.ExecuteReader())
                        {
                            while (datareader.Read())
                            {
                                if (datareader.HasRows)
                                {
                                    rowValue = new Dictionary<string, object>();
                                    for (int i = datareader.VisibleFieldCount, j = 0; j < i; j++)
                                    {
                                        string fname = datareader.GetName(j);
                                        object value = Convertor.getTypeValue(datareader[fname].GetType().ToString(), datareader[fname].ToString());
                                        rowValue.Add(fname, value);
                                    }
                                    table.Add(rowValue);
                                }
                            }
                        }
                        return table;
                    }
                    else
                    {
                        cmd.ExecuteNonQuery();
                        // Non-SELECT statements return null rather than an empty list, so callers
                        // must check for it.
                        return null;
                    }
                }
            }
        }
	}
}
