// Stand-in for the store review service (DG review) behind IReviewManager: no review can be
// written here, so every request answers not done (callback false) unless a test's own call sets
// ReviewSucceeds.
using System;
using UnityEngine;

public class ReviewManager : IReviewManager
{
    public static bool ReviewSucceeds { get; set; } = false;

    public SDKUnitInfo sdkInfo { get; set; }

    public void Initial(SDKUnitInfo info)
    {
        sdkInfo = info;
    }

    public void Review(Action<bool> callback)
    {
        bool done = ReviewSucceeds;
        Debug.Log("[Review stand-in] review: " + (done ? "done" : "not done"));
        callback?.Invoke(done);
    }
}
