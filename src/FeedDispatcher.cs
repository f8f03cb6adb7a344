/*
 * Handles a click by broadcasting its inspector-set feed text and type on the DisplayFeed event,
 * which requires a listener.
 */
using UnityEngine;

using Dranorel;
using Dranorel.Event;

public class FeedDispatcher : MonoBehaviour {
	#region Publiv Vairables
	public string DisplayFeed;
	public Feeder.Type Type;
	#endregion

	public void OnClick ()
	{
		NamedDispatcher<string, Feeder.Type>.Broadcast (Name.DisplayFeed, DisplayFeed, Type, Dranorel.Event.Type.RequireListener);
	}
}
