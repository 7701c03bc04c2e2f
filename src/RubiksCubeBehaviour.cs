/*
 * Drives the on-screen cube: it shows one of three cube sizes, animates layer turns, keeps a move
 * history for undo, and scrambles or resets the cube. Rotate starts RotateCoroutine, which looks
 * each move up on the current cube, renumbers that layer's cubies, parents them to rotatePoint and
 * spins that point over several frames before handing them back and snapping them. The isRotating
 * flag lets only one turn run at a time, and ResetCube stops any running turn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RubiksCubeBehaviour : MonoBehaviour {

    public static RubiksCubeBehaviour instance;
    public GameController controller;

    /// <summary>
    /// True while RotateCoroutine runs; Rotate, Randomize and Undo do nothing while it is set, so
    /// mid-turn calls are dropped.
    /// </summary>
    [HideInInspector]
    public bool isRotating = false;
    public Transform rotatePoint;
    /// <summary>
    /// One entry per recorded move string; Undo reads and removes the last. Scrambles and undo
    /// moves are not recorded.
    /// </summary>
    public List<String> history = new List<String>();

    private List<Cubie> cubies
    {
        get
        {
            return currentCube.getCubies();
        }
    }

    public CubicCube cube3x3x3;
    public CubicCube cube2x2x2;
    public CubicCube cube4x4x4;
    private IRubiksCube currentCube;
    private IRubiksCube[] rubiksCubes = new IRubiksCube[3];

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rubiksCubes[0] = cube3x3x3;
        rubiksCubes[1] = cube2x2x2;
        rubiksCubes[2] = cube4x4x4;

        Dictionary<char, uint> rotIntConv3x3x3 = new Dictionary<char, uint>()
        {
            { 'F', 0 },
            { 'S', 1 },
            { 'B', 2 },
            { 'U', 3 },
            { 'E', 4 },
            { 'D', 5 },
            { 'L', 6 },
            { 'M', 7 },
            { 'R', 8 }
        };

        Dictionary<char, uint> rotIntConv2x2x2 = new Dictionary<char, uint>()
        {
            { 'F', 0 },
            { 'B', 1 },
            { 'U', 2 },
            { 'D', 3 },
            { 'L', 4 },
            { 'R', 5 }
        };

        Dictionary<char, uint> rotIntConv4x4x4 = new Dictionary<char, uint>()
        {
            { 'F', 0 },
            { 'S', 1 },
            { 'I', 2 },
            { 'B', 3 },
            { 'U', 4 },
            { 'E', 5 },
            { 'J', 6 },
            { 'D', 7 },
            { 'L', 8 },
            { 'M', 9 },
            { 'K', 10 },
            { 'R', 11 }
        };

        cube3x3x3.Init(3, rotIntConv3x3x3);
        cube2x2x2.Init(2, rotIntConv2x2x2);
        cube4x4x4.Init(4, rotIntConv4x4x4);

        // PlayerPrefs.GetInt returns 0 when the key is missing, so a first launch shows the 3x3x3.
        currentCube = rubiksCubes[PlayerPrefs.GetInt("Cube")];
        currentCube.rubiksCubeGO.SetActive(true);
    }

    public void Rotate(String rotation, float speed = 700f, int progressPerUpdate = 1, bool addToHistory = true)
    {
        if (!isRotating)
        {
            StartCoroutine(RotateCoroutine(rotation, speed, progressPerUpdate, addToHistory));
        }
    }
    /// The progressPerUpdate param is clamped between 1 and the degrees per update.
    /// Lower value, means more updates, which means better animations, heavier to run.
    /// Higher value, less updates, less heavy, less "smooth" moves.
    IEnumerator RotateCoroutine(String rotationStr, float speed, int progressPerUpdate, bool addToHistory)
    {
        ClearRotatePoint();
        isRotating = true;
        int progressValue = 0;
        // Lerp clamps speed/9000 to 0..1, so this is 2 to 16: speed 700 gives 2 + 14 * 0.078 =
        // 3.09, cast to 3; speed 5000 gives 9.
        int degreesPerUpdate = (int)Mathf.Lerp(2f, 16f, speed / 9000f);
        progressPerUpdate = Mathf.Clamp(progressPerUpdate, 1, degreesPerUpdate);

        foreach (var c in rotationStr)
        {
            Rotation rot = currentCube.GetRotation(c);
            // Passes go on until the layer has turned a quarter turn; the numbers move in the first.
            float turned = 0f;
            for (int i = 0; turned < 90f; i++)
            {
                // All targets are set before any currentNumber changes, so a cubie moved onto
                // another mapped position is not moved twice.
                foreach (DictionaryEntry entry in rot.conversions)
                {
                    cubies.ForEach(delegate (Cubie currentCubie)
                    {
                        // Only the first pass sets targets; wantedNumber 0 means no pending move,
                        // which the renumbering step below relies on.
                        if (i == 0 && currentCubie.currentNumber == (int)entry.Key)
                        {
                            currentCubie.wantedNumber = (int)entry.Value;

                        }
                            
                    });
                }
                // Set before parenting; assigning transform.parent keeps each cubie's world pose,
                // and the point goes back to identity after each pass.
                rotatePoint.localRotation = rot.rotation;
                foreach (DictionaryEntry current in rot.conversions)
                {
                    cubies.ForEach(delegate (Cubie currentCubie)
                    {
                        if (currentCubie.currentNumber == (int)current.Key)
                        {
                            currentCubie.transform.parent = rotatePoint;
                        }
                    });
                }
                bool hasProgress = true;
                cubies.ForEach(delegate (Cubie current)
                {   //Here is when a cubie is moved !
                    // Since wantedNumber is only set at i == 0 here, this renumbering and the
                    // cubie's own Rotate call happen on the first pass.
                    if (current.wantedNumber != 0)
                    {
                        current.currentNumber = current.wantedNumber;
                        current.wantedNumber = 0;
                        current.Rotate(rot.axis);
                    }
                        
                });
                while (hasProgress)
                {
                    // Splits a pass into frames of at most progressPerUpdate units until
                    // degreesPerUpdate units are used: with 3 and 2, the frames use 2, then 1.
                    int progress = progressValue + progressPerUpdate <= degreesPerUpdate ? progressPerUpdate : degreesPerUpdate - progressValue;
                    // The last slice stops at the quarter turn.
                    float before = turned;
                    // The step grows with both the units and speed: at speed 700, one unit and 60
                    // frames per second it is about 11.7 degrees.
                    turned = Mathf.MoveTowards(turned, 90f, progress * speed * Time.deltaTime);
                    rotatePoint.transform.Rotate(rot.axis, turned - before);
                    progressValue += progressPerUpdate;
                    // A pass ends when its units are used or the quarter turn is reached, and the
                    // cubies then leave rotatePoint.
                    if (progressValue >= degreesPerUpdate || turned == 90f)
                    {
                        
                        progressValue = 0;
                        // After the last pass, snapping to the 0.5 grid and to 90-degree angles
                        // removes the float drift.
                        List<GameObject> rotated = ClearRotatePoint();
                        if (turned == 90f)
                            rotated.ForEach(delegate (GameObject child)
                            {
                                child.transform.SetParent(currentCube.rubiksCubeGO.transform);
                                child.transform.localPosition = roundVector3(child.transform.localPosition, 0.5f);
                                child.transform.localEulerAngles = roundVector3(child.transform.localEulerAngles, 90f);
                            });
                        hasProgress = false;
                    }
                    yield return null;
                    
                }

                rotatePoint.rotation = Quaternion.identity;
            }
        }

        // Undo inverts only an entry's first character, which reverses an entry holding a single
        // move.
        if (addToHistory)
            history.Add(rotationStr);

        isRotating = false;
        // Only a timed game ends on a solved cube; a normal game has no time to store.
        if (controller.isGameTimed && IsSolved())
            controller.SolvedCube();
    }

    public void CollidersToggle(bool state)
    {
        currentCube.touchHelper.gameObject.SetActive(state);
    }

    /// <summary>
    /// Scrambles stay out of history, so Undo cannot step back through them.
    /// </summary>
    public void Randomize(int count = 50, float speed = 5000, int updateRate = 4)
    {
        if (!isRotating)
        {
            Rotate(RandomInstructionString(count, currentCube.getValidRotations()), speed, updateRate, false);
        }
    }

    /// <summary>
    /// ResetCube stops any running turn and clears isRotating, so the check below passes and the
    /// scramble starts from the reset cube.
    /// </summary>
    public void RandomizeAndClear(int count = 50, float speed = 5000, int updateRate = 8)
    {
        ResetCube();
        if (!isRotating)
        {
            Rotate(RandomInstructionString(count, currentCube.getValidRotations()), speed, updateRate, false);
        }
    }


    public void Undo()
    {
        if (!isRotating && history.Count > 0)
        {
            // Plays the inverse at normal speed without recording it; the entry is removed as that
            // turn starts.
            char c = history[history.Count - 1][0].Invert();
            Rotate(c.ToString(), 700f, 1, false);
            history.RemoveAt(history.Count - 1);
        }
    }

    public void ResetCube()
    {
        // A turn stopped mid-way never reaches its own cleanup, so isRotating and rotatePoint are
        // cleared here by hand.
        StopAllCoroutines();
        isRotating = false;
        ClearRotatePoint();
        history.Clear();

        transform.eulerAngles = Vector3.zero;
        rotatePoint.transform.localEulerAngles = Vector3.zero;
        cubies.ForEach(delegate (Cubie current)
        {
            current.Reset();
        });
    }

    public bool IsSolved()
    {
        return currentCube.isSolved();
        
    }

   

    /// <summary>
    /// Snaps each component to the nearest multiple of precision: at 0.5, (1.02, -0.49, 89.7) gives
    /// (1, -0.5, 89.5); at 90, 89.7 gives 90.
    /// </summary>
    Vector3 roundVector3(Vector3 toRound, float precision)
    {
        return new Vector3(Mathf.Round(toRound.x / precision) * precision, Mathf.Round(toRound.y / precision) * precision, Mathf.Round(toRound.z / precision) * precision);
    }

    List<GameObject> ClearRotatePoint()
    {
        List<GameObject> rotated = new List<GameObject>();
        // Gathered first so reparenting does not change the children being walked; the list lets
        // the caller snap the same objects.
        foreach (Transform child in rotatePoint)
        {
            rotated.Add(child.gameObject);
        }

        rotated.ForEach(delegate (GameObject child)
        {
            child.transform.SetParent(currentCube.rubiksCubeGO.transform);

        });

        return rotated;
    }

    public String RandomInstructionString(int count, List<char> validRotations)
    {

        // last holds the inverse of the previous move and is left out of the next pick, so no move
        // is at once undone.
        String rotStr = string.Empty;
        char last = '\0';
        for (int i = 0; i < count; i++)
        {
            char newRot;
            if (validRotations.Contains(last))
            {
                // The caller's list is changed for the draw and last is added back at its end, so
                // its items stay but their order shifts.
                validRotations.Remove(last);
                newRot = validRotations[UnityEngine.Random.Range(0, validRotations.Count)];
                validRotations.Add(last);
            }
            else
            {
                newRot = validRotations[UnityEngine.Random.Range(0, validRotations.Count)];
            }
            rotStr += newRot;
            last = newRot.Invert();
        }
        return rotStr;
    }


    public void ChooseCube(int cube)
    {
        if (cube < 0 || cube >= rubiksCubes.Length)
        {
            return;
        }
        // The old cube is reset before it is hidden, and the choice is saved for Start to load
        // next time.
        ResetCube();
        CollidersToggle(false);
        currentCube.rubiksCubeGO.SetActive(false);
        currentCube = rubiksCubes[cube];
        currentCube.rubiksCubeGO.SetActive(true);
        CollidersToggle(false);
        PlayerPrefs.SetInt("Cube", cube);
    }

    public TouchHelper getCurrentTouchhelper()
    {
        return currentCube.touchHelper;
    }



}
