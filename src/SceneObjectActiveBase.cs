/*
 * Moves an object back and forth along x between activityRange.x (left end) and activityRange.y
 * (right end), and mirrors it to face the way it travels. targetPos holds the end it is heading
 * for. It switches only after the object passes an end, so a subclass must call ShuttleMove every
 * frame to keep it moving.
 */
using UnityEngine;

public class SceneObjectActiveBase : SceneObjectTriggerBase
{
    public Vector2 activityRange;
    public float moveSpeed;
    protected Vector2 targetPos;

    protected override void InitialComponent()
    {
        base.InitialComponent();
        targetPos = new Vector3(activityRange.x, transform.position.y, transform.position.z).ToVector2();
    }

    protected virtual void ShuttleMove()
    {
        // A target that is at neither end, such as after activityRange changes, is reset to the
        // left end.
        if (targetPos.x != activityRange.x && targetPos.x != activityRange.y)
        {
            targetPos = new Vector3(activityRange.x, transform.position.y, transform.position.z).ToVector2();
        }
        // Passing an end flips the target. With range (0, 10), x = 10.2 heads for 0 and x = -0.1
        // heads for 10.
        if (transform.position.x > activityRange.y)
        {
            targetPos = new Vector3(activityRange.x, transform.position.y, transform.position.z).ToVector2();
        }
        if (transform.position.x < activityRange.x)
        {
            targetPos = new Vector3(activityRange.y, transform.position.y, transform.position.z).ToVector2();
        }

        // Each call moves exactly moveSpeed * deltaTime toward the target. When the difference is
        // zero, the step goes left.
        float origionX = targetPos.x - transform.position.x;
        var dis = moveSpeed * Time.deltaTime * (origionX > 0 ? 1 : -1);
        transform.position += new Vector3(dis, 0, 0);

        if (targetPos.x == activityRange.x)
        {
            SetDirection(false);
        }
        else if (targetPos.x == activityRange.y)
        {
            SetDirection(true);
        }
    }

    protected virtual void SetDirection(bool forward)
    {
        // Objects with no children keep their scale.
        if (transform.childCount == 0)
        {
            return;
        }

        Transform t = transform;
        t.localScale = new Vector3((forward ? -1 : 1) * Mathf.Abs(t.localScale.x), t.localScale.y, t.localScale.z);
    }
}
