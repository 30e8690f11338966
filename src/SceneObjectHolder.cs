/*
 * Stands in for one scene object in the map. On Start, and again on every reset or replay, it
 * builds a fresh object of the configured type, copies its own pose, and passes on the level data
 * and this scene's config. It keeps the object so the next respawn can destroy it. A star already
 * collected for the scene is not spawned.
 */
using UnityEngine;
using static UFEventCenter;

public class SceneObjectHolder : MonoBehaviour
{
	[HideInInspector]
	// Config from Editor!
	public string _type;
	public SceneObjectData data;

	private SceneObjectBase targetSceneObj;
	public bool scaleWithMap;

	public SceneObjectType type
	{
		get {
			// An empty string maps to None. Any other value must name a SceneObjectType, or
			// Enum.Parse throws.
			if (string.IsNullOrEmpty (_type)) {
				return SceneObjectType.None;
			}
			return (SceneObjectType)System.Enum.Parse (typeof(SceneObjectType), _type);
		}
	}

	void Awake(){
		UFUnityTools.DestroyAllChildObject(transform);
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange,GameStateHandler);
	}

	void OnDestroy(){
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange,GameStateHandler);
	}

	void GameStateHandler(GlobalDefine.GameState gameState){
		if (gameState == GlobalDefine.GameState.OnReplay
		    || gameState == GlobalDefine.GameState.OnReset) {
			if (NeedToRespawn(type)) {
				SpawnSceneObject ();
			}
		}
	}
 
	// Use this for initialization
	void Start ()
	{
		SpawnSceneObject ();
	}

	void SpawnSceneObject(){
		if (type == SceneObjectType.Star && !UFSingleton<GameDataManager>.Instance.GetStarSpawnState (UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene, data.id)) {
			// 该地图的星星是否已经被消除
			return;
		}
		// The old object is destroyed with reset set to true, so a star, for example, skips its
		// pickup effect and sound.
		if (targetSceneObj != null && NeedToRespawn(type)) {
			targetSceneObj.DestroySelf (true);
		}
		SceneObjectBase sceneObject = EntityFactory.CreateSceneObject (type);
		sceneObject.transform.position = transform.position;
		sceneObject.transform.rotation = transform.rotation;
		sceneObject.transform.localScale = transform.localScale;
		// SetParent keeps the world pose, so the local scale may be recomputed. scaleWithMap then
		// writes the holder's local scale back under the new parent.
		sceneObject.transform.SetParent(transform.parent);
		if (scaleWithMap) {
			sceneObject.transform.localScale = transform.localScale;
		}
		float[] configData = ConfigData.GetSceneObjectConfig(UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene,type,data.id);
		sceneObject.SetData (data,configData);
		targetSceneObj = sceneObject;
	}

	private bool NeedToRespawn(SceneObjectType _type){
		// Returns true for every type, so each reset or replay respawns the object.
		return true;
	}

}
