using UnityEngine;

/// <summary>
/// 游戏相机
/// Added to the main camera at run time. Follows its target each frame (after everything has
/// moved) and keeps the view inside the scene box given by SetRange.
/// </summary>
public class GameCamera : MonoBehaviour
{
    private Camera _camera;
    private Transform target;

    private bool hasRange;
    private Vector2 rangeOrigin;
    private Vector2 rangeDest;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    /// <summary>
    /// The scene box: origin is its left-bottom corner, dest its right-top corner.
    /// </summary>
    public void SetRange(Vector2 origin, Vector2 dest)
    {
        rangeOrigin = origin;
        rangeDest = dest;
        hasRange = true;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    private void LateUpdate()
    {
        Vector3 position = transform.position;
        // A destroyed target leaves the camera where it is.
        if (target != null)
        {
            position = new Vector3(target.position.x, target.position.y, position.z);
        }
        if (hasRange)
        {
            position = ClampInRange(position);
        }
        transform.position = position;
    }

    /// <summary>
    /// Keeps the whole view (half height orthographicSize, half width by the screen's aspect) inside
    /// the box; a box smaller than the view centres it on that axis.
    /// </summary>
    private Vector3 ClampInRange(Vector3 position)
    {
        float halfHeight = _camera.orthographicSize;
        float halfWidth = (float)Screen.width / Screen.height * halfHeight;
        return new Vector3(
            ClampAxis(position.x, rangeOrigin.x + halfWidth, rangeDest.x - halfWidth),
            ClampAxis(position.y, rangeOrigin.y + halfHeight, rangeDest.y - halfHeight),
            position.z);
    }

    private static float ClampAxis(float value, float min, float max)
    {
        if (min > max)
        {
            return (min + max) / 2f;
        }
        return Mathf.Clamp(value, min, max);
    }
}
