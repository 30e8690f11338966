// Stand-in for the in-app feedback service (AliFeedback) that SDKBinding.ShowFeedback opens: it
// is not available here, so nothing is shown.
using UnityEngine;

public class FeedbackManager
{
    public bool ShowFeedback(FeedbackSDKType type)
    {
        Debug.Log("[Feedback stand-in] " + type + " not available");
        return false;
    }
}
