/*
 * Places a star sprite at random inside the view of the camera tagged BackgroundCamera, above a
 * floor derived from the grid start, and keeps it in view by wrapping it vertically. Awake caches
 * the camera's world corners and refreshes them on each CameraUpdatePosition event, and Start sets
 * the floor and the first position. SpawnSelf and DespawnSelf move and fade the star. Update wraps
 * it only while alpha is above 0.1, the same level at which fading out stops.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using static Rooms;
using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;
using Object = System.Object;

public class StarScript : DranorelBehaviour
{
   
    private float _minStarYPos;
    private Camera _backgroundCamera;
    private Vector3 _positionCache;
    private Vector3 _btmLeftBorderCamPos;
    private Vector3 _topRightBorderCamPos;
    private UISprite _sprite;
    private bool _fadingFlag;
    private PoolObjectConfig _poolObjectConfig;
    public float OffSetFromStartPointY = 15f;

    protected override void Awake()
    {
        base.Awake();

        _backgroundCamera = GameObject.FindGameObjectWithTag("BackgroundCamera").GetComponent<Camera>();

        if (_backgroundCamera == null)
        {
            Debug.LogError("The background camera is not tagged!");
        }

        _sprite = GetComponent<UISprite>();
        if (_sprite == null)
        {
            Debug.LogError("No UISprite component found in this gameObject");
        }

        ResetBorderPoint();

        NamedDispatcher.AddListener(Name.CameraUpdatePosition, CameraPosUpdate);
    }

    protected override void Start()
    {
        base.Start();
        _minStarYPos = Grid.WorldStart.y + OffSetFromStartPointY;
        // Local z is set to zero here, and RandomLocation then keeps the world z that results.
        _positionCache.Set(transform.localPosition.x, transform.localPosition.y, 0);
        transform.localPosition = _positionCache;
        _sprite.depth = 1;

        RandomLocation();
    }

    private void FadeOut()
    {
        // A fade request made while another fade runs is ignored, so a despawn during a fade-in
        // has no effect.
        if (!_fadingFlag)
        {
            StartCoroutine(FadeOutEnumerator(0.1f, 0.1f));
        }
    }

    private void FadeIn()
    {
        if (!_fadingFlag)
        {
            StartCoroutine(FadeInEnumerator(0.1f, 0.1f));
        }
    }

    private IEnumerator FadeOutEnumerator(float fadeInterval, float fadeValuePerInterval)
    {
        _fadingFlag = true;

        // Steps of 0.1 every 0.1 s bring a fully visible star below the threshold in about a
        // second.
        while (_sprite.alpha > 0.1f)
        {
            _sprite.alpha -= fadeValuePerInterval;
            yield return new WaitForSeconds(fadeInterval);
        }

        _fadingFlag = false;
    }

    private IEnumerator FadeInEnumerator(float fadeInterval, float fadeValuePerInterval)
    {
        _fadingFlag = true;

        while (_sprite.alpha < 1f)
        {
            _sprite.alpha += fadeValuePerInterval;
            yield return new WaitForSeconds(fadeInterval);
        }

        _fadingFlag = false;
    }

    private void RandomLocation()
    {
        // Example: a camera bottom of -5, a floor of 10 and a top of 20 give a y between 10 and
        // 20, and x spans the full view width.
        float minY = _btmLeftBorderCamPos.y;

        if (minY < _minStarYPos)
        {
            minY = _minStarYPos;
        }

        var posX = UnityEngine.Random.Range(_btmLeftBorderCamPos.x, _topRightBorderCamPos.x);
        var posY = UnityEngine.Random.Range(minY, _topRightBorderCamPos.y);

        _positionCache.Set(posX, posY, transform.position.z);
        transform.position = _positionCache;
    }

    private void ResetBorderPoint()
    {
        _btmLeftBorderCamPos = _backgroundCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
        _topRightBorderCamPos = _backgroundCamera.ViewportToWorldPoint(new Vector3(1, 1, 0));
    }

    #region public utility methods

    public void SpawnSelf()
    {
        RandomLocation();
        FadeIn();
    }

    public void DespawnSelf()
    {
        FadeOut();
    }

    public void StarMoveLogic()
    {
        // Wrapping follows camera movement: with a height of 2 and a top edge at 10, a star at y
        // 11.3 has 11.3 - 1.2 = 10.1 above the edge, so it moves to the bottom edge plus 1, but
        // only while the camera bottom is above the floor.
        if (transform.position.y - collider.bounds.size.y * 0.6f > _topRightBorderCamPos.y)
        {
            float yPos = _btmLeftBorderCamPos.y + collider.bounds.size.y * 0.5f;
            if (_btmLeftBorderCamPos.y > _minStarYPos)
            {
                _positionCache.Set(transform.position.x, yPos, transform.position.z);
                transform.position = _positionCache;
            }
        }
        else if (transform.position.y + collider.bounds.size.y * 0.6f < _btmLeftBorderCamPos.y)
        {
            // A star that has sunk below the bottom edge by 0.6 of its height moves to the top
            // edge, with no floor check.
            float yPos = _topRightBorderCamPos.y;
            _positionCache.Set(transform.position.x, yPos, transform.position.z);
            transform.position = _positionCache;
        }
    }

    #endregion

    #region event callback methods

    private void CameraPosUpdate()
    {
        ResetBorderPoint();
    }

    #endregion

    #region overwriting methods

    public override void Update()
    {
        base.Update();

        if (_sprite.alpha > 0.1f)
        {
            StarMoveLogic();
        }
    }

    #endregion
}
