/*
 * Animates one digit as a rolling wheel using the two RectTransforms in numbers: the one placed
 * higher shows the next digit and the lower one the current digit. ShowNumber sets a target, and
 * MoveDown rolls one step at a time, tweening both labels down by SIZE.y and, on completion,
 * moving the bottom one back above so it becomes the new top; CheckMove starts the next step until
 * current equals target. SetNumber and ResetData change the labels at once without animating.
 * Digits wrap from 9 to 0, so a roll only ever counts upward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityFramework.Core;
using UnityFramework.UI;
using UnityFramework.Tools;
using UnityFramework.Timer;

public class ScrollNumberUnit : MonoBehaviour
{
    /// <summary>
    /// SIZE.y, 42, is the vertical step between the top and bottom label positions.
    /// </summary>
    private static Vector2 SIZE = new Vector2(25F, 42F);
    /// <summary>
    /// Steps per second; each plain step takes 1 / 5 = 0.2 s.
    /// </summary>
    public static float FLOW_SPEED = 5F;

    public RectTransform[] numbers;

    public int targetNumber = 0;
    public int currentNumber = 0;

    bool isMoving = false;

    bool scrollWithBG = false;

    void Awake()
    {
        // When not scrolling with a background, the digit images are hidden and Container becomes
        // a 16 by 34 mask with an invisible graphic, so only the digit inside it shows.
        if (!scrollWithBG)
        {
            foreach (RectTransform number in numbers)
            {
                number.GetComponent<Image>().enabled = false;
            }
            
            transform.Find("Container").GetComponent<RectTransform>().sizeDelta = new Vector2(16F, 34F);

            transform.Find("Container").gameObject.AddComponent<Image>();
            transform.Find("Container").gameObject.AddComponent<Mask>().showMaskGraphic = false;
        }
        
        ResetData();
    }

    public void ShowNumber( int number )
    {
        // Out-of-range values are clamped, so 12 rolls to 9 and -3 to 0.
        number = Mathf.Clamp(number, 0, 9);

        targetNumber = number;

        CheckMove();
    }

    public void SetNumber(int number)
    {
        number = Mathf.Clamp(number, 0, 9);

        currentNumber = targetNumber = number;

        // The bottom label shows the current digit and the top one the next, wrapping 9 to 0,
        // matching the layout MoveDown expects.
        GetNumberTran(1).GetComponentInChildren<Text>().text = currentNumber.ToString();

        int nextNumber = currentNumber + 1;

        if (nextNumber > 9)
        {
            nextNumber = 0;
        }
        if (nextNumber < 0)
        {
            nextNumber = 0;
        }

        GetNumberTran(0).GetComponentInChildren<Text>().text = nextNumber.ToString();
    }

    /// <summary>
    /// Pressing T rolls this digit to 8 and Q rolls it to 2.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            ShowNumber(8);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            ShowNumber(2);
        }
    }

    void CheckMove()
    {
        // A ShowNumber call during a step only changes the target; the step's OnComplete calls
        // CheckMove, which continues toward the new target.
        if (isMoving)
        {
            return;
        }

        if (currentNumber != targetNumber)
        {
            MoveDown();
        }
    }

    void MoveDown()
    {
        isMoving = true;

        int runNumber = currentNumber;

        currentNumber++;
        if (currentNumber > 9)
        {
            currentNumber = 0;
        }
        if (currentNumber < 0)
        {
            currentNumber = 0;
        }

        float time = 1F / FLOW_SPEED;

        Ease ease = Ease.Linear;

        if (runNumber == targetNumber)
        {
            time *= 1.5F;
            ease = Ease.InQuad;
        }
        // The final step takes twice as long with an OutBack ease. Rolling 7 to 2 runs 8, 9, 0 and
        // 1 at 0.2 s each, then 2 at 0.4 s.
        if (currentNumber == targetNumber)
        {
            time *= 2F;
            ease = Ease.OutBack;
        }

        RectTransform bottomTran = GetNumberTran(1);

        // SetUpdate(true) runs the tween on unscaled time, so the digit still rolls while
        // timeScale is zero.
        bottomTran.DOAnchorPos(new Vector2(0F, -SIZE.y), time).SetEase(ease).SetUpdate(true).OnComplete(
            delegate() {
                // The finished bottom label jumps back above the mask, swapping roles with the top
                // one for the next step.
                bottomTran.anchoredPosition = new Vector2(0F, SIZE.y);
                
                isMoving = false;
                CheckMove();
            }
        );

        RectTransform topTran = GetNumberTran(0);

        topTran.DOAnchorPos(new Vector2(0F, 0F), time).SetEase(ease).SetUpdate(true);

        // The label entering from above gets the new current digit before it slides into view.
        topTran.GetComponentInChildren<Text>().text = currentNumber.ToString();
    }

    /// <summary>
    /// Roles are found by position rather than by index, since the two transforms swap places after
    /// every step.
    /// </summary>
    RectTransform GetNumberTran( int index)
    {
        if (numbers[0].anchoredPosition.y > numbers[1].anchoredPosition.y)
        {
            return (index == 0) ? numbers[0] : numbers[1];
        }
        else
        {
            return (index == 0) ? numbers[1] : numbers[0];
        }
    }

    public void ResetData()
    {
        isMoving = false;
        currentNumber = targetNumber = 0;

        // Tweens are killed without completing, so a pending OnComplete never runs and cannot
        // clear isMoving or start another step after the reset.
        if (DOTween.IsTweening(numbers[0]))
        {
            DOTween.Kill(numbers[0]);
        }

        if (DOTween.IsTweening(numbers[1]))
        {
            DOTween.Kill(numbers[1]);
        }

        numbers[0].GetComponentInChildren<Text>().text = currentNumber.ToString();
        numbers[1].GetComponentInChildren<Text>().text = (currentNumber + 1).ToString();

        numbers[0].anchoredPosition = Vector2.zero;
        numbers[1].anchoredPosition = new Vector2(0, SIZE.y);
    }
}
