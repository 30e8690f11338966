/*
 * A humanoid StickManBase that finds its limbs under Body/<BodyType> and passes appearance, tint,
 * bone, fracture and expression calls on to them.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickManHumanoid : StickManBase
{
	protected override void InitialBody()
	{
		// A body type gets an entry only if its transform exists and has a StickManBodyPart. Each
		// part is initialised once, before it is added.
		stickManBody = new Dictionary<string, StickManBodyPart>();
		foreach (GlobalDefine.BodyType bodyType in System.Enum.GetValues(typeof(GlobalDefine.BodyType)))
		{
			Transform bodyTrans = transform.Find("Body/" + bodyType.ToString());
			if (bodyTrans != null)
			{
				StickManBodyPart stickManBodyPart = bodyTrans.GetComponent<StickManBodyPart>();
				if (stickManBodyPart != null)
				{
					if (!stickManBody.ContainsKey(bodyType.ToString()))
					{
						stickManBodyPart.Initial(this, bodyType.ToString());
						stickManBody.Add(bodyType.ToString(), stickManBodyPart);
					}
				}
			}
		}
	}

	protected override void InitialComponent()
	{
		base.InitialComponent();

		//初始化角色物理特性
		var rbs = GetComponentsInChildren<Rigidbody2D>();
		for(int i = 0; i < rbs.Length; ++i)
		{
			rbs[i].useAutoMass = true;
			rbs[i].gravityScale = 2f;
		}
	}

	public override bool CanCheckCollision()
	{
		//生成图标过程中
		if (Application.loadedLevelName == "GenPostureIcon")
			return false;

		// Collisions count during play, countdown and the menu scene.
		if (UFSingleton<GameController>.Instance.IsGamePlayingOrCountDown() || UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.MenuScene)
			return true;

		return false;
	}

	public override void SetAppearance(object sprites, int slot)
	{
		// The object must be a Dictionary<string, Sprite> keyed by body type name, or the cast
		// throws. Limbs missing from the dictionary stay unchanged.
		Dictionary<string, Sprite> spriteDic = (Dictionary<string, Sprite>)sprites;
		
		foreach (var item in stickManBody)
		{
			if (spriteDic.ContainsKey(item.Key))
			{
				item.Value.SetAppearance(spriteDic[item.Key], slot);
			}
		}
	}

	public override void ShowBodyColor(Color color, float duration)
	{
		//肢体变暗
		foreach (var item in stickManBody)
		{
			item.Value.ShowBodyColor(color, duration);
		}
	}

	public override void ShowAllBones(float duration)
	{
		foreach (var item in stickManBody)
		{
			// Only the bone background layer is shown here, not the bone sprite itself.
			item.Value.ShowBoneBG(duration);
		}
	}

	//力相当大的情况下骨头会全突出的情况 刚性很大
	public override void FractureAll(float force)
	{
		foreach (var item in stickManBody)
		{
			// OnFracture runs once per limb, so the sound, time slowdown and broadcast happen once
			// for each limb.
			item.Value.OnFracture(force);
		}
	}

	public override void SetExpression(StickManExpression _expression)
	{
		base.SetExpression(_expression);
		// The face follows the head's main sprite and sits one unit in front of it; a Head entry
		// must exist.
		_expression.transform.SetParent(stickManBody[GlobalDefine.BodyType.Head.ToString()].sprRenders[0].transform);
		_expression.transform.localPosition = new Vector3(0f, 0f, -1f);
	}

	protected override void ExpressionEventHandler(GlobalDefine.ExpressionEventType expressionEvent)
	{
		int expressionType = ConfigData.GetStickManExpressionByCondition(characterType, expressionEvent);

		// -1 means no expression is configured for this event.
		if (expressionType != -1)
		{
			expression.ShowExpression((GlobalDefine.ExpressionType)expressionType);
		}
	}
}
