/*
 * SpawnerData holds one spawner's editor settings: what to create, how often, and where it starts
 * and heads. The spawner creates an object at once and then one every interval seconds. It faces
 * each object toward the target and sends it there, and it can attach the scene's star with id 4
 * to a bird.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerData
{
	public SceneObjectType spawnObjType;
	public int maxNumber;
	public float interval;
	public SceneObjectData objData;
	public Transform spawnPos;
	public Transform targetPos;
	public bool scaleWithMap;
}

public class SceneObjectSpawnerBase : MonoBehaviour {

	public SpawnerData data;
	protected float spawnTimer;

	private SceneObjectBase starObj;


	// Update is called once per frame
	void Update ()
	{
		// spawnTimer starts at 0, so the first Spawn runs on the first frame. With interval 3, the
		// next ones follow about every 3 seconds.
		spawnTimer -= Time.deltaTime;
		if (spawnTimer <= 0) {
			Spawn ();
			spawnTimer = data.interval;
		}
	}

	/// <summary>
	/// Spawn the configured scene object.
	/// </summary>
	protected virtual void Spawn(){
		SceneObjectBase sceneObject = EntityFactory.CreateSceneObject (data.spawnObjType);
		sceneObject.transform.position = data.spawnPos.position;
		sceneObject.transform.rotation = data.spawnPos.rotation;
		sceneObject.transform.localScale = data.spawnPos.localScale;
		sceneObject.transform.SetParent(transform.parent);
		if (data.scaleWithMap) {
			sceneObject.transform.localScale = data.spawnPos.localScale;
		}
		// Spawning at x -20 with the target at x 30 means moving right, so the x scale is negated.
		if (data.spawnPos.position.x < data.targetPos.position.x) {
			//当出生地和目标位置的方向不一致时，会根据出生地的方向翻转模型;当出生点比目标点向左时，翻转模型
			sceneObject.transform.localScale = new Vector3(-sceneObject.transform.localScale.x,sceneObject.transform.localScale.y,sceneObject.transform.localScale.z);
		} 
		float[] configData = ConfigData.GetSceneObjectConfig (UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, data.spawnObjType, 0);
		sceneObject.SetData (data.objData, configData);
		sceneObject.SingleDirectionMove(data.targetPos.position,10,true);

		// A star rides on the bird only when three things hold. Star 4 of this scene must still be
		// spawnable by the same check SceneObjectHolder uses. No star from an earlier bird may
		// still exist. GetResultByPercent(20) must pass.
		if (data.spawnObjType == SceneObjectType.Bird 
			&& UFSingleton<GameDataManager>.Instance.GetStarSpawnState(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene,4)
			&& starObj == null
			&& MathTools.GetResultByPercent(20)
		) {
			// 天鹅模型身上渲染星星
			SceneObjectBase _objStar = EntityFactory.CreateSceneObject (SceneObjectType.Star);
			_objStar.transform.localScale = Vector3.one;
			_objStar.transform.SetParent (sceneObject.transform);
			_objStar.transform.localPosition = Vector3.zero;
			starObj = _objStar;
			// 命中某一场景的id==4的星星
			_objStar.data.id = 4;
		}
	}
}
