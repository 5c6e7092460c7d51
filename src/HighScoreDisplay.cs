/*
 * Turns stored scores into ranked text lines and draws them with Unity's immediate-mode GUI. A
 * refresh method pulls scores from SaveLoadManager, for one event or for the pentathlon, and
 * rewrites the shared scoreStringList. A display method then draws that list on each GUI pass.
 * Setting CurrentEvent refreshes at once, so the arrow buttons in DisplayHighScores change the
 * event and reload its scores in one step.
 */
using System;
using System.Collections.Generic;
using MainMenu;
using UnityEngine;

public class HighScoreDisplay : MonoBehaviour
{
	#region UnityObjects
    /// <summary>
    /// Looked up in Awake and used here only to play click sounds.
    /// </summary>
    protected IMainMenuController mainMenuController;
	#endregion

    #region Member Variables
    private EventEnum currentEvent;
    /// <summary>
    /// Both refresh methods rewrite this list, so either display method draws whichever refresh ran
    /// last.
    /// </summary>
    private List<string> scoreStringList = new List<string>();
    #endregion

    #region Properties

    public EventEnum CurrentEvent
    {
        get
        {
            return this.currentEvent;
        }
        set
        {
            this.currentEvent = value;
            // Refreshing inside the setter keeps the listed scores matched to the event label.
            RefreshScores();
        }
    }
    #endregion

    #region Public Methods
    public void RefreshScores()
    {
        // Rank comes purely from list position, so scores are shown in the order SaveLoadManager
        // returns them.
        List<ScoreElement> scoreList = SaveLoadManager.GetScoresForEvent(currentEvent);
        this.scoreStringList.Clear();
        
        for (int i = 0; i < scoreList.Count; i++)
        {
            // Index 0 produces " 1st: <TotalScore>  - <HighScorestring>".
            scoreStringList.Add(string.Format("{0}: {1}  - {2}", NumberToFirstThing(i), scoreList[i].TotalScore, scoreList[i].HighScorestring));
        }
    }

    public string NumberToFirstThing(int i)
    {
        // Index 0 maps to " 1st". The leading space pads one-digit ranks to the width of "10th".
        // An index of 10 or more, meaning an eleventh score, or a negative index reaches the
        // default case and throws.
        switch (i + 1)
        {
            case 1:
                return " 1st";
            case 2:
                return " 2nd";
            case 3:
                return " 3rd";
            case 4:
                return " 4th";
            case 5:
                return " 5th";
            case 6:
                return " 6th";
            case 7:
                return " 7th";
            case 8:
                return " 8th";
            case 9:
                return " 9th";
            case 10:
                return "10th";
            default:
                throw new Exception("Invalid number");
        }
    }
    
	public void RefreshScoresPentathlon()
    {
        List<ScoreElement> scoreList = SaveLoadManager.GetScoresForPentathlon();
        this.scoreStringList.Clear();
        
        for (int i = 0; i < scoreList.Count; i++)
        {
            scoreStringList.Add(string.Format("{0}: {1}", NumberToFirstThing(i), scoreList[i].TotalScore));
        }
    }
    #endregion

    void Awake()
    {

        //Store a reference to the MainMenuControllerObject 
        mainMenuController = FindObjectOfType(typeof(MainMenuController)) as IMainMenuController;

    }
 
    public void DisplayHighScores()
    {
        GUI.Label(new Rect(448.1f, 168f, 127.8f, 48f), HelperMethod.EventEnumToString(CurrentEvent), "MedFontStyle");

        // The left arrow is greyed out at enum value 0 so CurrentEvent cannot step below the first
        // event.
        if (CurrentEvent <= 0)
        {
            GUI.enabled = false;
        }

        if (GUI.Button(new Rect(40f, 324f, 76f, 132f), string.Empty, "LeftButtonStyle"))
        {
            mainMenuController.PlayClickSound();
            CurrentEvent = CurrentEvent - 1;
        }
        // Re-enabling here limits the greyed-out state to the left button.
        GUI.enabled = true;

        // Polevault is treated as the last event, so the right arrow cannot step past it.
        if (CurrentEvent >= EventEnum.Polevault)
        {
            GUI.enabled = false;
        }

        if (GUI.Button(new Rect(908f, 324f, 76f, 132f), string.Empty, "RightButtonStyle"))
        {
            mainMenuController.PlayClickSound();
            CurrentEvent = CurrentEvent + 1;
        }

        GUI.enabled = true;
        
        for (int i = 0; i < this.scoreStringList.Count; i++)
        {
            // Rows start at y = 240 and step by 48, so the third entry (i = 2) sits at y = 336.
            GUI.Label(new Rect(255.6f, 48 * 5 + 48*i, 127.8f, 48), scoreStringList[i], "CreditsFontStyle");
        }
       
    }

    public void DisplayHighScoresPentathlon()
    {
        for (int i = 0; i < this.scoreStringList.Count; i++)
        {
            // Same layout as the single-event list, starting 12 pixels higher at y = 228.
            GUI.Label(new Rect(260f, 228 + 48 * i, 127.8f, 48), scoreStringList[i], "CreditsFontStyle");
        }
    }

}
