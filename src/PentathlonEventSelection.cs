/*
 * Runs the pentathlon event-picking screen. Awake fills two parallel lists, eventList and
 * eventNameList, in the same order, so one index gives both an event and its label.
 * ShowMainMenuList draws them as a five-by-two toggle grid on each GUI pass and keeps
 * SelectedEventsList in the order events were picked. Once five are chosen, the remaining toggles
 * lock and a Continue button appears. The method returns true only on the pass where that button
 * is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PentathlonEventSelection : MonoBehaviour
{
	#region Private variables
	
	private MainMenu.IMainMenuController mainMenuController;
	
	private Texture2D buttonNormal;
	private Texture2D buttonSelected;

    /// <summary>
    /// Rows times columns (5 × 2 = 10) must equal the number of events added in Awake, or the grid
    /// indexes past the end of eventList.
    /// </summary>
    private int NumberOfRows = 5;
    private int NumberOfColums = 2;
	#endregion
	
	#region Public Variables

    /// <summary>
    /// Order matters: an event's position here is the number drawn on its toggle.
    /// </summary>
    public List<EventEnum> SelectedEventsList= new List<EventEnum>();

	#endregion
	
	#region Private Lists
	//Textures
	private List<Texture2D> textureList = new List<Texture2D>();
	private List<Texture2D> textureListSelected = new List<Texture2D>();
	//Values
	private List<EventEnum> eventList = new List<EventEnum>();
		
	private List<string> eventNameList = new List<string>();

	#endregion

    // Use this for initialization
    void Awake()
    {
		
		//Store a reference to the MainMenuControllerObject 
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as MainMenu.IMainMenuController;
		
		//Assign events
		eventList.Add(EventEnum.Highjump);
		eventNameList.Add("High Jump");
        eventList.Add(EventEnum.FifteenHundred);
        eventNameList.Add("1500m");
		eventList.Add(EventEnum.Longjump);
		eventNameList.Add("Long Jump");
        eventList.Add(EventEnum.Javelin);
        eventNameList.Add("Javelin");
        eventList.Add(EventEnum.HundredMetres);
        eventNameList.Add("100m");
        eventList.Add(EventEnum.Discus);
        eventNameList.Add("Discus");
        eventList.Add(EventEnum.Shotput);
		eventNameList.Add("Shot Put");
		eventList.Add(EventEnum.FourHundredMetres); 
		eventNameList.Add("400m"); 
		eventList.Add(EventEnum.Hurdles);
		eventNameList.Add("110m Hurdles");
        eventList.Add(EventEnum.Polevault);
		eventNameList.Add("Pole Vault");

    }
	
	public bool AllEventsSelected
	{
		get
		{
			// Exact equality: the grid's lock-out keeps the count from passing five.
			return SelectedEventsList.Count == MainMenu.MainMenuConstants.NumberOfEventsForPentathlon;
		}
	}


    public bool ShowMainMenuList()
    {
		
		//Get width and height
		int rowSpacing = 108;
		int columnSpacing = 320;
		
		int firstRowY = 204; 
		int firstColumnX  = 213;
		
		// Walks the lists row by row, so cell (i, j) shows entry 2i + j.
		int currentIndex = 0;

        for (int i = 0; i < NumberOfRows; i++)
        {
			for (int j = 0; j < NumberOfColums; j++)
			{
				// Selection state is read before drawing the toggle, and only a change from it
				// triggers a sound and a list update.
				bool eventInList = SelectedEventsList.Contains(eventList[currentIndex]);

                //Do not allow more than 5 events to be selected
                GUI.enabled = !AllEventsSelected || eventInList;
				
				// Cell origin is firstColumnX + 320*j, firstRowY + 108*i; e.g. row 2, column 1 sits at
				// (533, 420).
				if(GUI.Toggle(new Rect(firstColumnX + columnSpacing * j, firstRowY + rowSpacing * i , 256, 64), eventInList,eventNameList[currentIndex],"EventToggleStyle"))
				{
					if(!eventInList)
					{
						mainMenuController.PlayClickSound();
						SelectedEventsList.Add(eventList[currentIndex]);
					}
				}
				else
				{
					if(eventInList)
					{
						mainMenuController.PlayClickSound();
						// Removing an event shifts later picks down one place, so their numbers
						// renumber.
						SelectedEventsList.Remove(eventList[currentIndex]);
					}

                }

				if (eventInList)
				{
					// The label shows the 1-based pick order; the second event chosen shows "2".
					GUI.Label(new Rect(firstColumnX  + 13 + columnSpacing * j,firstRowY + 5  + rowSpacing * i,32,32), (1 + SelectedEventsList.IndexOf(eventList[currentIndex])).ToString(),"MedFontStyleBlack");	
				}
				
				currentIndex++;
                // Resetting here keeps a locked cell from disabling the next cell or the Continue
                // button.
                GUI.enabled = true;
			}
        }
		
		//Show continue button when we have selected all events
		if (AllEventsSelected) {
			// The button sits at (768, 592).
			if(GUI.Button(new Rect(192 * 4,74 * 8,256,128), "Continue","ContinueButtonStyle"))
			{
				return true;
			}
		}
		
		mainMenuController.BackButtonIfPressed(MainMenu.MenuOption.GameTypeSelect);
		
		// Any pass without a Continue press reports false, including passes where the back button
		// is handled.
		return false;
    }
	
}
