/*
 * Plays the game end to end through the text command interpreter and checks the results. Each test
 * empties the stored preferences and reloads the scene. It then feeds lines such as click, swipe,
 * wait, slider and language to Program.Run. It checks the controller, the cube handler, the cube's
 * face letters and PlayerPrefs. The helpers find the shown cube again on every access, so they
 * follow a cube swapped by ChooseCube. Time moves forward only through wait lines or direct
 * Engine.Frame calls. Tests run one at a time because preferences and the static instances are
 * shared between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, from empty PlayerPrefs, and plays it with typed lines.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The text Color.ToString gives for opaque red, used to tell which cube image is highlighted.
    /// </summary>
    const string red = "RGBA(1.000, 0.000, 0.000, 1.000)";

    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each one; emptying the
    /// preferences first makes Scene.Load store and show the defaults again.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Scene.Load();
    }

    /// <summary>
    /// All lines share one writer, so the result holds the output of every line in order, and a
    /// show among them yields its listing.
    /// </summary>
    static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Program.Run(line, output);
        }
        return output.ToString();
    }

    static GameController controller { get { return GameController.instance; } }
    static RubiksCubeBehaviour cubeHandler { get { return RubiksCubeBehaviour.instance; } }
    /// <summary>
    /// Looked up on each use among active objects, so after ChooseCube it finds the cube now shown;
    /// Single throws if no CubicCube or more than one is active, which fails the test.
    /// </summary>
    static CubicCube cube { get { return (CubicCube)UnityEngine.Object.FindObjectsOfType(typeof(CubicCube)).Single(); } }
    /// <summary>
    /// The six face strings from Program.Face joined by spaces, used as a snapshot to compare or to
    /// count colour letters in.
    /// </summary>
    static string faces { get { return string.Join(" ", Enumerable.Range(0, 6).Select(face => Program.Face(cube, face))); } }

    /// <summary>
    /// Records where each cubie sits, keyed by its currentNumber, before any turn.
    /// </summary>
    static Dictionary<int, Vector3> Places()
    {
        return cube.getCubies().ToDictionary(cubie => cubie.currentNumber, cubie => cubie.transform.localPosition);
    }

    /// <summary>
    /// Passes when every cubie lies within 1e-3 of the place recorded for its current number, so
    /// after turns the cubies must sit back on the grid and carry the numbers of the places they
    /// reached; a number missing from the dictionary throws.
    /// </summary>
    static void AssertOnPlaces(Dictionary<int, Vector3> places)
    {
        foreach (Cubie cubie in cube.getCubies())
        {
            Assert.True((cubie.transform.localPosition - places[cubie.currentNumber]).magnitude < 1e-3f);
        }
    }

    [Fact]
    public void LaunchStoresTheDefaultsShowsTheMainMenuSpinsAndASecondStartKeepsWhatWasStored()
    {
        // Scene.Load in the constructor has already stored these defaults in the emptied
        // preferences.
        Assert.Equal(1f, PlayerPrefs.GetFloat("RandomizeSpeed"));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("RotationSpeed"));
        string shown = Run("show");
        Assert.Contains("menu: MainMenu", shown);
        Assert.Contains("text mainMenuText: Main Menu", shown);
        Assert.Contains("text normalMode: Normal Mode", shown);
        Assert.Equal("NONE", controller.bestTimeText.text);
        Assert.Equal("View: 3D", controller.settingsViewText.text);
        Assert.Equal(red, controller.cubeChoose[0].color.ToString());
        Assert.True(GoogleAdmob.instance.interstitial.IsLoaded());

        // The idle spin has not begun 0.4 seconds after launch but has by 2.4 seconds; == allows a
        // negligible angle.
        Run("wait 0.4");
        Assert.True(controller.rubiksCube.rotation == Quaternion.identity);
        Run("wait 2");
        Assert.False(controller.rubiksCube.rotation == Quaternion.identity);
        Assert.True(cubeHandler.isRotating);

        // These settings are stored, and a second Scene.Load without DeleteAll must restore them:
        // choice 2 is the 4x4x4, the view is 2D and language 1 is German.
        Run("click ChooseCube 2", "click ChangeView", "language 1", "slider rotation 0.2");
        Scene.Load();
        Assert.Equal("4x4x4", cube.name);
        Assert.Equal(0.2f, controller.rotationSpeedSlider.value);
        Assert.Equal(1f, controller.randomizeSpeedSlider.value);
        Assert.Equal("Ansicht: 2D", controller.settingsViewText.text);
        Assert.Equal("Hauptmenü", controller.langLoader.mainMenuText.text);
    }

    [Fact]
    public void LoadMenuShowsOnlyThatMenuWithItsCamera()
    {
        Run("click LoadMenu Statistics");
        // Only Statistics may be active among the menus, and both cameras are off while it shows.
        Assert.Equal(new[] { "Statistics" }, controller.menus.Where(menu => menu.activeSelf).Select(menu => menu.name));
        Assert.False(controller.playCam.activeSelf || controller.mainMenuCam.activeSelf);
        Run("click PlayNormal");
        Assert.True(controller.playCam.activeSelf && !controller.mainMenuCam.activeSelf && !controller.hotbar.activeSelf);
        Run("click LoadMenu MainMenu");
        Assert.True(!controller.playCam.activeSelf && controller.mainMenuCam.activeSelf && controller.hotbar.activeSelf);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void NormalGameSwipeTurnsTheLayerTheFingerMovesAndTheReverseSwipeTurnsItBack(int choice)
    {
        // Starting a game counts it in TotalGames at once.
        Run("click ChooseCube " + choice, "click PlayNormal");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
        Assert.Equal("InGameMenu", controller.currentMenu.name);
        Assert.True(controller.normalSpecific.activeSelf && !controller.timedSpecific.activeSelf);

        Run("swipe F1 F2", "wait 1");
        // The top row moved right: F1 now shows L's colour, and F's colour went on to R.
        Assert.Equal('O', Program.Face(cube, 0)[0]);
        Assert.Equal('G', Program.Face(cube, 2)[0]);
        Run("swipe F2 F1", "wait 1");
        Assert.True(cubeHandler.IsSolved());
        Assert.Equal("InGameMenu", controller.currentMenu.name);

        // Over the last cell, off F1's lines, and back to just across F1's edge: still too short a swipe.
        int size = new[] { 3, 2, 4 }[choice];
        Camera camera = controller.playCam.GetComponent<Camera>();
        BoxCollider[] cells = (BoxCollider[])UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider));
        Vector3 first = Array.Find(cells, cell => cell.name == "F1").transform.position, second = Array.Find(cells, cell => cell.name == "F2").transform.position;
        // Points at 0.44 and 0.56 of the way from F1's centre to F2's lie just either side of the
        // edge between them; the conversion to Vector2 drops WorldToScreenPoint's z.
        Vector2 before = camera.WorldToScreenPoint(first + (second - first) * 0.44f), after = camera.WorldToScreenPoint(first + (second - first) * 0.56f);
        Vector2 last = camera.WorldToScreenPoint(Array.Find(cells, cell => cell.name == "F" + size * size).transform.position);
        // Guards the premise that 0.12 of a cell's spacing on screen is under the swipe threshold.
        Assert.True(Vector2.Distance(before, after) < TouchRaycast.instance.minSwipeDistance);
        // One touch per frame: Began, four Stationary frames, a move over the last cell, then back
        // to just past F1's edge; the cube must still be solved afterwards, so the far excursion
        // alone must not turn a layer.
        foreach (Touch touch in new[] { new Touch { position = before, phase = TouchPhase.Began }, new Touch { position = before, phase = TouchPhase.Stationary },
            new Touch { position = before, phase = TouchPhase.Stationary }, new Touch { position = before, phase = TouchPhase.Stationary },
            new Touch { position = before, phase = TouchPhase.Stationary }, new Touch { position = last, phase = TouchPhase.Moved }, new Touch { position = after, phase = TouchPhase.Moved } })
        {
            Input.touches = new[] { touch };
            Engine.Frame();
        }
        // Emptied so that later frames see no finger on the screen.
        Input.touches = new Touch[0];
        Run("wait 1");
        Assert.True(cubeHandler.IsSolved());
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EachLetterTurnsItsLayerOneQuarterTurnWhateverTheRootsRotation(int choice)
    {
        Run("click ChooseCube " + choice, "click PlayNormal");
        int size = new[] { 3, 2, 4 }[choice];
        Dictionary<int, Vector3> places = Places();
        // Tilting the root checks that letter turns work whatever the cube's orientation;
        // localPosition is not changed by the tilt, so the places taken before it stay comparable.
        controller.rubiksCube.eulerAngles = new Vector3(30, 40, 50);

        // R must move stickers but keep every colour on exactly size * size cells, 9 each on the
        // 3x3, and no cell may read N.
        Run("click RotateCubeInGame R", "wait 1");
        Assert.False(cubeHandler.IsSolved());
        Assert.DoesNotContain('N', faces);
        foreach (char colour in "GBWYRO")
        {
            Assert.Equal(size * size, faces.Count(c => c == colour));
        }
        AssertOnPlaces(places);
        // A lower-case letter turns its layer back, so r undoes R.
        Run("click RotateCubeInGame r", "wait 1");
        Assert.True(cubeHandler.IsSolved());
        // UU is two quarter turns of U, 180°; a second UU completes 360° and the cube is solved
        // again.
        Run("click RotateCubeInGame UU", "wait 1");
        Assert.False(cubeHandler.IsSolved());
        Run("click RotateCubeInGame UU", "wait 1");
        Assert.True(cubeHandler.IsSolved());
        AssertOnPlaces(places);
    }

    [Fact]
    public void AWholeCubeTurnCountsAsSolved()
    {
        // On the default 3x3, L, M and R together turn the whole cube: every face stays one
        // colour, so IsSolved holds, yet face 0 no longer starts with G.
        Run("click PlayNormal", "click RotateCubeInGame LMR", "wait 1");
        Assert.True(cubeHandler.IsSolved());
        Assert.NotEqual('G', Program.Face(cube, 0)[0]);
    }

    [Fact]
    public void TurnButtonTurnsTheLayersAndRecordsThem()
    {
        Run("click PlayNormal", "click RotateCubeInGame UF", "wait 1");
        Assert.False(cubeHandler.IsSolved());
        // Letters clicked together are recorded as one history entry.
        Assert.Equal(new[] { "UF" }, cubeHandler.history);
    }

    [Fact]
    public void UndoTurnsBackThePlayersLastTurnAndNotAScramble()
    {
        // Undo takes back U and drops it from the history, leaving only F.
        Run("click PlayNormal", "click RotateCubeInGame F", "wait 1", "click RotateCubeInGame U", "wait 1", "click Undo", "wait 1");
        Assert.Equal(new[] { "F" }, cubeHandler.history);
        Run("click RotateCubeInGame f", "wait 1");
        Assert.True(cubeHandler.IsSolved());

        Run("click Undo", "wait 1", "click Undo", "wait 1", "click Randomize", "wait 1");
        string scrambled = faces;
        // A scramble adds nothing to the history, as the Randomize test shows, so this Undo must
        // leave the faces exactly as scrambled.
        Run("click Undo", "wait 1");
        Assert.Equal(scrambled, faces);
    }

    [Fact]
    public void RandomizeScramblesAtTheSlidersSpeedAndResetCubeSolves()
    {
        // At the default randomize speed of 1 the scramble is over within a second, and its moves
        // are not recorded.
        Run("click PlayNormal", "click Randomize", "wait 1");
        Assert.False(cubeHandler.isRotating);
        Assert.False(cubeHandler.IsSolved());
        Assert.Empty(cubeHandler.history);
        // ResetCube solves the cube at once, with no wait.
        Run("click RubiksCubeBehaviour.ResetCube");
        Assert.True(cubeHandler.IsSolved());

        // At half speed the same scramble is still running after one second and done within three
        // more.
        Run("slider randomize 0.5", "click Randomize", "wait 1");
        Assert.True(cubeHandler.isRotating);
        Run("wait 3");
        Assert.False(cubeHandler.isRotating);
    }

    [Fact]
    public void ChangeViewTogglesTheCameraAndItsLabel()
    {
        Run("click ChangeView");
        Assert.Equal(1, PlayerPrefs.GetInt("View"));
        Assert.Equal("View: 2D", controller.settingsViewText.text);
        // F1 to F4 goes down a column on the 3x3, and the turn still happens in the 2D view.
        Run("click PlayNormal", "swipe F1 F4", "wait 1");
        Assert.False(cubeHandler.IsSolved());
        Run("click ChangeView");
        Assert.Equal("View: 3D", controller.settingsViewText.text);
    }

    [Fact]
    public void TimedGameTimesFromTheFirstSwipePausesAndEndsWhenSolved()
    {
        // The cube is scrambled at the start, but the clock stays at zero until the first swipe.
        Run("click PlayTimed", "wait 2");
        Assert.False(cubeHandler.IsSolved());
        Assert.Equal("00:00:00", controller.timeText.text);

        // Resetting first makes one swipe and its reverse a full solve.
        Run("click RubiksCubeBehaviour.ResetCube", "swipe F1 F2", "wait 1", "click Pause");
        string paused = controller.timeText.text;
        Assert.NotEqual("00:00:00", paused);
        // While paused, the reverse swipe neither turns the cube nor moves the clock.
        Run("wait 1", "swipe F2 F1", "wait 1");
        Assert.Equal(paused, controller.timeText.text);
        Assert.False(cubeHandler.IsSolved());

        // After unpausing, the same swipe solves the cube and ends the game on the Finish menu.
        Run("click UnPause", "swipe F2 F1", "wait 1");
        Assert.Equal("Finish", controller.currentMenu.name);
        Assert.Matches(@"^Your time: 00:0\d:\d$", controller.congratsTimeText.text);
        Assert.Equal("New best time!", controller.congratsText.text);
        float best = PlayerPrefs.GetFloat("BestTime");
        Assert.True(best > 0);
        Assert.Equal(1, PlayerPrefs.GetInt("FinishedGames"));

        // This game waits three seconds longer, so it is slower: the plain message shows and the
        // best time stays.
        Run("click PlayTimed", "click RubiksCubeBehaviour.ResetCube", "swipe F1 F2", "wait 3", "swipe F2 F1", "wait 1");
        Assert.Equal("Congratulations!", controller.congratsText.text);
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime"));

        // The 2x2 game is counted as the third finished game, and the one BestTime key is left as
        // it was.
        Run("click ChooseCube 1", "click PlayTimed", "click RubiksCubeBehaviour.ResetCube", "swipe F1 F2", "wait 1", "swipe F2 F1", "wait 1");
        Assert.Equal("Finish", controller.currentMenu.name);
        Assert.Equal(3, PlayerPrefs.GetInt("FinishedGames"));
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime"));
    }

    [Fact]
    public void GiveUpResetsTheCubeAndTheIdleSpinComesBack()
    {
        // Giving up returns to the main menu with the cube reset, and the idle spin starts again
        // within half a second.
        Run("click PlayNormal", "click RotateCubeInGame U", "wait 1", "click GiveUp");
        Assert.Equal("MainMenu", controller.currentMenu.name);
        Assert.True(cubeHandler.IsSolved());
        Run("wait 0.5");
        Assert.False(controller.rubiksCube.rotation == Quaternion.identity);
    }

    [Fact]
    public void LeavingAGameForTheMainMenuShowsTheInterstitialAndRequestsANewOne()
    {
        // Kept so that a new interstitial can be told apart by reference.
        InterstitialAd first = GoogleAdmob.instance.interstitial;
        // Leaving a menu that is not a game keeps the same interstitial.
        Run("click LoadMenu Statistics", "click LoadMenu MainMenu");
        Assert.Same(first, GoogleAdmob.instance.interstitial);
        Run("click PlayNormal", "click LoadMenu MainMenu");
        Assert.NotSame(first, GoogleAdmob.instance.interstitial);
        Assert.True(GoogleAdmob.instance.interstitial.IsLoaded());
    }

    [Fact]
    public void ChooseCubeShowsThatCubeAndHighlightsItsImage()
    {
        Run("click ChooseCube 1");
        Assert.Equal("2x2x2", cube.name);
        // Only the chosen image is red.
        Assert.Equal(new[] { false, true, false }, controller.cubeChoose.Select(image => image.color.ToString() == red));
        Assert.Equal(1, PlayerPrefs.GetInt("Cube"));
    }

    [Fact]
    public void StatisticsShowTheGamesAndTheBestTime()
    {
        // Starting a game counts it as played but not finished, and no best time exists yet.
        string shown = Run("click PlayNormal", "click LoadMenu Statistics", "show");
        Assert.Contains("text totalGamesText: 1", shown);
        Assert.Contains("text finishedGamesText: 0", shown);
        Assert.Contains("text bestTimeText: NONE", shown);
    }

    [Fact]
    public void SettingsStoreTheSlidersColourTheirHandlesAndSwitchTheLanguage()
    {
        // Both slider values are stored as set, and each handle takes a colour that follows its
        // value.
        Run("slider rotation 0.1", "slider randomize 0.4");
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("RotationSpeed"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("RandomizeSpeed"));
        Assert.Equal("RGBA(0.000, 0.000, 1.000, 1.000)", controller.sliderRotationHandle.color.ToString());
        Assert.Equal("RGBA(1.000, 0.471, 0.000, 1.000)", controller.sliderRandomizeHandle.color.ToString());
        // At rotation speed 0.1 the turn is still running 0.2 seconds after the swipe.
        Run("click PlayNormal", "swipe F1 F2", "wait 0.2");
        Assert.True(cubeHandler.isRotating);

        // Language 1 stores German and relabels the texts at once, and language 0 brings English
        // back.
        Run("language 1");
        Assert.Equal("German", PlayerPrefs.GetString("Lang"));
        Assert.Equal("Hauptmenü", controller.langLoader.mainMenuText.text);
        Assert.Equal("Rückgängig", controller.langLoader.ddNormalUndo.text);
        Run("language 0");
        Assert.Equal("Undo", controller.langLoader.ddNormalUndo.text);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // The console is redirected so that Main reads the typed lines; the finally block restores
        // it even if Main throws, so later tests and the runner keep the real console.
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter written = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("click QuitApp\nshow\n"));
            Console.SetOut(written);
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        // No menu listing means Main stopped at QuitApp and never read the show line.
        Assert.DoesNotContain("menu:", written.ToString());
    }
}
