using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the scene that Unity would load: every object, its components and the wiring of
/// their public fields, then starts them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The faces of a cube, each with its outward normal and its upward direction as seen from outside;
    /// the 3D play camera sees the first three, the 2D camera sees F.
    /// </summary>
    public const string faceNames = "FURBDL";
    public static readonly Vector3[] faceNormals = { Vector3.right, Vector3.up, Vector3.forward, Vector3.left, Vector3.down, Vector3.back };
    public static readonly Vector3[] faceUps = { Vector3.up, Vector3.left, Vector3.up, Vector3.up, Vector3.right, Vector3.up };

    static List<GameObject> menus;

    public static void Load()
    {
        Engine.Reset();
        menus = new List<GameObject>();
        GameObject game = new GameObject("GameController");
        GameController controller = game.AddComponent<GameController>();
        LangLoader langLoader = game.AddComponent<LangLoader>();
        controller.langLoader = langLoader;
        new GameObject("GoogleAdmob").AddComponent<GoogleAdmob>();
        TouchRaycast touchRaycast = new GameObject("TouchRaycast").AddComponent<TouchRaycast>();
        touchRaycast.controller = controller;
        touchRaycast.maxTouchtime = 1f;
        touchRaycast.minSwipeDistance = 20f;

        controller.mainMenuCam = new GameObject("MainMenuCamera");
        controller.playCam = new GameObject("PlayCamera");
        controller.playCam.AddComponent<Camera>();
        controller.playCam.SetActive(false);

        controller.cubeRotator = new GameObject("CubeRotator").transform;
        GameObject cube = new GameObject("RubiksCube");
        controller.rubiksCube = cube.transform;
        RubiksCubeBehaviour cubeHandler = cube.AddComponent<RubiksCubeBehaviour>();
        controller.rubiksCubeHandler = cubeHandler;
        cubeHandler.controller = controller;
        cubeHandler.rotatePoint = Child("RotatePoint", cube).transform;
        cubeHandler.cube3x3x3 = Cube(cube, "3x3x3", 3, "FSB UED LMR");
        cubeHandler.cube2x2x2 = Cube(cube, "2x2x2", 2, "FB UD LR");
        cubeHandler.cube4x4x4 = Cube(cube, "4x4x4", 4, "FSIB UEJD LMKR");

        controller.hotbar = new GameObject("Hotbar");
        Texts(controller.hotbar, langLoader, "mainMenuText", "chooseCube", "statistics", "settings");
        GameObject mainMenu = Menu("MainMenu");
        Texts(mainMenu, langLoader, "normalMode", "timedMode", "quit");
        GameObject inGame = Menu("InGameMenu");
        controller.normalSpecific = Child("Normal", inGame);
        Texts(DropDown(controller.normalSpecific, "NormalDropDown"), langLoader, "ddNormalUndo", "ddNormalRandomize", "ddNormalView", "ddNormalGiveUp");
        controller.timedSpecific = Child("Timed", inGame);
        Texts(controller.timedSpecific, controller, "timeText");
        Texts(DropDown(controller.timedSpecific, "TimedDropDown"), langLoader, "ddTimedUndo", "ddTimedPause", "ddTimedView", "ddTimedGiveUp");
        Texts(Menu("Pause"), langLoader, "gamePaused", "unpause", "pauseGiveUp");
        GameObject finish = Menu("Finish");
        Texts(finish, controller, "congratsText", "congratsTimeText");
        Texts(finish, langLoader, "returnToMainMenu");
        GameObject chooseCube = Menu("ChooseCube");
        controller.cubeChoose = new List<Image>();
        foreach (string name in new[] { "3x3x3", "2x2x2", "4x4x4" })
        {
            controller.cubeChoose.Add(Child(name, chooseCube).AddComponent<Image>());
        }
        GameObject statistics = Menu("Statistics");
        Texts(statistics, langLoader, "bestTime", "totalGames", "finishedGames");
        Texts(statistics, controller, "bestTimeText", "totalGamesText", "finishedGamesText");
        GameObject settings = Menu("Settings");
        Texts(settings, langLoader, "rotationSpeed", "randomizeSpeed", "view");
        controller.settingsViewText = langLoader.view;
        controller.rotationSpeedSlider = Child("RotationSpeedSlider", settings).AddComponent<Slider>();
        controller.sliderRotationHandle = Child("RotationHandle", controller.rotationSpeedSlider.gameObject).AddComponent<Image>();
        controller.randomizeSpeedSlider = Child("RandomizeSpeedSlider", settings).AddComponent<Slider>();
        controller.sliderRandomizeHandle = Child("RandomizeHandle", controller.randomizeSpeedSlider.gameObject).AddComponent<Image>();
        controller.dropDownLanguage = DropDown(settings, "LanguageDropDown").GetComponent<DropDown>();

        controller.menus = menus.ToArray();
        controller.currentMenu = mainMenu;
        Engine.Frame();
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Menu(string name)
    {
        GameObject menu = new GameObject(name);
        menu.SetActive(false);
        menus.Add(menu);
        return menu;
    }

    static GameObject DropDown(GameObject parent, string name)
    {
        DropDown dropDown = Child(name, parent).AddComponent<DropDown>();
        dropDown.list = Child("List", dropDown.gameObject);
        dropDown.list.SetActive(false);
        return dropDown.gameObject;
    }

    /// <summary>
    /// A Text for each named field of the owner, named as the field.
    /// </summary>
    static void Texts(GameObject parent, object owner, params string[] fields)
    {
        foreach (string field in fields)
        {
            owner.GetType().GetField(field).SetValue(owner, Child(field, parent).AddComponent<Text>());
        }
    }

    /// <summary>
    /// A cube of unit cubies around its origin, inactive until chosen, and its touch layout: a cell
    /// collider named face and number (F1 is the top left of F) on each face the play camera sees, and
    /// for each layer letter the line of its cells in the order they move when that letter turns.
    /// </summary>
    static CubicCube Cube(GameObject root, string name, int size, string letters)
    {
        GameObject cube = Child(name, root);
        CubicCube cubicCube = cube.AddComponent<CubicCube>();
        float half = (size - 1) / 2f;
        for (int i = 0; i < size * size * size; i++)
        {
            Child("Cubie", cube).AddComponent<Cubie>().transform.localPosition = new Vector3(i % size - half, i / size % size - half, i / (size * size) - half);
        }

        GameObject touch = Child("TouchHelper", cube);
        TouchHelper touchHelper = touch.AddComponent<TouchHelper>();
        List<GameObject> cells = new List<GameObject>();
        for (int face = 0; face < 3; face++)
        {
            Vector3 normal = faceNormals[face], up = faceUps[face], right = Vector3.Cross(up, -normal);
            for (int cell = 0; cell < size * size; cell++)
            {
                GameObject collider = Child(faceNames[face].ToString() + (cell + 1), touch);
                collider.tag = "Rotator";
                collider.transform.localPosition = normal * (size / 2f) + right * (cell % size - half) + up * (half - cell / size);
                collider.AddComponent<BoxCollider>().size = Vector3.one * 0.9f - normal * 0.89f;
                cells.Add(collider);
            }
        }

        // Each group turns about the normal of its first layer's face: F, U, then L.
        Vector3[] axes = { Vector3.right, Vector3.up, Vector3.back };
        string[] groups = letters.Split(' ');
        for (int group = 0; group < 3; group++)
        {
            Vector3 axis = axes[group];
            // Angles are measured from the hidden side, so the cells that can be seen follow each other.
            Vector3 hidden = axis * Vector3.Dot(Vector3.one, axis) - Vector3.one;
            Vector3 ahead = Quaternion.AngleAxis(90f, axis) * hidden;
            for (int slice = 0; slice < size; slice++)
            {
                List<GameObject> line = cells.FindAll(cell => Mathf.Abs(Vector3.Dot(cell.transform.localPosition, axis) - (half - slice)) < 0.1f);
                line.Sort((a, b) => Angle(a, hidden, ahead).CompareTo(Angle(b, hidden, ahead)));
                touchHelper.rotationLines.Add(new RotationLine { colliders = line, rotation = groups[group][slice] });
            }
        }
        touch.SetActive(false);
        cube.SetActive(false);
        return cubicCube;
    }

    static double Angle(GameObject cell, Vector3 from, Vector3 ahead)
    {
        Vector3 position = cell.transform.localPosition;
        double angle = System.Math.Atan2(Vector3.Dot(position, ahead), Vector3.Dot(position, from));
        return angle < 0 ? angle + 2 * System.Math.PI : angle;
    }
}
