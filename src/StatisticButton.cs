/*
 * Sets fixed room, ability and position values for the Filing Room menu button.
 */
using UnityEngine;

public class StatisticButton : IRoomMenuButton
{
	protected override void Start()
	{
		base.Start();
		StickyPosition = 300;
		RoomID = 15;
		AbilityID = 1;
		RoomName = "Filing Room";
	}
}
