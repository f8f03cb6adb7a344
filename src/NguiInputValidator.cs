/// <summary>
/// Validators for the UI plug-in's inputs: each returns the character to add, or 0 to refuse it.
/// </summary>
public static class NguiInputValidator
{
	/// <summary>
	/// ASCII letters and digits only, so a player name is usable as a folder and file name.
	/// </summary>
	public static char AlphaNumericWithoutSpace(string text, char ch)
	{
		if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9'))
		{
			return ch;
		}
		return (char)0;
	}
}
