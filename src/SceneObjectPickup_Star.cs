using UnityEngine;

public class SceneObjectPickup_Star : SceneObjectPickupBase
{
	protected override void _OnTriggerEnter (GameObject targetGo)
	{
		if (!UFSingleton<GameplayManager>.Instance.CanSceneObjectActive ()) {
			// 场景物体只在游戏过程中才有效
			return;
		}
		base._OnTriggerEnter (targetGo);
		// Awards one star, records it as collected for this scene so SceneObjectHolder won't
		// respawn it, and then notifies the UI and the achievements once, with the star recorded.
		UFSingleton<GameDataManager>.Instance.AddCurrency (CurrencyType.Star, 1, false);
		UFSingleton<GameDataManager>.Instance.SaveStarSpawnState (UFSingleton<GameplayManager>.Instance.gameplayData.selectedScene,data.id);
		UFEventCenter.BroadCast<CurrencyType,int> (UFGameEvent.Data_OnCurrencyChange,CurrencyType.Star,1);

		// The call passes false so that the collect effect and the sound play.
		DestroySelf (false);
	}

	public override void DestroySelf (bool reset = false)
	{
		if (!reset) {
			// 销毁时特效
			UFSingleton<FxManager>.Instance.ShowFx ("AcquireStar", transform.position);
			UFSingleton<AudioManager>.Instance.PlayAudio ("AcquireStar");
		}
		base.DestroySelf (reset);
	}

	/// <summary>
	/// On reset or replay the star is removed quietly; the holder decides whether to spawn it
	/// again.
	/// </summary>
	protected override void GameStateHandler (GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnReset
		    || gameState == GlobalDefine.GameState.OnReplay) {
			DestroySelf (true);
		}
	}
}
