/*
 * Declares the shared cube types: sticker colours, a move's position-number table with its
 * rotation and axis, and the interface each cube size implements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum Color
{
    Red = 0,
    Green,
    Blue,
    Orange,
    White,
    Yellow,
    None
}

public struct Rotation
{
    public System.Collections.Hashtable conversions;
    public Quaternion rotation;
    public Vector3 axis;
}

public interface IRubiksCube
{
    GameObject rubiksCubeGO { get; }
    Rotation GetRotation(char rotation);
    List<char> getValidRotations();
    bool isSolved();
    List<Cubie> getCubies();
    TouchHelper touchHelper { get; }
}
