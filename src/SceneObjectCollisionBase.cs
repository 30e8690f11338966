/*
 * Base for scene objects that react to solid collisions. It finds a CollisionArea2D among its
 * children and passes it the tag list from GetCollisionObjectTags. It then routes the area's enter
 * and exit callbacks to the virtual hooks. The default null list accepts every collision. Entering
 * calls _OnActive, and leaving does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class SceneObjectCollisionBase : SceneObjectBase
{
    protected CollisionArea2D collisionArea;
    protected Rigidbody2D _rigidbody;
    protected virtual string[] GetCollisionObjectTags()
    {
        return null;
    }
    protected override void InitialComponent()
    {
        base.InitialComponent();
        collisionArea = transform.GetComponentInChildren<CollisionArea2D>();
        _rigidbody = GetComponent<Rigidbody2D>();

        if (collisionArea != null)
        {
            collisionArea.Initial(GetCollisionObjectTags(), collision =>
            {
                _OnCollisionEnter(collision);
            }, collision =>
            {
                _OnCollisionExit(collision);
            });
        }
        else
        {
            // Without the area the hooks are never called, and only a warning is logged.
            DebugTools.LogWarning("缺少CollisionArea2D组件:" + gameObject.name);
        }
    }

    protected virtual void _OnCollisionEnter(Collision2D collision)
    {
        _OnActive();
    }

    protected virtual void _OnCollisionExit(Collision2D collision)
    {

    }

}
