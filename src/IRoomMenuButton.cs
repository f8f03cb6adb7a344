/*
 * Sidebar button for one room ability. It counts as active once its room appears in
 * Rooms.WorkingRoomID and while Games.State.Response holds. A click either triggers the ability or
 * posts a not-built warning.
 */
using UnityEngine;

public class IRoomMenuButton : ISideBarButtonFactory {

    protected int RoomID;
    protected int AbilityID;
    protected string RoomName;

    protected bool Active;

    protected TweenColor theTweenComponent;

    protected override void Awake()
    {
        base.Awake();
    }

    protected virtual void Start()
    {
        Button.UpdateColor(true, true);
        theTweenComponent = this.gameObject.GetComponentInChildren<TweenColor>();
    }

    private void Update()
    {
        // Once true, Active stays set until Response turns false; the room list is then checked
        // again on the next frame.
        if (!this.Active)
        {
            this.Active = Rooms.WorkingRoomID.Contains(this.RoomID);
        }

        if (!Games.State.Response)
        {
            this.Active = false;
        }
		
		
        Button.UpdateColor(this.Active, false);

    }
	
	
    protected override void OnClick()
    {
		
		
        if (Active)
        {
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_menu, false);
            Dranorel.Apps.RoomMenu.AbilityActivate(AbilityID);
        }
        else
        {
            Dranorel.Apps.Feed.DisplayFeed(RoomName + " not built.", Feeder.Type.WARNING);
        }
        base.OnClick();

    }

}
