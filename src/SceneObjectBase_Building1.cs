/*
 * Watches the building's joints and activates the object once when any of them disappears.
 */
using UnityEngine;

public class SceneObjectBase_Building1 : SceneObjectBase
{
    public FixedJoint2D[] parts;
    private bool crashed;
    protected override void InitialComponent()
    {
        base.InitialComponent();
    }

    void Update()
    {
        if (crashed == true)
        {
            return;
        }
        foreach (var p in parts)
        {
            // A destroyed joint compares equal to null in Unity. Setting crashed then stops any
            // further checks.
            if (p == null)
            {
                OnCrash();
                crashed = true;
                break;
            }
        }
    }

    void OnCrash()
    {
        _OnActive();
    }
}
