/*
 * Moves a character sideways and keeps its child Spine mesh turned toward the direction of travel.
 * Init must run first: it caches the squared stop distance and finds the child SkeletonAnimation,
 * whose GameObject every facing change and BlindMove reads or rotates. The goal-seeking methods
 * share one velocity field. Outside the stop distance they set it to full speed toward the target,
 * and inside it they shrink it on each call. Each then moves the transform by velocity times frame
 * time. Reset, RotateFacing and Flip each change the facing enum and the mesh rotation together.
 */
using UnityEngine;

public class Motor : MonoBehaviour
{
    public enum FacingDir
    {
        RIGHT,
        LEFT
    }

    /// <summary>
    /// RIGHT pairs with a mesh rotation of 180 degrees about Y, and LEFT with no rotation.
    /// </summary>
    private FacingDir _facingDir = FacingDir.RIGHT;
    private Vector3 _facingTransform = Vector3.zero;

    public float MaxSpeed;
    public float MinDistToGoal = 1.1f;

    /// <summary>
    /// Carried across calls so that, inside the stop distance, the character eases to a halt
    /// instead of stopping dead.
    /// </summary>
    private Vector3 _velocity = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Squared so it can be compared with sqrMagnitude without a square root. Other classes read it
    /// through MinimumDistGoal.
    /// </summary>
    private float _minDistToGoalSqr;

    private SkeletonAnimation _skeletonAnimation;
    private GameObject _childMesh;

    public void Init()
    {
        // Keeps the distance above 1. For example, 0.5 becomes 1.1, which gives a squared
        // threshold of 1.21, while 2 stays 2 and gives 4.
        if (MinDistToGoal <= 1f)
        {
            MinDistToGoal = 1.1f;
        }

        _minDistToGoalSqr = MinDistToGoal * MinDistToGoal;

        _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();

        if (_skeletonAnimation == null)
        {
            Debug.LogError("The skeletonAnimation is null in motor of gameobject: " + gameObject.name);
        }

        _childMesh = _skeletonAnimation.gameObject;
    }

    /// <summary>
    /// Returns the squared distance, so compare it with a squared length such as sqrMagnitude.
    /// </summary>
    public float MinimumDistGoal
    {
        get {return _minDistToGoalSqr;}
    }

    public GameObject ChildMesh
    {
        get {return _childMesh;}
    }

    public FacingDir FacingDirection
    {
        get { return _facingDir; }
    }

    public SkeletonAnimation SkeleAnimation
    {
        get { return _skeletonAnimation; }
    }

    public Vector3 ChildMeshRightAxis
    {
        get { return _childMesh.transform.right; }
    }

    public void Reset()
    {
        _facingDir = FacingDir.RIGHT;
        _childMesh.transform.rotation = Quaternion.Euler(0, 180f, 0);
    }

    public void MoveWithDir(Vector3 target)
    {
        // Locking z to this object's depth and zeroing y below leaves only the x gap. Depth and
        // height differences therefore neither count toward the stop distance nor add to velocity.
        target.z = transform.position.z;
        
        Vector3 dirToGoal = target - transform.position;

        // We only focus on the direction on X axis
        dirToGoal.y = 0f;

        // Example: with a threshold of 1.21 and an x gap of 1.0, 1.0 is below 1.21, so the
        // character slows down instead of advancing.
        if (dirToGoal.sqrMagnitude >= _minDistToGoalSqr)
        {
            RotateFacing(target);
            _velocity = dirToGoal.normalized * MaxSpeed;
        }
        else
        {
            if (_velocity.sqrMagnitude > 0)
            {
                // Decays geometrically: with MaxSpeed 5, ten calls leave about 1.74. The zero
                // branch runs only once velocity is exactly zero.
                _velocity *= 0.9f;
            }
            else
            {
                _velocity = Vector3.zero;
            }
        }

        // Space.Self moves along this object's local axes, not the world axes.
        transform.Translate(_velocity * Time.deltaTime, Space.Self);
    }

