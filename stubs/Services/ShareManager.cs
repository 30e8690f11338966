// Stand-in for the social share service (MobSDK ShareSDK) behind IShareManager: nothing can be
// shared here, so every share answers not done (callback false) unless a test's own call sets
// ShareSucceeds. Each request is kept in Requests so a test can see it arrived.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShareManager : IShareManager
{
    public static bool ShareSucceeds { get; set; } = false;

    public static readonly List<ShareContentType> Requests = new List<ShareContentType>();

    public SDKUnitInfo sdkInfo { get; set; }

    public void Initial(SDKUnitInfo info)
    {
        sdkInfo = info;
    }

    public void Share(Action<bool> callback, ShareContentType contentType)
    {
        Requests.Add(contentType);
        bool done = ShareSucceeds;
        Debug.Log("[Share stand-in] share " + contentType + ": " + (done ? "done" : "not done"));
        callback?.Invoke(done);
    }
}
