// Stand-in for the Unity engine: 2D physics (Rigidbody2D, the 2D colliders, Collision2D, the 2D joints,
// AreaEffector2D, Physics2D) and the one 3D raycast (Physics, RaycastHit, Collider).
// Nothing is simulated: a body keeps what is set on it, forces change its velocities at once, and
// queries find nothing because there is no collision world. Collision and trigger messages reach a
// script only when a test sends them itself with a Collision2D made by the constructor below.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        // Degrees per second, as in the engine.
        public float angularVelocity { get; set; }

        public float mass { get; set; } = 1f;

        // Moment of inertia about the centre of mass; the engine derives it from the colliders' shapes,
        // which this stand-in doesn't have, so it is 1 unless set.
        public float inertia { get; set; } = 1f;

        public bool useAutoMass { get; set; }

        public float gravityScale { get; set; } = 1f;

        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public RigidbodyConstraints2D constraints { get; set; }

        public bool simulated { get; set; } = true;

        // The body's position is its transform's.
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Degrees about z.
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(euler.x, euler.y, value);
            }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!RespondsToForces())
            {
                return;
            }
            ChangeVelocity(ForceToImpulse(force, mode) / mass);
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!RespondsToForces())
            {
                return;
            }
            Vector2 impulse = ForceToImpulse(force, mode);
            ChangeVelocity(impulse / mass);
            // A force off the centre of mass also turns the body: torque = r x F.
            Vector2 r = position - this.position;
            ChangeAngularVelocity((r.x * impulse.y - r.y * impulse.x) / inertia * Mathf.Rad2Deg);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!RespondsToForces())
            {
                return;
            }
            float angularImpulse = mode == ForceMode2D.Impulse ? torque : torque * Time.fixedDeltaTime;
            ChangeAngularVelocity(angularImpulse / inertia * Mathf.Rad2Deg);
        }

        // Only a simulated dynamic body is moved by forces.
        private bool RespondsToForces()
        {
            return simulated && bodyType == RigidbodyType2D.Dynamic;
        }

        // A continuous force acts for one physics step.
        private static Vector2 ForceToImpulse(Vector2 force, ForceMode2D mode)
        {
            return mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        private void ChangeVelocity(Vector2 delta)
        {
            Vector2 v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
            {
                v.x += delta.x;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
            {
                v.y += delta.y;
            }
            velocity = v;
        }

        private void ChangeAngularVelocity(float delta)
        {
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
            {
                angularVelocity += delta;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // The body the collider belongs to: the nearest Rigidbody2D on its object or a parent.
        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    // What a collision message carries, seen from the script receiving it: collider is the other one.
    public class Collision2D
    {
        private readonly Collider2D m_Collider;
        private readonly Collider2D m_OtherCollider;
        private readonly Vector2 m_RelativeVelocity;

        public Collision2D()
        {
        }

        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
        {
            m_Collider = collider;
            m_OtherCollider = otherCollider;
            m_RelativeVelocity = relativeVelocity;
        }

        public Collider2D collider
        {
            get { return m_Collider; }
        }

        public Collider2D otherCollider
        {
            get { return m_OtherCollider; }
        }

        public Rigidbody2D rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody2D body = rigidbody;
                if (body != null)
                {
                    return body.transform;
                }
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public GameObject gameObject
        {
            get { return m_Collider != null ? m_Collider.gameObject : null; }
        }

        public Vector2 relativeVelocity
        {
            get { return m_RelativeVelocity; }
        }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }

        public float max { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        public float breakForce { get; set; } = float.PositiveInfinity;

        // Nothing is simulated, so the joint carries no load.
        public Vector2 reactionForce
        {
            get { return Vector2.zero; }
        }
    }

    public class AnchoredJoint2D : Joint2D
    {
    }

    public sealed class FixedJoint2D : AnchoredJoint2D
    {
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        public JointAngleLimits2D limits { get; set; }

        // The connected body's rotation relative to this joint's body, in degrees (the world
        // stands in for a missing connected body).
        public float jointAngle
        {
            get
            {
                Rigidbody2D body = GetComponent<Rigidbody2D>();
                float own = body != null ? body.rotation : transform.eulerAngles.z;
                float connected = connectedBody != null ? connectedBody.rotation : 0f;
                return Mathf.DeltaAngle(own, connected);
            }
        }
    }

    public class Effector2D : Behaviour
    {
    }

    public sealed class AreaEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        // There is no collision world, so there is nothing to ignore.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
        }

        // There is no collision world, so queries find nothing.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit2D[0];
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return new Collider2D[0];
        }
    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; }
    }

    public class Physics
    {
        // There is no 3D collision world, so a ray hits nothing.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
