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
        
        // CloseButton must be assigned in the Inspector, or Awake throws while reading its
        // gameObject.
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, CloseButton.gameObject, CloseButtonOnClick, true);
    }
   
    private void CloseButtonOnClick(GameObject go)
    {
    }
}
