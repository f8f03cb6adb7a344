// Stand-in for the UI plug-in: UIInput, a text field the player types into through Type and Submit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);
	public delegate void OnSubmit(string inputString);

	public Validator validator;
	public OnSubmit onSubmit;

	// Shows the text when set.
	public UILabel label;

	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null)
			{
				label.text = mText;
			}
		}
	}

	// Host API: the player types characters; each goes through the validator, which may drop it by returning '\0'.
	public void Type(string input)
	{
		string result = mText;
		foreach (char ch in input)
		{
			char c = validator != null ? validator(result, ch) : ch;
			if (c != '\0')
			{
				result += c;
			}
		}
		text = result;
	}

	// Host API: the player presses return.
	public void Submit()
	{
		if (onSubmit != null)
		{
			onSubmit(mText);
		}
	}
}
