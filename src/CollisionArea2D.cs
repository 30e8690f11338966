/*
 * Filters 2D collisions on this object's colliders by tag and passes the matching ones to the
 * enter and exit callbacks given at setup. Initial must run before any contact. Until then both
 * callbacks are null and nothing is forwarded. A null tag list lets every collision through.
 */
using UnityEngine;
public class CollisionArea2D : MonoBehaviour
{
    string[] collisionObjectTags;
    System.Action<Collision2D> onCollisionEnterEvent;
    System.Action<Collision2D> onCollisionExitEvent;

    public void Initial(string[] _collisionObjectTags, System.Action<Collision2D> enterCallback, System.Action<Collision2D> exitCallback)
    {
        collisionObjectTags = _collisionObjectTags;
        onCollisionEnterEvent = enterCallback;
        onCollisionExitEvent = exitCallback;
        // Makes every Collider2D on this object solid, because Unity does not send collision
        // messages for trigger colliders.
        var cos = GetComponents<Collider2D>();
        foreach (var co in cos)
        {
            co.isTrigger = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collisionObjectTags == null)
        {
            if (onCollisionEnterEvent != null)
            {
                onCollisionEnterEvent(collision);
            }
            return;
        }
        // The loop stops at the first matching tag, so a collider that matches several tags still
        // fires the callback once.
        foreach (var t in collisionObjectTags)
        {
            if (collision.collider.CompareTag(t))
            {
                if (onCollisionEnterEvent != null)
                {
                    onCollisionEnterEvent(collision);
                }
                break;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collisionObjectTags == null)
        {
            if (onCollisionExitEvent != null)
            {
                onCollisionExitEvent(collision);
            }
            return;
        }

        // Exit uses the same tag rule as enter, so any contact that raised enter also raises exit.
        foreach (var t in collisionObjectTags)
        {
            if (collision.collider.CompareTag(t))
            {
                if (onCollisionExitEvent != null)
                {
                    onCollisionExitEvent(collision);
                }
                break;
            }
        }
    }
}
