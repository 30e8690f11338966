/*
 * Queues completed achievements from the event center and plays them one at a time as a banner
 * animation. The handler only enqueues. Update starts the next banner when the queue has items and
 * no sequence is running, and the sequence clears itself on completion, so a non-null sequence
 * field acts as the busy flag. Playback speeds up when a backlog builds, and nothing is started
 * while the game is in its first-delay state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class AchievementTipPage : MonoBehaviour
{
    public Image bg;
    public Image desIcon;
    public Image finishIcon;
    public Text description;

    Queue<AchievementData> todoList = new Queue<AchievementData>();
    Sequence sequence;

    /// <summary>
    /// The banner rests above the view at y 135 and slides down to y -135 while shown.
    /// </summary>
    static Vector2 ORIGION_POS = new Vector2(0, 135);
    static Vector2 DESTINATION_POS = new Vector2(0, -135);

    void Awake()
    {
        UFEventCenter.AddListener<AchievementData>(UFGameEvent.OnAchievementComplete, AchievementCompleteHandler);
        Initial();
    }

    void OnDestroy()
    {
        UFEventCenter.RemoveListener<AchievementData>(UFGameEvent.OnAchievementComplete, AchievementCompleteHandler);
    }

    void AchievementCompleteHandler(AchievementData aData)
    {
        todoList.Enqueue(aData);
    }

    void Update()
    {
        if (UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.OnFirstDelay)
            return;

        if (todoList.Count > 0 && sequence == null)
        {
            AchievementData aData = todoList.Dequeue();
            float timeScale = 1f;
            // Count here is what remains after the dequeue: six or more waiting gives half-length
            // timing, one to five gives 0.75, and none gives full length.
            if (todoList.Count > 5)
            {
                timeScale = 0.5f;
            }
            else if (todoList.Count > 0)
            {
                timeScale = 0.75f;
            }

            ShowTips(aData, timeScale);
        }
    }

    void Initial()
    {
        bg.rectTransform.anchoredPosition = ORIGION_POS;
        bg.rectTransform.sizeDelta = new Vector2(100, 100);

        HideTips();
    }

    void ShowTips(AchievementData aData, float timeScale = 1f)
    {
        if (UFSingleton<GameController>.Instance.gameState == GlobalDefine.GameState.OnFirstDelay)
        {
            todoList.Enqueue(aData);
            return;
        }

        string des = aData.GetCompleteDescription();
        StartCoroutine(IEnum_ShowTips(des, timeScale));
    }

    IEnumerator IEnum_ShowTips(string des, float timeScale)
    {
        yield return new WaitForEndOfFrame();

        // A backlog of two or more seen after the frame wait replaces the passed scale with 0.6,
        // whether Update chose 0.5 or 0.75.
        if (todoList.Count > 1)
        {
            timeScale = 0.6f;
        }

        UFSingleton<AudioManager>.Instance.PlayAudio("ReachAchievement");

        // At scale 1 the banner slides down for 0.5 s, then widens to 500 over 0.35 s before the
        // text and icons appear. It holds for 2 s, clears and shrinks over 0.35 s, then slides
        // back for 0.5 s, about 3.7 s in all. SetUpdate(true) lets it run independently of
        // Time.timeScale.
        sequence = DOTween.Sequence();
        sequence.Append(bg.rectTransform.DOAnchorPos(DESTINATION_POS, 0.5f * timeScale))
            .Append(bg.rectTransform.DOSizeDelta(new Vector2(500, 100), 0.35f * timeScale).OnComplete(delegate 
                {
                    description.text = des;
                    desIcon.enabled = true;
                    finishIcon.enabled = true;
                }))
            .Append(bg.rectTransform.DOSizeDelta(new Vector2(100, 100), 0.35f * timeScale).SetDelay(2 * timeScale).OnStart(delegate 
                {
                    HideTips();
                }))
         .Append(bg.rectTransform.DOAnchorPos(ORIGION_POS, 0.5f * timeScale)).OnComplete(delegate {
             sequence = null;
         }).SetUpdate(true);
    }

    void HideTips()
    {
        description.text = string.Empty;
        desIcon.enabled = false;
        finishIcon.enabled = false;
    }
}
