/*
 * Turns a swipe between two colliders into a cube move: each RotationLine lists colliders in order
 * with one move letter, and a swipe along that order plays the move, the other way its inverse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public struct RotationLine
{
    public List<GameObject> colliders;
    public char rotation;
}

public class TouchHelper : MonoBehaviour
{

    public List<RotationLine> rotationLines = new List<RotationLine>(9);

    /// <summary>
    /// Returns false when both objects are the same or no line holds both; the first line holding
    /// both wins.
    /// </summary>
    public bool Rotate(GameObject first, GameObject second)
    {

        if (first == second)
            return false;

        foreach (RotationLine lineColliders in rotationLines)
        {
            if (lineColliders.colliders.Contains(first) && lineColliders.colliders.Contains(second))
            {
                int n = lineColliders.colliders.IndexOf(first);
                int m = lineColliders.colliders.IndexOf(second);
                string rot = string.Empty;
                if (n < m)
                {
                    rot = lineColliders.rotation.ToString();
                }
                else
                {
                    rot = lineColliders.rotation.Invert().ToString();
                }

                // A slider value of 0 gives speed 100, and 1 gives 1100.
                RubiksCubeBehaviour.instance.Rotate(rot, GameController.instance.rotationSpeedSlider.value * 1000f + 100f, 1);
                return true;
            }
        }
        return false;
    }

}
