using UnityEngine;

/// <summary>
/// Keeps an effect on a moving target (a stick man part or the stick man) every frame, turned along
/// the target's velocity, until the effect goes back to its pool.
/// </summary>
public class FxScript_FollowTarget : MonoBehaviour
{
    private Transform target;
    private Rigidbody2D targetRigidbody;
    private Vector3 offset;

    public void Initial(Transform _target, Rigidbody2D _rigidbody, Vector3 _offset = default(Vector3))
    {
        target = _target;
        targetRigidbody = _rigidbody;
        offset = _offset;
        Follow();
    }

    private void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        // A destroyed target (the stick man was reset) leaves the effect where it was.
        if (target == null)
        {
            return;
        }
        transform.position = target.position + offset;
        // A body at rest keeps the last direction.
        if (targetRigidbody != null && targetRigidbody.velocity.magnitude > 0.01f)
        {
            Vector2 velocity = targetRigidbody.velocity;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg);
        }
    }
}
