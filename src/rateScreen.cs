/*
 * Pops up an unlock notice when a mode's experience requirement is newly met, then steps through
 * panels that ask the player to rate the game. Each panel method hides all four panels before
 * showing its own, so only one is visible. A stored rated flag skips the enjoy prompt later.
 */
using System;
using UnityEngine;

public class rateScreen : MonoBehaviour
{
	public GameObject unlockScreen;
	public GameObject enjoyScreen;
	public GameObject doRateScreen;
	public GameObject thanksScreen;
	
	public tk2dTextMesh unlockText;
	public tk2dSprite unlockIcon;
	
	void Start () 
    {
	    
	}
	
	public void init ()
    {
		bool show = false;
		// Each mode is announced at most once because its showUnlocked is cleared here. If several
		// modes unlock together, the last one checked sets the icon and text.
		if (Main.instance.gameMode.commercialNormal.showUnlocked)
        {
			if (Main.instance.flightTime>=Main.instance.gameMode.commercialNormal.flightTimeRequired)
            {
                Main.instance.gameMode.commercialNormal.showUnlocked = false;
				unlockIcon.SetSprite(24);
				unlockText.text = "Campaign";
				show = true;
			}
		}
		
		if (Main.instance.gameMode.commercialFree.showUnlocked)
        {
			if (Main.instance.flightTime>=Main.instance.gameMode.commercialFree.flightTimeRequired)
            {
                Main.instance.gameMode.commercialFree.showUnlocked = false;
				unlockIcon.SetSprite(24);
				unlockText.text = "Free Flight";
				show = true;
			}
		}
		
		if (Main.instance.gameMode.commercialRandom.showUnlocked)
        {
			if (Main.instance.flightTime>=Main.instance.gameMode.commercialRandom.flightTimeRequired)
            {
                Main.instance.gameMode.commercialRandom.showUnlocked = false;
				unlockIcon.SetSprite(24);
				unlockText.text = "Random";
				show = true;
			}
		}
		
		if (show)
        {
			gameObject.SetActive(true);
			initUnlock();
		}
	}
	
	private void hideAll ()
    {
		unlockScreen.SetActive(false);
		enjoyScreen.SetActive(false);
		doRateScreen.SetActive(false);
		thanksScreen.SetActive(false);
	}
	
	private void initUnlock ()
    {
		hideAll();
		unlockScreen.SetActive(true);
	}
	
	private void initEnjoy ()
    {
		// Once doRate has stored rated = 1, this closes the popup instead of showing the enjoy
		// panel.
		if (PlayerPrefs.GetInt("rated",0) == 0)
        {
			hideAll();
			enjoyScreen.SetActive(true);
		} else {
			close();	
		}
	}
	
	private void initRate ()
    {
		hideAll();
		doRateScreen.SetActive(true);
	}
	
	private void initThanks ()
    {
		hideAll();
		thanksScreen.SetActive(true);
	}
	
	private void doRate ()
    {
		initThanks();
		PlayerPrefs.SetInt("rated",1);
		Application.OpenURL("market://details?id=com.evratro.jetflight3d");
		AVAndroidInterface.RateGame("Jet Flight 3D","com.evratro.jetflight3d");
	}
	
	private void close ()
    {
		gameObject.SetActive(false);
		hideAll();
	}
	
	void Update () 
    {
	
	}
}
