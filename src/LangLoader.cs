/*
 * Keeps the chosen language in PlayerPrefs under "Lang", defaulting to English, and translates the
 * UI through a Lang table read from the Resources asset "lang". Awake builds the table, Start
 * applies the saved language, and ChangeGUILang saves a new choice and rewrites every label,
 * including GameController's yourTimeStr. GameController.instance must therefore already exist,
 * which GameController.Awake sets before any Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangLoader : MonoBehaviour
{
    public static LangLoader instance;

    /// <summary>
    /// The order here defines the language dropdown's indices in GameController.
    /// </summary>
    public string[] languageStrings = new string[] { "English", "German" };
    public string currentLang
    {
        get
        {
            return PlayerPrefs.GetString("Lang");
        }
        set
        {
            PlayerPrefs.SetString("Lang", value);
        }
    }

    private Lang languages;
    private string path;

    [Header("Hotbar")]
    public Text mainMenuText;
    public Text chooseCube;
    public Text statistics;
    public Text settings;

    [Header("Start")]
    public Text normalMode;
    public Text timedMode;
    public Text quit;

    [Header("In Game")]
    public Text ddNormalUndo;
    public Text ddNormalRandomize;
    public Text ddNormalView;
    public Text ddNormalGiveUp;

    public Text ddTimedUndo;
    public Text ddTimedPause;
    public Text ddTimedView;
    public Text ddTimedGiveUp;

    [Header("Pause")]
    public Text gamePaused;
    public Text unpause;
    public Text pauseGiveUp;

    [Header("Finish")]
    public Text returnToMainMenu;

    [Header("Stats")]
    public Text bestTime;
    public Text totalGames;
    public Text finishedGames;
    
    [Header("Settings")]
    public Text rotationSpeed;
    public Text randomizeSpeed;
    public Text view;

    private void Awake()
    {
        instance = this;

        // GetString returns an empty string for a missing key, so this seeds English on first
        // launch.
        if (currentLang == string.Empty)
        {
            currentLang = "English";
        }

        path = "lang";
        languages = new Lang(path, currentLang);
    }

    void Start()
    {
        ChangeGUILang(currentLang);
    }

    

    /// <summary>
    /// An empty lang means the saved language. Each call reloads and parses the XML through
    /// setLanguage before the lookup, so ChangeGUILang, with 26 lookups, parses it 26 times.
    /// </summary>
    public string GetString(string name, string lang = "")
    {
        if(lang == string.Empty)
        {
            lang = currentLang;
        }
        languages.setLanguage(path, lang);
        return languages.getString(name);
    }

    public void ChangeGUILang(string lang)
    {
        currentLang = lang;

        GameController.instance.yourTimeStr = GetString("yourTime");



        mainMenuText.text = GetString("mainMenu");
        chooseCube.text = GetString("chooseCube");
        statistics.text = GetString("statistics");
        settings.text = GetString("settings");

        normalMode.text = GetString("normalMode");
        timedMode.text = GetString("timedMode");
        quit.text = GetString("quit");


        ddNormalUndo.text = GetString("undo");
        ddNormalRandomize.text = GetString("randomize");
        ddNormalView.text = GetString("changeView");
        ddNormalGiveUp.text = GetString("giveUp");

        ddTimedUndo.text = GetString("undo");
        ddTimedPause.text = GetString("pause");
        ddTimedView.text = GetString("changeView");
        ddTimedGiveUp.text = GetString("giveUp");
        

        gamePaused.text = GetString("paused");
        unpause.text = GetString("unpause");
        pauseGiveUp.text = GetString("giveUp");

        returnToMainMenu.text = GetString("returnToMain");

        bestTime.text = GetString("bestTime");
        totalGames.text = GetString("totalGames");
        finishedGames.text = GetString("finishedGames");

        rotationSpeed.text = GetString("rotationSpeed");
        randomizeSpeed.text = GetString("randomizeSpeed");
        // The view label is built here too, from the stored view, so a language change keeps the
        // 3D or 2D suffix that UpdateView wrote.
        view.text = GetString("view") + ": " + (Prefs.currentView == 0 ? "3D" : "2D");
    }
}
