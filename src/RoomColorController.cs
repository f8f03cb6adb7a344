/*
 * Colours a room's lower, upper and center sprites from hex palettes indexed by RC.ColorID. Start
 * sets all three to one light blue. Update parses a palette entry whenever ColorID changes to a
 * valid index. FixedUpdate then keeps writing the parsed colours.
 */
using UnityEngine;
using Dranorel;

public class RoomColorController : MonoBehaviour {

	public RoomController RC;
	public Color UpperRoomColour;
	public Color LowerRoomColour;
	public Color CenterRoomColour;
	
	/// <summary>
	/// -1 means no set parsed yet, so FixedUpdate leaves the colours from Start.
	/// </summary>
	private int _colorID = -1;
	private string[] _color_upper = {"928FDD", "F3CA99", "F4EC81", "94F3EF", "30B3E9", "E7C151", "E7FFA7", "E17D5F", "53CAD4", "91EAAA"};
	private string[] _color_center = {"5FBEB7", "6081EC", "C1C8D5", "F91C1D", "81CD48", "ECDCBB", "F86130", "FFF884", "D4C9AD", "DDD900"};
	private string[] _color_lower = {"9A4F59", "D06048", "585246", "7271A0", "FFF155", "C7935F", "2599BE", "87A3CC", "EFE6D2", "00A499"};
	
	
	// Update is called once per frame
	void Update () {
	
		// An out-of-range id keeps the previous set. Bounds use _color_upper, and all three arrays
		// hold 10 entries.
		if(RC.ColorID >= _color_upper.Length || RC.ColorID < 0 || _colorID == RC.ColorID)
			return;
		
		string upperColor = _color_upper[RC.ColorID];
		string centerColor = _color_center[RC.ColorID];
		string lowerColor = _color_lower[RC.ColorID];
		
		if(centerColor.Length == 0 || lowerColor.Length == 0 || upperColor.Length == 0)
		{
			Debug.LogError("Color ID "+ RC.ColorID +" not avaliable in configs \n"+"color_center:"+centerColor+"\n"+"color_upper:"+upperColor+"\n"+"color_lower:"+lowerColor+"\n");
			return;
		}
		
		// Each colour is parsed from the hex string starting at position 0.
		UpperRoomColour = NGUITools.ParseColor(upperColor, 0);
		CenterRoomColour = NGUITools.ParseColor(centerColor, 0);
		LowerRoomColour = NGUITools.ParseColor(lowerColor, 0);
		
		_colorID = RC.ColorID;
	}
	
	/// <summary>
	/// Once a colour set is parsed, colours are written every fixed step, so values set elsewhere on
	/// these sprites are overwritten.
	/// </summary>
	void FixedUpdate()
	{
		if(_colorID < 0)
			return;
		RC.LowerRoom.color = LowerRoomColour;
		RC.UpperRoom.color = UpperRoomColour;
		RC.CenterRoom.color = CenterRoomColour;
	}

	void Start () {
		// All three sprites share this light blue until a palette set is parsed.
		RC.LowerRoom.color = new Color(0.5882f, 0.9137f, 1);
		RC.UpperRoom.color = new Color(0.5882f, 0.9137f, 1);
		RC.CenterRoom.color = new Color(0.5882f, 0.9137f, 1);
	}
}
