/*
 * Looks up the rig's Bone2D components by body-type name and triggers the Jump animation when the
 * game starts. It also attaches a handler that turns animation keyframe events into GP_AnimationCB
 * broadcasts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Anima2D;

/// <summary>
/// The int a keyframe passes to AnimationCB.
/// </summary>
public enum AnimationEventType
{
    LaunchStickMan = 0,
}

public class AnimationCBHandler : MonoBehaviour
{
    //关键帧回调个这个函数，传一个int
    public void AnimationCB(int anim)
    {
		// The int is cast without a range check; 0 becomes LaunchStickMan.
		UFEventCenter.BroadCast<AnimationEventType>(UFGameEvent.GP_AnimationCB, (AnimationEventType)anim);
    }  
}

public class StickManAnimation : MonoBehaviour {
	
	private Animator animator;

	private Dictionary<string, Bone2D> bonesDic = new Dictionary<string, Bone2D>();

	private Vector2 crouchRange = new Vector2(-2.0f, -0.8f);

	private void Awake()
	{
		foreach (GlobalDefine.BodyType bodyType in Enum.GetValues(typeof(GlobalDefine.BodyType)))
		{
			Transform child = UnityExtension.FindChildRecursion(transform, bodyType.ToString());
			// Body types with no matching child are left out, and GetBone returns null for them.
			if (child != null)
				bonesDic.Add(bodyType.ToString(), child.GetComponent<Bone2D>());
		}

		animator = GetComponentInChildren<Animator>();
		// The handler sits on the Animator's GameObject, where Unity delivers animation events.
		animator.gameObject.AddComponent<AnimationCBHandler>();

		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);

	}

	private void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	//角色动作控制
	private void GameStateHandler(GlobalDefine.GameState gameState)
    {
		if (gameState == GlobalDefine.GameState.OnGameStart)
        {
			animator.SetTrigger("Jump");
		}
    }

    public Bone2D GetBone(string body)
	{
		if (bonesDic.ContainsKey(body))
			return bonesDic[body];

		return null;
	}
}
