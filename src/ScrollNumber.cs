/*
 * Spreads a number over the ScrollNumberUnit children found at Awake by calling
 * MathTools.SplitNumber with the unit count and handing result[i] to unit i. ShowNumber makes each
 * unit roll to its part, SetNumber jumps straight there, and ResetData returns every unit to zero.
 * Each method returns at once when no units were found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityFramework.Core;
using UnityFramework.UI;
using UnityFramework.Tools;

public class ScrollNumber : MonoBehaviour
{
    private ScrollNumberUnit[] numbers;

    void Awake()
    {
        // true includes inactive children, so hidden digit slots still receive their part.
        numbers = GetComponentsInChildren<ScrollNumberUnit>(true);
    }


    public void ShowNumber( int number )
    {
        if (numbers == null || numbers.Length == 0)
        {
            return;
        }

        List<int> result = MathTools.SplitNumber(number, numbers.Length);

        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i].ShowNumber(result[i]);
        }
    }

    public void SetNumber(int number)
    {
        if (numbers == null || numbers.Length == 0)
        {
            return;
        }

        List<int> result = MathTools.SplitNumber(number, numbers.Length);

        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i].SetNumber(result[i]);
        }
    }

    public void ResetData()
    {
        if (numbers == null || numbers.Length == 0)
        {
            return;
        }

        foreach (ScrollNumberUnit number in numbers)
        {
            number.ResetData();
        }
    }
}
