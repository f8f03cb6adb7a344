// Stand-in for the engine (UnityEngine): the Mathf and Random statics.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static float Log(float f, float p)
		{
			return (float)Math.Log(f, p);
		}

		// Halves go to the even neighbour.
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}
	}

	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		// From min up to but not including max; min when the range is empty.
		public static int Range(int min, int max)
		{
			return max > min ? _random.Next(min, max) : min;
		}

		// Any value from min to max.
		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}
}
