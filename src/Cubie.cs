using UnityEngine;

/// <summary>
/// One small cube of a CubicCube; its number names the place it stands on and its faces the colour it
/// shows towards each of CubicCube.directions, in the cube's own frame.
/// </summary>
public class Cubie : MonoBehaviour
{
    public int currentNumber;
    /// <summary>
    /// 0 while no move is pending.
    /// </summary>
    public int wantedNumber;
    public Color[] faces;

    private int startNumber;
    private Vector3 startPosition;
    private Color[] startFaces;

    public void Init(int number, Color[] colors)
    {
        startNumber = number;
        startPosition = transform.localPosition;
        startFaces = colors;
        Reset();
    }

    /// <summary>
    /// Carries each face's colour to the face that a quarter turn about the axis brings it to.
    /// </summary>
    public void Rotate(Vector3 axis)
    {
        Color[] turned = new Color[faces.Length];
        for (int i = 0; i < faces.Length; i++)
        {
            Vector3 direction = Quaternion.AngleAxis(90f, axis) * CubicCube.directions[i];
            turned[System.Array.FindIndex(CubicCube.directions, d => Vector3.Dot(d, direction) > 0.5f)] = faces[i];
        }
        faces = turned;
    }

    public void Reset()
    {
        transform.localPosition = startPosition;
        transform.localRotation = Quaternion.identity;
        currentNumber = startNumber;
        wantedNumber = 0;
        faces = (Color[])startFaces.Clone();
    }
}
