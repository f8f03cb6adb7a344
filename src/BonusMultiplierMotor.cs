/*
 * Slides a Money or Fame bonus banner toward the UI camera's left edge when the
 * PlayBonusMultiplier event activates its own type, and back to its start position when that type
 * is deactivated. Start registers the listener and caches the label scale, world bounds, start
 * position and camera corner that AnimateBonusMultiplier reads. While the banner is active, the
 * PumpingAnimation coroutine pulses the label and ends by itself once the state returns to
 * Deactivate.
 */
using UnityEngine;
using System.Collections;



using Dranorel.Event;
using System;
using System.Collections.Generic;
using Dranorel;
using Games;
using Object = UnityEngine.Object;




public class BonusMultiplierMotor : DranorelBehaviour {

	public enum BonusMultiplierState{
		Activate,
		Deactivate
	}
	
	public enum Type{
		Money,
		Fame
	}
	
	public Type  BonusType;
	public int   DelayAppearance = 1;
	public float PumpScale       = 10;
	public float PumpSpeed       = 10;
	public string Prefix;
	
	public UILabel _bonusLabel;
	
	private Vector3 _topLeftBorderCamPos = Vector3.zero;
	private BonusMultiplierState _bonusMultiplierState = BonusMultiplierState.Deactivate;
	
	private Vector3 _initialPos;
	private Vector3 _labelScale;
    private Bounds _imageBounds;

    public iTween.EaseType EaseTypeLabel;
	
	protected override void Start() 
	{
        NamedDispatcher<BonusMultiplierState, string, Type>.AddListener(Name.PlayBonusMultiplier,
                                                                AnimateBonusMultiplier);
        // Replaces any inspector-assigned label with the first UILabel found on this object or its
        // children.
        _bonusLabel = GetComponentInChildren<UILabel>();
        _labelScale = _bonusLabel.transform.localScale;
        _imageBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
        _initialPos = transform.position;
        ResetBorderPoint();
	}

	protected override void OnDestroy()
	{
        NamedDispatcher<BonusMultiplierState, string, Type>.RemoveListener(Name.PlayBonusMultiplier,
                                                                AnimateBonusMultiplier);
	}

    private void AnimateBonusMultiplier(BonusMultiplierState state, string someText, Type type)
    {
        // A repeat activation of the same type only refreshes the text and leaves the running move
        // and pulse alone.
        if (_bonusMultiplierState == state && state == BonusMultiplierState.Activate && BonusType == type)
        {
            _bonusLabel.text = Prefix + someText;
            return;
        }
		
        // Deactivate sends back only the banner of its BonusType.
        if (state == BonusMultiplierState.Deactivate)
        {
            if (_bonusMultiplierState == BonusMultiplierState.Deactivate || BonusType != type)
            {
                return;
            }
			
            _bonusMultiplierState = BonusMultiplierState.Deactivate;
			
            iTween.MoveTo(this.gameObject,iTween.Hash("position", _initialPos, "time", 2.0f, "easetype", this.EaseTypeLabel));
        }
        else
        {
            if (BonusType != type)
            {
                return;
            }
			
            _bonusMultiplierState = BonusMultiplierState.Activate;
            _bonusLabel.text = Prefix + someText;
			
            Vector3 middlePos = _topLeftBorderCamPos;
            // Example: a left edge at x = -2 and a half-width of 1 give x = -1.1, so the banner
            // stops 0.9 of its half-width inside the edge, at its original height and depth.
            middlePos.x += _imageBounds.extents.x*.9f;
            middlePos.y = _initialPos.y;
            middlePos.z = _initialPos.z;
			
            // The slide-in takes 2 s plus DelayAppearance (3 s at the default), while the
            // slide-out takes 2 s.
            iTween.MoveTo(this.gameObject, iTween.Hash("position", middlePos, "time", 2.0f + DelayAppearance, "easetype", this.EaseTypeLabel));
            // Stopping by name first keeps only one pulse running, and this works only because the
            // coroutine is also started by string.
            StopCoroutine("PumpingAnimation");
            StartCoroutine("PumpingAnimation");
        }
	}
	
	private IEnumerator PumpingAnimation()
	{
		Vector3 minScale = _labelScale;
		// A label scale of 1 and PumpScale 10 give a bound of 11, and x and y grow by PumpSpeed
		// per second and reverse once past it, so the defaults take one second each way.
		Vector3 maxScale = _labelScale + Vector3.one*PumpScale;         
		Vector3 pumpDir = new Vector3(1,1,0);
		bool scaleUp = true;
		
		while (_bonusMultiplierState == BonusMultiplierState.Activate)
		{
			if (scaleUp)
			{
				if (_bonusLabel.transform.localScale.x < maxScale.x)
				{
					_bonusLabel.transform.localScale += pumpDir*PumpSpeed*Time.deltaTime;
				}
				else
				{
					scaleUp = false;
				}
			}
			else
			{
				if (_bonusLabel.transform.localScale.x > minScale.x)
				{
					_bonusLabel.transform.localScale -= pumpDir*PumpSpeed*Time.deltaTime;
				}
				else
				{
					scaleUp = true;
				}
			}
			yield return null;
		}
		// This runs within a frame of deactivation and restores the resting scale.
		_bonusLabel.transform.localScale = minScale;
	}
	
    private void ResetBorderPoint()
    {
        _topLeftBorderCamPos = CameraCollection.Ui.ViewportToWorldPoint(new Vector3(0, 1, 0));
    }
	

}
