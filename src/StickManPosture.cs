/*
 * Sets up the stick man's posture on a vehicle. On `Awake` it builds a sprite container under each
 * body part and moves matching "Extra" children into it. `Initial` applies posture offsets, places
 * the stick man at the vehicle's posture transform, and shortly afterwards pins the listed
 * rigidbodies to the vehicle with `FixedJoint2D`. Joints end when physics breaks them or when
 * vehicle launch or `DisconnectCharacter` destroys them. Once none remain, `Update` broadcasts
 * `OnStickManExitVehicle` a single time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 小人姿势
/// </summary>
public class StickManPosture : MonoBehaviour 
{
	//需要固定的关节
	public Rigidbody2D[] fixedJointsWithVehicle; 

	public Vector3 postureOffset; //姿势偏移  

    /// <summary>
    /// Makes sure the exit state is broadcast only once.
    /// </summary>
    bool playerExit = false;
    float delayTimer = 0.5f; //0.5s之后才判断小人脱离
    #region Common

    void Awake() 
	{
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.AddListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);

        // Each body part gets a Container, scaled to 0.48, holding three empty `SpriteRenderer`
        // children named Sprite_1..Sprite_3. No sprite is assigned here.
        StickManBodyPart[] bodyParts = this.GetComponentsInChildren<StickManBodyPart>();
        foreach(StickManBodyPart body in bodyParts)
        {
            GameObject g_container = new GameObject("Container");
            g_container.transform.SetParent(body.transform);
            g_container.transform.localPosition = Vector3.zero;
            g_container.transform.localEulerAngles = Vector3.zero;
            g_container.transform.localScale = Vector3.one * 0.48f;
            for (int i = 0; i < 3; ++i)
            {
                GameObject g_sprite =  new GameObject("Sprite_" + (i + 1));
                g_sprite.transform.SetParent(g_container.transform);
                g_sprite.transform.localPosition = Vector3.zero;
                g_sprite.transform.localEulerAngles = Vector3.zero;
                g_sprite.transform.localScale = Vector3.one;
                g_sprite.gameObject.AddComponent<SpriteRenderer>();
            }
        }

        // Must run after the containers exist: each Extra child moves under Sprite_1 of the body
        // part with the same name under "Body". If no such part exists, an error is logged and the
        // child stays where it is.
        if(transform.Find("Extra") != null)
        {
            // A copy of the children, since moving a child out shifts the ones after it.
            foreach(Transform child in transform.Find("Extra").Cast<Transform>().ToArray())
            {
                if(transform.Find("Body/" + child.name + "/Container/Sprite_1") != null)
                {
                    child.SetParent(transform.Find("Body/" + child.name + "/Container/Sprite_1"));
                }
                else
                {
                    DebugTools.LogError("姿势Extra错误:" + transform.name, false);
                }
            }
        }
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
        UFEventCenter.RemoveListener<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GameplayEventHandler);
    }

    void GameStateHandler(GlobalDefine.GameState gameState)
    {
        // Launching the vehicle releases the stick man from every joint.
        if (gameState == GlobalDefine.GameState.OnVehicleLaunch)
        {
            DisconnectAllJoints();
        }
    }

    void GameplayEventHandler(GlobalDefine.GameplayEvent gameplayEvent, object arg)
    {
        if (gameplayEvent == GlobalDefine.GameplayEvent.DisconnectCharacter)
        {
            DisconnectAllJoints();
        }
    }

    void Update () 
	{
        // Joints are added 0.02 s after `Initial`. Before that, `AllJointsBroken` already returns
        // true, and this delay keeps that early state from counting as an exit.
        delayTimer -= Time.deltaTime;
        if(delayTimer > 0)
        {
            return;
        }

        if (playerExit)
        {
            return;
        }

        // Also true when the array is empty or holds only null bodies.
        if (AllJointsBroken())
        {
            UFEventCenter.BroadCast<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GlobalDefine.GameState.OnStickManExitVehicle);
            playerExit = true;
        }
    }

	//新姿势初始化
	public void Initial(VehicleBase vehicle, GlobalDefine.CharacterType characterType, int posture, bool display = false)
    {
        // Offsets are added to the current local positions, so each call shifts the parts again.
        // `COMMON_OFFSET` is applied only when the character type has an entry in
        // `POSTURE_PART_OFFSET`.
        if (GlobalDefine.PostureData.POSTURE_PART_OFFSET.ContainsKey(characterType))
        {
            Dictionary<string, Vector3> partOffsetsData = GlobalDefine.PostureData.POSTURE_PART_OFFSET[characterType];
            var allBodyParts = GetComponentsInChildren<StickManBodyPart>();
            foreach (StickManBodyPart body in allBodyParts)
            {
                if (GlobalDefine.PostureData.COMMON_OFFSET.ContainsKey(body.name))
                {
                    body.transform.localPosition += GlobalDefine.PostureData.COMMON_OFFSET[body.name];
                }

                if (partOffsetsData.ContainsKey(body.name))
                {
                    body.transform.localPosition += partOffsetsData[body.name];
                }
            }
        }
		
        if (vehicle != null)
        {
            // Copies the posture pose. With `display`, the stick man is also parented to that
            // transform, so it follows the vehicle's transform.
            transform.position = vehicle.GetPostureTran(characterType, posture).position;
            transform.eulerAngles = vehicle.GetPostureTran(characterType, posture).eulerAngles;
            if (display)
            {
                transform.SetParent(vehicle.GetPostureTran(characterType, posture));
            }
            // With a null vehicle no joints are created here, so `Update` reports an exit once the
            // delay has passed.
            StartCoroutine(IEnum_BindingJoints(vehicle, characterType, posture));
        }
	}

	//关节绑定
	IEnumerator IEnum_BindingJoints(VehicleBase vehicle, GlobalDefine.CharacterType characterType, int posture)
	{
		//防止姿势位置未匹配完成，先延迟0.02s执行绑定
		yield return new WaitForSeconds(0.02f);
			
		// Each listed body gets its own new joint to the vehicle's rigidbody. Bodies named with
		// "Foot" break at 1000, the others at 2000.
		foreach(Rigidbody2D body in fixedJointsWithVehicle)
		{
			FixedJoint2D joint = body.gameObject.AddComponent<FixedJoint2D>();
			joint.connectedBody = vehicle.GetRigidBody();
			if(body.transform.name.Contains("Foot"))          //脚部的关节会较为松动，避免坐地板时骨折
			{
				joint.breakForce = 1000f;
			}
			else
			{
				joint.breakForce = 2000f; //身体各关节力
			}
		}
	}

	/// <summary>
	/// 所有关节是否破裂
	/// </summary>
	public bool AllJointsBroken()
	{
		// Returns false at the first joint that still exists; destroyed or null bodies are
		// skipped.
		foreach (Rigidbody2D body in fixedJointsWithVehicle)
		{
			if (body != null)
			{
				FixedJoint2D fj = body.GetComponent<FixedJoint2D>();
				if (fj != null)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// 所有关节断裂
	/// </summary>
	public void DisconnectAllJoints()
	{
        Debug.Log("DisconnectAllJoints");
        foreach (Rigidbody2D body in fixedJointsWithVehicle)
		{
			if(body != null)
			{
				FixedJoint2D fj = body.GetComponent<FixedJoint2D>();
				if (fj != null)
				{
					// `Destroy` takes effect at the end of the frame. `AllJointsBroken` called in
					// the same frame still sees the joints, so the exit broadcast comes on a later
					// `Update`.
					Destroy(fj);
				}
			}
		}
	}

	#endregion
}
