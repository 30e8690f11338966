/*
 * Declares a Contains method on two strings that returns false for any input.
 */
using UnityEngine;

public class UnityUtils
{
    public bool Contains(string str_a, string str_b)
    {
        int _len_a = 0, _len_b = 0;
        return false;
    }

}
