/*
 * Holds a 2D float array and provides element-wise addition and subtraction, matrix product,
 * transpose, text output and a 2D rotation builder. The row and column counts come from the
 * array's dimensions. Addition and subtraction write into the left operand's own array, whereas
 * the product, transpose and rotation create new matrices.
 */
using UnityEngine;

public class Matrix
{
    private float[,] values;
    public Matrix(int row,int col)
    {
        values = new float[row, col];
    }
    public Matrix(float[,] _values)
    {
        // Shares the caller's array rather than copying it, so writes through either one are seen
        // by both.
        values = _values;
    }
    int _row
    {
        get
        {
            // A null array reports zero rows and columns.
            if (values == null)
            {
                return 0;
            }
            return values.GetLength(0);
        }
    }

    int _col
    {
        get
        {
            if (values == null)
            {
                return 0;
            }
            return values.GetLength(1);
        }
    }
    public float this[int row,int col]
    {
        get
        {
            return values[row, col];
        }
        set
        {
            values[row, col] = value;
        }
    }
    /// <summary>
    /// Adds matB into matA's array in place and returns matA itself, so the left operand is
    /// changed. Shapes that differ in either dimension return null.
    /// </summary>
    public static Matrix operator +(Matrix matA, Matrix matB)
    {
        if (matA.values.GetLength(0) != matB.values.GetLength(0) || matA.values.GetLength(1) != matB.values.GetLength(1))
        {
            return null;
        }
        for (int i = 0; i < matA.values.GetLength(0); i++)
        {
            for (int j = 0; j < matA.values.GetLength(1); j++)
            {
                matA.values[i, j] += matB.values[i, j];
            }
        }


        return matA;
    }
    /// <summary>
    /// Subtracts in place like +, changing and returning matA, or returning null on a shape
    /// mismatch.
    /// </summary>
    public static Matrix operator -(Matrix matA, Matrix matB)
    {
        if (matA.values.GetLength(0) != matB.values.GetLength(0) || matA.values.GetLength(1) != matB.values.GetLength(1))
        {
            return null;
        }
        for (int i = 0; i < matA.values.GetLength(0); i++)
        {
            for (int j = 0; j < matA.values.GetLength(1); j++)
            {
                matA.values[i, j] -= matB.values[i, j];
            }
        }

        return matA;
    }
    /// <summary>
    /// Needs matA's column count to equal matB's row count, otherwise returns null. Example: a 2×3
    /// times a 3×4 gives a 2×4, each entry summing 3 products.
    /// </summary>
    public static Matrix operator *(Matrix matA, Matrix matB)
    {
        if (matA._col != matB._row)
        {
            return null;
        }
        Matrix result = new Matrix(matA._row, matB._col);
        for (int i = 0; i < result._row; i++)
        {
            for (int j = 0; j < result._col; j++)
            {
                float num = 0;
                for (int k = 0; k < matA._col; k++)
                {
                    num += matA[i, k] * matB[k, j];
                }
                result[i, j] =num;
            }
        }
        return result;
    }
    public Matrix Transpose()
    {
        Matrix result = new Matrix(_col,_row);
        for (int i = 0; i < _row; i++)
        {
            for (int j = 0; j < _col; j++)
            {
                result[j, i] = values[i, j];
            }
        }
        return result;
    }
    public Matrix Reverse()
    {
        if (_row != _col)
        {
            return null;
        }
        return null;
    }
    public float Det()
    {
        return 0;
    }
    /// <summary>
    /// One line per row, with each value followed by a space.
    /// </summary>
    public override string ToString()
    {
        string result = string.Empty;
        for (int i = 0; i < values.GetLength(0); i++)
        {
            for (int j = 0; j < values.GetLength(1); j++)
            {
                result += values[i, j]+" ";
            }
            result += "\n";
        }
        return result;
    }
    /// <summary>
    /// Takes degrees. As a product with a column vector, it turns points counterclockwise: 90 gives
    /// about [[0, −1], [1, 0]], mapping (1, 0) to (0, 1).
    /// </summary>
    public static Matrix RotationMatrix2D(float angle)
    {
        angle *= Mathf.Deg2Rad;
        return new Matrix(new float[,] {{  Mathf.Cos(angle),-Mathf.Sin(angle) },
                {  Mathf.Sin(angle), Mathf.Cos(angle) }});

    }
}
