/*
 * Review service contract, set up with SDKUnitInfo, reporting a bool through a callback.
 */
using UnityEngine;

public interface IReviewManager
{
    SDKUnitInfo sdkInfo { get; set; }

    void Initial(SDKUnitInfo info);

    void Review(System.Action<bool> callback);

}
