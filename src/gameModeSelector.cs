/*
 * Drives one selectable mode tile: it labels itself from mode, locks or unlocks by comparing the
 * player's flight time to its requirement, and when chosen it either starts free flight or
 * configures and opens level select.
 */
using System;
using UnityEngine;


public class gameModeSelector : MonoBehaviour 
{
	public int flightTimeRequired;
	public int aircraftType;
	public int mode;
	public bool showUnlocked = true;
	
	public tk2dSprite icon;
	
	public tk2dTextMesh gameModeTxt;
	public tk2dTextMesh titleTxt;
	public tk2dTextMesh requireTxt;
	
	public GameObject locked;
	public GameObject unlocked;
	
	private bool isUnlocked;

	void Start ()
    {
        titleTxt.text = "Fighter Jet";
		
        switch (mode)
        {
            case 0:
                gameModeTxt.text = "Campaign";
                break;
            case 1:
                gameModeTxt.text = "Random";
                break;
            case 2:
                gameModeTxt.text = "Free Flight";
                break;
        }
	
		requireTxt.text = "Require\n"+flightTimeRequired + " Experience";
	}
	
	public void init () 
    {
		// Both objects are hidden first, so exactly one of them ends up shown.
		locked.SetActive(false);
		unlocked.SetActive(false);
		
		if (Main.instance.flightTime>=flightTimeRequired)
        {
			isUnlocked = true;
			// Clearing showUnlocked here makes rateScreen's unlock check skip this mode, so it is
			// not announced as newly unlocked.
			showUnlocked = false;
			
			icon.color = Color.white;
			unlocked.SetActive(true);
		} 
		else 
        {
			isUnlocked = false;	
			
			icon.color = Color.black;
			locked.SetActive(true);
		}
	}
	
	private void selected ()
    {
		if (isUnlocked)
        {
			if (mode == 2)
            {
				Main.instance.freeFlightMission(aircraftType);
			}
            else 
            {
				// Every levelSelect field is set before rebuild runs so that the rebuild sees
				// them. Mode 0 means campaign, and the other non-2 modes do not.
				Main.instance.levelSelect.aircraftMode = aircraftType;
				Main.instance.levelSelect.isCampaign = (mode == 0);
				Main.instance.levelSelect.currentPage = 0;
				Main.instance.levelSelect.addRequirement = flightTimeRequired;
				Main.instance.levelSelect.rebuild();
				Main.instance.initLevelSelect();
			}
		}
	}
	
	void Update () 
    {
	
	}
}
