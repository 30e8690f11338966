/*
 * One limb of a ragdoll stick figure: it drives a HingeJoint2D, shows three stacked sprites and
 * reacts to hard hits. Initial, called by the owning StickManBase, finds the sprites, sets their
 * sorting, hides the two bone layers, sets joint limits and loads an optional fracture animation
 * by body type. OnCollisionEnter2D reads the joint's reaction force and sends it to OnFracture or
 * OnInjury. The Show methods set colours and hold timers, and Update counts those timers down and
 * then fades the sprites back. After the stick man leaves a vehicle, Update also raycasts each
 * frame toward the connected body to find overlapping vehicle joints.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HingeJoint2D))]
public class StickManBodyPart : MonoBehaviour
{
	/// <summary>
	/// Slot 0 is tinted by ShowBodyColor, slot 1 by ShowBoneBG and slot 2 by ShowBone; Initial
	/// fills them from Container/Sprite_1 to Sprite_3.
	/// </summary>
	public SpriteRenderer[] sprRenders;
	public string bodyType { get; private set; }

	private StickManBase stickMan;
	/// <summary>
	/// SpriteRenderers directly under Container/Sprite_1; they are tinted and faded back together
	/// with slot 0.
	/// </summary>
	public List<SpriteRenderer> extra = new List<SpriteRenderer>();
	
	private HingeJoint2D hingeJoint2D;
	public Rigidbody2D _rigidbody;

	/// <summary>
	/// Seconds a colour is held before Update starts fading it.
	/// </summary>
	private float bodyTimer;
	/// <summary>
	/// The bone timers count down in unscaled time, so Time.timeScale changes do not stretch them;
	/// bodyTimer uses scaled time.
	/// </summary>
	private float boneBGTimer;
	private float boneTimer;

	private void Awake()
	{
		// Only the exit-vehicle state is acted on; the listener is removed again in OnDestroy.
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}
	
	private void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnStickManExitVehicle)
		{
			// Nothing in this class clears the flag, so the raycast in Update runs every frame
			// from now on.
			checkCollisionWithVehicle = true;
		}
	}

	private void Start()
	{
		Transform mainbody = transform.Find("Container/Sprite_1");
		foreach (Transform item in mainbody)
		{
			if (item.GetComponent<SpriteRenderer>() != null)
			{
				extra.Add(item.GetComponent<SpriteRenderer>());
			}
		}
	}

	private void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	public void Initial(StickManBase stickMan, string bodyType)
	{
		// Each slot also gets the matching entry of BODY_SPRITES_ORDER, so the three layers stack
		// in that fixed order.
		sprRenders = new SpriteRenderer[3];

		for(int i = 0; i < sprRenders.Length; ++i)
		{
			sprRenders[i] = transform.Find("Container/Sprite_" + (i + 1)).GetComponent<SpriteRenderer>();
			sprRenders[i].sortingOrder = GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[i];
		}

		// In the icon-generation scene only the sprites are set up: no physics, tag or fracture
		// animation. Update also returns early there.
		if (Application.loadedLevelName == "GenPostureIcon")
			return;

		hingeJoint2D = GetComponent<HingeJoint2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
		// The part starts kinematic, so physics does not move it until isKinematic is cleared.
		_rigidbody.isKinematic = true;

		foreach (var item in extra)
			item.sortingOrder = GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0];

		// Both bone layers start fully transparent; ShowBoneBG and ShowBone raise their alpha, and
		// Update fades it out again.
		sprRenders[1].color = new Color(GlobalDefine.GameConfig.BONE_BG_COLOR.r,GlobalDefine.GameConfig.BONE_BG_COLOR.g,GlobalDefine.GameConfig.BONE_BG_COLOR.b,0.0f); 
		sprRenders[2].color = new Color(1f,1f,1f,0.0f);

		this.stickMan = stickMan;
		this.bodyType = bodyType;

		// Without gameplay data, SetBodyAngle is skipped and the joint keeps the limits set on the
		// component.
		if (UFSingleton<GameplayManager>.Instance.gameplayData != null)
		{
			if (UFSingleton<GameplayManager>.Instance.gameplayData.selectedVehicle == GlobalDefine.VehicleType.None)
			{
				SetBodyAngle(false);
			}
			else
			{
				SetBodyAngle(true);
			}
		}

		gameObject.tag = "StickManBody";
		gameObject.layer = LayerMask.NameToLayer("StickManBody");

		// Body types without a prefab skip this block, which leaves fractureLayerSprites null and
		// sprRenders[2] enabled.
		GameObject boneAmim = Resources.Load<GameObject>("Prefabs/FractureAmim/" + bodyType);
		if (boneAmim != null)
		{
			var boneGo = Instantiate(boneAmim);

			//初始化骨折动画
            boneGo.transform.SetParentAndInitial(sprRenders[2].transform);
			boneGo.transform.localEulerAngles = Vector3.zero;
			
			var animators = boneGo.GetComponentsInChildren<Animator>();
			fractureLayerSprites = boneGo.GetComponentsInChildren<SpriteRenderer>();
			foreach (var item in animators)
			{
				// Unscaled time keeps the fracture animation at normal speed while time is slowed.
				item.updateMode = AnimatorUpdateMode.UnscaledTime;
			}

			//设置骨骼图片/骨折动画层级
			StickManUtils.SetLayerSorting(boneGo, GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[2] + 1);
			// The animation object starts hidden; OnFracture turns the children of sprRenders[2]
			// off and on to bring it back.
			boneGo.SetActive(false);
			sprRenders[2].enabled = false;
		}
	}

	/// <summary>
	/// With a vehicle, the joint is clamped to five degrees either side of its current angle, so a
	/// jointAngle of 30 gives limits 25 to 35. Otherwise EntityFactory supplies the limits for this
	/// body type.
	/// </summary>
	public void SetBodyAngle(bool withVehicle)
	{
		if (withVehicle)
		{
			JointAngleLimits2D limits = new JointAngleLimits2D();
			float jointAngle = hingeJoint2D.jointAngle;
			float[] angles = { jointAngle - 5f, jointAngle + 5f };
			limits.min = angles[0];
			limits.max = angles[1];
			hingeJoint2D.limits = limits;
		}
		else
		{
			JointAngleLimits2D limits = new JointAngleLimits2D();
			float[] angles = EntityFactory.GetBodyAngleLimits(transform, hingeJoint2D, bodyType);
			limits.min = angles[0];
			limits.max = angles[1];
			hingeJoint2D.limits = limits;
		}
	}

	public void SetAppearance(Sprite sprite, int slot)
	{
		Asserts.Assert(sprite != null);

		// Only slots 0 to 2 exist after Initial; any other slot is ignored after the null assert.
		if (slot < 0 || slot > sprRenders.Length - 1)
			return;

		sprRenders[slot].sprite = sprite;
	}

	SpriteRenderer[] fractureLayerSprites;

	private void Update()
	{
		if (Application.loadedLevelName == "GenPostureIcon")
			return;

		if (sprRenders.Length == 0)
			return;

		// The ray runs exactly from this part to the connected body and only hits the
		// BrokenVehicle layer. Only vehicle pieces lying between the two points are told they
		// overlap the character.
		if (checkCollisionWithVehicle && hingeJoint2D.connectedBody != null)
		{
			int layerMask = 1 << LayerMask.NameToLayer("BrokenVehicle");
			float distance = (transform.position.ToVector2() - hingeJoint2D.connectedBody.position).magnitude;

			RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position.ToVector2(), hingeJoint2D.connectedBody.position - transform.position.ToVector2(), distance, layerMask);

			foreach (var item in hits)
			{
				if (item.transform.GetComponent<VehicleJoint>() != null)
				{
					item.transform.GetComponent<VehicleJoint>().OverlapWithCharacter();
				}
			}
		}
        
		// While bodyTimer is positive the tint holds. After that, each frame moves 8% of the
		// remaining distance to white, so a channel at 0.2 becomes 0.264, and the rate depends on
		// frame rate.
		if (bodyTimer > 0f)
		{
			bodyTimer -= Time.deltaTime;
		}
		else
		{
			if (sprRenders[0].color != Color.white)
			{
				sprRenders[0].color = Color.Lerp(sprRenders[0].color, Color.white, 0.08f);
			}
			
			foreach (var item in extra)
			{
				if (item.color != Color.white)
				{
					item.color = Color.Lerp(item.color, Color.white, 0.08f);
				}
			}
		}

		if (boneBGTimer > 0f)
		{
			boneBGTimer -= Time.unscaledDeltaTime;
		}
		else
		{
			// Alpha drops by a flat 0.08 per frame once the hold ends, so a full alpha of 1 is
			// gone after 13 frames.
			if (sprRenders[1].color.a > 0f)
			{
				float a = Mathf.Clamp01(sprRenders[1].color.a - 0.08f);
				sprRenders[1].color = new Color(sprRenders[1].color.r, sprRenders[1].color.g, sprRenders[1].color.b, a);
			}
		}
		
		if (boneTimer > 0f)
		{
			boneTimer -= Time.unscaledDeltaTime;
		}
		else
		{
			if (sprRenders[2].color.a > 0f)
			{
				float a = Mathf.Clamp01(sprRenders[2].color.a - 0.08f);
				sprRenders[2].color = new Color(sprRenders[2].color.r, sprRenders[2].color.g, sprRenders[2].color.b, a);
			}
			
			// The fracture animation sprites fade in step with the bone layer.
			if (fractureLayerSprites != null)
			{
				foreach (var item in fractureLayerSprites)
				{
					float a = Mathf.Clamp01(item.color.a - 0.08f);
					item.color = new Color(item.color.r, item.color.g, item.color.b, a);
				}
			}
		}
	}

	public int fractureTimes;
	public bool Test_Fracture;
	public bool checkCollisionWithVehicle;
	/// <summary>
	/// 触发骨折
	/// </summary>
	/// <param name="collisionForce">碰撞力度</param>
	public void OnFracture(float collisionForce)
	{
		// The effect length is the x value plus y per 100 units of force above FRACTURE_FORCE,
		// capped at z. With x = 1, y = 0.5, z = 3 and a threshold of 1000, a force of 1400 gives 1
		// + 4 × 0.5 = 3.
		UFSingleton<AudioManager>.Instance.PlayAudio("Fracture");
		//触发骨折
		float duration = Mathf.Min(GlobalDefine.GameConfig.FRACTURE_EFFECT_DURATION.x + (collisionForce - GlobalDefine.GameConfig.FRACTURE_FORCE) / 100 * GlobalDefine.GameConfig.FRACTURE_EFFECT_DURATION.y, GlobalDefine.GameConfig.FRACTURE_EFFECT_DURATION.z);
		ShowBone(duration);

		//高速碰撞慢放效果
		float slowDuration = Mathf.Min(GlobalDefine.GameConfig.FRACTURE_SLOW_TIME.x + (collisionForce - GlobalDefine.GameConfig.FRACTURE_FORCE) / 100 * GlobalDefine.GameConfig.FRACTURE_SLOW_TIME.y, GlobalDefine.GameConfig.FRACTURE_SLOW_TIME.z);
		// The slow-motion length uses the same formula with the FRACTURE_SLOW_TIME values.
		UFSingleton<TimeManager>.Instance.SlowTime(slowDuration);

		UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.StickManFracture, collisionForce);
		
		//骨折动画
		UFUnityTools.SetChildObjectState(sprRenders[2].transform, false);
		// Turning the children off and then on again reactivates the fracture animation object
		// each time a fracture happens.
		UFUnityTools.SetChildObjectState(sprRenders[2].transform, true);

		fractureTimes++;
	}

	public void ShowBodyColor(Color color, float duration)
	{
		//肢体和颈部变暗
		sprRenders[0].color = color;
		// The colour is applied at once, but the hold only grows, so a shorter call does not cut
		// short a longer tint that is still held.
		bodyTimer = Mathf.Max(bodyTimer, duration);
		
		foreach (var item in extra)
		{
			item.color = color;
		}
	}

	public void ShowBoneBG(float duration)
	{
		sprRenders[1].color = new Color(GlobalDefine.GameConfig.BONE_BG_COLOR.r, GlobalDefine.GameConfig.BONE_BG_COLOR.g, GlobalDefine.GameConfig.BONE_BG_COLOR.b, GlobalDefine.GameConfig.FRACTURE_BG_ALPHA);
		// Unlike the other two Show methods, this one overwrites the timer rather than keeping the
		// longer value.
		boneBGTimer = duration;
	}

	public void ShowBone(float duration)
	{
		sprRenders[2].color = new Color(1f, 1f, 1f, 1f);
		boneTimer = Mathf.Max(duration, boneTimer);

		if (fractureLayerSprites != null)
		{
			foreach (var item in fractureLayerSprites)
			{
				item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
			}
		}
	}

	private void OnInjury(float collisionForce)
	{
		UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.StickManInjury, collisionForce);
	}

	/// <summary>
	/// The joint's reaction force, not the contact itself, decides the outcome: above
	/// FRACTURE_FORCE the part fractures, above 500 it is injured, otherwise nothing happens. For
	/// example, 700 against a threshold of 1000 counts as an injury.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (stickMan == null)
			return;

		if (!stickMan.CanCheckCollision())
			return;

		float reactionForce = hingeJoint2D.reactionForce.magnitude; 

		if (reactionForce > GlobalDefine.GameConfig.FRACTURE_FORCE)
		{
			OnFracture(reactionForce);
		}
		else if (reactionForce > 500f)
		{
			OnInjury(reactionForce);
		}
	}
}
