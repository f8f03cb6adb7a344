// Stand-in for the engine (UnityEngine): Debug, printing "[log] ...", "[warning] ...", "[error] ...".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write("log", message);
		}

		public static void LogWarning(object message)
		{
			Write("warning", message);
		}

		public static void LogError(object message)
		{
			Write("error", message);
		}

		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine("[" + kind + "] " + text);
		}
	}
}
