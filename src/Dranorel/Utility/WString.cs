using System.Text;

namespace Dranorel.Utility
{
	/// <summary>
	/// The inflections that build log keys, prefab paths and sprite names from names in the data.
	/// </summary>
	public static class WString
	{
		/// <summary>
		/// "ice pack" and "Ice Pack" give "IcePack"; words end at spaces and underscores.
		/// </summary>
		public static string Camelize(this string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			StringBuilder sb = new StringBuilder(s.Length);
			bool wordStart = true;
			foreach (char c in s)
			{
				if (char.IsWhiteSpace(c) || c == '_')
				{
					wordStart = true;
					continue;
				}
				sb.Append(wordStart ? char.ToUpperInvariant(c) : c);
				wordStart = false;
			}
			return sb.ToString();
		}

		/// <summary>
		/// "Doctor's Room" gives "doctors_room": lower case, apostrophes dropped, and every other
		/// run of non-alphanumerics becomes one separator.
		/// </summary>
		public static string Slug(this string s, string separator = "_")
		{
			StringBuilder sb = new StringBuilder(s.Length);
			bool gap = false;
			foreach (char c in s.ToLowerInvariant())
			{
				if (char.IsLetterOrDigit(c))
				{
					if (gap && sb.Length > 0)
					{
						sb.Append(separator);
					}
					sb.Append(c);
					gap = false;
				}
				else if (c != '\'')
				{
					gap = true;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// "Ice Pack" gives "icepack".
		/// </summary>
		public static string LowerCaseJoinWord(this string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (!char.IsWhiteSpace(c))
				{
					sb.Append(char.ToLowerInvariant(c));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// "105.db" with ".db" and "" gives "105"; a string without the suffix comes back as it is.
		/// </summary>
		public static string ReplaceSuffix(this string s, string suffix, string replacement)
		{
			if (!s.EndsWith(suffix, System.StringComparison.Ordinal))
			{
				return s;
			}
			return s.Substring(0, s.Length - suffix.Length) + replacement;
		}
	}
}
