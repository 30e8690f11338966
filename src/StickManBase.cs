/*
 * Abstract stick-man character that owns the root Rigidbody2D and a name-keyed set of body parts
 * filled by subclasses. Awake runs InitialBody, InitialComponent and ResetData in that order, then
 * listens for expression and game-state events. Launch makes the root and parts dynamic and, after
 * the end of the frame, pushes them with LAUNCH_FORCE scaled by a clamped coefficient. The
 * velocity helpers apply one change to the root and parts alike. Ground trigger enter and exit set
 * stickManState and broadcast it, provided the subclass allows collision checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public abstract class StickManBase : MonoBehaviour
{
	public GlobalDefine.CharacterType characterType;

	public StickManExpression expression;
	public GlobalDefine.StickManState stickManState { get; private set; }

	/// <summary>
	/// Empty unless a subclass fills it in InitialBody; all the per-part loops below do nothing on
	/// an empty dictionary.
	/// </summary>
	protected Dictionary<string, StickManBodyPart> stickManBody = new Dictionary<string, StickManBodyPart>();
	protected Rigidbody2D _rigidbody;
	
	public abstract bool CanCheckCollision();
	public abstract void SetAppearance(object sprites, int slot);
	protected abstract void ExpressionEventHandler(GlobalDefine.ExpressionEventType expressionEvent);
	public abstract void ShowAllBones(float duration);
	public abstract void ShowBodyColor(Color color, float duration);

	public abstract void FractureAll(float force);		//血溅五步
	
	protected virtual void Awake()
	{
		InitialBody();
		InitialComponent();
		// ResetData follows InitialComponent because it uses _rigidbody, which InitialComponent
		// assigns.
		ResetData(); 

		UFEventCenter.AddListener<GlobalDefine.ExpressionEventType>(UFGameEvent.GP_ExpressionEvent, ExpressionEventHandler);
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	protected virtual void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.ExpressionEventType>(UFGameEvent.GP_ExpressionEvent, ExpressionEventHandler);
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}	
	
	protected virtual void InitialBody()
	{
	}

	protected virtual void InitialComponent()
    {
		gameObject.tag = "StickMan";
		gameObject.layer = LayerMask.NameToLayer("StickMan");
		_rigidbody = GetComponent<Rigidbody2D>();
		Asserts.Assert(_rigidbody != null);

		Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rb in rigidbodys)
		{
			// Every Rigidbody2D in the hierarchy, the root included, takes part in physics from
			// the start.
			rb.simulated = true;
		}
	}

	protected virtual void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnStickManExitVehicle)
		{
			SetBodyAngle(false);
		}
		else if (gameState == GlobalDefine.GameState.OnCountDown)
        {
			expression.ShowExpression(GlobalDefine.ExpressionType.Dead, -1f, false, true);
		}

	}

	protected void Update()
	{
	}

	//////////////////////////////////public void/////////////////////////////////////

	public StickManBodyPart GetBody(string bodyType)
    {
		StickManBodyPart stickManBodyPart;
		stickManBody.TryGetValue(bodyType, out stickManBodyPart);

		return stickManBodyPart;//if not found, return null
	}

	public void SetBodyAngle(bool withVehicle)
	{
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart.SetBodyAngle(withVehicle);
		}
	}

	public void SetKinematic(bool value)
	{
		Rigidbody2D[] rigidbodys = GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rb in rigidbodys)
		{
			rb.isKinematic = value;
		}
	}

	public virtual void Launch(float coef)
	{
		StartCoroutine(IEnum_Launch(coef));
	}
	
	public IEnumerator IEnum_Launch(float coef)
	{
		coef = Mathf.Clamp01(coef);
		_rigidbody.isKinematic = false;
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart._rigidbody.isKinematic = false;
		}

		yield return new WaitForEndOfFrame();
	
		// With coef 0.5 the force is half of LAUNCH_FORCE. The root then receives that times 100
		// through AddForce, while each part has its velocity set outright to half the force
		// vector.
		Vector3 force = GlobalDefine.GameConfig.LAUNCH_FORCE * coef;
		//发射过程中，速度反而越来越慢的解决方法，不要调低刚体阻力
		_rigidbody.AddForce(force * 100);
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart._rigidbody.velocity = force * 0.5f;
		}
	}

	public virtual void SetExpression(StickManExpression _expression)
	{
		expression = _expression;
		
		//deal with the expression's sorting layer
		StickManUtils.SetLayerSorting(_expression.gameObject, GlobalDefine.SortingLayer.BODY_SPRITES_ORDER[0]);
	}

	public Rigidbody2D GetRigidBody()
	{
		return _rigidbody;
	}

	public void SetRigidbodyVelocity(float coef)
	{
		// Scales the current velocity: 0 stops the root and parts, 0.5 halves them.
		_rigidbody.velocity *= coef;
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart._rigidbody.velocity *= coef;
		}
	}

	public void SetRigidbodyVelocity(Vector2 velocity)
	{
		_rigidbody.velocity = velocity;
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart._rigidbody.velocity = velocity;
		}
	}

	public void AddRigidbodyVelocity(Vector2 velocity)
	{
		_rigidbody.velocity += velocity;
		foreach (StickManBodyPart stickManBodyPart in stickManBody.Values)
		{
			stickManBodyPart._rigidbody.velocity += velocity;
		}
	}

	//0617累积次数机制
	public Dictionary<string, int> GetFractureInfo()
    {
		Dictionary<string, int> dic = new Dictionary<string, int>();
		foreach (KeyValuePair<string, StickManBodyPart> pair in stickManBody)
        {
			// A new dictionary is filled with each part's fractureTimes as they stand at the
			// moment of the call.
			dic.Add(pair.Key, pair.Value.fractureTimes);
        }
		return dic;
    }

	public virtual void ResetData()
	{
		// Only the root becomes kinematic here; part bodies keep whatever state they had.
		_rigidbody.isKinematic = true;
	}

	//////////////////////////////////private void/////////////////////////////////////

	private void OnTriggerEnter2D(Collider2D collider)
	{
		// Ground contacts change state only while CanCheckCollision returns true.
		if (!CanCheckCollision())
			return;
		
		if (collider.CompareTag("Ground"))
        {
			stickManState = GlobalDefine.StickManState.Ground;
			// The state travels as an object payload alongside the StickManState event type.
			UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.StickManState, GlobalDefine.StickManState.Ground);
		}
	}

	private void OnTriggerExit2D(Collider2D collider)
	{
		if (!CanCheckCollision())
			return;
		
		if (collider.CompareTag("Ground"))
		{
			stickManState = GlobalDefine.StickManState.Flying;
			UFEventCenter.BroadCast<GlobalDefine.GameplayEvent, object>(UFGameEvent.GP_GameplayEvent, GlobalDefine.GameplayEvent.StickManState, GlobalDefine.StickManState.Flying);
		}
	}
}
