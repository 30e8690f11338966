/*
 * Static numeric helpers for a Unity project: a signed vector angle, digit splitting, simple
 * probability and statistics over float arrays, a strided filter, random arrays and shuffles,
 * in-place integer sorts and a digit-array integer type. Nothing is shared between calls except
 * UnityEngine.Random's global state, which the random helpers draw from. Several methods build on
 * each other: the statistics chain Sum into Average into SquareVariance into NormalVariance,
 * BinaryDistrubution uses Factorial, and Sort dispatches to private sorts that all exchange
 * elements through Swap. SplitNumber and InfiniteInt both hold digits least significant first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class MathTools
{
    /// <summary>
    /// Gives the unsigned angle between a and b in degrees (0 to 180), signed by which way a×b
    /// points along forward. Example: a = right, b = up, forward = (0,0,1): the cross product is
    /// (0,0,1) and the dot is 1, so the result is +90; swapping a and b gives −90.
    /// </summary>
    public static float SignedAngle(Vector3 a, Vector3 b, Vector3 forward)
    {
        float angle = Vector3.Angle(a, b);
        // Mathf.Sign returns 1 for zero, so parallel vectors, or a cross product perpendicular to
        // forward, give a positive angle.
        float sign = Mathf.Sign(Vector3.Dot(forward, Vector3.Cross(a, b)));
        return angle * sign;
    }
    /// <summary>
    /// Returns digits least significant first; size −1 means no cap and no padding. Example: 305
    /// gives [5, 0, 3], and with size 5 it gives [5, 0, 3, 0, 0].
    /// </summary>
    public static List<int> SplitNumber(int number, int size = -1)
    {
        // Numbers of more than size digits (10^size and above) return size nines.
        if (size!=-1&&number >= Mathf.Pow(10, size))
        {
            List<int> result1 = new List<int>();
            for (int i = 0; i < size; i++)
            {
                result1.Add(9);
            }
            return result1;
        }
        List<int> result = new List<int>();
        // The digit is added before the test, so a single-digit input, including 0, still yields
        // one entry.
        while (true)
        {
            result.Add(number % 10);
            if (number < 10)
            {
                break;
            }
            number /= 10;
        }
        if (size != -1)
        {
            // Zeros appended at the end become leading zeros of the number, because the list runs
            // from least significant digit upward.
            while (result.Count < size)
            {
                result.Add(0);
            }
        }
        return result;
    }
    public static float[] GetHMMPossible()
    {
        return null;
    }
    /// <summary>
    /// For each word w in testArray, estimates P(c | w) by Bayes' rule, P(w | c)·P(c)/P(w). Each
    /// dataset key is one entry's words, and its value tells whether that entry is in class c.
    /// Example: 10 entries, 4 of them true, w in 5 entries of which 3 are true: pC = 0.4, pW = 0.5
    /// and pWPc = 0.75, giving 0.6, the same as 3/5.
    /// </summary>
    public static float[] GetBayesPossible(Dictionary<string[], bool> dataset, string[] testArray)
    {
        float[] result = new float[testArray.Length];
        int total = dataset.Count;
        for (int i = 0; i < testArray.Length; i++)
        {
            float pWPc = 0;//w 在c出现的概率
            float pW = 0;//w出现的概率
            float pC = 0;//c出现的概率
            int wCount = 0;
            foreach (string[] item in dataset.Keys)
            {
                if (UnityExtension.Contains(item, testArray[i]))
                {
                    wCount++;
                }
            }
            int cCount = 0;//c在其中算出现的数量
            foreach (bool item in dataset.Values)
            {
                if (item)
                {
                    cCount++;
                }
            }
            // These are float divisions, so they do not throw. An empty dataset or no true entries
            // gives NaN here or in pWPc. A word found in no entry makes pW zero, so its result is
            // NaN.
            pC = cCount / (float)total;
            pW = wCount / (float)total;
            int wC = 0;
            foreach (var item in dataset)
            {
                if (item.Value == true && UnityExtension.Contains(item.Key, testArray[i]))
                {
                    wC++;
                }
            }
            pWPc = wC / (float)cCount;

            float possibility = pWPc * pC / pW;
            result[i] = possibility;
        }
        return result;
    }
    /// <summary>
    /// Binomial probability C(total,num)·p^num·(1−p)^(total−num). The coefficient divides
    /// factorials held as doubles, so it stays right up to 170 trials.
    /// </summary>
    public static float BinaryDistrubution(int total, int num, float possiblity)
    {
        // Example: total 3, num 1, possiblity 0.5 gives 3 · 0.5 · 0.25 = 0.375.
        return (float)(Factorial(total) / (Factorial(num) * Factorial(total - num))) * Mathf.Pow(possiblity, num) * Mathf.Pow(1 - possiblity, total - num);
    }
    /// <summary>
    /// Zero or negative x returns 1. Held as a double, so it does not wrap; past 170! it is infinity.
    /// </summary>
    public static double Factorial(int x)
    {
        double result = 1;
        while (x > 0)
        {
            result *= x;
            x--;
        }
        return result;
    }
    public static float Sum(float[] arr)
    {
        float result = 0;
        foreach (var item in arr)
        {
            result += item;
        }
        return result;
    }
    public static float Average(float[] arr)
    {
        // An empty array gives 0/0, which is NaN.
        return Sum(arr) / arr.Length;
    }
    /// <summary>
    /// Divides by n, not n−1. Example: [1, 3] has mean 2 and squared deviations 1 and 1, so the
    /// result is 1.
    /// </summary>
    public static float SquareVariance(float[] arr)
    {
        float avg = Average(arr);
        float result = 0;
        foreach (var item in arr)
        {
            result += Mathf.Pow(item - avg, 2);
        }
        return result / arr.Length;
    }
    public static float NormalVariance(float[] arr)
    {
        // Standard deviation, as the square root of SquareVariance.
        return Mathf.Sqrt(SquareVariance(arr));
    }
    /// <summary>
    /// Stirling's approximation √(2πx)·(x/e)^x, rounded. Example: x = 5 gives about 5.605 · 21.06 ≈
    /// 118.0, so 118, against the exact 120.
    /// </summary>
    public static int SimilarFactorial(int x)
    {
        return Mathf.RoundToInt(Mathf.Sqrt(2 * Mathf.PI * x) * Mathf.Pow((float)(x / Math.E), x));
    }
    /// <summary>
    /// Slides filter over arr in steps of strips and sums the products at each position. The filter
    /// is not flipped, and a window is only taken where it fits wholly inside arr.
    /// </summary>
    public static float[] ApplyFilter(float[] arr, float[] filter, int strips, bool padding = false)
    {
        // Window count. Example: arr length 7, filter length 3 and strips 2 give 4/2 + 1 = 3
        // windows, starting at 0, 2 and 4.
        int row = (arr.Length - filter.Length) / strips + 1;
        float[] result = new float[row];
        for (int i = 0; i < result.Length; i++)
        {
            float num = 0;
            int start = i * strips;
            for (int j = 0; j < filter.Length; j++)
            {
                num += arr[start + j] * filter[j];
            }
            result[i] = num;
        }
        return result;
    }
    public static float[] GetRandomArray(int length, float min, float max)
    {
        float[] result = new float[length];
        for (int i = 0; i < result.Length; i++)
        {
            // The float overload of Random.Range can return min or max itself.
            result[i] = UnityEngine.Random.Range(min, max);
        }
        return result;
    }
    /// <summary>
    /// Returns the sum of p·ln p without negating it, so for probabilities in (0, 1] the result is
    /// zero or below.
    /// </summary>
    public static float GetEntropy(float[] array)
    {
        float result = 0;
        foreach (var item in array)
        {
            // Zero entries are skipped because ln 0 is −infinity, and 0 times that would be NaN.
            if (item == 0)
            {
                continue;
            }
            result += item * Mathf.Log(item);
        }
        return result;
    }
    /// <summary>
    /// Each output is e^x divided by the sum of e^x over all inputs, so the outputs are positive
    /// and add to 1. Inputs above about 88 overflow Mathf.Exp to infinity, which yields NaN
    /// entries.
    /// </summary>
    public static float[] SoftMax(float[] array)
    {
        float[] result = new float[array.Length];
        float sum = 0;
        foreach (var item in array)
        {
            sum += Mathf.Exp(item);
        }
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = Mathf.Exp(array[i]) / sum;
        }
        return result;
    }
    /// <summary>
    /// Gradient descent on f(x) = Ax² + Bx + C using the slope 2Ax + B. It takes 100 steps of rate
    /// 0.01 from a random integer start in [−10, 9], then returns f at the last x. Each step scales
    /// the distance to −B/(2A) by (1 − 0.02A). For A = 1, about 0.98^100 ≈ 0.13 of the starting
    /// distance remains, so the result only approaches the minimum.
    /// </summary>
    public static float GetMinValue(float A, float B, float C)
    {
        float currentX = UnityEngine.Random.Range(-10, 10);
        for (int i = 100; i > 0; i--)
        {
            float num = 2 * A * currentX + B;
            currentX -= num * 0.01f;
        }
        return A * currentX * currentX + B * currentX + C;
    }
    /// <summary>
    /// An unknown symbol returns defaultVal. "=" returns value2 alone, and "/" follows float rules,
    /// giving infinity or NaN when value2 is zero.
    /// </summary>
    public static float GetValueBySymbol(float value1,float value2,string symbol,float defaultVal = 0)
    {
        float result = defaultVal;
        switch (symbol)
        {
            case "+":
                result = value1 + value2;
                break;
            case "-":
                result = value1 - value2;
                break;
            case "*":
                result = value1 * value2;
                break;
            case "/":
                result = value1 / value2;
                break;
            case "=":
                result = value2;
                break;
        }
        return result;
    }
    public static float Sigmoid(float value)
    {
        return 1 / (1 + Mathf.Exp(-value));
    }
    /// <summary>
    /// Linear interpolation without clamping. Percent 0 gives num1 and 1 gives num2, while 1.5
    /// extrapolates past num2.
    /// </summary>
    public static float GetValue(float num1, float num2, float percent)
    {
        return num1 + (num2 - num1) * percent;
    }
    /// <summary>
    /// Sorts in place in ascending order. 1 selects quick sort, 2 shell sort and 3 heap sort; any
    /// other value leaves the array unchanged.
    /// </summary>
    public static void Sort(int[] numArray, int sortType = 1)
    {
        switch (sortType)
        {
            case 1:
                QuickSort(numArray, 0, numArray.Length - 1);
                break;
            case 2:
                ShellSort(numArray);
                break;
            case 3:
                HeapSort(numArray);
                break;
        }
    }
    public static bool GetResultByPercent(int percent)
    {
        if (percent <= 0)
        {
            return false;
        }
        // The integer Range excludes 100, giving 0 to 99. So percent 30 is true for 30 of the 100
        // values, and 100 or above is always true.
        int random = UnityEngine.Random.Range(0, 100);
        return random < percent;
    }
    public static int FloatToIntByDivisor(float number, int divisor)
    {
        // Rounds to the nearest multiple of divisor. Mathf.RoundToInt rounds halves to even: 17
        // with 5 gives 15, and 12.5 with 5 gives 2.5, which rounds to 2, so 10.
        return Mathf.RoundToInt(number / divisor) * divisor;
    }
    public static int FloorToIntByDivisor(float number, int divisor)
    {
        // Floors toward −infinity, so −3 with 5 gives −0.6, which floors to −1, so −5.
        return Mathf.FloorToInt(number / divisor) * divisor;
    }
    /// <summary>
    /// Shifts angle in 90-degree steps until it is no longer below lower, then no longer above
    /// upper. Example: −100 with bounds 0 and 90 becomes −10 and then 80.
    /// </summary>
    public static float ClampAngleBetweenTwo(float angle, float lower, float upper)
    {
        while (angle < lower)
        {
            angle += 90;
        }
        while (angle > upper)
        {
            angle -= 90;
        }
        return angle;
    }
    public static int[] GetArray(int start, int length)
    {
        int[] result = new int[length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = start + i;
        }
        return result;
    }
    /// <summary>
    /// Fills start to start+length−1, then shuffles them with a Fisher–Yates pass, so each value
    /// appears exactly once.
    /// </summary>
    public static int[] GetNoRepeatRandomArray(int start, int length)
    {
        int[] result = new int[length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = start + i;
        }
        for (int i = 0; i < result.Length; i++)
        {
            // The integer Range excludes its max, so index lies in [i, Length−1], and an element
            // may stay where it is.
            int index = UnityEngine.Random.Range(i, result.Length);
            Swap(result, i, index);
        }
        return result;
    }
    /// <summary>
    /// Recursive quick sort over the inclusive range [left, right], using the value at the middle
    /// index as the pivot.
    /// </summary>
    private static void QuickSort(int[] numArray, int left, int right)
    {
        if (right <= left)
        {
            return;
        }
        int i = left;
        int j = right;
        int pivot = numArray[(left + right) / 2];
        while (true)
        {
            while (i < right && numArray[i] < pivot)
            {
                i++;
            }
            while (j > left && numArray[j] > pivot)
            {
                j--;
            }
            // The loop ends only when both scans stop at the same index. That index then splits
            // the recursion into [left, i] and [i+1, right].
            if (i == j)
            {
                break;
            }
            // When both stops hold equal values, a swap would change nothing. Stepping j back
            // first keeps the scans moving.
            if (numArray[i] == numArray[j])
            {
                j--;
            }
            Swap(numArray, i, j);
        }
        QuickSort(numArray, left, i);
        QuickSort(numArray, i + 1, right);
    }
    /// <summary>
    /// Quick sort without recursion: the stack holds inclusive bounds in pairs, low pushed before
    /// high, so they pop as high then low.
    /// </summary>
    public static void QuickSortNoRev(int[] numArray)
    {
        Stack<int> stack = new Stack<int>();
        stack.Push(0);
        stack.Push(numArray.Length - 1);
        while (stack.Count > 1)
        {
            int high = stack.Pop();
            int low = stack.Pop();
            int end = high;
            int start = low;
            // The first element is lifted out as the pivot, leaving a hole. Values below the pivot
            // move from the right into the hole, and values above it move from the left into the
            // new hole.
            int pivot = numArray[low];
            while (low < high)
            {
                while (low < high && pivot <= numArray[high])
                {
                    high--;
                }
                if (low < high)
                {
                    numArray[low] = numArray[high];
                }
                while (low < high && pivot >= numArray[low])
                {
                    low++;
                }
                if (low < high)
                {
                    numArray[high] = numArray[low];
                }
            }
            // When the scans meet, the hole is the pivot's final position.
            numArray[low] = pivot;
            if (low == high)
            {
                // Only subranges of two or more elements are pushed, so the loop ends once every
                // pair has been partitioned.
                if (start < low - 1)
                {
                    stack.Push(start);
                    stack.Push(low - 1);
                }
                if (end > low + 1)
                {
                    stack.Push(low + 1);
                    stack.Push(end);
                }
            }
        }
    }
    /// <summary>
    /// The gaps run n/2, n/4 and so on down to 1, for example 5, 2, 1 for n = 10. Each pass
    /// insertion-sorts the elements that are gap apart by repeated swaps.
    /// </summary>
    private static void ShellSort(int[] numArray)
    {
        for (int gap = numArray.Length / 2; gap > 0; gap /= 2)
        {
            for (int i = gap; i < numArray.Length; i++)
            {
                for (int j = i; j - gap >= 0 && numArray[j - gap] > numArray[j]; j -= gap)
                {
                    Swap(numArray, j - gap, j);
                }
            }
        }
    }
    private static void HeapSort(int[] numArray)
    {
        // Builds a max-heap bottom-up, starting from the last node with a child, at index n/2−1.
        for (int i = numArray.Length / 2 - 1; i >= 0; i--)
        {
            AdjustHeap(numArray, i, numArray.Length);
        }
        for (int j = numArray.Length - 1; j > 0; j--)
        {
            // Moves the current maximum to the end, then restores the heap over the shorter prefix
            // [0, j).
            Swap(numArray, 0, j);
            AdjustHeap(numArray, 0, j);
        }
    }
    /// <summary>
    /// Sifts arr[i] down within the first length elements. The children of i are 2i+1 and 2i+2, and
    /// the larger child moves up while it exceeds the held value.
    /// </summary>
    private static void AdjustHeap(int[] arr, int i, int length)
    {
        int temp = arr[i];
        for (int k = 2 * i + 1; k < length; k = k * 2 + 1)
        {
            if (k + 1 < length && arr[k + 1] > arr[k])
            {
                k++;
            }
            if (arr[k] > temp)
            {
                arr[i] = arr[k];
                i = k;
            }
            else
            {
                break;
            }
        }
        // The held value is written once into the final hole, instead of swapping at every level.
        arr[i] = temp;
    }
    public static void Swap(int[] numArray, int i, int j)
    {
        int temp = numArray[i];
        numArray[i] = numArray[j];
        numArray[j] = temp;
    }

    /// <summary>
    /// Integer held as decimal digits, least significant first, with sign true meaning
    /// non-negative.
    /// </summary>
    public class InfiniteInt
    {
        bool sign;//正负
        int[] values;
        public InfiniteInt()
        {
            sign = true;//正数
            // A single digit 0 with a positive sign, which is zero.
            values = new int[1];
        }
        /// <summary>
        /// Remainders of a negative i are negative, so their absolute values are stored as the digits.
        /// </summary>
        public InfiniteInt(int i)
        {
            sign = i >= 0;
            List<int> valueList = new List<int>();
            while (i >= 10 || i <= -10)
            {
                valueList.Add(Math.Abs(i % 10));
                i /= 10;
            }
            valueList.Add(Math.Abs(i));
            values = valueList.ToArray();
        }
        public InfiniteInt(int[] _values,bool _sign = true)
        {
            // Keeps the caller's array itself, so later changes to it show through.
            values = _values;
            sign = _sign;
        }
        public static InfiniteInt operator *(InfiniteInt a, InfiniteInt b)
        {
            List<int> result = new List<int>();
            return null;
        }
        /// <summary>
        /// Digit-by-digit addition with carry, using the longer operand's length. Example: [5, 9]
        /// (95) plus [7] gives 2 carry 1, then 9+1 = 10, so 0 carry 1, then an appended 1: [2, 0,
        /// 1], which is 102.
        /// </summary>
        public static InfiniteInt operator +(InfiniteInt a, InfiniteInt b)
        {
            InfiniteInt maxLength = a.values.Length > b.values.Length ? a : b;
            InfiniteInt minLength = maxLength == a ? b : a;
            int[] result = new int[maxLength.values.Length];
            int addon = 0;
            for (int i = 0; i < maxLength.values.Length; i++)
            {
                if (i < minLength.values.Length)
                {
                    int value = maxLength.values[i] + minLength.values[i] + addon;
                    // The carry is used once in this column, then set again below if the sum
                    // exceeds 9.
                    if (addon != 0)
                    {
                        addon = 0;
                    }
                    if (value > 9)
                    {
                        addon = 1;
                        value %= 10;
                    }
                    result[i] = value;
                }
                else
                {
                    result[i] = maxLength.values[i] + addon;
                    if (addon != 0)
                    {
                        addon = 0;
                    }
                    if (result[i] > 9)
                    {
                        addon = 1;
                        result[i] %= 10;
                    }
                }
            }
            // A carry out of the top column becomes a new most significant digit.
            if (addon != 0)
            {
                Array.Resize(ref result, result.Length + 1);
                result[result.Length - 1] = addon;
            }
            // Digits are added as magnitudes, so the sign is right when both signs agree.
            return new InfiniteInt(result, a.sign);
        }
        /// <summary>
        /// Prints the digits from the last stored one, the most significant, to the first.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;
            if (sign == false)
            {
                result += "-";
            }
            for (int i = values.Length - 1; i >= 0; i--)
            {
                result += values[i];
            }
            return result;
        }
    }
}
