/*
 * Base for secondary UI cameras that render only the screen area covered by a target object. A
 * subclass assigns camera and calls SetTargetGameObject. The first ActivateCamera(true) then fits
 * the camera's viewport rect to the target collider's on-screen bounds and applies resize as the
 * orthographic size. Later activations only toggle the camera. Position moves the camera relative
 * to a point, with Offset added and z set to zero.
 */
using Dranorel;
using UnityEngine;

public class UICameraIFactory : DranorelBehaviour 
{
	/// <summary>
	/// Hides the inherited Component.camera property, so subclasses must assign it explicitly.
	/// </summary>
	new public Camera camera;
	
	private Rect _cameraRect;
	private bool _initialCamSetup = false;
	private GameObject _targetedGameObject = null;
	
	protected Vector3 Offset
		= Vector3.up;
	
	public float resize = 16;

	public void SetTargetGameObject(GameObject gameObj)
	{
		_targetedGameObject = gameObj;
	}

	public void ActivateCamera(bool flag)
	{
		if(camera == null){
			Debug.LogError("Camera has not setup yet for class " + name);
			return;
		}
		
		// The layout happens once. Changing the target later does not re-fit the viewport unless
		// SetupViewPort is called directly.
		if(!_initialCamSetup)
		{
			if(_targetedGameObject==null)
			{
				// Deactivating before any target exists returns silently. Only activation reports
				// the missing target.
				if(!flag){
					return;
				}
				Debug.LogError
					("The target sprite is not assigned. Please call SetTargetSprite in your initialization function before activating the camera!");
				return;
			}
			
			SetupViewPort(_targetedGameObject, false);

			_initialCamSetup = true;
		}
		
		camera.enabled = flag;
	}
	
	public Vector3 Position
	{
		get{
			return transform.position;
		}
		
		set
		{
			// move camera relatively to its sprite position
			value.z = 0f;
			transform.position = value + Offset;
		}
	}
	
	/// <summary>
	/// The rect origin is the bounds' minimum corner in viewport units. The size is the
	/// screen-space span divided by the screen size. For example, bounds from x=200 to x=600 on an
	/// 800-wide screen give width 0.5. The measurements use the main camera when use_main is set,
	/// but the result always goes to this camera.
	/// </summary>
	public void SetupViewPort(GameObject go, bool use_main = false)
	{	
		Bounds bds     = go.collider.bounds;
		Camera camFinder = use_main?Camera.main:camera;
	
		Vector3 v3MinBound,tempMaxScreen,tempMinScreen;
		float wDelta,hDelta;
		
		v3MinBound = camFinder.WorldToViewportPoint(bds.min);
		tempMaxScreen =camFinder.WorldToScreenPoint(bds.max);
		tempMinScreen =camFinder.WorldToScreenPoint(bds.min);
		wDelta = (tempMaxScreen.x-tempMinScreen.x)/(float)Screen.width;
		hDelta = (tempMaxScreen.y-tempMinScreen.y)/(float)Screen.height;
		
		_cameraRect.Set(v3MinBound.x,v3MinBound.y, wDelta, hDelta);
		camera.rect = _cameraRect;
		camera.orthographicSize = resize;
	}
	
	/// <summary>
	/// Same fit as above, but the bounds are measured through the given camera. It needs a collider
	/// on go.
	/// </summary>
	public void SetupViewPort(GameObject go, Camera cam)
	{	
		Bounds bds      = go.collider.bounds;
		Vector3 min_xyz = cam.WorldToViewportPoint( bds.min );
		
		Vector3 tempMaxScreen,tempMinScreen;
		
		tempMaxScreen  = cam.WorldToScreenPoint( bds.max );
		tempMinScreen  = cam.WorldToScreenPoint( bds.min );
		
		float wDelta = (tempMaxScreen.x - tempMinScreen.x)/Screen.width;
		float hDelta = (tempMaxScreen.y - tempMinScreen.y)/Screen.height;
		_cameraRect.Set( min_xyz.x, min_xyz.y, wDelta, hDelta );
		
		camera.rect = _cameraRect;
		camera.orthographicSize = resize;
	}
}
