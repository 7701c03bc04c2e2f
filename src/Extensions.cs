/*
 * Small extension helpers for character case, turning an int grid and finding a dictionary key by
 * its value.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Extensions
{
    public static char Invert(this char c)
    {
        if (char.IsUpper(c))
        {
            return char.ToLower(c);
        }
        return c.ToUpper();
    }

    public static char ToUpper(this char c)
    {
        return char.ToUpper(c);
    }

    public static char ToLower(this char c)
    {
        return char.ToLower(c);
    }

    /// <summary>
    /// Quarter-turn clockwise of a square grid: [[1,2],[3,4]] becomes [[3,1],[4,2]], since
    /// rotated[0,0] reads matrix[1,0] and rotated[0,1] reads matrix[0,0].
    /// </summary>
    public static int[,] rotate(this int[,] matrix)
    {
        int rows = matrix.GetLength(0);
        int columns = matrix.GetLength(1);

        int[,] rotated = new int[rows,columns];
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                rotated[i, j] = matrix[rows - j - 1, i];
            }
        }
        return rotated;
    }

    /// <summary>
    /// Returns the first key, in enumeration order, whose value equals the argument, or default(TK)
    /// if none matches.
    /// </summary>
    public static TK getKeyFromDict<TK, TV>(this Dictionary<TK, TV> dict, TV value)
    {
        foreach (KeyValuePair<TK, TV> kvp in dict)
        {
            if (kvp.Value.Equals(value))
            {
                return kvp.Key;
            }
        }

        return default(TK);
    }
}
