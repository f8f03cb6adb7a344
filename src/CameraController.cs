/*
 * Moves, slides and zooms the main and background orthographic cameras, either from keyboard,
 * mouse wheel and screen-edge input or from static calls. Every path ends in RefreshBarrier, which
 * clamps both cameras to the DranorelScreen limits and broadcasts CameraUpdatePosition. Moves also
 * call BackgroundDynamicImage.UpdatePosition so the background strips follow the camera. Vertical
 * moves shift both cameras, while horizontal moves shift only the main camera. The
 * ResponsiveDisable and ResponsiveEnable events switch touch and zoom input off and on.
 */
using UnityEngine;

using Dranorel;

using Event = Dranorel.Event.NamedDispatcher;

public class CameraController : DranorelBehaviour {
	
	public static Vector3 tweenTranslationValue;
	public static float slideVelocity;
	
	public static float moveDisplacement = 0;
	
	public float MINSCALE = 16f;
	public float MAXSCALE = 26f;
	
	public bool DisableTouches = false;
	public bool DisableEdgeScrolling = false;
	
	public static bool IsTouchedDisabled
	{
		// Reads the flag on the instance registered as Dranorel.Apps.Cam.controller, not on this
		// object.
		get { return Dranorel.Apps.Cam.controller.DisableTouches;}
	}
	
	public void EnableTouching(){
		DisableTouches = false;
		DisableZooming = false;
	}
	
	public void DisableTouching(){
		DisableTouches = true;
		DisableZooming = true;
	}
	
	protected override void Awake(){
		base.Awake();
		
		Event.AddListener(Dranorel.Event.Name.ResponsiveEnable,EnableTouching);
		Event.AddListener(Dranorel.Event.Name.ResponsiveDisable,DisableTouching);
		
		BackgroundDynamicImage.Pos = CameraCollection.Main.gameObject.transform.position;
		}
	
	protected override void OnDestroy(){
		Event.RemoveListener(Dranorel.Event.Name.ResponsiveEnable, EnableTouching);
		Event.RemoveListener(Dranorel.Event.Name.ResponsiveDisable,DisableTouching);
	}
	
	public static void MoveCamera(DIRECTION dir, float displacement = 1)
	{				
		Vector3 Main_position		= CameraCollection.Main.gameObject.transform.position;
		Vector3 Background_position	= CameraCollection.Background.gameObject.transform.position;	
		
		moveDisplacement = displacement;
		
		// UP lowers y and DOWN raises it. The background camera is left out of horizontal moves.
		if ( dir == DIRECTION.UP )
		{
			Main_position.y			-= displacement;
			Background_position.y	-= displacement;
		}
		
		if ( dir == DIRECTION.DOWN )
		{
			Main_position.y			+= displacement;
			Background_position.y	+= displacement;
		}
		
		if ( dir == DIRECTION.RIGHT )
		{
			Main_position.x			+= displacement;
		}
		
		if ( dir == DIRECTION.LEFT )
		{
			Main_position.x			-= displacement;
		}
		

		RefreshBarrier(Main_position, Background_position);
		BackgroundDynamicImage.UpdatePosition();
	}
	
	/// <summary>
	/// Re-clamps the cameras where they stand. Zoom and each slide tween step call it because they
	/// change the cameras without clamping.
	/// </summary>
	public static void RefreshBarrier()
	{
		Transform main_transform		= CameraCollection.Main.gameObject.transform;
		Transform background_transform	= CameraCollection.Background.gameObject.transform;
		RefreshBarrier(main_transform.position, background_transform.position);
	}
	
