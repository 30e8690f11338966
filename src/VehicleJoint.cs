using UnityEngine;

/// <summary>
/// 载具关节
/// On a vehicle part held to the vehicle by a Joint2D on the same object. A broken joint is
/// destroyed by the physics engine; from then on the part is a BrokenVehicle piece and the vehicle
/// is told once.
/// </summary>
public class VehicleJoint : MonoBehaviour
{
    private VehicleBase vehicle;
    private Joint2D joint;
    private bool hasJoint;
    private bool broken;

    public void Initial(VehicleBase _vehicle)
    {
        vehicle = _vehicle;
        joint = GetComponent<Joint2D>();
        hasJoint = joint != null;
    }

    void Update()
    {
        // Parts the vehicle never initialised, or that have no joint, are never reported.
        if (!hasJoint || broken)
        {
            return;
        }
        // A broken joint is destroyed, so it compares equal to null.
        if (joint == null)
        {
            OnJointBroken();
        }
    }

    private void OnJointBroken()
    {
        broken = true;
        StickManUtils.SetLayer(gameObject, GlobalDefine.CollisionLayer.BROKEN_VEHICLE);
        vehicle.OnJointBroken(this);
    }

    /// <summary>
    /// The broken piece lies between two of the rider's body parts: it stops colliding with the
    /// stick man so it does not stay caught inside the body.
    /// </summary>
    public void OverlapWithCharacter()
    {
        StickManUtils.SetLayer(gameObject, GlobalDefine.CollisionLayer.IGNORE_STICKMAN);
    }
}
