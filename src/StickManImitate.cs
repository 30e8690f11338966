/*
 * Makes the physical stick figure copy the pose of an animated figure that is kept far out of
 * view. Initial loads that figure at y = 10000 and stores, for each body type present in both, the
 * offset from the animated bone to the limb. While imitating, Update moves each limb to the bone
 * position minus that offset, keeps the limb's own z, and copies the bone's rotation. The animated
 * copy is destroyed on reset or when Initial runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 姿态模仿（纸面娃娃）
/// </summary>
public class StickManImitate : UFSingleton<StickManImitate>
{
	private StickManBase stickMan;			//玩家角色
	private StickManAnimation target;		//纸面娃娃
	private bool isImitating;				//正在模仿标记
	private Vector3 offset;					//模仿偏移
	/// <summary>
	/// Bone position minus limb position at Initial. A bone at (0, 10002, 0) and a limb at (0, 2,
	/// 0) give (0, 10000, 0), so the limb then follows the bone back near its original place.
	/// </summary>
	private Dictionary<string, Vector3> offsetDic = new Dictionary<string, Vector3>();

	private void Awake()
	{
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	private void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	private void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnReset)
		{
			if (target != null)
			{
				Destroy(target.gameObject);
			}
		}
	}

	/// <summary>
	/// 初始化纸娃娃姿态及模仿偏移量
	/// </summary>
	public void Initial(StickManBase _stickMan, GlobalDefine.PostureType posture)
	{
		this.stickMan = _stickMan;

		if (target != null)
		{
			// Only one animated figure is kept; an earlier one is destroyed before loading a new
			// one.
			Destroy(target.gameObject);
		}

		StickManAnimation res = UFSingleton<UFResourcesManager>.Instance.LoadResources<StickManAnimation>("Prefabs/Animations/None_Women_1", false);
		res.transform.position = new Vector3(0f, 10000f, 0f);
		res.transform.localScale = Vector3.one;

		this.target = res;

		offsetDic = new Dictionary<string, Vector3>();
		foreach (GlobalDefine.BodyType item in Enum.GetValues(typeof(GlobalDefine.BodyType)))
		{
			if (stickMan.GetBody(item.ToString()) != null && target.GetBone(item.ToString()) != null)
			{
				offsetDic.Add(item.ToString(), target.GetBone(item.ToString()).GetPosition() - stickMan.GetBody(item.ToString()).transform.position);
			}
		}
	}

	/// <summary>
	/// 开始模仿
	/// </summary>
	public void StartImitate()
	{
		isImitating = true;
	}

	/// <summary>
	/// 停止模仿
	/// </summary>
	public void StopImitate()
	{
		isImitating = false;
	}

	private void Update()
	{
		if (isImitating)
		{
			foreach (GlobalDefine.BodyType item in Enum.GetValues(typeof(GlobalDefine.BodyType)))
			{
				// This is the same check as in Initial, so every pair that passes has an offset
				// entry.
				if (stickMan.GetBody(item.ToString()) != null && target.GetBone(item.ToString()) != null)
				{
					Vector3 pos = target.GetBone(item.ToString()).GetPosition() - offsetDic[item.ToString()];
					// Keeping the limb's own z leaves its depth unchanged while x and y follow the
					// bone.
					stickMan.GetBody(item.ToString()).transform.position = new Vector3(pos.x, pos.y, stickMan.GetBody(item.ToString()).transform.position.z);
					stickMan.GetBody(item.ToString()).transform.eulerAngles = target.GetBone(item.ToString()).GetEulerAngle();
				}
			}
		}
	}
}
