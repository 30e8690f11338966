using UnityEngine;
using static UFEventCenter;


/// <summary>
/// 场景道具Item
/// </summary>
public class SceneObjectPickupBase : SceneObjectTriggerBase
{

}
