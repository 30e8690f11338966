using UnityEngine;

/// <summary>
/// 静态场景物体
/// </summary>
public class SceneObjectStaticBase : SceneObjectTriggerBase
{
	
}
