using UnityEngine;

/// <summary>
/// 投射物基类
/// A pooled or placed object thrown once by Cast, handed to physics, and removed after its life time.
/// </summary>
public class ProjectileBase : MonoBehaviour
{
    /// <summary>
    /// Throws the projectile: it becomes dynamic with the given mass and receives force as an
    /// impulse (velocity force / mass). After lifeTime seconds it goes back to its pool when
    /// backToPool, else it is destroyed.
    /// </summary>
    public void Cast(Vector2 force, float mass, float lifeTime, bool backToPool)
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = false;
        rb.mass = mass;
        rb.velocity = force / mass;

        if (backToPool)
        {
            UFSingleton<UFObjectsPool>.Instance.ReplaceObject(gameObject, lifeTime);
        }
        else
        {
            Destroy(gameObject, lifeTime);
        }
    }
}