	private static void RefreshBarrier(Vector3 main, Vector3 back)
	{
		CameraCollection.Main.gameObject.transform.position = new Vector3(
			Mathf.Clamp(main.x, DranorelScreen.MIN_X_LIMIT, DranorelScreen.MAX_X_LIMIT),
			Mathf.Clamp(main.y, DranorelScreen.MIN_Y_LIMIT, DranorelScreen.MAX_Y_LIMIT),
			main.z);
		CameraCollection.Background.gameObject.transform.position = new Vector3(
			Mathf.Clamp(back.x, DranorelScreen.MIN_X_LIMIT, DranorelScreen.MAX_X_LIMIT),
			Mathf.Clamp(back.y, DranorelScreen.MIN_Y_LIMIT, DranorelScreen.MAX_Y_LIMIT),
			back.z);
		
		Dranorel.Apps.Cam.controller.CameraPosUpdate();
	}
	
	public static void UpdateCamera(DIRECTION dir, float velocity = 1, float time = -1)
	{
		// A time of -1 means this frame's Time.deltaTime is used. For example, velocity 5 over
		// 0.02 s moves the camera 0.1 units.
		if ( time == -1 )
			time = Time.deltaTime;
		
		float shift = velocity*time;
		MoveCamera(dir, shift);
	}
	
	public static void slideOffCamera(DIRECTION dir, float velocity = 1,float time = -1)
	{
		Vector3 main_vect		= CameraCollection.Main.gameObject.transform.position;
		Vector3 background_vect	= CameraCollection.Background.gameObject.transform.position;
		Vector3 main_amount		= new Vector3(0,0,0);
		Vector3 background_amount	= new Vector3(0,0,0);
		
		if ( time == -1 )
			time = Time.deltaTime;
			
		float slide_distance		= (velocity*time);
		
		
		// dir only chooses the axis, because every case subtracts velocity times time. The sign of
		// velocity therefore sets the direction, while the tween speed uses its absolute value.
		switch(dir)
		{
		case(DIRECTION.LEFT):
			main_amount.x		-= slide_distance;
			background_amount.x	-= slide_distance;
			main_amount.y		= 0f;
			background_amount.y	= 0f;
			break;
		case(DIRECTION.RIGHT):
			main_amount.x		-= slide_distance;
			background_amount.x	-= slide_distance;
			main_amount.y		= 0f;
			background_amount.y	= 0f;
			break;
		case(DIRECTION.UP):
			main_amount.y		-= slide_distance;
			background_amount.y	-= slide_distance;
			background_amount.x	=	0f;
			main_amount.x		=	0f;
			break;
		case(DIRECTION.DOWN):
			main_amount.y		-= slide_distance;
			background_amount.y	-= slide_distance;
			background_amount.x	=	0f;
			main_amount.x		=	0f;
			break;
		}
		main_amount.z		=	0f;
		background_amount.z	=	0f;

		// Stopping both cameras first lets a new slide replace one that is still running.
		iTween.Stop(CameraCollection.Main.gameObject);
		iTween.Stop(CameraCollection.Background.gameObject);
		
		tweenTranslationValue = main_amount;
		slideVelocity		= Mathf.Abs(velocity);
		
		// Only the main camera is tweened. On each step, iTween sends slideOffUpdate to the
		// camera's parent, which copies the main camera's y to the background camera and
		// re-clamps.
		iTween.MoveAdd(CameraCollection.Main.gameObject, iTween.Hash("amount", main_amount, "speed", slideVelocity,
															"onupdate", "slideOffUpdate",
															"onupdatetarget", CameraCollection.Main.gameObject.transform.parent.gameObject,
															"easetype","easeOutCubic"));
	}
	
	public void slideOffUpdate()
	{
		Vector3 background_attr		= CameraCollection.Background.gameObject.transform.position;
		background_attr.y			= CameraCollection.Main.gameObject.transform.position.y;
		
		CameraCollection.Background.gameObject.transform.position = background_attr;
		
		RefreshBarrier();
		BackgroundDynamicImage.UpdatePosition();
	}
	
	public bool DisableZooming
	{
		get {
			return _disableZooming || !Configure.GetBool("System.Zoom.Enable",true);
		}
		// With System.Zoom.Enable false zooming stays disabled, and EnableTouching and
		// DisableTouching cannot change the flag.
		set {
			// Only applies while zooming is enabled in the configuration
			if(Configure.GetBool("System.Zoom.Enable",true))
				_disableZooming = value;
		}
	}
	