    /// <summary>
    /// Same as MoveWithDir, but reports whether it advanced. Inside the stop distance it returns
    /// false before translating, so the decayed velocity is not applied that frame.
    /// </summary>
    public bool MoveWithDirBool(Vector3 target)
    {
        target.z = transform.position.z;
        
        Vector3 dirToGoal = target - transform.position;
        
        // We only focus on the direction on X axis
        dirToGoal.y = 0f;
        
        if (dirToGoal.sqrMagnitude >= _minDistToGoalSqr)
        {
            RotateFacing(target);
            _velocity = dirToGoal.normalized * MaxSpeed;
        }
        else
        {
            if (_velocity.sqrMagnitude > 0)
            {
                _velocity *= 0.9f;
            }
            else
            {
                _velocity = Vector3.zero;
            }

            return false;
        }
        
        transform.Translate(_velocity * Time.deltaTime, Space.Self);

        return true;
    }

    public void MoveWithDir(Vector3 target, float boostSpeed)
    {
        target.z = transform.position.z;
        
        Vector3 dirToGoal = target - transform.position;
        
        // We only focus on the direction on X axis
        dirToGoal.y = 0f;
        
        if (dirToGoal.sqrMagnitude >= _minDistToGoalSqr)
        {
            RotateFacing(target);
            // boostSpeed scales MaxSpeed; for example, MaxSpeed 4 with a boost of 1.5 gives a
            // speed of 6.
            _velocity = dirToGoal.normalized * (MaxSpeed * boostSpeed);
        }
        else
        {
            if (_velocity.sqrMagnitude > 0)
            {
                _velocity *= 0.9f;
            }
            else
            {
                _velocity = Vector3.zero;
            }
        }

        transform.Translate(_velocity * Time.deltaTime, Space.Self);
    }

    /// <summary>
    /// Unlike MoveWithDir, z is not locked and facing is not updated, so a z gap counts toward both
    /// distance and velocity. Because the test is &lt;=, a distance exactly at the threshold
    /// decelerates.
    /// </summary>
    public void MoveToGoal(Vector3 target)
    {
        Vector3 dirToGoal = target - transform.position;

        // We only focus on the direction on X axis
        dirToGoal.y = 0f;

        if (dirToGoal.sqrMagnitude <= _minDistToGoalSqr)
        {
            if (_velocity.sqrMagnitude > 0)
            {
                _velocity *= 0.9f;
            }
            else
            {
                _velocity = Vector3.zero;
            }
        }
        else
        {
            _velocity = dirToGoal.normalized * MaxSpeed;
        }
        
        transform.Translate(_velocity * Time.deltaTime, Space.Self);
    }

    public void BlindMove()
    {
        // The mesh's local right axis flips with facing. Unrotated (LEFT) it is +X, so the negated
        // axis walks toward -X. At 180 degrees (RIGHT) it is -X, so the walk goes toward +X.
        Vector3 facingTransform = -_childMesh.transform.right;
        
        _velocity = facingTransform.normalized * MaxSpeed;

        transform.Translate(_velocity * Time.deltaTime, Space.Self);
    }

    public void RotateFacing(Vector3 target)
    {
        
        // A target at the same x counts as left. The rotation is written only when the side
        // actually changes.
        if (target.x <= transform.position.x && _facingDir == FacingDir.RIGHT)
        {
            _facingDir = FacingDir.LEFT;
            _childMesh.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (target.x > transform.position.x && _facingDir == FacingDir.LEFT)
        {
            _facingDir = FacingDir.RIGHT;
            _childMesh.transform.rotation = Quaternion.Euler(0, 180f, 0);
        }
    }

    public void Flip()
    {
        if (_facingDir == FacingDir.RIGHT)
        {
            _facingDir = FacingDir.LEFT;
            _childMesh.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_facingDir == FacingDir.LEFT)
        {
            _facingDir = FacingDir.RIGHT;
            _childMesh.transform.rotation = Quaternion.Euler(0, 180f, 0);
        }
    }
    
    /// <summary>
    /// Clears velocity without translating, so the next move call starts from rest unless the goal
    /// is beyond the stop distance.
    /// </summary>
    public void Stop()
    {
        _velocity = Vector3.zero;
    }
}
