/*
 * Passage made of a Destructible2D object: once that object finishes splitting, the passage is
 * shown. An inactive clone of the object is kept as a backup. On an OnReset or OnReplay game state
 * the broken object is destroyed, the backup is activated and rewired, and a fresh clone becomes
 * the next backup. Update eases the sprite alpha toward the target each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Destructible2D;

public class HiddenPassage_Destructible : HiddenPassageBase
{
	private D2dDestructible backup;
	private D2dDestructible destructible;

	public HiddenPassage_Destructible()
	{
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		destructible = this.GetComponentInChildren<D2dDestructible>();
		// The clone is taken before any split, so the backup copies the object as it stands at
		// Awake.
		backup = GameObject.Instantiate(destructible.gameObject).GetComponent<D2dDestructible>();
		backup.name = "D2dDestructible";
		backup.transform.SetParent(transform);
		backup.transform.position = destructible.transform.position;
		backup.transform.eulerAngles = destructible.transform.eulerAngles;
		backup.transform.localScale = destructible.transform.localScale;
		backup.gameObject.SetActive(false);
		
		if (destructible != null)
		{
			destructible.OnEndSplit.AddListener(OnDestructibleDestroyed);
		}
		// The base reset is called here, not this class's ResetData, which would swap in the
		// backup at once.
		base.ResetData();
		
		UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

    private void Update()
    {
		//hide/show passage
		if (passageAlpha != targetAlpha)
        {
			// Each frame closes 15% of the remaining gap: from 0 toward 1, alpha runs 0.15,
			// 0.2775, 0.386 and so on.
			passageAlpha = Mathf.Lerp(passageAlpha, targetAlpha, 0.15f);
            SetSpriteAlpha(passageAlpha);
        }
    }

    private void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
			ResetData();
	}

	private void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);

		if (destructible != null)
		{
			destructible.OnEndSplit.RemoveListener(OnDestructibleDestroyed);
		}
	}

	void OnDestructibleDestroyed(List<D2dDestructible> objectsList)
	{
		ShowPassage();
	}

	void ResetData()
	{
		base.ResetData();

		GameObject.Destroy(destructible.gameObject);
		destructible = backup;
		destructible.gameObject.SetActive(true);
		
		if (destructible != null)
		{
			// The listener is added to the activated backup, because the old object it was
			// attached to has just been destroyed.
			destructible.OnEndSplit.AddListener(OnDestructibleDestroyed);
		}

		backup = GameObject.Instantiate(destructible.gameObject).GetComponent<D2dDestructible>();
		backup.name = "D2dDestructible";
		backup.transform.SetParent(transform);
		backup.transform.position = destructible.transform.position;
		backup.transform.eulerAngles = destructible.transform.eulerAngles;
		backup.transform.localScale = destructible.transform.localScale;
		backup.gameObject.SetActive(false);
	}
}
