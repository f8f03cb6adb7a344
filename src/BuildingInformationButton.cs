/*
 * A building-menu button. When it is the buy button, a click is forwarded to the parent's
 * BuildingMenuInformation. Otherwise, outside the building tutorial, the last room list is
 * reloaded with a paper sound. Buy buttons repaint their colour every frame from Deactive.
 */
using UnityEngine;

using Dranorel;

public class BuildingInformationButton : DranorelBehaviour
{
    public bool IsBuyButton;
    BuildingMenuController root;
    UIButton _butts;

    public bool Deactive;

    protected override void Start()
    {
        if (_butts == null)
        {
            _butts = gameObject.GetComponent<UIButton>();
        }

        if (IsBuyButton)
        {
            _butts.UpdateColor(!Deactive, true);
        }
    }

    public override void Update()
    {
        if (!IsBuyButton)
        {
            return;
        }
        
        // Repainting every frame lets a change to Deactive show without any other call.
        _butts.UpdateColor(!Deactive, false);
    }
    
    public void OnClick()
    {
        if (IsBuyButton)
        {
            this.transform.parent.GetComponent<BuildingMenuInformation>().BuyClicked();
        }
        else
        {
            if (Games.State.Current != Games.State.Type.TUTORIAL_BUILDING)
            {
                BuildingMenuController.Refresh(true);

                // SFX
                SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper, false);
            }
        }
    }
}
