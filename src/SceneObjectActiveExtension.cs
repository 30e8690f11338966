/*
 * Shared movement helpers for objects that implement SceneObjectActiveInterface, which keep their
 * transform, speed, range, target and base height in interface properties. _InitialActive must run
 * first. Every helper except the Rigidbody2D overload of _MoveToPosition reads _transform, and the
 * float mode reads origionHeight. _ShuttleMove repeats the shuttle logic of SceneObjectActiveBase
 * for types that do not inherit it, and calls back into the implementer's SetDirection.
 */
using UnityEngine;

public static class SceneObjectActiveExtension
{
    public static void _InitialActive<T>(this T t, Transform transform) where T : SceneObjectActiveInterface
    {
        t._transform = transform;
        t.origionHeight = transform.position.y;
    }

    public static void _MoveToPosition<T>(this T t, Rigidbody2D rb, Vector3 position) where T : SceneObjectActiveInterface
    {
        var dir = position.ToVector2() - rb.position;
        // Moves only while more than one frame's step remains, so the body stops within one step
        // of the target instead of overshooting it.
        if (dir.magnitude > t.moveSpeed * Time.deltaTime)
        {
            rb.MovePosition(rb.position + dir.normalized * t.moveSpeed * Time.deltaTime);
        }
    }

    public static void _MoveToPosition<T>(this T t, Vector3 position) where T : SceneObjectActiveInterface
    {
        // Same rule as the Rigidbody2D overload, but this one moves the transform directly in 3D.
        var dir = position - t._transform.position;
        if (dir.magnitude > t.moveSpeed * Time.deltaTime)
        {
            t._transform.position += dir.normalized * t.moveSpeed * Time.deltaTime;
        }
    }

    public static void _ShuttleMove<T>(this T t, bool floatMove = false, float range = 1, float frequency = 1) where T : SceneObjectActiveInterface
    {
        if (t.targetPos.x != t.activityRange.x && t.targetPos.x != t.activityRange.y)
        {
            t.targetPos = new Vector3(t.activityRange.x, t._transform.position.y,
                t._transform.position.z).ToVector2();
        }
        if (t._transform.position.x > t.activityRange.y)
        {
            t.targetPos = new Vector3(t.activityRange.x, t._transform.position.y, t._transform.position.z).ToVector2();
        }
        if (t._transform.position.x < t.activityRange.x)
        {
            t.targetPos = new Vector3(t.activityRange.y, t._transform.position.y, t._transform.position.z).ToVector2();
        }

        float origionX = t.targetPos.x - t._transform.position.x;
        var dis = t.moveSpeed * Time.deltaTime * (origionX > 0 ? 1 : -1);
        t._transform.position += new Vector3(dis, 0, 0);

        // Float mode overwrites Y every frame. With range 1 the height swings between
        // origionHeight - 1 and origionHeight + 1, one cycle every 2π / frequency seconds.
        if (floatMove)
        {
            t._transform.SetPosY(t.origionHeight + Mathf.Cos(Time.time * frequency) * range);
        }

        if (t.targetPos.x == t.activityRange.x)
        {
            t.SetDirection(false);
        }
        else if (t.targetPos.x == t.activityRange.y)
        {
            t.SetDirection(true);
        }
    }

    public static bool _GetDirection<T>(this T t) where T : SceneObjectActiveInterface
    {
        // True when the x scale is positive. _SetDirection(true) makes the x scale negative.
        return t._transform.localScale.x > 0;
    }

    public static void _SetDirection<T>(this T t, bool forward) where T : SceneObjectActiveInterface
    {
        Transform tran = t._transform;
        tran.localScale = new Vector3((forward ? -1 : 1) * Mathf.Abs(tran.localScale.x), tran.localScale.y, tran.localScale.z);
    }

    public static void _LookAt<T>(this T t, Vector2 position, float origionAngle = 0f) where T : SceneObjectActiveInterface
    {
        // The angle is measured clockwise from +Y. atan(dx/dy) covers targets above, dy == 0 gives
        // ±90, and a target below adds ±180. For dx = 1, dy = -1: atan(-1) = -45, plus 180 gives
        // 135. Mathf.Sign(0) is 1, so a target straight below gives 180.
        float dx = position.x - t._transform.position.x;
        float dy = position.y - t._transform.position.y;

        float angle = 0;
        if (dy == 0)
        {
            angle = Mathf.Sign(dx) * 90;
        }
        else
        {
            angle = Mathf.Atan(dx / dy) * Mathf.Rad2Deg;
        }

        if (dy < 0)
        {
            angle += Mathf.Sign(dx) * 180;
        }

        // origionAngle is added as an offset before clamping. The Z rotation is negated because
        // Unity's positive Z turns counter-clockwise.
        angle = UFUnityTools.ClampAngleIn180(angle + origionAngle);
        t._transform.eulerAngles = new Vector3(0, 0, -angle);
    }
}
