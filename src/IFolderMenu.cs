/*
 * Slides a menu panel in from an off-stage x position each time it is enabled, and accepts close
 * clicks only after the slide has finished. The tween callback counts down, so the panel becomes
 * usable either when the slide reports Complete or after CounterValue callbacks. Subclasses react
 * through the empty virtual hooks.
 */
using UnityEngine;
using Dranorel;
using Dranorel.Event;

public class IFolderMenu : DranorelBehaviour
{


    protected bool _can_click = true;

    public float localPositionOffStage = -2078.616f;
	
	
    /// <summary>
    /// Nothing assigns this field, so it keeps 0 and the slide-in ends at local x 0.
    /// </summary>
    private float localPositionOnStage;
    
    /// <summary>
    /// The number of tween callbacks after which the panel counts as arrived even without a
    /// Complete state; with 9, the ninth callback enables it.
    /// </summary>
    public int CounterValue = 9;
    private int _count_slide;

    private bool exited_slider;
    private bool _oncomplete;

    private bool _click_once;

    public UIButton CloseButton;

    protected override void Awake()
    {
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, this.CloseButton.gameObject, _closeButtonOnClick, true);
    }

    protected override void OnDestroy()
    {
        Dispatcher.Remove(Dranorel.Event.Input.OnClick, this.CloseButton.gameObject, _closeButtonOnClick);
        base.OnDestroy();
    }

    protected void OnEnable()
    {
        beforeEnable();

        this._count_slide = this.CounterValue;
        this._can_click = false;
        this._click_once = false;
        this.gameObject.transform.localPosition = new Vector3(this.localPositionOffStage, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
        Tween.Slide(gameObject, iTween.Hash("x", this.localPositionOnStage, "islocal", true, "wigucallback", new Callback<TweenState>(_onenable)));
    }

    protected virtual void OnDisable()
    {
        this.gameObject.transform.localPosition = new Vector3(this.localPositionOffStage, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
        this._count_slide = this.CounterValue;

        this.exited_slider = false;

        Tween.Slide(this.gameObject, iTween.Hash("x", this.localPositionOffStage, "islocal", true, "wigucallback", new Callback<TweenState>(_ondisable)));
    }

    private void _ondisable(TweenState state)
    {
        if (!this.exited_slider)
        {
            this.exited_slider = true;
            this._can_click = false;
            this.OnResponseDisable();
        }
    }

    private void _onenable(TweenState state)
    {
        this._count_slide--;

        this._oncomplete = state == TweenState.Complete;

        // The first qualifying callback enables clicking and fires OnResponseEnable once; later
        // ones fire OnAnimationUpdate.
        if (this._oncomplete || this._count_slide < 1)
        {

            if (!this._click_once)
            {
                this._can_click = true;
                this._click_once = true;
                this.OnResponseEnable();
            }
            else
            {


                this.OnAnimationUpdate();
            }
        }
    }

    private void _closeButtonOnClick(GameObject go)
    {
        // Clicks are ignored unless the most recent tween callback reported Complete.
        if (!this._oncomplete)
        {
            return;
        }
        this.OnCloseClick();

        SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_close, false);
        Dranorel.Apps.Menu.Deactivate(false);
    }

    protected virtual void beforeEnable() { }
    protected virtual void OnResponseEnable() { }
    protected virtual void OnResponseDisable() { }
    protected virtual void OnAnimationUpdate() { }

    protected virtual void OnCloseClick() { }
}
