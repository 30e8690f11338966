/*
 * Loads a scene prefab by ID, places it at the world origin with a per-ID scale and keeps it as
 * the current scene; the coordinate and spawn queries delegate to that scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenesManager : UFSingleton<ScenesManager>
{
	private SceneBase currentScene;
	/// <summary>
	/// Uniform scale per scene ID; IDs not listed load at scale 1.
	/// </summary>
	public static Dictionary<int, float> SCENE_SIZE = new Dictionary<int, float>() { 
		{ 0, 0.6f }, 
		{ 2, 0.8f }, 
		{ 3, 0.8f }, 
		{ 5, 0.8f }, 
		{ 6, 0.8f }, 
		{ 7, 0.72f }, 
		{ 8, 0.8f }, 
		{ 9, 0.8f }, 
		{ 10, 0.8f }, 
	};

	public ScenesManager()
	{
	}

	public void LoadScene(int sceneID)
	{
		string path = "Prefabs/Scenes/Scene_" + sceneID;
		SceneBase scene = UFSingleton<UFResourcesManager>.Instance.LoadResources<SceneBase>(path, false);
		scene.transform.position = Vector3.zero;
		if (SCENE_SIZE.ContainsKey(sceneID))
			scene.transform.localScale = Vector3.one * SCENE_SIZE[sceneID];
		else
			scene.transform.localScale = Vector3.one;

		currentScene = scene;
	}
	
	public Vector2 WorldPositionToSceneCoordinate(Vector3 position)
	{
		Vector2 sceneOffset = new Vector2(position.x, position.y) - GetSceneOrigion();
		// Offsets are divided by scene size and clamped: with origin (0,0) and size (10,5),
		// position (5,10) maps to (0.5, 1).
		float xCoord = Mathf.Clamp01(sceneOffset.x / GetSceneSize().x);
		float yCoord = Mathf.Clamp01(sceneOffset.y / GetSceneSize().y);
		return new Vector2(xCoord, yCoord);
	}

	public bool CheckInScene(Vector2 position)
	{
		return position.x > GetSceneOrigion().x && position.x < GetSceneDest().x && position.y > GetSceneOrigion().y && position.y < GetSceneDest().y;
	}

	public Vector2 GetSceneOrigion()
	{
		// Origin, destination and size need a loaded scene, whereas the spawn getters below return
		// null when there is none.
		return currentScene.GetSceneOrigion();
	}

	public Vector2 GetSceneDest()
	{
		return currentScene.GetSceneDest();
	}

	public Vector2 GetSceneSize()
	{
		return currentScene.GetSceneSize();
	}

	public Transform GetStickManSpawnPos()
	{
		if (currentScene == null)
			return null;
		return currentScene.GetStickManSpawnPos();
	}

	public Transform GetStickManSpawnPosWithVehicle()
	{
		if (currentScene == null)
			return null;
		return currentScene.GetStickManSpawnPosWithVehicle();
	}
}
