using System;
using System.Collections.Generic;
using System.IO;
using Dranorel;
using Host;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A test that plays through the player's scenes, from a fresh launch in a save folder of its own.
	/// </summary>
	public abstract class PlayTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

		protected PlayTest()
		{
			Player.Start(Folder);
		}

		public void Dispose()
		{
			Engine.Clear();
			if (Directory.Exists(Folder))
			{
				Directory.Delete(Folder, true);
			}
		}

		/// <summary>
		/// Typed commands, in order; each must leave the player running.
		/// </summary>
		protected static void Do(params string[] commands)
		{
			foreach (string command in commands)
			{
				Assert.True(Player.Do(command), command);
			}
		}

		/// <summary>
		/// From the main menu, a new profile through the intro and the character selection, into the game scene.
		/// </summary>
		protected static void NewGame(string name = "Alice", bool tutorial = false)
		{
			Do("wait 3", "click Play", "click Skip", "click Male", "type " + name, "click Start", tutorial ? "click Accept" : "click Deny", "wait 2");
			Assert.Equal(Dranorel.Apps.LoadSceneName, Application.loadedLevelName);
		}

		/// <summary>
		/// A new game whose first quest's card is put away with a click, leaving the night before the first day.
		/// </summary>
		protected static void Night()
		{
			NewGame();
			Do("click QuestMenu");
			Assert.Equal(Games.State.Type.BUILDING_PHASE, Games.State.Current);
			Assert.False(Dranorel.Apps.MenuActive);
		}

		/// <summary>
		/// A second launch in the same save folder, past the splash.
		/// </summary>
		protected void Relaunch()
		{
			Player.Start(Folder);
			Do("click PellaRaSplash");
		}

		/// <summary>
		/// A second launch in the same save folder whose Play continues the current profile into the game scene.
		/// </summary>
		protected void Continue()
		{
			Relaunch();
			Do("click Play", "wait 2");
			Assert.Equal(Dranorel.Apps.LoadSceneName, Application.loadedLevelName);
		}

		/// <summary>
		/// The profile's player DB, once the game has made it.
		/// </summary>
		protected static string PlayerDb
		{
			get { return Path.Combine(Apps.Paths.Public, Configure.GetString("DB.Player")); }
		}

		protected static string GameDb
		{
			get { return Apps.Paths.Private + WSql.GameDBName; }
		}

		/// <summary>
		/// Runs the query on the database file with the values bound to @0, @1...; gives the first column of the rows.
		/// </summary>
		protected static List<object> Sql(string db, string query, params object[] values)
		{
			List<object> rows = new List<object>();
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + db))
			using (SqliteCommand cmd = new SqliteCommand(query, connection))
			{
				connection.Open();
				for (int i = 0; i < values.Length; i++)
				{
					cmd.Parameters.AddWithValue("@" + i, values[i]);
				}
				using (SqliteDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						rows.Add(reader[0]);
					}
				}
			}
			return rows;
		}

		/// <summary>
		/// Taps a patient (part "/Emoticon": its bubble) by the name the player gives the n-th patient.
		/// </summary>
		protected static void Tap(Patient patient, string part = "")
		{
			int n = 0;
			foreach (Transform t in patient.transform.parent)
			{
				n += t.name == patient.name ? 1 : 0;
				if (t == patient.transform)
				{
					break;
				}
			}
			Do("click Patient" + part + "#" + n);
		}

		/// <summary>
		/// Waits for a patient waiting to be seen.
		/// </summary>
		protected static Patient NextPatient()
		{
			for (int i = 0; i < 60; i++)
			{
				foreach (Patient patient in GameObject.Find("People").GetComponentsInChildren<Patient>())
				{
					if (patient.CurrentState == Patient.State.IDLE || patient.CurrentState == Patient.State.WONDER)
					{
						return patient;
					}
				}
				Do("wait 1");
			}
			throw new Xunit.Sdk.XunitException("no patient came");
		}

		/// <summary>
		/// What the action prints.
		/// </summary>
		public static string Printed(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return printed.ToString();
		}

		/// <summary>
		/// Whether an active object of that name is in the scene.
		/// </summary>
		protected static bool Shown(string name)
		{
			return GameObject.Find(name) != null;
		}

		/// <summary>
		/// The text of the label of that name.
		/// </summary>
		protected static string Text(string label)
		{
			return GameObject.Find(label).GetComponent<UILabel>().text;
		}
	}
}
