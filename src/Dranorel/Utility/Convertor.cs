using System;
using System.Globalization;

namespace Dranorel.Utility
{
	/// <summary>
	/// Rebuilds typed values from a type and a text, and reads numbers from whatever box they come
	/// in. Every database value passes through getTypeValue: integers come back as int, reals as
	/// float.
	/// </summary>
	public static class Convertor
	{
		/// <summary>
		/// typeName is a .NET type name, as the database reader's values give it. DBNull gives null;
		/// an unknown type gives the text back.
		/// </summary>
		public static object getTypeValue(string typeName, string value)
		{
			switch (typeName)
			{
			case "System.Int64":
				return GetTypeValue(Type.Integer, value);
			case "System.Double":
			case "System.Single":
				return GetTypeValue(Type.Float, value);
			case "System.DBNull":
				return null;
			default:
				return value;
			}
		}

		public static object GetTypeValue(Type type, string value)
		{
			switch (type)
			{
			case Type.Integer:
				return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
			case Type.Float:
				// The reader writes reals in the current culture; invariant text is read first.
				float f;
				if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				{
					return f;
				}
				return float.Parse(value, NumberStyles.Float, CultureInfo.CurrentCulture);
			default:
				return value;
			}
		}

		/// <summary>
		/// Reals are truncated; null gives 0.
		/// </summary>
		public static int ToInt(object o)
		{
			if (o is float || o is double)
			{
				return (int)Convert.ToDouble(o);
			}
			return Convert.ToInt32(o, CultureInfo.InvariantCulture);
		}

		public static float ToFloat(this object o)
		{
			return Convert.ToSingle(o, CultureInfo.InvariantCulture);
		}

		public static object ToObject(string value)
		{
			return value;
		}

		public static object ToObject(int value)
		{
			return value;
		}

		public static object ToObject(float value)
		{
			return value;
		}

		public static object ToObject(bool value)
		{
			return value;
		}
	}
}
