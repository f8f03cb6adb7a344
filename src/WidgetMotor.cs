/*
 * Animates a UI element through coroutines: movement toward a goal, alpha fades, looping rotation
 * and a scale pulse. Awake picks the UIWidget from this object or from TargetWidgetMotor and
 * records the starting pose and alpha that Reset restores. _fadingFlag is set while a fade runs,
 * so FadeIn and FadeOut calls are ignored during one, and FadeInAndOut starts a new fade whenever
 * none is running. _isPumping keeps a second pulse from starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using Dranorel;
/**
	@brief:
*		Standardize movement of widget components
*/
public class WidgetMotor : MonoBehaviour
{
    public enum Target
    {
        SELF,
        CHILD,
    }
    /// <summary>
    /// CHILD requires TargetWidgetMotor to be assigned before Awake.
    /// </summary>
    public Target WidgetTarget = Target.SELF;
	
	private Vector3 _initialPos;
	private Quaternion _initialRot;
	private Vector3 _initialScale;
	private float _initialAlpha;

    private bool _fadingFlag = false;
    private bool _isPumping = false;
    private Vector3 _pumpMinScale;

    private UIWidget _uiWidget;

    private float _minDistanceReachSqr;
    private Vector3 _velocity;

    public bool EnableSpringDamping;
	public float MaxSpeed;

    public GameObject TargetWidgetMotor;

	void Awake()
	{
		if (WidgetTarget == Target.SELF)
		{
			_uiWidget = this.GetComponent<UIWidget>();
		}
		else if (WidgetTarget == Target.CHILD)
		{
			_uiWidget = TargetWidgetMotor.GetComponent<UIWidget>();
		}

		// Squared threshold of 1.1 units; movement stops once within that distance of the goal.
		_minDistanceReachSqr = 1.21f;
		_velocity = Vector3.zero;

		_initialAlpha = _uiWidget.alpha;
		_initialPos = transform.position;
		_initialRot = transform.rotation;
		_initialScale = transform.localScale;
    }

    /// <summary>
    /// Restores the pose and alpha from Awake and clears both flags, but leaves running coroutines
    /// going.
    /// </summary>
    public void Reset()
	{
        _uiWidget.alpha = _initialAlpha;
		_velocity = Vector3.zero;
		
        _fadingFlag = false;
        _isPumping = false;
        transform.position = _initialPos;
		transform.rotation = _initialRot;
		transform.localScale = _initialScale;
	}

	void OnDisable()
	{
		// Deactivation stops the pumping coroutine before its end, so its end is done here.
		if (_isPumping)
		{
			transform.localScale = _pumpMinScale;
			_isPumping = false;
		}
	}
	
	public void MoveTo(Vector3 goal)
	{
		StartCoroutine(MoveToEnumerator(goal));
	}
	
	public void MoveTo(Vector3 goal, bool deactivate)
	{
		// With deactivate true the widget is reset and turned off on arrival.
		StartCoroutine(MoveToEnumerator(goal, deactivate));
	}
	
	public void FadeOut(float interval, float alphaValuePerInterval, float alphaGoal)
	{
        // Ignored while another fade runs.
        if (!_fadingFlag)
        {
            StartCoroutine(FadeOutEnumerator(interval, alphaValuePerInterval, alphaGoal));
        }
	}
	
	public void FadeIn(float interval, float alphaValuePerInterval, float alphaGoal)
	{
        if (!_fadingFlag)
        {
            StartCoroutine(FadeInEnumerator(interval, alphaValuePerInterval, alphaGoal));
        }
	}
	
	public void FadeInAndOut(float interval, float alphaValuePerInterval, float minAlpha, float maxAlpha)
    {
        // Starting at maxAlpha with the flag cleared makes the loop's first frame begin a
        // fade-out.
        _uiWidget.alpha = maxAlpha;
        _fadingFlag = false;

        StartCoroutine(FadeInFadeOut(interval, alphaValuePerInterval, minAlpha, maxAlpha));
    }

    public void RotateLooping(Vector3 rotationAxis)
    {
        StartCoroutine(RotateEnumerator(MaxSpeed, rotationAxis));
    }

    public void Pumping(float pumpScale, float pumpSpeed)
    {
		Debug.Log("gameObject name: " + this.gameObject.name);

        if (!_isPumping)
        {
            StartCoroutine(PumpingAnimation(pumpScale, pumpSpeed));
            // Set after the start; the coroutine clears it when its loop ends.
            _isPumping = true;
        }
    }

    private IEnumerator FadeInFadeOut(float interval, float alphaValuePerInterval, float minAlpha, float maxAlpha)
    {
        while (true)
        {
            // Each frame with no fade running, alpha at either bound is snapped to it and the
            // opposite fade starts; the loop never ends by itself, so it runs until the object is
            // disabled or destroyed.
            if (_fadingFlag == false && 
                _uiWidget.alpha >= maxAlpha)
            {
                _uiWidget.alpha = maxAlpha;
                StartCoroutine(FadeOutEnumerator(interval, alphaValuePerInterval, minAlpha));
            }
            else if (_fadingFlag == false && 
                _uiWidget.alpha <= minAlpha)
            {
                _uiWidget.alpha = minAlpha;
                StartCoroutine(FadeInEnumerator(interval, alphaValuePerInterval, maxAlpha));
            }

            yield return null;
        }
    }

