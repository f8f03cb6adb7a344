/*
 * Moves a cloud leftward across the background camera's view at a random speed. When the cloud
 * leaves the left edge, it is placed again past the right edge at a random height, above a floor
 * derived from the grid's world start. The camera's bottom-left and top-right world corners are
 * cached and refreshed on every CameraUpdatePosition event, so all edge tests use the last known
 * view. Awake needs a camera tagged BackgroundCamera, and Start must set the floor before the
 * first SetRandomHeight.
 */
using UnityEngine;
using Dranorel;

public class CloudScript : DranorelBehaviour {

    #region members
    public float OffSetFromStartPointY = 15f;
    public float MaxSpeed = 2f;
    public float MinSpeed = 1f;

    private float _minCloudYPos;
    private Camera _backgroundCamera;

    private float _currSpeed;
    private Vector3 _positionCache;
    private Vector3 _velocity;

    private Vector3 _btmLeftBorderCamPos;
    private Vector3 _topRightBorderCamPos;
    #endregion

    #region custom methods

    protected override void Awake(){
        base.Awake();

        _backgroundCamera = GameObject.FindGameObjectWithTag("BackgroundCamera").GetComponent<Camera>();

        if(_backgroundCamera == null){
            Debug.LogError("The background camera is not tagged!");
        }
        ResetBorderPoint();
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.CameraUpdatePosition, CameraPosUpdate);
    }

	// Use this for initialization
	protected override void Start () {
        base.Start();

        // start point for world can be derived from grid start.
        _minCloudYPos = Rooms.Grid.WorldStart.y + OffSetFromStartPointY;
        // Keeps the local x and y but forces the local z to zero.
        _positionCache.Set(transform.localPosition.x, transform.localPosition.y, 0f);
        this.transform.localPosition = _positionCache;


        InitRandomSpeed();
        SetRandomHeight();
	}
    #endregion

    #region methods

   



    // set an initial random speed
    private void InitRandomSpeed() {

        // Each call draws a new speed; SetRandomHeight calls this, so every re-placed cloud gets
        // its own speed.
        _currSpeed = Random.Range(MinSpeed, MaxSpeed);
        
    }

    // method to reset top right and bottom left border cam pos
    private void ResetBorderPoint(){
        _btmLeftBorderCamPos = _backgroundCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        _topRightBorderCamPos = _backgroundCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
    }

    private void SetRandomHeight(){
        float minHeight = _btmLeftBorderCamPos.y; 
       

        // The lower bound is the higher of the view bottom and the floor. For example, a view
        // bottom of -5 with a floor of 3 gives a range from 3 up to the view top.
        if (minHeight < _minCloudYPos) {
            minHeight = _minCloudYPos;
        }

        // set a random height at right when pos.x is out of camera boundary(stage 1)
        float randHeight = Random.Range(minHeight, _topRightBorderCamPos.y);
        InitRandomSpeed();

        // The cloud only moves when the drawn height is above the floor; otherwise it keeps its
        // position and only the new speed applies.
        if(randHeight > _minCloudYPos){
            // The centre is placed half a width beyond the right border, so the cloud's left edge
            // touches the view edge and the bottom edge sits at the drawn height.
            float targetX = _topRightBorderCamPos.x + (collider.bounds.size.x * 0.5f);
            float targetY = randHeight + (collider.bounds.size.y * 0.5f);

            _positionCache.Set(targetX, targetY, this.transform.position.z);
            this.transform.position = _positionCache;
        }
    }

    // Do not change the order of the if statement!
    private void CloudMoveLogic(){

        _velocity = Vector3.left * _currSpeed;
        this.transform.Translate(_velocity * Time.deltaTime, Space.World);

        // The cloud's right edge has passed the left border, so it wraps to the right side.
        if (transform.position.x + (collider.bounds.size.x * 0.5f)< _btmLeftBorderCamPos.x){
            SetRandomHeight();
            //Cloud Logic case 0.5
        }

        // The centre minus 0.6 heights is above the view top, so the whole cloud is above the
        // view. It goes back to a random height when the view bottom is below the floor; otherwise
        // its bottom edge is set on the view bottom.
        if (transform.position.y - (collider.bounds.size.y * 0.6f) > _topRightBorderCamPos.y){

            float maxHeight = _btmLeftBorderCamPos.y + collider.bounds.size.y * 0.5f;
            if(_btmLeftBorderCamPos.y < _minCloudYPos){
                SetRandomHeight();
            }else{
                _positionCache.Set(transform.position.x, maxHeight, transform.position.z);
                transform.position = _positionCache;
            }
            //Cloud Logic case 1
        }else if(transform.position.y + (collider.bounds.size.y * 0.6f) < _btmLeftBorderCamPos.y){

            float minHeight = _topRightBorderCamPos.y;
            
            _positionCache.Set(transform.position.x, minHeight, transform.position.z);
            transform.position = _positionCache;
            //Cloud Logic case 2
        }

    }

    public override void Update(){
		
        base.Update();
        CloudMoveLogic();
    }

    /// <summary>
    /// Listener for the camera event; it only refreshes the cached borders, without moving the
    /// cloud.
    /// </summary>
    private void CameraPosUpdate(){
        ResetBorderPoint();
    }
    #endregion
}
