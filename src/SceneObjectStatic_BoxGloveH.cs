/*
 * Opens a box and launches a punching glove when a stick man body enters its trigger during play.
 * ResetData closes and hides it again. Only one direction variant in boxGloves is shown, chosen by
 * the level data, and its BoxGlove child gets the configured force. Pressing L launches and K
 * resets at any time.
 */
using UnityEngine;

public class SceneObjectStatic_BoxGloveH : SceneObjectStaticBase
{
	private Animator gloveAnimator;
	public Animator boxAnimator;
	public GameObject[] boxGloves;	// 根据该道具在场景身上应该面向的朝向，选择render不同方向的boxglove

	/// <summary>
	/// Index into boxGloves, taken from extraData[1]. It stays 0 when the level data holds fewer
	/// than two values.
	/// </summary>
	private int aimDirection = 0;

	private void Update(){
		if (Input.GetKeyDown (KeyCode.L)) {
			gloveAnimator.SetBool ("Reset", false);
			gloveAnimator.SetBool ("Launch", true);
			boxAnimator.SetBool ("Close", false);
			boxAnimator.SetBool ("Open", true);
			StickManUtils.SetAlpha (gameObject, 1);
		}
		if (Input.GetKeyDown (KeyCode.K)) {
			ResetData ();
		}
	}

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		if (data.extraData.Length > 1) {
			aimDirection = (int)data.extraData [1];
		}
		// 隐藏所有boxglove
		foreach (GameObject box in boxGloves) 
		{ 
			box.gameObject.SetActive (false);
		}
		// 选择合理的方向
		boxGloves [aimDirection].SetActive (true);
		// SetData must run before ResetData or a trigger, since both use this animator.
		gloveAnimator = boxGloves [aimDirection].GetComponentInChildren<Animator> ();
		// Level data sets the force directly. configData is applied second, wins when nonzero and
		// is divided by 10: extraData[0] of 80 with configData[0] of 1500 gives force 150.
		if (data.extraData.Length > 0 && data.extraData [0] != 0) {
			BoxGlove _box = boxGloves [aimDirection].GetComponentInChildren<BoxGlove> ();
			if (_box != null) {
				_box.force = data.extraData [0];
			}
		}
		if (configData != null && configData.Length > 0 && configData [0] != 0) {
			BoxGlove _box = boxGloves [aimDirection].GetComponentInChildren<BoxGlove> ();
			if (_box != null) {
				_box.force = configData [0] / 10f;
			}
		}
	}

	protected override void ResetData(){
		base.ResetData ();
		gloveAnimator.SetBool ("Reset", true);
		gloveAnimator.SetBool ("Launch", false);
		boxAnimator.SetBool ("Close", true);
		boxAnimator.SetBool ("Open", false);
		StickManUtils.SetAlpha (gameObject, 0);
	}

	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		base._OnTriggerEnter (targetGo);
		gloveAnimator.SetBool ("Reset", false);
		gloveAnimator.SetBool ("Launch", true);
		boxAnimator.SetBool ("Close", false);
		boxAnimator.SetBool ("Open", true);
		StickManUtils.SetAlpha (gameObject, 1);
		UFSingleton<AudioManager>.Instance.PlayAudio("BoxGlove");
	}
}
