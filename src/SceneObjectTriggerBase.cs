/*
 * A base for scene objects driven by a child TriggerArea2D. InitialComponent wires the area's
 * enter and exit callbacks to the virtual hooks, filtered by GetTriggerObjectTags, which defaults
 * to StickManBody. Without the area, only a warning is logged and the hooks are never wired.
 * Overrides call the base enter to run _OnActive.
 */
using UnityEngine;
using static UFEventCenter;

public class SceneObjectTriggerBase : SceneObjectBase
{
	protected TriggerArea2D triggerArea;


	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		triggerArea = GetComponentInChildren<TriggerArea2D> ();
		if (triggerArea != null) {
			triggerArea.Initial (GetTriggerObjectTags (), (GameObject go) => {
				_OnTriggerEnter (go);
			}, (GameObject go) => {
				_OnTriggerExit (go);
			});
		} else {
			DebugTools.LogWarning ("缺少TriggerArea2D组件:" + gameObject.name);
		}
	}

	/// <summary>
	/// 触发对象tag
	/// </summary>
	/// <returns>The trigger object tags.</returns>
    protected virtual string[] GetTriggerObjectTags ()
	{
		return new string[]{ "StickManBody"};
	}

	/// <summary>
	/// 检测触发
	/// </summary>
	/// <param name="targetGo">Target go.</param>
	protected virtual void _OnTriggerEnter (GameObject targetGo)
	{
		_OnActive ();
	}

	protected virtual void _OnTriggerExit (GameObject targetGo)
	{

	}
}
