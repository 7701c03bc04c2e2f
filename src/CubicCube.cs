using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One cube size: numbers its cubies by their place, builds the quarter turn of every layer letter and
/// tells whether every outer face shows one colour.
/// </summary>
public class CubicCube : MonoBehaviour, IRubiksCube
{
    /// <summary>
    /// Face directions in the order of Cubie.faces: F, B, U, D, R, L.
    /// </summary>
    public static readonly Vector3[] directions = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
    static readonly Color[] startColors = { Color.Green, Color.Blue, Color.White, Color.Yellow, Color.Red, Color.Orange };
    /// <summary>
    /// Outer face and its upward direction for the first layer of each group: F, U and L. A layer turns
    /// clockwise as seen from that face, and so do the layers behind it.
    /// </summary>
    static readonly Vector3[] layerNormals = { Vector3.right, Vector3.up, Vector3.back };
    static readonly Vector3[] layerUps = { Vector3.up, Vector3.left, Vector3.up };

    private int size;
    private List<Cubie> cubies;
    private Dictionary<char, Rotation> rotations = new Dictionary<char, Rotation>();

    public GameObject rubiksCubeGO
    {
        get { return gameObject; }
    }

    public TouchHelper touchHelper
    {
        get { return GetComponentInChildren<TouchHelper>(true); }
    }

    public void Init(int size, Dictionary<char, uint> rotIntConv)
    {
        this.size = size;
        cubies = new List<Cubie>(GetComponentsInChildren<Cubie>(true));
        foreach (Cubie cubie in cubies)
        {
            Color[] faces = new Color[directions.Length];
            for (int i = 0; i < directions.Length; i++)
            {
                faces[i] = IsOuter(cubie.transform.localPosition, i) ? startColors[i] : Color.None;
            }
            cubie.Init(GetNumber(cubie.transform.localPosition), faces);
        }

        // The layer index gives the group (index / size) and the slice from its outer face (index % size).
        for (uint index = 0; index < rotIntConv.Count; index++)
        {
            char letter = rotIntConv.getKeyFromDict(index);
            int group = (int)index / size;
            int[,] layer = GetLayer(group, (int)index % size);
            int[,] turned = layer.rotate();
            Hashtable conversions = new Hashtable();
            Hashtable inverse = new Hashtable();
            for (int row = 0; row < size; row++)
            {
                for (int column = 0; column < size; column++)
                {
                    // The cubie on turned[row, column] before the turn stands on layer[row, column] after it.
                    conversions.Add(turned[row, column], layer[row, column]);
                    inverse.Add(layer[row, column], turned[row, column]);
                }
            }
            rotations[letter] = new Rotation { conversions = conversions, axis = layerNormals[group], rotation = Quaternion.identity };
            rotations[letter.Invert()] = new Rotation { conversions = inverse, axis = -layerNormals[group], rotation = Quaternion.identity };
        }
    }

    /// <summary>
    /// The position numbers of one layer as seen from its group's outer face, top row first.
    /// </summary>
    int[,] GetLayer(int group, int slice)
    {
        float half = (size - 1) / 2f;
        Vector3 normal = layerNormals[group];
        Vector3 up = layerUps[group];
        Vector3 right = Vector3.Cross(up, -normal);
        int[,] layer = new int[size, size];
        for (int row = 0; row < size; row++)
        {
            for (int column = 0; column < size; column++)
            {
                layer[row, column] = GetNumber(normal * (half - slice) + right * (column - half) + up * (half - row));
            }
        }
        return layer;
    }

    /// <summary>
    /// Numbers the places 1 to size³, x fastest; cubies sit on the 0.5 grid around the cube's origin.
    /// </summary>
    int GetNumber(Vector3 position)
    {
        float half = (size - 1) / 2f;
        return 1 + Mathf.RoundToInt(position.x + half) + size * Mathf.RoundToInt(position.y + half) + size * size * Mathf.RoundToInt(position.z + half);
    }

    Vector3 GetPosition(int number)
    {
        float half = (size - 1) / 2f;
        number -= 1;
        return new Vector3(number % size - half, number / size % size - half, number / (size * size) - half);
    }

    bool IsOuter(Vector3 position, int direction)
    {
        return Vector3.Dot(position, directions[direction]) > (size - 2) / 2f;
    }

    public Rotation GetRotation(char rotation)
    {
        return rotations[rotation];
    }

    public List<char> getValidRotations()
    {
        return new List<char>(rotations.Keys);
    }

    public bool isSolved()
    {
        for (int i = 0; i < directions.Length; i++)
        {
            Color shown = Color.None;
            foreach (Cubie cubie in cubies)
            {
                if (!IsOuter(GetPosition(cubie.currentNumber), i))
                {
                    continue;
                }
                if (shown == Color.None)
                {
                    shown = cubie.faces[i];
                }
                else if (cubie.faces[i] != shown)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public List<Cubie> getCubies()
    {
        return cubies;
    }
}
