/*
 * Share service contract: Share takes a content type and reports a bool to its callback.
 */
using UnityEngine;

public interface IShareManager
{
    SDKUnitInfo sdkInfo { get; set; }

    void Initial(SDKUnitInfo info);
    void Share(System.Action<bool> callback, ShareContentType contentType);

}
