using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The mouse: the cursor moved to a screen point (where it stays), the wheel turned for a while.
	/// </summary>
	static class Pointer
	{
		/// <summary>
		/// "x y" in screen pixels, from the bottom left.
		/// </summary>
		public static void Move(string args)
		{
			string[] parts = args.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (parts.Length != 2 || !Parse(parts[0], out x) || !Parse(parts[1], out y))
			{
				Console.WriteLine("[player] mouse needs x and y in pixels");
				return;
			}
			Input.SetMousePosition(new Vector3(Mathf.Clamp(x, 0f, Screen.width - 1), Mathf.Clamp(y, 0f, Screen.height - 1), 0f));
		}

		/// <summary>
		/// "amount [seconds]": up (positive) or down (negative), held for the seconds (one frame if none).
		/// </summary>
		public static void Scroll(string args, float step)
		{
			string[] parts = args.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float amount, seconds = step;
			if (parts.Length == 0 || !Parse(parts[0], out amount) || (parts.Length > 1 && !Parse(parts[1], out seconds)))
			{
				Console.WriteLine("[player] scroll needs an amount (and seconds)");
				return;
			}
			Input.SetAxis("Mouse ScrollWheel", amount);
			Engine.Run(Math.Max(seconds, step), step);
			Input.SetAxis("Mouse ScrollWheel", 0f);
		}

		public static bool Parse(string text, out float value)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}
	}
}
