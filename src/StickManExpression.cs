/*
 * Controls the stick figure's face. Each child of Container is one expression variant whose name
 * starts with an ExpressionType, and its face organs are indexed by organ type. Awake builds that
 * index, attaches an eye-boundary overlay to each variant, sets sorting, hides hair and head
 * meshes, and shows Idle; the face sorting is applied again 0.1 s later. ShowExpression switches
 * the visible variant, subject to a hold timer and the countdown state. ShowOrgansColor tints
 * organs across every variant and starts timers; Update then fades organ colours back to white and
 * the boundary overlay to transparent.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Face organs; the names are matched against the organ children under Body/Head/Container.
/// </summary>
public enum FaceOrginsType
{
	Face,
	Eyebrows,
	Eyes,
	Nose,
	Ear,
	ExtraFace,
}

public class ExpressionUnitData
{
	public GameObject expressionGo;
	public Dictionary<FaceOrginsType, List<Anima2D.SpriteMeshInstance>> faceOrgansDic = new Dictionary<FaceOrginsType, List<Anima2D.SpriteMeshInstance>>();
}

public class StickManExpression : MonoBehaviour
{
	public GlobalDefine.ExpressionType currentExpression { get; private set; }
	private const GlobalDefine.ExpressionType DEFAULT_EXPRESSION = GlobalDefine.ExpressionType.Idle;
	private const string FACE_ORGANS_PATH = "Body/Head/Container";

	/// <summary>
	/// Keyed by the full child name, such as a hypothetical "Scared_2", so several variants can
	/// share one expression type.
	/// </summary>
	private Dictionary<string, ExpressionUnitData> expressionObjects;
	private float expressionTimer;
	/// <summary>
	/// While this is positive, CanSwitchExpression refuses changes. Update decreases it every
	/// frame, so it goes negative freely, and the default duration of -1 means no hold.
	/// </summary>
	private float expressionStayTimer;
	public Vector3 eyesBoundaryPosition;
	/// <summary>
	/// 五官变色计时器
	/// </summary>
	private Dictionary<FaceOrginsType, float> organsColorTimer = new Dictionary<FaceOrginsType, float>();
	/// <summary>
	/// 遮挡白的计时器
	/// </summary>
	private float eyesBoundaryTimer;
	/// <summary>
	/// 遮挡白的Sprite
	/// </summary>
	private List<SpriteRenderer> eyesBoundarySprRender = new List<SpriteRenderer>();

	private void Awake()
	{
		Initial();
	}

	private void Start()
	{
		transform.localEulerAngles = Vector3.zero;
	}

	private void Initial()
	{
		// Every organ starts at -1, so Update lerps it toward white each frame; this leaves an
		// untinted organ unchanged.
		organsColorTimer = new Dictionary<FaceOrginsType, float>();
		foreach (FaceOrginsType organ in System.Enum.GetValues(typeof(FaceOrginsType)))
		{
			organsColorTimer.Add(organ, -1f);
		}
		expressionObjects = new Dictionary<string, ExpressionUnitData>();
		Transform container = transform.Find("Container");
		for(int i = 0; i < container.childCount; ++i)
		{
			// A child named "Scared_2" gives "Scared". Enum.Parse throws if the prefix is not an
			// ExpressionType name, because this parse is not inside the try block below.
			var sets = container.GetChild(i).name.Split('_');
			var expressionType = (GlobalDefine.ExpressionType)System.Enum.Parse(typeof(GlobalDefine.ExpressionType), sets[0]);

			ExpressionUnitData unitData = new ExpressionUnitData();
			unitData.expressionGo = container.GetChild(i).gameObject;
			
			Dictionary<FaceOrginsType, List<Anima2D.SpriteMeshInstance>> faceOrgansDic = new Dictionary<FaceOrginsType, List<Anima2D.SpriteMeshInstance>>();
			Transform faceOrgans = container.GetChild(i).Find(FACE_ORGANS_PATH);

			// One overlay instance is loaded per variant, named after this object without
			// "(Clone)". Its local position subtracts the variant's own local position from
			// eyesBoundaryPosition.
			GameObject glass = UFSingleton<UFResourcesManager>.Instance.LoadResources<GameObject>("Prefabs/Expression/EyesBoundary_" + name.Replace("(Clone)", string.Empty), false);
			glass.transform.SetParent(faceOrgans);
			eyesBoundarySprRender.AddRange(glass.GetComponentsInChildren<SpriteRenderer>().ToList());
			glass.transform.localScale = Vector3.one;
			glass.transform.localPosition = eyesBoundaryPosition - container.GetChild(i).localPosition;

			//初始化各部件数据
			if (faceOrgans != null)
			{
				for (int j = 0; j < faceOrgans.childCount; ++j)
				{
					Transform unit = faceOrgans.GetChild(j);

					if (!unit.gameObject.activeSelf)
						continue;

					// "Eyes_L" gives the key "Eyes". Inactive children, names that are not a
					// FaceOrginsType (dropped by the empty catch) and children without a
					// SpriteMeshInstance are all skipped.
					string key = unit.name;
					if (unit.name.Contains("_"))
					{
						key = unit.name.Split('_')[0]; ;
					}

					try
					{
						FaceOrginsType faceOrginsType = (FaceOrginsType)System.Enum.Parse(typeof(FaceOrginsType), key);
						Anima2D.SpriteMeshInstance sprMeshInst = unit.GetComponent<Anima2D.SpriteMeshInstance>();

						if (sprMeshInst != null)
						{
							if (!faceOrgansDic.ContainsKey(faceOrginsType))
							{
								faceOrgansDic.Add(faceOrginsType, new List<Anima2D.SpriteMeshInstance>());
							}

							faceOrgansDic[faceOrginsType].Add(sprMeshInst);
						}
					}
					catch { }
				}
			}

			unitData.faceOrgansDic = faceOrgansDic;
			expressionObjects.Add(container.GetChild(i).name, unitData);
		}

		// Every variant is switched on here; the ShowExpression call below then hides all but one.
		foreach (var item in expressionObjects.Values)
		{
			item.expressionGo.SetActive(true);
			//设置图片Order
			StickManUtils.SetLayerSorting(item.expressionGo, GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0]);
		}

		Transform commonTrans = transform.Find("Common");
		if (commonTrans != null)
		{
			StickManUtils.SetLayerSorting(commonTrans.gameObject, GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0]);
		}

		//隐藏头
		Anima2D.SpriteMeshInstance[] sprMeshs = GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
		foreach (var item in sprMeshs)
		{
			// This covers every SpriteMeshInstance in the hierarchy, including those inside the
			// variants.
			if (item.spriteMesh.name.Contains("Hair") || item.spriteMesh.name.Contains("Head"))
				item.gameObject.SetActive(false);
		}
		ShowExpression(GlobalDefine.ExpressionType.Idle);
		DebugTools.LogDetail("表情初始化完成，数量：" + expressionObjects.Count);

		this.currentExpression = GlobalDefine.ExpressionType.Idle;

		// ShowExpression skips the switch when Idle already equals currentExpression, and it can
		// also refuse through CanSwitchExpression. Calling _ShowExpression directly makes sure an
		// Idle variant is picked.
		this._ShowExpression(this.currentExpression);

		expressionTimer = GetExpressionDuration(currentExpression);

		//稍微延迟下设置层次，避免其他地方设置图层，导致层次错误问题
		Invoke("SetExpressionOrder", 0.1f); 
	}

	/// <summary>
	/// With a base order of 10, other organs stay at 10, the eye boundary goes to 11, and face and
	/// eyebrows (including their child meshes) go to 12. This puts the boundary between them.
	/// </summary>
	private void SetExpressionOrder()
	{
		foreach (var item in expressionObjects)
		{
			Dictionary<FaceOrginsType, List<Anima2D.SpriteMeshInstance>> faceOrgansDic = item.Value.faceOrgansDic;
			foreach (var organ in faceOrgansDic)
			{
				if (organ.Key == FaceOrginsType.Face || organ.Key == FaceOrginsType.Eyebrows)
				{
					foreach (var organMesh in organ.Value)
					{
						organMesh.sortingOrder = GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0] + 2;

						Anima2D.SpriteMeshInstance[] smis = organMesh.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
						foreach (var mesh in smis)
						{
							mesh.sortingOrder = GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0] + 2;
						}
					}
				}
			}
		}
		
		foreach (var item in eyesBoundarySprRender)
		{
			item.sortingOrder = GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0] + 1;
		}
	}

	/// <summary>
	/// While switching is blocked, asking for the current expression only extends its hold. When
	/// switching is allowed, the same type keeps the longer hold and a new type replaces it, so a
	/// hold of 1.5 followed by a new type with 0.5 leaves 0.5.
	/// </summary>
	public void ShowExpression(GlobalDefine.ExpressionType expressionType, float duration = -1f, bool checkCondition = true, bool autoBack = true)
    {
			if (checkCondition && !CanSwitchExpression())
			{
				if (expressionType == currentExpression)
				{
					expressionStayTimer = Mathf.Max(expressionStayTimer, duration);
				}

				return;
			}

			if (expressionType == currentExpression)
			{
				expressionStayTimer = Mathf.Max(expressionStayTimer, duration);
			}
			else
			{
				expressionStayTimer = duration;
			}

			if (expressionType != currentExpression)
			{
				_ShowExpression(expressionType);
				currentExpression = expressionType;
			}
			expressionTimer = GetExpressionDuration(expressionType);
    }

    private void Update()
    {
		//表情五官恢复颜色
		foreach (FaceOrginsType organ in System.Enum.GetValues(typeof(FaceOrginsType)))
		{
			// Organ timers count down in scaled time; once a timer is not positive, RecoverColor
			// runs every frame.
			if (organsColorTimer.ContainsKey(organ))
			{
				if (organsColorTimer[organ] > 0f)
				{
					organsColorTimer[organ] -= Time.deltaTime;
				}
				else
				{
					RecoverColor(organ);
				}
			}
		}

		// After the hold, boundary alpha keeps 92% of its value each frame (1, 0.92, 0.8464...),
		// so it approaches zero gradually.
		if (eyesBoundaryTimer > 0f)
		{
			eyesBoundaryTimer -= Time.deltaTime;
		}
		else
		{
			if (eyesBoundarySprRender != null)
			{
				foreach (var item in eyesBoundarySprRender)
				{
					item.color = Color.Lerp(item.color, new Color(item.color.r, item.color.g, item.color.b, 0f), 0.08f);
				}
			}
		}

		expressionStayTimer -= Time.deltaTime;

		if (expressionTimer == -1f)
			return;
	}

	/// <summary>
	/// A null array is ignored. Unless showEyesBoundary is false, the boundary overlay goes to full
	/// alpha and its hold can only grow.
	/// </summary>
	public void ShowOrgansColor(FaceOrginsType[] organs, Color color, float duration, bool showEyesBoundary = true)
	{
		if (organs == null)
			return;
		foreach (var item in organs)
		{
			_ShowOrgansColor(item, color, duration);
		}

		if (showEyesBoundary)
		{
			eyesBoundaryTimer = Mathf.Max(eyesBoundaryTimer, duration);

			if (eyesBoundarySprRender != null)
			{
				foreach (var item in eyesBoundarySprRender)
				{
					item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
				}
			}
		}
	}

	/// <summary>
	/// The organ is tinted in every variant, not only the visible one, so switching expression
	/// keeps the tint. The timer is set only when some variant has that organ.
	/// </summary>
	private void _ShowOrgansColor(FaceOrginsType organ, Color color, float duration)
	{
		foreach (var expression in expressionObjects.Values)
		{
			if (expression.faceOrgansDic != null && expression.faceOrgansDic.ContainsKey(organ))
			{
				List<Anima2D.SpriteMeshInstance> list = expression.faceOrgansDic[organ];
				if (list != null)
				{
					foreach (var item in list)
					{
						item.color = color;
					}
				}

				//有可能是计时到0以后未回归然后计时重置，所以有这个Max操作
				organsColorTimer[organ] = Mathf.Max(organsColorTimer[organ], duration);
			}
		}
	}

	private void RecoverColor(FaceOrginsType organ)
	{
		foreach (var expression in expressionObjects.Values)
		{
			if (expression.faceOrgansDic == null || !expression.faceOrgansDic.ContainsKey(organ))
				continue;

			List<Anima2D.SpriteMeshInstance> list = expression.faceOrgansDic[organ];
			if (list != null)
			{
				foreach (var item in list)
				{
					item.color = Color.Lerp(item.color, Color.white, 0.08f);
				}
			}
		}
	}


	private void HideAllExpressionObjects()
	{
		if (expressionObjects == null)
			return;
		foreach (var item in expressionObjects.Values)
		{
			item.expressionGo.SetActive(false);
		}
	}

    /// <summary>
    /// During play or countdown, Scared starts the yell sound that matches the character, and any
    /// other expression stops it.
    /// </summary>
    private void _ShowExpression(GlobalDefine.ExpressionType expressionType)
    {
        if (UFSingleton<GameController>.Instance.IsGamePlayingOrCountDown())
        {
            if (expressionType == GlobalDefine.ExpressionType.Scared)
            {
                //这个音效需要重复
                if (ConfigData.IsWomen(UFSingleton<GameplayManager>.Instance.GetStickMan().characterType))
                {
                    UFSingleton<AudioManager>.Instance.PlayAudioWithTag("Women_Yell", "Women_Yell");
                }
                else
                {
                    UFSingleton<AudioManager>.Instance.PlayAudioWithTag("Men_Yell", "Men_Yell");
                }
            }
            else
            {
                if (ConfigData.IsWomen(UFSingleton<GameplayManager>.Instance.GetStickMan().characterType))
                {
                    UFSingleton<AudioManager>.Instance.StopAudio("Women_Yell");
                }
                else
                {
                    UFSingleton<AudioManager>.Instance.StopAudio("Men_Yell");
                }
            }
        }

        HideAllExpressionObjects();

        List<GameObject> items = new List<GameObject>();
        foreach (var item in expressionObjects)
        {
            // This is a substring match on the child name, so a type whose name appears inside
            // another type's name would match that type's variants too.
            if (item.Key.Contains(expressionType.ToString()))
            {
                items.Add(item.Value.expressionGo);
            }
        }

        if (items.Count == 0)
        {
            DebugTools.LogError("指定表情不存在=>" + expressionType.ToString(), false);
            return;
        }
        // The upper bound is exclusive, so three matches give an index of 0, 1 or 2.
        items[Random.Range(0, items.Count)].SetActive(true);
    }

    private float GetExpressionDuration(GlobalDefine.ExpressionType expressionType)
    {
        // A type missing from ExpressionInfo.infos makes this lookup throw.
        return GlobalDefine.ExpressionInfo.infos[expressionType];
    }

    private bool CanSwitchExpression()
    {
		if (expressionStayTimer > 0f)
		{
			//表情停留时间未结束
			return false;
		}

		//倒计时中不切换表情
		if (UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.CountDown)
		{
			return false;
		}

		return true;
    }
}
