/*
 * A concrete transition whose Awake and Start call the base OnAwake and OnStart.
 */
using UnityEngine;

public class Transition1 : UnityFramework.UI.UITransitionBase
{
    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }
}
