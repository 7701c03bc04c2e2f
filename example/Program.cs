/*
 * Runs the game from typed commands instead of a device. Main calls Scene.Load first, because Run
 * reads GameController.instance, and then passes each input line to Run until input ends or
 * Engine.quit is set. Run turns a command into what a player would do: a method call, touches
 * placed in Input.touches, a slider or dropdown value, or a number of Engine frames. Show prints
 * the current menu, texts, images, sliders and cube faces. Game time moves only through the frames
 * that Swipe, Touch and Frames run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scene, then takes typed lines on standard input as the screen's
/// input, running frames at 60 a second of game time.
/// </summary>
public static class Program
{
    /// <summary>
    /// This is printed at start, for an unknown command and when a command cannot be parsed.
    /// </summary>
    const string usage = "click [COMPONENT.]METHOD [ARG] | swipe CELL CELL | slider rotation|randomize VALUE | language INDEX | wait SECONDS | show";

    public static void Main()
    {
        Scene.Load();
        Console.WriteLine(usage);
        string line;
        // Checking quit before reading means that a frame that called Application.Quit ends the
        // loop without waiting for another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    public static void Run(string line, TextWriter output)
    {
        // The line splits into at most three words, so a click argument keeps its spaces: "click
        // A.B x y" passes "x y". Repeated spaces give no empty words, and a blank line gives none
        // at all.
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        GameController controller = GameController.instance;
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "swipe":
                    Swipe(words[1], words[2], output);
                    break;
                case "slider":
                    // Any word other than "rotation" picks the randomize slider.
                    bool rotation = words[1] == "rotation";
                    (rotation ? controller.rotationSpeedSlider : controller.randomizeSpeedSlider).value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    // The handler runs after the value is set, so a handler that reads the slider
                    // sees the new value.
                    if (rotation)
                        controller.OnRotationSliderChange();
                    else
                        controller.OnRandomizeSliderChange();
                    break;
                case "language":
                    controller.dropDownLanguage.value = int.Parse(words[1]);
                    controller.ChooseLanguage();
                    break;
                case "wait":
                    // Seconds become frames at 60 per second, rounded. For example, "wait 0.5"
                    // gives 30 frames and "wait 0.01" gives 1, while a negative time runs none.
                    Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60));
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine(usage);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            output.WriteLine("cannot run \"" + line + "\": " + usage);
        }
    }

    /// <summary>
    /// A button: calls a public method of the first active component of that type, as its onClick would.
    /// </summary>
    static void Click(string target, string argument)
    {
        string[] names = target.Split('.');
        // Without a dot, the method is looked up on GameController, so "click ChooseLanguage"
        // calls GameController.ChooseLanguage. Only the first and last parts of a name are used.
        string typeName = names.Length > 1 ? names[0] : "GameController";
        MonoBehaviour component = Array.Find((MonoBehaviour[])UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)), c => c.GetType().Name == typeName);
        MethodInfo method = component.GetType().GetMethod(names[names.Length - 1]);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            // Only the first parameter takes the typed argument, converted with the invariant
            // culture. Every other parameter, and the first one when no argument is given, gets
            // its declared default.
            values[i] = i == 0 && argument != null ? Convert.ChangeType(argument, parameters[i].ParameterType, CultureInfo.InvariantCulture) : parameters[i].DefaultValue;
        }
        method.Invoke(component, values);
    }

    /// <summary>
    /// One finger down on the first cell as the play camera shows it, held long enough for TouchRaycast
    /// to take it, moved onto the second cell, then lifted.
    /// </summary>
    static void Swipe(string from, string to, TextWriter output)
    {
        BoxCollider[] cells = (BoxCollider[])UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider));
        BoxCollider start = Array.Find(cells, c => c.name == from), end = Array.Find(cells, c => c.name == to);
        // Cells are matched by the collider names that Scene gives them, such as F1.
        if (start == null || end == null)
        {
            output.WriteLine("no cell " + (start == null ? from : to) + " to touch here");
            return;
        }
        Camera camera = GameController.instance.playCam.GetComponent<Camera>();
        // Each Touch call runs its own frame, so every phase is seen once. That is Began, four
        // Stationary frames, Moved and Ended, 7 frames or about 0.12 s in all.
        Touch(camera.WorldToScreenPoint(start.transform.position), TouchPhase.Began);
        for (int i = 0; i < 4; i++)
        {
            Touch(camera.WorldToScreenPoint(start.transform.position), TouchPhase.Stationary);
        }
        Touch(camera.WorldToScreenPoint(end.transform.position), TouchPhase.Moved);
        Touch(camera.WorldToScreenPoint(end.transform.position), TouchPhase.Ended);
        // The finger is cleared and one more frame runs, so nothing reads a leftover Ended touch.
        Input.touches = new Touch[0];
        Frames(1);
    }

    static void Touch(Vector2 position, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { position = position, phase = phase } };
        Frames(1);
    }

    static void Frames(int count)
    {
        // Frames stop early once a frame calls Application.Quit.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
        }
    }

    static void Show(TextWriter output)
    {
        GameController controller = GameController.instance;
        output.WriteLine("menu: " + controller.currentMenu.name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            output.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType(typeof(Image)))
        {
            output.WriteLine("image " + image.name + ": " + image.color);
        }
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sliders: rotation {0}, randomize {1}", controller.rotationSpeedSlider.value, controller.randomizeSpeedSlider.value));
        // This takes the first CubicCube found. If there is none, the index throws, and Run
        // reports the usage line.
        CubicCube cube = (CubicCube)UnityEngine.Object.FindObjectsOfType(typeof(CubicCube))[0];
        output.WriteLine("cube: " + cube.name);
        for (int face = 0; face < Scene.faceNames.Length; face++)
        {
            output.WriteLine("  " + Scene.faceNames[face] + " " + Face(cube, face));
        }
    }

    /// <summary>
    /// The colours of one face as seen from outside, rows from the top, by their first letter
    /// (N for none).
    /// </summary>
    public static string Face(CubicCube cube, int face)
    {
        List<Cubie> cubies = cube.getCubies();
        // The edge length is the cube root of the cubie count: 27 gives 3, 8 gives 2 and 64 gives
        // 4.
        int size = (int)Math.Round(Math.Pow(cubies.Count, 1.0 / 3));
        float half = (size - 1) / 2f;
        // For F, the normal is x and up is y, so right is Cross(y, -x) = z.
        Vector3 normal = Scene.faceNormals[face], up = Scene.faceUps[face], right = Vector3.Cross(up, -normal);
        // This is the index into Cubie.faces for this face; for F, with the normal along x, it is
        // 0.
        int side = Array.FindIndex(CubicCube.directions, d => Vector3.Dot(d, normal) > 0.5f);
        // Any cell that no cubie fills stays '?'.
        char[] cells = new string('?', size * size).ToCharArray();
        foreach (Cubie cubie in cubies)
        {
            Vector3 position = cubie.transform.localPosition;
            // Only the outer layer passes. For size 3, half is 1 and the bound is 0.75, so cubies
            // at 1 pass and those at 0 do not.
            if (Vector3.Dot(position, normal) > half - 0.25f)
            {
                // For size 3 on F, a cubie at y = 1, z = -1 lands at row 0, column 0.
                int row = Mathf.RoundToInt(half - Vector3.Dot(position, up));
                int column = Mathf.RoundToInt(Vector3.Dot(position, right) + half);
                // The colour shown is the first letter of its name, for example Green becomes G.
                cells[row * size + column] = cubie.faces[side].ToString()[0];
            }
        }
        string rows = new string(cells);
        // Slashes are inserted from the back so that earlier offsets stay valid: "abcdefghi"
        // becomes "abc/def/ghi".
        for (int row = size - 1; row > 0; row--)
        {
            rows = rows.Insert(row * size, "/");
        }
        return rows;
    }
}
