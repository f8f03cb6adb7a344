/*
 * Closes this menu from CloseButton, which Awake registers, by playing the close sound and
 * choosing where to go from State.Last. With any Last other than the two checked phases, the click
 * only plays the sound.
 */
using Dranorel;
using Dranorel.Event;
using UnityEngine;
using Games;

public class IAPMenuController : DranorelBehaviour 
{
    public UIButton CloseButton;

    protected override void Awake ()
    {
        base.Awake();
        
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, CloseButton.gameObject, CloseButtonOnClick, true);
    }
   
    private void CloseButtonOnClick(GameObject go)
    {
        SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_close);

        // As the options menu: back to building, or left paused over the day.
        if (State.Last == State.Type.BUILDING_PHASE)
        {
            Apps.Menu.Deactivate();
            // Setting Current runs all building-phase observers and broadcasts again.
            State.Current = State.Type.BUILDING_PHASE;
        }
        else if (State.Last == State.Type.DIAGNOSE_PHASE)
        {
            Apps.Menu.Deactivate(true);
        }
    }
}
