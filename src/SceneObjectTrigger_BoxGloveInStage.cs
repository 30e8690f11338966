/*
 * A fixed box glove that opens and launches when a stick man body enters its trigger during play.
 * ResetData closes and hides it again and turns every stage sprite back to white. Pressing L
 * launches and K resets at any time.
 */
using UnityEngine;

/// <summary>
/// 与玩家触碰便会触发的机关
/// </summary>
public class SceneObjectTrigger_BoxGloveInStage : SceneObjectStaticBase
{
	public Animator gloveAnimator;
	public Animator boxAnimator;
	public SpriteRenderer[] stages;

	public override void SetData (SceneObjectData _data, float[] configData)
	{
		base.SetData (_data, configData);
		// Force comes first from extraData[0], then from configData[0] divided by 10 when nonzero,
		// which overrides it. For example, 80 then 1500 gives 150.
		if (data.extraData.Length > 0 && data.extraData [0] != 0) {
			BoxGlove _box = GetComponentInChildren<BoxGlove> ();
			if (_box != null) {
				_box.force = data.extraData [0];
			}
		}
		if (configData != null && configData.Length > 0 && configData [0] != 0) {
			BoxGlove _box = GetComponentInChildren<BoxGlove> ();
			if (_box != null) {
				_box.force = configData [0] / 10f;
			}
		}
	}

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

	protected override void ResetData(){
		base.ResetData ();
		gloveAnimator.SetBool ("Reset", true);
		gloveAnimator.SetBool ("Launch", false);
		boxAnimator.SetBool ("Close", true);
		boxAnimator.SetBool ("Open", false);
		StickManUtils.SetAlpha (gameObject, 0);
		foreach (SpriteRenderer _stage in stages) {
			_stage.color = Color.white;
		}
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
		// Alpha 1 makes the box visible; ResetData sets it back to 0.
		StickManUtils.SetAlpha (gameObject, 1);
		UFSingleton<AudioManager>.Instance.PlayAudio ("BoxGlove");
	}
}
