/*
 * Base class for background objects that move along the road. Awake chooses a camera, gets and
 * initializes the Motor, and works out the world size of the view, enlarged by the zoom range.
 * SetBorderPoints uses that width to place the left and right borders, and subclasses put their
 * goals past those borders. IsReach tests arrival against the motor's threshold.
 */
using UnityEngine;
using Dranorel;

public class IVisualObj : DranorelBehaviour
{
	protected Motor 	_motor;
    protected Vector3   _rightEndBorder;
    protected Vector3   _leftEndBorder;
    protected Camera    _targetCamera;
    protected float     _targetCamWidth;
    protected float     _targetCamHeight;

    //
    // Methods
    //
    private void InitTargetCameraSize()
    {
        var zoomRange = Apps.Cam.controller.MAXSCALE - Apps.Cam.controller.MINSCALE;
        
        // For example, orthographicSize 5 and a zoom range of 3 give a height of 2 * (5 + 3) = 16;
        // with aspect 1.5 the width is 24.
        _targetCamHeight = 2.0f * (_targetCamera.orthographicSize + zoomRange);

        _targetCamWidth = _targetCamHeight * _targetCamera.aspect;
    }

    //
    // MonoBehaviour Methods
    //
    #region Extended Methods from Behaviour

    protected override void Awake()
    {
        base.Awake();

    	SetCamera();
        _motor = gameObject.GetComponent<Motor>();
        if (_motor == null) {
            Debug.LogError("The motor script is not attach to this object: " + gameObject.name);
        }
        _motor.Init();

        InitTargetCameraSize();
    }

    #endregion

    protected virtual void SetBorderPoints()
    {   
        // With a zero offset, the left border sits half a view width to the left of world x 0.
        var wingOffset = Vector3.zero;
        var cameraOffset = new Vector3(_targetCamWidth * 0.5f, 0, 0);

        // The borders take y and z from the current position, so goals stay on the object's own
        // line and depth.
        _leftEndBorder.Set(
            wingOffset.x - cameraOffset.x, 
            transform.position.y, 
            transform.position.z);
        
        // The right side follows the built rooms through DranorelScreen.MaxFromRoom, so it must be
        // recomputed when the road grows.
        _rightEndBorder.Set(
            DranorelScreen.MaxFromRoom.x + cameraOffset.x, 
            transform.position.y, 
            transform.position.z);

    }

    //
    // Extended Methods
    //
    #region IVisuaObj Override Methods

    protected virtual void SetCamera(Camera cam = null)
    {
        if (cam == null) {
            // The default is the main camera from CameraCollection; the error below is only
            // logged.
            cam = CameraCollection.Main;
        }

        _targetCamera = cam;
        if (_targetCamera == null) {
            Debug.LogError("The target camera is null");
        }
    }

    #endregion

    #region IAnimatedObj

    public SkeletonAnimation SkeleAnimation
    {
        get { return _motor.SkeleAnimation; }
    }

    protected virtual void DefaultAnimationSettings()
    {
        // Sets full opacity before returning the bones to the setup pose.
        SkeleAnimation.skeleton.A = 1;
        SkeleAnimation.skeleton.SetToSetupPose();
    }

    protected virtual void SetSkeletonSkin(string skinName)
    {
        if (SkeleAnimation == null) 
        {
            Debug.LogError("There is no spine skeleton on this: " + gameObject.name);
        }

        SkeleAnimation.skeleton.SetSkin(skinName);
        // Reapplies slot attachments so the new skin shows at once.
        SkeleAnimation.skeleton.SetSlotsToSetupPose();
    }

    #endregion

    protected bool IsReach(Vector3 goal)
    {
        // The squared distance is compared with MinimumDistGoal directly, so a threshold of 0.25
        // means within 0.5 units.
        if ((goal - transform.position).sqrMagnitude < _motor.MinimumDistGoal) 
            return true;
        return false;
    }
}
