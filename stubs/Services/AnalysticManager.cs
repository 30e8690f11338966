// Stand-in for the analytics service (Umeng) that SDKBinding's Analystic_* calls report to:
// nothing is sent anywhere; each event is logged with Debug.Log and kept in Events, in order, as
// "<name> <value> <value> ...", e.g. "BuyItem Package_1 1 10".
using System.Collections.Generic;
using UnityEngine;

public class AnalysticManager
{
    public static readonly List<string> Events = new List<string>();

    /// <summary>
    /// Returns true: the event is recorded.
    /// </summary>
    public bool LogEvent(AnalysticSDKType type, string eventName, params object[] values)
    {
        string entry = values.Length == 0 ? eventName : eventName + " " + string.Join(" ", values);
        Events.Add(entry);
        Debug.Log("[Analytics stand-in] " + type + " " + entry);
        return true;
    }
}
