/*
 * A spike that sits kinematic until a stick man body touches it during play, then flies off once
 * along its rotated up direction. With extraData[0] equal to 1, it launches by itself instead and
 * returns to its start whenever it rises above y 150.
 */
using UnityEngine;

public class SceneObjectStatic_Spines : SceneObjectTriggerBase
{
	private bool repeatCast;
	private Vector3 initPosition;
	private float _velocity = 100;

	protected override void InitialComponent ()
	{
		base.InitialComponent ();
		GetComponent<Rigidbody2D> ().isKinematic = true;
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		initPosition = transform.position;
	}

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		//循环发射，只有space game里面才有
		if (data.extraData.Length > 0 && data.extraData [0] == 1) {
			repeatCast = true;
			// The int overload of Random.Range(0, 1) returns 0, so Cast runs with no delay.
			Invoke ("Cast", Random.Range (0, 1));
		}
		if (configData != null && configData.Length > 0) {
			_velocity = configData [0]/10f;
		}
	}

	void Update(){
		if (repeatCast) {
			if (transform.position.y > 150) {
				transform.position = initPosition;
			}
		}
	}

	protected override void _OnTriggerEnter(GameObject targetGo){
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		if (repeatCast) {
			return;
		}
		if (isActived) {
			// 只能激活一次
			return;
		}
		base._OnTriggerEnter (targetGo);
		Cast ();
	}

	private void Cast(){
		if (isActived) {
			return;
		}
		isActived = true;
		Rigidbody2D rigidbody = GetComponent<Rigidbody2D> ();
		Vector2 vector = new Vector2(0, 1);
		// Rotates (0, 1) by the z angle and scales the result by _velocity. _velocity defaults to
		// 100, and configData sets it divided by 10.
		Matrix m = Matrix.RotationMatrix2D(transform.eulerAngles.z);
		Matrix f = m * new Matrix (new float[,]{ { vector.x }, { vector.y } });
		rigidbody.velocity = new Vector2 (f [0, 0], f [1, 0] ) * _velocity;
		rigidbody.mass = 10;
	}
}
