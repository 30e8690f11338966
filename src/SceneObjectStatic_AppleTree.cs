/*
 * While a stick man body is inside its trigger area during play, the tree drops one pooled apple
 * from a random child of ApplePos. It does so at most once every CAST_INTERVAL seconds, sending
 * the apple vertically toward the stick man's side. Leaving the area stops it.
 */
using UnityEngine;

public class SceneObjectStatic_AppleTree : SceneObjectStaticBase
{
	public bool stickManInTriggerArea;
	private float CAST_INTERVAL = 1;

	private Transform[] applePos;
	private float force;

	private float lastCastTime;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		Transform applePosContainer = transform.Find ("ApplePos");
		applePos = new Transform[applePosContainer.childCount];
		for (int i = 0; i < applePosContainer.childCount; i++) {
			applePos [i] = applePosContainer.GetChild (i);
		}
		// This is the default speed. SetData replaces it and the interval only when configData has
		// at least two values and the first is nonzero. For example, {500, 2} gives force 50 and
		// one apple every 2 seconds.
		force = 50;
	}

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		if (configData !=null && configData.Length >1 && configData[0] != 0) {
			force = configData [0] / 10f;
			CAST_INTERVAL = configData [1];
		}
	}


	// Update is called once per frame
	void Update ()
	{
		// lastCastTime moves only when an apple is actually cast, so without a stick man the check
		// retries every frame.
		if (stickManInTriggerArea && Time.time - lastCastTime > CAST_INTERVAL) {
			CastApple ();
		}
	}

	void CastApple(){
		StickManBase stickMan = UFSingleton<GameplayManager>.Instance.GetStickMan ();
		if (stickMan != null) {
			int appleId = Random.Range (0, applePos.Length);
			GameObject apple = UFSingleton<UFObjectsPool>.Instance.RequestObject ("Apple");

			apple.transform.SetParent (UFSingleton<GameplayManager>.Instance.GetCommonContainer ());
			apple.transform.position = applePos [appleId].position;
			apple.transform.localScale = new Vector3 (1.5f, 1, 1);
			// If the stick man is above the tree, the apple is flipped 180 degrees and shot
			// upward; otherwise it moves down at force.
			if (stickMan.transform.position.y > transform.position.y) {
				apple.transform.eulerAngles = new Vector3 (0, 0, 180);
				apple.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, force);
			}else {
				apple.transform.eulerAngles = new Vector3 (0, 0, 0);
				apple.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, -force);
			}
			// Made dynamic so gravity and collisions act on the pooled apple.
			apple.GetComponent<Rigidbody2D> ().isKinematic = false;
			lastCastTime = Time.time;
		}
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		base._OnTriggerEnter (targetGo);
		stickManInTriggerArea = true;
	}

	protected override void _OnTriggerExit (GameObject targetGo)
	{
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			// Leaving still stops the apples.
			stickManInTriggerArea = false;
			return;
		}
		base._OnTriggerExit (targetGo);
		stickManInTriggerArea = false;
	}
		
}
