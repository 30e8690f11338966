/*
 * Passage shown while stick-man bodies or vehicles stand in its trigger area. The TriggerArea
 * child reports enter and exit for the tags StickManBody and Vehicle. A counter of overlapping
 * objects opens the passage on the first entry and closes it when the count falls back to zero.
 * Optional LeftBottom and RightTop markers, read in Start, add a check that the stick man is
 * inside that box before the passage opens.
 */
using UnityEngine;
using DG.Tweening;

public class HiddenPassage_Trigger : HiddenPassageBase
{
	public enum HiddenPassageType
	{
		None,
		Chimney
	}
	
	public HiddenPassageType type;
	private TriggerArea2D triggerArea;
	/// <summary>
	/// Number of tagged objects currently inside the trigger area; ResetData clears it.
	/// </summary>
	public int stickManBodyInPassageNum;
	
	private Vector3 leftBottom;
	private Vector3 rightTop;
	private bool checkTriggerArea;

	public HiddenPassage_Trigger()
	{
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		triggerArea = transform.Find("TriggerArea").GetComponent<TriggerArea2D>();
		if (triggerArea != null)
        {
            triggerArea.Initial(new string[] {"StickManBody", "Vehicle"}, OnStickManEnter, OnStickManExit);
        }
        
        ResetData();
        
        UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);

	}

    private void Start()
    {
        if (triggerArea.transform.Find("LeftBottom") != null && triggerArea.transform.Find("RightTop") != null)
        {
            leftBottom = triggerArea.transform.Find("LeftBottom").position;
            rightTop = triggerArea.transform.Find("RightTop").position;
            checkTriggerArea = true;
        }
        else
        {
            checkTriggerArea = false;
        }
    }

    private void OnDestroy()
	{
		UFEventCenter.RemoveListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, GameStateHandler);
	}

	private void GameStateHandler(GlobalDefine.GameState gameState)
	{
		if (gameState == GlobalDefine.GameState.OnReset || gameState == GlobalDefine.GameState.OnReplay)
			ResetData();
	}

    private void Update()
    {
		//hide/show passage
		if (passageAlpha != targetAlpha)
        {
			passageAlpha = Mathf.Lerp(passageAlpha, targetAlpha, 0.15f);
			SetSpriteAlpha(passageAlpha);
		}
    }

    public void OnStickManEnter(GameObject playerGo)
	{
		// The range check runs only on the step from 0 to 1. If the first body enters outside the
		// box, the count becomes 1 and later entries skip the check, so the passage stays hidden
		// until the count returns to 0.
		if (stickManBodyInPassageNum == 0 && CheckStickManInTriggerRange())
			ShowPassage();
		stickManBodyInPassageNum++;
	}

    public void OnStickManExit(GameObject playerGo)
	{
		stickManBodyInPassageNum--;
		if (stickManBodyInPassageNum == 0)
			HidePassage();
	}

	//judge whether the body at the correct position
	private bool CheckStickManInTriggerRange()
    {
		if (!checkTriggerArea)
			return true;

		Vector3 stickManPosition = UFSingleton<GameplayManager>.Instance.GetStickManPosition();
		// Bounds are strict, so a position exactly on an edge counts as outside.
		if (stickManPosition.x > leftBottom.x && stickManPosition.x < rightTop.x
			&& stickManPosition.y > leftBottom.y && stickManPosition.y < rightTop.y)
        {
			return true;
		}
		return false;
    }
	
	protected override void ResetData()
	{
		base.ResetData();
		stickManBodyInPassageNum = 0;
	}
}
