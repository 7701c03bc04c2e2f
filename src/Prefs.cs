/*
 * Typed wrappers over PlayerPrefs keys; missing keys read as 0, which for bestTime means no
 * record. Each statistics setter writes, then calls GameController.instance.UpdateStats, so that
 * instance must exist before any write.
 */
using UnityEngine;

public static class Prefs
{
    public static float bestTime
    {
        get
        {
            return PlayerPrefs.GetFloat("BestTime");
        }
        set
        {
            PlayerPrefs.SetFloat("BestTime", value);
            GameController.instance.UpdateStats();
        }
    }

    public static int totalGames
    {
        get
        {
            return PlayerPrefs.GetInt("TotalGames");
        }
        set
        {
            PlayerPrefs.SetInt("TotalGames", value);
            GameController.instance.UpdateStats();
        }
    }

    public static int finishedGames
    {
        get
        {
            return PlayerPrefs.GetInt("FinishedGames");
        }
        set
        {
            PlayerPrefs.SetInt("FinishedGames", value);
            GameController.instance.UpdateStats();
        }
    }

    public static int currentView
    {
        get
        {
            return PlayerPrefs.GetInt("View");
        }
        set
        {
            // Values other than 0 and 1 are dropped; accepted ones also move the play camera
            // through UpdateView.
            if(value == 0 || value == 1)
            {
                PlayerPrefs.SetInt("View", value);
                GameController.instance.UpdateView(value);
            }
        }
    }

    public static int currentCube
    {
        get
        {
            return PlayerPrefs.GetInt("Cube");
        }
        // Unlike the other setters, writing this triggers no UI update.
        set
        {
            PlayerPrefs.SetInt("Cube", value);
        }
    }
}
