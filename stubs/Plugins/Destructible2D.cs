// Stand-in for the Destructible2D plug-in: a destructible sprite and its split event. Nothing is cut
// here, so OnEndSplit fires only when a test invokes it (with the list of pieces).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Destructible2D
{
    [Serializable]
    public class D2dDestructibleListEvent : UnityEvent<List<D2dDestructible>>
    {
    }

    public class D2dDestructible : MonoBehaviour
    {
        // Called after the destructible has been split into pieces.
        public D2dDestructibleListEvent OnEndSplit = new D2dDestructibleListEvent();
    }
}
