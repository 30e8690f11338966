/*
 * Spins its fan at SPEED degrees per second, backwards for the object with id 2. It pushes a
 * touching stick man at most once every 0.2 seconds, scaled by WINDMILL_FORCE and the global force
 * coefficient.
 */
using UnityEngine;

public class SceneObjectStatic_Windmill : SceneObjectTriggerBase
{
	public GameObject fan;
	public float SPEED =210;

	private float lastActiveTime;
	private bool reverse;

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		reverse = data.id == 2;
	}

	void Update(){
		if (reverse) {
			fan.transform.Rotate (Vector3.forward,-Time.deltaTime * SPEED);
		} else {
			fan.transform.Rotate (Vector3.forward,Time.deltaTime * SPEED);
		}
	}

	protected override void _OnTriggerEnter(GameObject targetGo){
		if (Time.time - lastActiveTime < 0.2f) {
			return;
		}
		base._OnTriggerEnter (targetGo);

		StickManBase stickman = targetGo.GetComponentInParent<StickManBase> ();
		if (stickman != null) {
			// The direction from the fan to the touched part is turned by 90 degrees through
			// RotationMatrix2D, or by -90 when reversed. lastActiveTime only moves when a stick
			// man is found.
			Vector2 v = (targetGo.transform.position - fan.transform.position).normalized;
			float angle = 90;
			if (reverse) {
				angle = -90;
			}
			Matrix m = Matrix.RotationMatrix2D (angle);
			Matrix f = m * new Matrix (new float[,]{ { v.x }, { v.y } });
			stickman.AddRigidbodyVelocity (new Vector2 (f [0, 0], f [1, 0] ) * GlobalDefine.SceneObjectData.WINDMILL_FORCE * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);
			lastActiveTime = Time.time;
		}
	}
}