	private bool _disableZooming = false;
	
	public static void Zoom(bool zoom_in, float zoomfactor = 0.1f)
	{
		CameraController cam	= Dranorel.Apps.Cam.controller;
		// When zooming is disabled, either by touch toggling or by configuration, the call does
		// nothing.
		if(cam.DisableZooming)	return;
		
		float max_scale	= cam.MAXSCALE;
		float min_scale = cam.MINSCALE;
		
		// zoom_in adds zoomfactor to each orthographic size, and false subtracts it. Results are
		// clamped, so 25.5 plus 1 gives 26 with MAXSCALE 26.
		float changes = zoom_in ? zoomfactor : -zoomfactor;
		
		float scale_check_1 = CameraCollection.Main.orthographicSize + changes;
		float scale_check_2 = CameraCollection.Background.orthographicSize + changes;
		
		CameraCollection.Main.orthographicSize = Mathf.Clamp(scale_check_1, min_scale, max_scale);
		CameraCollection.Background.orthographicSize = Mathf.Clamp(scale_check_2, min_scale, max_scale);

		DranorelScreen.SetZoomFactorFromCamera(CameraCollection.Main);
		
		RefreshBarrier();
		cam.CameraPosUpdate();
	}
	
	void FixedUpdate()
	{
		// Input here runs only off mobile and only while touches are enabled. Each held key moves
		// the camera one ZoomFactor per physics step.
		if(DisableTouches || Apps.IsMobile)	return;
		
		//moving by keyboards
		if ( Input.GetKey( "w" ) || Input.GetKey( "up" ) )
		{
			MoveCamera(DIRECTION.DOWN, DranorelScreen.ZoomFactor);
		}
		
		if ( Input.GetKey( "s" ) || Input.GetKey( "down" ) )
		{
			MoveCamera(DIRECTION.UP, DranorelScreen.ZoomFactor);
		}
		
		if ( Input.GetKey( "d" ) || Input.GetKey( "right" ) )
		{
			MoveCamera(DIRECTION.RIGHT, DranorelScreen.ZoomFactor);
		}
		
		if ( Input.GetKey( "a" ) || Input.GetKey( "left" ) )
		{
			MoveCamera(DIRECTION.LEFT, DranorelScreen.ZoomFactor);
		}
		
		//scroll zooming
		if(!DisableZooming){
			// Each wheel tick changes the orthographic size by a full unit.
			if ( Input.GetAxis("Mouse ScrollWheel") > 0 )
			{
				Zoom(true, 1f);
			}
			else if ( Input.GetAxis("Mouse ScrollWheel") < 0 )
			{
				Zoom (false, 1f);
			}
		}
		
		// edge scrolling
		if(DisableEdgeScrolling)	return;
		// A pointer within 10 pixels of a screen edge scrolls the camera. The bottom edge moves it
		// like the s key and the top edge like the w key.
		float mouse_x = Input.mousePosition.x;
		float mouse_y = Input.mousePosition.y;
		float range		= 10f;
		
		if(mouse_x < range)
		{
			MoveCamera(DIRECTION.LEFT, DranorelScreen.ZoomFactor);
		}
		if (mouse_x >= Screen.width - range )
		{
			MoveCamera(DIRECTION.RIGHT, DranorelScreen.ZoomFactor);
		}
		
		if (mouse_y < range )
		{
			MoveCamera(DIRECTION.UP, DranorelScreen.ZoomFactor);
		}
		if (mouse_y >= Screen.height - range )
		{
			MoveCamera(DIRECTION.DOWN, DranorelScreen.ZoomFactor);
		}
		
	}
	
	public void CameraPosUpdate()
	{		
		// Called after every clamp, so listeners see the final camera position.
		Event.Broadcast(Dranorel.Event.Name.CameraUpdatePosition, Dranorel.Event.Type.RequireListener);
	}
}
