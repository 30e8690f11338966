/*
 * Pushes a stick man or a vehicle away from the glove the first time either touches its trigger,
 * then stays spent until the game state turns to reset or replay. A stick man hit also fractures
 * the touched body part if it has one. Both kinds of hit show an effect and broadcast
 * HitByBoxGlove.
 */
using UnityEngine;

public class BoxGlove : MonoBehaviour {

	private bool actived = false;
	public float force;

	void Awake(){
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange,GameStateHandler);
		GetComponent<Collider2D>().isTrigger = true;
		// Awake replaces any inspector value with 125, and later writes, such as from the
		// box-glove scene objects' SetData, decide the final force.
		force = 125;
	}

	void OnDestroy(){
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange,GameStateHandler);
	}

	void GameStateHandler(GlobalDefine.GameState gameState){
		if (gameState == GlobalDefine.GameState.OnReset
			|| gameState == GlobalDefine.GameState.OnReplay) {
			ResetData ();
		}
	}


	//与小人接触
	void OnTriggerEnter2D(Collider2D collider){
		//判断是否已经触发过，触发一次以后，停滞形态
		if(actived){
			return;
		}

		if (collider.CompareTag ("StickManBody")) {
			UFSingleton<FxManager>.Instance.ShowFx("StickManHit",collider.transform.position);

			// Points from the glove to the stick man's spine, so the push always goes away from
			// the glove.
			Vector3 forceVector = (UFSingleton<GameplayManager>.Instance.GetStickManSpinePosition() - transform.position).normalized;
			UFSingleton<GameplayManager>.Instance.GetStickMan().AddRigidbodyVelocity(forceVector * force *GlobalDefine.GameConfig.GLOBAL_FORCE_COEF);
			//若是骨骼部分弹开，则会导致断裂（头部，四肢）
			if (collider.gameObject.GetComponent<StickManBodyPart>()!=null) {
				collider.gameObject.GetComponent<StickManBodyPart>().OnFracture(1000);
			}

			// 拳击动画
			actived = true;
			UFEventCenter.BroadCast<GlobalDefine.GameplayEvent,object>(UFGameEvent.GP_GameplayEvent,GlobalDefine.GameplayEvent.HitByBoxGlove,null);
		}
		//载具撞击 碰撞效果
		else if(collider.CompareTag("Vehicle")){
			UFSingleton<FxManager>.Instance.ShowFx("StickManHit",collider.transform.position);

			VehicleBase vehicle = collider.gameObject.GetComponentInParent<VehicleBase> ();
			if (vehicle != null) {
				Vector3 forceVector = (vehicle.transform.position - transform.position).normalized;
				// Divided by the vehicle's mass correction value, so with force 125 and a
				// correction of 2 the vehicle gets half the push a stick man would.
				vehicle.AddRigidbodyVelocity (forceVector * force * GlobalDefine.GameConfig.GLOBAL_FORCE_COEF / vehicle.GetMassCorrectValue ());
			}
			// 拳击动画
			actived = true;
			UFEventCenter.BroadCast<GlobalDefine.GameplayEvent,object>(UFGameEvent.GP_GameplayEvent,GlobalDefine.GameplayEvent.HitByBoxGlove,null);
		}
		
	}

	private void ResetData(){
		actived = false;
	}
}
