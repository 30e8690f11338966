/*
 * Static helpers for stick man gameplay. They cover time-based oscillation, a collision strength
 * test, and a radial physics explosion that also broadcasts the Explosion gameplay event. There
 * are setters that walk child objects to change sorting order, alpha or layer. The rest are object
 * and sprite type checks, packing and unpacking posture enum names, and look-at angle math.
 */
using UnityEngine;

public class StickManUtils 
{
    public StickManUtils()
    {
    }

	/// <summary>
	/// 前后往返的轴向值
	/// </summary>
	public static float PingPangByTime(float min,float max,float speed,float offset = 0)
    {
		// Cosine scaled from -1..1 to min..max. For example, min 0 and max 10 give 10 when
		// `Time.time*speed+offset` is 0 and 0 when it is π. The period is 2π/speed.
		return 	min + (Mathf.Cos (Time.time * speed + offset) + 1) * (max - min)/2f;
	}

	/// <summary>
	/// 碰撞检测-不是用碰撞力量
	/// </summary>
	public static bool CheckCollision(Collision2D collision, float threashod)
    {
		if(collision == null || collision.rigidbody == null)
        {
			return false;
		}
		//碰撞力
	    if(Mathf.Pow(collision.relativeVelocity.magnitude, 2) * Mathf.Min(100, collision.rigidbody.mass) > threashod)
        {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 物理爆炸
	/// </summary>
	/// <param name="position">位置</param>
	/// <param name="range">爆炸半径</param>
	/// <param name="forceScale">爆炸力系数</param>
	/// <param name="showFx">是否播放粒子</param>
	public static void Explosion(Vector3 position,float range,float forceScale,bool showFx = false, bool setBlack = false, Collider2D[] ignoreColliders = null)
    {
        UFSingleton<AudioManager>.Instance.PlayAudio("Explosion");
        // A rigidbody with several colliders inside the radius receives the impulse once per
        // collider.
        var colliders = Physics2D.OverlapCircleAll(position, range);
        foreach (var collider in colliders)
        {
            if(ignoreColliders != null && ignoreColliders.Contains(collider))
            {
                continue;
            }
            //给所有的刚体施加爆炸力
            if (collider.attachedRigidbody != null)
            {
                float dis = (collider.attachedRigidbody.position - position.ToVector2()).magnitude;
                // Pushes away from the centre, at full strength within 5 units and scaled by 5/dis
                // beyond that. For example, dis 10 halves the force. At dis 0 the direction
                // normalizes to zero, so no force is applied.
                Vector2 force = (collider.attachedRigidbody.position - position.ToVector2()).normalized * forceScale * Mathf.Min(1,5/dis);
                // Applied at the blast point rather than the body's centre, so an off-centre hit
                // also adds spin.
                collider.attachedRigidbody.AddForceAtPosition(force, position, ForceMode2D.Impulse);
            }
        }

        // Blackens the stick man's body and some face parts for 3 s, only when it is within 10
        // units of the blast.
        if(setBlack && Vector2.Distance(position.ToVector2(), UFSingleton<GameplayManager>.Instance.GetStickManPosition().ToVector2()) < 10)
        {
            UFSingleton<GameplayManager>.Instance.GetStickMan().ShowBodyColor(Color.black, 3f);
            UFSingleton<GameplayManager>.Instance.GetStickMan().expression.ShowOrgansColor(new FaceOrginsType[]{ FaceOrginsType.Nose, FaceOrginsType.Ear, 
                                                                FaceOrginsType.ExtraFace},Color.black,3f,true);
        }

        if (showFx)
        {
            UFSingleton<FxManager>.Instance.ShowFx("Explosion", position);
        }
        // The Vector3 position passed here is what `StickManObserver` casts and measures against.
        UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.Explosion, position);
    }

    /// <summary>
    /// 设置图层
    /// </summary>
    public static void SetLayerSorting(GameObject go, int value)
    {
        // Sets the same absolute order on every sprite and sprite-mesh renderer found among the
        // active children.
        SpriteRenderer[] allSprites = go.GetComponentsInChildren<SpriteRenderer>();
        Anima2D.SpriteMeshInstance[] allSpriteMesh = go.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
        if (allSprites != null)
        {
            foreach (var item in allSprites)
            {
                item.sortingOrder = value;
            }
        }

        if (allSpriteMesh != null)
        {
            foreach (Anima2D.SpriteMeshInstance item in allSpriteMesh)
            {
                item.sortingOrder = value;
            }
        }
    }

    public static void SetFxSortingOrder(GameObject go, int value, string symbol = "=")
    {
        if(go == null)
        {
            return;
        }

        Transform tran = go.transform;
        int type = -1;
        // "=" sets an absolute order, "+" adds the value and "-" adds its negation. Any other
        // symbol leaves `type` at -1, so the walk changes nothing.
        if (symbol == "=")
        {
            type = 0;
        }
        else if (symbol == "+")
        {
            type = 1;
        }
        else if (symbol == "-")
        {
            type = 1;
            value = -value;
        }

        _SetOrder(tran, type, value);
    }

    /// <summary>
    /// Recurses through every child transform, inactive ones included, and updates only a sprite
    /// renderer or particle system renderer found on each node.
    /// </summary>
    private static void _SetOrder(Transform tran, int type, int value)
    {
        if(tran == null)
        {
            return;
        }
        if(tran.GetComponent<SpriteRenderer>() != null)
        {
            if (type == 0)
            {
                tran.GetComponent<SpriteRenderer>().sortingOrder = value;
            }
            else if (type == 1)
            { 
                tran.GetComponent<SpriteRenderer>().sortingOrder += value;
            }
        }

        if (tran.GetComponent<ParticleSystemRenderer>() != null)
        {
            if (type == 0)
            {
                tran.GetComponent<ParticleSystemRenderer>().sortingOrder = value;
            }
            else if (type == 1)
            {
                tran.GetComponent<ParticleSystemRenderer>().sortingOrder += value;
            }
        }

        foreach (Transform child in tran)
        {
            _SetOrder(child, type, value);
        }
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    public static void SetAlpha(GameObject go, int value)
    {
        // `value` becomes the alpha channel, so 0 makes the sprites transparent and 1 makes them
        // opaque.
        SpriteRenderer[] allSprites = go.GetComponentsInChildren<SpriteRenderer>();
        Anima2D.SpriteMeshInstance[] allSpriteMesh = go.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
        if (allSprites != null)
        {
            foreach (var item in allSprites)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, value);
            }
        }

        if (allSpriteMesh != null)
        {
            foreach (Anima2D.SpriteMeshInstance item in allSpriteMesh)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, value);
            }
        }
    }
    /// <summary>
    /// 更改碰撞层级
    /// </summary>
    public static void SetLayer(GameObject go, string layerName)
    {
        // Applies the layer to this object and, recursively, to every descendant.
        go.layer = LayerMask.NameToLayer(layerName);
        if (go.transform.childCount != 0)
        {
            foreach (Transform tran in go.transform)
            {
                SetLayer(tran.gameObject, layerName);
            }
        }
    }
    public static bool IsStickManGo(GameObject go)
    {
        return go.GetComponent<StickManBodyPart>() != null;
    }
    public static bool IsVehicle(GameObject go)
    {
        return go.GetComponent<VehicleJoint>() != null;
    }

    public static bool IsCommonSprite(Sprite sprite)
    {
        if(sprite == null)
        {
            return false;
        }
        // True only for these four sprite names.
        return sprite.name == "Square" || sprite.name == "Circle" || sprite.name == "Triangle" || sprite.name == "BigTriangle";
    }

    //碰撞力
    public static float GetCollisionForce(Collision2D collision)
	{
        return 0;
	}

	public static GlobalDefine.PostureType GetPostureType(GlobalDefine.VehicleType vehicleType, GlobalDefine.CharacterType characterType, int index)
	{
		// Builds "<vehicle>_<character>_<index>" and parses it as a `PostureType`. `Enum.Parse`
		// throws when no member has that name.
		string result = vehicleType.ToString() + "_" + characterType.ToString() + "_" + index;
		return (GlobalDefine.PostureType)System.Enum.Parse(typeof(GlobalDefine.PostureType), result);
	}

	public static Vector3Int GetPostureData(GlobalDefine.PostureType postureType)
	{
		// Reverses the name built above. It needs exactly three parts, returning vehicle,
		// character and index as x, y and z. Any other shape logs an error and returns a zero
		// vector.
		string[] datas = postureType.ToString().Split('_');
		if (datas.Length == 3)
		{
			GlobalDefine.VehicleType outVehicleType = (GlobalDefine.VehicleType)System.Enum.Parse(typeof(GlobalDefine.VehicleType), datas[0]);
			GlobalDefine.CharacterType outCharacterType = (GlobalDefine.CharacterType)System.Enum.Parse(typeof(GlobalDefine.CharacterType), datas[1]);
			int index = int.Parse(datas[2]);
			return new Vector3Int((int)outVehicleType, (int)outCharacterType, index);
		}
		DebugTools.LogError("姿势信息错误", false);
		return Vector3Int.zero;
	}

    public static void _LookAt(Transform tran, Vector2 position, float origionAngle = 0)
    {
        float dx = position.x - tran.position.x;
        float dy = position.y - tran.position.y;
        float angle = 0;
        if(dy == 0)
        {
            angle = Mathf.Sign(dx) * 90;
        }
        else
        {
            // Measures the angle clockwise from +Y; for example, dx 1 and dy 1 give 45, and the z
            // rotation is the negated angle. dy == 0 gives 90 to the right and -90 to the left.
            angle = Mathf.Atan(dx / dy) * 57.29578f;
        }
        // A target below flips the angle into the lower half. For example, dx 1 and dy -1 give
        // atan -45 + 180 = 135, so the z rotation is -135.
        if(dy<0)
        {
            angle += Mathf.Sign(dx) * 180f;
        }
        // `origionAngle` is added before the result goes through `UFUnityTools.ClampAngleIn180`.
        angle = UFUnityTools.ClampAngleIn180(angle + origionAngle);
        tran.eulerAngles = new Vector3(0, 0, -angle);
    }

    /// <summary>
    /// Both angles go through `ClampAngleIn180` before the comparison.
    /// </summary>
    public static bool CompareAngle(float angle1, float angle2)
    {
        angle1 = UFUnityTools.ClampAngleIn180(angle1);
        angle2 = UFUnityTools.ClampAngleIn180(angle2);
        return angle1 > angle2;
    }

    /// <summary>
    /// Uses the same math as `_LookAt`, but returns the z angle instead of rotating the transform.
    /// </summary>
    public static float GetLookAtAngle(Transform tran, Vector2 position, float origionAngle = 0)
    {
        float dx = position.x - tran.position.x;
        float dy = position.y - tran.position.y;
        float angle = 0;
        if (dy == 0)
        {
            angle = Mathf.Sign(dx) * 90;
        }
        else
        {
            angle = Mathf.Atan(dx / dy) * 57.29578f;
        }
        if (dy < 0)
        {
            angle += Mathf.Sign(dx) * 180f;
        }
        angle = UFUnityTools.ClampAngleIn180(angle + origionAngle);
        return -angle;
    }
}
