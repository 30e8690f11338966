/*
 * Four-component integer value type with public fields, plus Zero and One properties that build a
 * new value on each read.
 */
using UnityEngine;
public struct Vector4Int
{
    public int m_x;
    public int m_y;
    public int m_z;
    public int m_w;

    public Vector4Int(int x, int  y, int z, int w)
    {
        m_x = x;
        m_y = y;
        m_z = z;
        m_w = w;
    }
    public static Vector4Int Zero
    {
        get
        {
            return new Vector4Int(0, 0, 0,0 );
        }
    }

    public static Vector4Int One
    {
        get
        {
            return new Vector4Int(1, 1, 1, 1);
        }
    }
}
