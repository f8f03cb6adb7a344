/*
 * Flies a bird once across the view. Init picks a random skin colour, places the bird at the left
 * goal at depth ZDepth and starts AnimateFlying. Each frame AnimateFlying moves the bird along a
 * fixed direction with a random upward slope until it passes the right goal. It then returns the
 * object to the "Environment" pool.
 */
using UnityEngine;
using Dranorel;

public class Bird : IVisualObj
{
    public enum BirdAnimation
    {
        Flying
    }

    public enum SkinColor
    {
        Blue,
        Yellow,
        Red,

        // This is to get random
        TOTAL
    }

    public float MoveSpeed = 20f;
    public float ZDepth = -1;

    public float MinHeight = 4f;
    public float MaxHeight = 7f;
        
    public void Init()
    {
        SetBorderPoints();

        // The integer Range excludes TOTAL, so only Blue, Yellow or Red is drawn.
        var randomSkin = UnityEngine.Random.Range(0, (int)SkinColor.TOTAL);
        var skinColor = (SkinColor) randomSkin;

        SetSkeletonSkin("Bg" + skinColor.ToString() + "Bird");

        DefaultAnimationSettings();

        transform.position = GetLeftGoal();
        // Only z is replaced, with ZDepth, so the bird keeps the x and y of the left goal.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, ZDepth);

        StartCoroutine(AnimateFlying());
    }

    protected override void DefaultAnimationSettings()
    {
        PlayAnimation(BirdAnimation.Flying, true, 1);
        base.DefaultAnimationSettings();
    }

    public void PlayAnimation(BirdAnimation animationState, bool loop, float timeScale)
    {
        SkeleAnimation.timeScale = timeScale;
        switch (animationState)
        {
            case BirdAnimation.Flying:
                SkeleAnimation.state.SetAnimation("BGAnimBirdFly", loop);
                break;
        }
    }

    Vector3 GetLeftGoal()
    {
        var vpRight = _targetCamera.ViewportToWorldPoint(new Vector3(1, 1, 0));
        var vpLeft = _targetCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
        // The world y midpoint between the camera's bottom-left and top-right corners, added so
        // the bird starts at mid-view height.
        var yAxisCenter = (vpLeft.y + vpRight.y) * 0.5f;

        return _leftEndBorder + 
            Vector3.left * 
            collider.bounds.size.x + 
            Vector3.up * yAxisCenter;
    }

    Vector3 GetRightGoal()
    {
        return _rightEndBorder + Vector3.right * collider.bounds.size.x;
    }

    System.Collections.IEnumerator AnimateFlying()
    {
        var dir = GetRightGoal() - GetLeftGoal();
        // The vertical part is replaced by a random value and the vector is normalized, so the
        // speed stays MoveSpeed units per second whatever the slope; e.g. (30, 5, 0) becomes about
        // (0.99, 0.16, 0).
        dir.y = Random.Range(MinHeight, MaxHeight);
        dir.z = 0;

        var rightGoal = GetRightGoal().x;
        // The right goal's x is read once; the flight ends as soon as the bird passes it.
        while (transform.position.x < rightGoal)
        {
            transform.Translate(dir.normalized * MoveSpeed * Time.deltaTime);
            yield return null;
        }

        var environmentsPool = SpawnManager.Instance.GetPool("Environment");
        environmentsPool.Destroy(this.gameObject);
    }
}