    private IEnumerator MoveToEnumerator(Vector3 goal)
    {
        Vector3 dir = goal - transform.position;
        dir.z = 0;

        // Heads straight at the goal at MaxSpeed units per second, recomputing the direction each
        // frame; the first check ignores the z gap.
        while (dir.sqrMagnitude > _minDistanceReachSqr)
        {
			_velocity = dir.normalized * MaxSpeed;
            transform.Translate(_velocity * Time.deltaTime);
			dir = goal - transform.position;
			yield return null;
        }
    }

    private IEnumerator MoveToEnumerator(Vector3 goal, bool deactivate)
    {
        Vector3 dir = goal - transform.position;
        dir.z = 0;
		
        while (dir.sqrMagnitude > _minDistanceReachSqr)
        {
			_velocity = dir.normalized * MaxSpeed;
            transform.Translate(_velocity * Time.deltaTime);
			dir = goal - transform.position;

            yield return null;
        }

        if (deactivate)
		{
			Reset();
            this.gameObject.SetActive(false);
		}
    }

    private IEnumerator FadeOutEnumerator(float interval, float alphaValuePerInterval, float alphaGoal)
    {
        // Returns at once, leaving the flag untouched, when alpha is already at or below the goal.
        if (_uiWidget.alpha <= alphaGoal)
        {
			Debug.LogWarning("Calling fadeOut but the alpha goal is higher than the current alpha at gameObject: " + this.gameObject.name);
            yield break;
        }

        _fadingFlag = true;

		while (_uiWidget.alpha > alphaGoal)
        {
            // E.g. from 1 with step 0.05 and goal 0.02 it takes about 20 steps, after which alpha
            // is snapped to the goal.
            _uiWidget.alpha -= alphaValuePerInterval;
            yield return new WaitForSeconds(interval);
        }

        _uiWidget.alpha = alphaGoal;
        _fadingFlag = false;
    }

    private IEnumerator FadeInEnumerator(float interval, float alphaValuePerInterval, float alphaGoal)
    {
        if (_uiWidget.alpha >= alphaGoal)
        {
			Debug.LogWarning("Calling fadeOut but the alpha goal is higher than the current alpha at gameObject: " + this.gameObject.name);
            yield break;
        }

        _fadingFlag = true;

        while (_uiWidget.alpha < alphaGoal)
        {
            _uiWidget.alpha += alphaValuePerInterval;
            yield return new WaitForSeconds(interval);
        }

        _uiWidget.alpha = alphaGoal;
        _fadingFlag = false;
    }

    private IEnumerator RotateEnumerator(float rotationSpeed, Vector3 rotationAxis)
    {
		Debug.Log("[WIDGET_MOTOR] running Rotate Enumerator!!!");

        while (this.gameObject.activeSelf)
        {
            // rotationSpeed is degrees per second about rotationAxis, scaled by the axis length.
            transform.Rotate(rotationAxis * (rotationSpeed * Time.deltaTime));
            yield return null;
        }
    }
	
	private IEnumerator PumpingAnimation(float pumpScale, float pumpSpeed)
    {
		Debug.LogWarning("[BonusMultiplier] PumpingAnimation started!");

		// Scale at the start of the pulse; OnDisable restores it when deactivation cuts the pulse
		// short.
		Vector3 minScale = this.gameObject.transform.localScale;
		_pumpMinScale = minScale;
		// The upper bound adds pumpScale to every axis, but only x and y change, and the direction
		// flips by comparing x alone.
		Vector3 maxScale = this.gameObject.transform.localScale + (Vector3.one * pumpScale);
        Vector3 pumpDir = new Vector3(1, 1, 0); // dont change the z axis scale

		// This helps for scaling up or down
		bool scaleUp = true;

		while (this.gameObject.activeSelf)
        {
			// First scaling up
			if (scaleUp)
			{
				if (this.gameObject.transform.localScale.x < maxScale.x)
				{
					this.gameObject.transform.localScale += pumpDir * pumpSpeed * Time.deltaTime;
				}
				else
				{
					scaleUp = false;
				}
			}
			// Then scaling down
			else
			{
				if (this.gameObject.transform.localScale.x > minScale.x)
				{
					this.gameObject.transform.localScale -= pumpDir * pumpSpeed * Time.deltaTime;
				}
				else
				{
					scaleUp = true;
				}
			}
            yield return null;
		}

		// reset scaling back to original scaling after finished pumping
		Debug.LogWarning("[BonusMultiplier] PumpingAnimation ended!");
		this.gameObject.transform.localScale = minScale;
        _isPumping = false;
    }
	
}
