/*
 * Base for sidebar buttons that move with the sidebar. When no ButtonBehaviour component is
 * present, the button also enables or disables itself from the global responsive events and game
 * phases. EnableButton and DeactivateButton run subclass checks and hooks before setting
 * UIButton.isEnabled. UpdateProps is driven by SideBarController.OnUpdatePosition.
 */
using UnityEngine;

public class ISideBarButtonFactory : MonoBehaviour
{
	
	
    public UIButton Button;

    public float StickyPosition;
    private float _ori;
    private float _cur = 1240;
    private bool noButtonBehaviour;

    protected virtual void Awake()
    {
        // Checked once here and reused in OnDestroy, so the same subscriptions are added and then
        // removed.
        this.noButtonBehaviour = this.GetComponent<ButtonBehaviour>() == null;

        if (this.noButtonBehaviour)
        {
            if (this.Button == null)
            {
                this.Button = this.GetComponent<UIButton>();
            }

            Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveDisable, this.DeactivateButton);
            Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveEnable, this.EnableButton);

		
		
            Games.State.AddObserveState(Games.State.Type.DIAGNOSE_PHASE, this.DeactivateButton);
            Games.State.AddObserveState(Games.State.Type.BUILDING_PHASE, this.EnableButton);
		
		}
        this._ori = this.transform.localPosition.y;

        SideBarController.OnUpdatePosition += this.UpdateProps;

    }

    protected virtual void OnDestroy()
    {
        if (this.noButtonBehaviour)
        {

            Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveDisable, this.DeactivateButton);
            Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveEnable, this.EnableButton);

            Games.State.RemoveObserveState(Games.State.Type.DIAGNOSE_PHASE, this.DeactivateButton);
            Games.State.RemoveObserveState(Games.State.Type.BUILDING_PHASE, this.EnableButton);
        }

        SideBarController.OnUpdatePosition -= this.UpdateProps;
    }


    protected virtual void OnEnable()
    {
        if (this.noButtonBehaviour)
        {
            this.EnableButton();
        }
    }

    public void EnableButton()
    {
        if (this._beforeEnable())
        {
            this._enabled();
            this.Button.isEnabled = true;
        }
    }

    public void DeactivateButton()
    {
        if (this._beforeDisable())
        {
            this._disabled();
            this.Button.isEnabled = false;
        }
    }

    /// <summary>
    /// Hides the button when pos is at or below StickyPosition. Below 1240 it shifts y by the drop
    /// since the last call: going from 1240 to 1200 adds 40, then 1180 adds 20. At 1240 or more it
    /// returns to the y captured in Awake.
    /// </summary>
    protected void UpdateProps(float pos)
    {
        this.gameObject.SetActive(pos > this.StickyPosition);

        if (pos < 1240)
        {
            this.transform.localPosition += new Vector3(0, this._cur - pos);
        }
        else if (this.transform.localPosition.y != this._ori)
        {
            this.gameObject.transform.localPosition = new Vector3(this.transform.localPosition.x, this._ori, this.transform.localPosition.z);
        }
        this._cur = pos;

    }

    protected virtual void _enabled() { }
    protected virtual void _disabled() { }
    /// <summary>
    /// By default the button is enabled only at night, so a ResponsiveEnable or building-phase
    /// signal during the day leaves it disabled.
    /// </summary>
    protected virtual bool _beforeEnable() { return Games.State.IsAtNight; }
    protected virtual bool _beforeDisable() { return true; }

    protected virtual void OnClick() { }
}
