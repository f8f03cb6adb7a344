/*
 * Sets this menu button's room id, ability id and display name after the base startup runs.
 */
using UnityEngine;

public class EmergencyButton : IRoomMenuButton
{
    protected override void  Start()
    {
        base.Start();
        RoomID = 48;
        AbilityID = 14;
        RoomName = "Ambulance Dispatch";
    }
}
