/*
 * Drives the menu flow, cameras, play modes and timer, and runs an idle animation of the cube on
 * the menus. PlayNormal or PlayTimed stop the idle loop, open the in-game menu and start touch
 * raycasting. SolvedCube, GiveUp and Pause leave that state again. The timer and the idle loop are
 * both coroutines on this component, so StopAllCoroutines in either StopTiming or ResetIdle ends
 * both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    [Header("menu system")]
    public GameObject[] menus;
    public List<Image> cubeChoose;
    public GameObject currentMenu; 
    public GameObject hotbar;
    public GameObject normalSpecific;
    public GameObject timedSpecific;
    [Header("slider")]
    public Slider randomizeSpeedSlider;
    public Slider rotationSpeedSlider;
    public Image sliderRandomizeHandle;
    public Image sliderRotationHandle;
    [Header("statistics")]
    public Text bestTimeText;
    public Text totalGamesText;
    public Text finishedGamesText;
    [Header("Cameras")]
    public GameObject mainMenuCam;
    public GameObject playCam;
    [Header("Stuff")]
    public Text timeText;
    public Text congratsTimeText;
    public Text congratsText;
    public Text settingsViewText;
    public DropDown dropDownLanguage;
    
    [Header("Rubik's Cube")]
    [Space()]
    public RubiksCubeBehaviour rubiksCubeHandler;
    public LangLoader langLoader;
    public Transform rubiksCube;
    public Transform cubeRotator;

    private bool allowInput = false;
    public bool isCurrentlyTiming = false;
    public bool isGameTimed = false;
    public bool isPaused = false;
    public float time = 0.0f;
    public string yourTimeStr = "";
    /// <summary>
    /// Seconds of idle rotation between random scrambles in IdleCoroutine; rotateCurrentTimer
    /// counts down toward it.
    /// </summary>
    private float rotateCooldown = 3.0f;
    private float rotateCurrentTimer;
    public bool isIdleRunning;

    Vector3 playCam3dPos = new Vector3(4.9f, 3.2f, 3.5f);
    Vector3 playCam3dRot = new Vector3(30f, 233, 0);
    Vector3 playCam2dPos = new Vector3(6.7f, 0, 0);
    Vector3 playCam2dRot = new Vector3(0, 270, 0);

    private void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        // GetInt returns 0 for a missing key, so this branch runs only on first launch and seeds
        // the slider defaults that LoadValues then reads.
        if(PlayerPrefs.GetInt("firstStart") == 0)
        {
            PlayerPrefs.SetInt("firstStart", 1);
            PlayerPrefs.SetFloat("RandomizeSpeed", 1.0f);
            PlayerPrefs.SetFloat("RotationSpeed", 0.6f);
        }
        LoadValues();
        currentMenu.SetActive(true);
        Idle(0.5f);
        allowInput = true;
    }

    public void LoadValues()
    {
        UpdateStats();
        randomizeSpeedSlider.value = PlayerPrefs.GetFloat("RandomizeSpeed");
        UpdateHandleColor(randomizeSpeedSlider.value, sliderRandomizeHandle);
        rotationSpeedSlider.value = PlayerPrefs.GetFloat("RotationSpeed");
        UpdateHandleColor(rotationSpeedSlider.value, sliderRotationHandle);

        UpdateView(Prefs.currentView);

        UpdateCubeChooseColor();

        UpdateLanguageDropDown();
    }

    /// <summary>
    /// Starts a session: stops the idle animation, counts the game in totalGames, shows the
    /// normal-mode controls, turns on the cube colliders and starts TouchRaycast.
    /// </summary>
    public void PlayNormal()
    {
        if (allowInput)
        {
            ResetForPlay();
            timedSpecific.SetActive(false);
            normalSpecific.SetActive(true);

            LoadMenu("InGameMenu");
            mainMenuCam.SetActive(false);
            rubiksCubeHandler.CollidersToggle(true);
            TouchRaycast.instance.StartRaycast();
        }
    }
    public void PlayTimed()
    {
        if (allowInput)
        {
            PlayNormal();
            rubiksCubeHandler.RandomizeAndClear(50, 5000.0f, 8);
            timedSpecific.SetActive(true);
            normalSpecific.SetActive(false);
            isGameTimed = true;
            // The clock starts paused: TimeGame runs but adds nothing until isPaused is cleared,
            // as UnPause does.
            isPaused = true;
            StartTiming();
        }
    }

    private void ResetForPlay()
    {
        ResetIdle();
        hotbar.SetActive(false);
        Prefs.totalGames += 1;
        timeText.text = "00:00:00";
        time = 0;
    }
    public void StartTiming()
    {
        if (!isCurrentlyTiming)
        {
            isCurrentlyTiming = true;
            StartCoroutine("TimeGame");
        }
    }
    public void StopTiming()
    {
        if (isCurrentlyTiming)
        {
            // Stops every coroutine on this component, not just TimeGame, so a running
            // IdleCoroutine ends here too.
            StopAllCoroutines();
            isCurrentlyTiming = false;
        }
    }
    /// <summary>
    /// Adds frame time while not paused and shows minutes, seconds and tenths: at time 75.34, min
    /// 1, sec 15 and fraction floor(753.4 % 10) = 3 give "01:15:3".
    /// </summary>
    IEnumerator TimeGame()
    {
        while (true)
        {
            if (!isPaused)
            {
                time += Time.deltaTime;
                int min, sec, fraction;
                min = (int)Mathf.Floor(time / 60);
                sec = (int)Mathf.Floor(time % 60);
                fraction = (int)Mathf.Floor(time * 10 % 10);
                timeText.text = string.Format("{00:00}:{1:00}:{2:0}", min, sec, fraction);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ends a session on a solve: stops input and the clock, counts a finished game, shows the
    /// result and zeroes time for the next run.
    /// </summary>
    public void SolvedCube()
    {
        rubiksCubeHandler.CollidersToggle(false);
        StopTiming();
        isGameTimed = false;
        TouchRaycast.instance.StopRaycast();

        Prefs.finishedGames += 1;
        // Best time is kept only for cube 0, the 3x3x3 in UpdateCubeChooseColor; a stored 0 means
        // no record yet, so any time beats it.
        if (Prefs.currentCube == 0)
        {
            if (Prefs.bestTime > time || (Prefs.bestTime == 0.0f))
            {
                Prefs.bestTime = time;
                congratsText.text = langLoader.GetString("yourBestTime");
            }
            else
                congratsText.text = langLoader.GetString("congratulations");
        }
        else
            congratsText.text = langLoader.GetString("congratulations");

        int min, sec, fraction;
        min = (int)Mathf.Floor(time / 60);
        sec = (int)Mathf.Floor(time % 60);
        fraction = (int)Mathf.Floor(time * 10 % 10);
        congratsTimeText.text = yourTimeStr + ": " + string.Format("{00:00}:{1:00}:{2:0}", min, sec, fraction);
        time = 0.0f;
        LoadMenu("Finish");
    }

    /// <summary>
    /// Hides the current menu and shows the one in menus whose GameObject name matches. playCam is
    /// on only for InGameMenu and mainMenuCam only for MainMenu. With an unknown name the current
    /// menu is still hidden, nothing is shown and currentMenu keeps pointing at it.
    /// </summary>
    public void LoadMenu(string name)
    {
        if (allowInput)
        {
            //Ad
            if (name == "MainMenu")
            {
                // An interstitial is offered only when going from the game or finish screen back
                // to the main menu, and only if one has loaded.
                if (currentMenu.name == "InGameMenu" || currentMenu.name == "Finish")
                {
                    GoogleAdmob.instance.ShowInterstitial();
                }
            }

            if (name == "MainMenu")
            {
                hotbar.SetActive(true);
            }
            currentMenu.SetActive(false);
            foreach (GameObject currentGo in menus)
            {
                if (currentGo.name == name)
                {
                    if (name != "InGameMenu")
                        playCam.SetActive(false);
                    else
                        playCam.SetActive(true);
                    if (name != "MainMenu")
                        mainMenuCam.SetActive(false);
                    else
                        mainMenuCam.SetActive(true);

                    currentMenu = currentGo;
                    currentGo.SetActive(true);
                    return;
                }
            }
            return;
        }
    }

    /// <summary>
    /// Abandons a session: input and the clock stop, the cube resets, the main menu returns and the
    /// idle animation restarts after 0.2 seconds.
    /// </summary>
    public void GiveUp()
    {
        rubiksCubeHandler.CollidersToggle(false);
        isGameTimed = false;
        time = 0.0f;
        HideDropDowns();
        StopTiming();
        TouchRaycast.instance.StopRaycast();
        rubiksCubeHandler.ResetCube();
        mainMenuCam.SetActive(true);
        LoadMenu("MainMenu");
        Idle(0.2f);
    }

    public void RotateCubeInGame(string rotateAxis)
    {
        RubiksCubeBehaviour.instance.Rotate(rotateAxis, 700f, 1, true);
    }

    /// <summary>
    /// isIdleRunning keeps a second IdleCoroutine from starting; a timer of 1 makes the first
    /// scramble come about one second into the animation.
    /// </summary>
    void Idle(float time = 0.2f)
    {
        if (!isIdleRunning)
        {
            rotateCurrentTimer = 1.0f;
            StartCoroutine(IdleCoroutine(time));
        }
    }
    /// <summary>
    /// Stops the idle loop mid-motion and undoes its effects: the cube is detached, the rotator
    /// zeroed and the cube reset before play.
    /// </summary>
    void ResetIdle()
    {
        StopAllCoroutines();
        rubiksCube.parent = null;
        cubeRotator.eulerAngles = Vector3.zero;
        rotateCurrentTimer = rotateCooldown;
        isIdleRunning = false;
        rubiksCubeHandler.ResetCube();
    }
    /// <summary>
    /// After the delay, enables input, then loops: random Euler angles of 1 to 180 degrees per axis
    /// and a speed of 40 to 200 degrees per second, applied by parenting the cube to cubeRotator.
    /// </summary>
    IEnumerator IdleCoroutine(float time)
    {
        isIdleRunning = true;
        yield return new WaitForSeconds(time);
        allowInput = true;
        while (true)
        {
            Vector3 target = new Vector3(Random.Range(1f, 180f), Random.Range(1f, 180f), Random.Range(1f, 180f));
            Quaternion newRot = Quaternion.Euler(target);
            float speed = Random.Range(40f, 200f);
            rubiksCube.parent = cubeRotator;
            // RotateTowards lands exactly on newRot once within one frame's step, which ends this
            // loop.
            while (cubeRotator.rotation != newRot)
            {
                cubeRotator.rotation = Quaternion.RotateTowards(cubeRotator.rotation, newRot, speed * Time.deltaTime);
                // Counts down only while turning; every 3 seconds it fires a scramble of 4 to 9
                // moves, as the integer Random.Range excludes its upper bound.
                rotateCurrentTimer -= Time.deltaTime;
                rotateCurrentTimer = Mathf.Max(0, rotateCurrentTimer);
                if (rotateCurrentTimer == 0.0f)
                {
                    rubiksCubeHandler.Randomize(Random.Range(4, 10), 250.0f, 1);
                    rotateCurrentTimer = rotateCooldown;
                }
                yield return null;
            }
            // Detaching first keeps the cube's world rotation, so zeroing the rotator does not
            // move it and the next target starts from zero.
            rubiksCube.parent = null;
            cubeRotator.eulerAngles = Vector3.zero;
            yield return null;
        }
    }

    /// <summary>
    /// Freezes the clock and touch input and shows the pause menu; UnPause restores the clock and
    /// raycasting.
    /// </summary>
    public void Pause()
    {
        isPaused = true;
        HideDropDowns();
        TouchRaycast.instance.StopRaycast();
        LoadMenu("Pause");
    }
    public void UnPause()
    {
        isPaused = false;
        TouchRaycast.instance.StartRaycast();
        LoadMenu("InGameMenu");
    }
    /// <summary>
    /// Scramble speed grows with the square of the slider: 0 gives 100, 0.5 gives 0.25 * 6000 + 100
    /// = 1600, and 0.96 or more jumps to 10000.
    /// </summary>
    public void Randomize()
    {
        float speed;
        if (randomizeSpeedSlider.value >= 0.96f)
            speed = 10000;
        else
            speed = randomizeSpeedSlider.value * randomizeSpeedSlider.value * 6000.0f + 100;

        rubiksCubeHandler.Randomize(50, speed, 1);
    }
    public void Undo()
    {
        rubiksCubeHandler.Undo();
    }

    public void OnRandomizeSliderChange()
    {
        PlayerPrefs.SetFloat("RandomizeSpeed", randomizeSpeedSlider.value);
        UpdateHandleColor(randomizeSpeedSlider.value, sliderRandomizeHandle);
    }
    public void OnRotationSliderChange()
    {
        PlayerPrefs.SetFloat("RotationSpeed", rotationSpeedSlider.value);
        UpdateHandleColor(rotationSpeedSlider.value, sliderRotationHandle);
    }

    /// <summary>
    /// Colors the handle by sixths of the slider range: blue, green, orange, red, white, then
    /// yellow; the default randomize speed 1.0 is yellow, rotation speed 0.6 red.
    /// </summary>
    public void UpdateHandleColor(float value, Image img)
    {
        if (value < 0.166666666f)
        {
            img.color = new UnityEngine.Color(0, 0, 1, 1);
        }
        else if(value > 0.166666666f && value < 0.333333333f)
        {
            img.color = new UnityEngine.Color(0, 0.67843137f, 0, 1);
        }
        else if (value > 0.333333333f && value < 0.5f)
        {
            img.color = new UnityEngine.Color(1, 0.47058823f, 0, 1);
        }
        else if (value > 0.5f && value < 0.666666666f)
        {
            img.color = new UnityEngine.Color(1, 0, 0, 1);
        }
        else if (value > 0.666666666f && value < 0.833333333f)
        {
            img.color = new UnityEngine.Color(1, 1, 1, 1);
        }
        else if (value > 0.833333333f)
        {
            img.color = new UnityEngine.Color(1, 1, 0, 1);
        }
    }

    /// <summary>
    /// Formats the best time like TimeGame but with truncating casts; a stored 0 shows as "NONE".
    /// </summary>
    public void UpdateStats()
    {
        totalGamesText.text = Prefs.totalGames.ToString();
        finishedGamesText.text = Prefs.finishedGames.ToString();
        float newTime = Prefs.bestTime;
        if (newTime == 0.0f)
        {
            bestTimeText.text = "NONE";
        }
        else
        {
            bestTimeText.text = string.Format("{00:00}:{1:00}:{2:0}", (int)(newTime / 60), (int)(newTime % 60), (int)((newTime * 10) % 10));
        }
    }

    void HideDropDowns()
    {
        List<DropDown> dropDowns = new List<DropDown>((DropDown[])FindObjectsOfType(typeof(DropDown)));
        dropDowns.ForEach(current => current.HideWORaycast());
    }
    /// <summary>
    /// Flips between 0 and 1; the Prefs setter then calls UpdateView, which moves playCam and
    /// relabels the setting.
    /// </summary>
    public void ChangeView()
    {
        if (Prefs.currentView == 0)
        {
            Prefs.currentView = 1;
        }
        else
        {
            Prefs.currentView = 0;
        }
    }
    
    public void UpdateView(int value)
    {
        if (value == 0)
        {
            playCam.transform.localPosition = playCam3dPos;
            playCam.transform.localEulerAngles = playCam3dRot;
            settingsViewText.text = langLoader.GetString("view") +  ": 3D";
        }
        else if(value == 1)
        {
            playCam.transform.localPosition = playCam2dPos;
            playCam.transform.localEulerAngles = playCam2dRot;
            settingsViewText.text = langLoader.GetString("view") + ": 2D";
        }
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    /// <summary>
    /// The idle loop is stopped before the cube is swapped and restarted after, so the swap does
    /// not happen under a running animation.
    /// </summary>
    public void ChooseCube(int cube)
    {
        ResetIdle();
        rubiksCubeHandler.ChooseCube(cube);
        UpdateCubeChooseColor();
        Idle(0.5f);
    }
    /// <summary>
    /// Highlights in red the Image whose name matches the current cube (0 3x3x3, 1 2x2x2, 2 4x4x4)
    /// and whitens the rest.
    /// </summary>
    public void UpdateCubeChooseColor()
    {
        string cubeName = "";

        switch (Prefs.currentCube)
        {
            case 0:
                cubeName = "3x3x3";
                break;
            case 1:
                cubeName = "2x2x2";
                break;
            case 2:
                cubeName = "4x4x4";
                break;
        }

        cubeChoose.ForEach(current =>
        {
            if (current.name == cubeName)
            {
                current.color = new UnityEngine.Color(1, 0, 0, 1);
            }
            else
            {
                current.color = new UnityEngine.Color(1, 1, 1, 1);
            }
        });
    }
    /// <summary>
    /// Selects the dropdown entry at the index of the saved language in languageStrings; if none
    /// matches, the dropdown is left as it is.
    /// </summary>
    public void UpdateLanguageDropDown()
    {
        for (int i = 0; i < langLoader.languageStrings.Length; i++)
        {
            if (langLoader.languageStrings[i] == langLoader.currentLang)
            {
                dropDownLanguage.value = i;
                break;
            }
        }
    }
    /// <summary>
    /// Reverse of UpdateLanguageDropDown: the dropdown index picks the language name, and
    /// ChangeGUILang saves it and retranslates the UI.
    /// </summary>
    public void ChooseLanguage()
    {
        string lang = langLoader.languageStrings[dropDownLanguage.value];
        langLoader.ChangeGUILang(lang);
    }
}
