/*
 * Shows the mission result screen: it animates the experience total up to the new total, saves
 * progress to PlayerPrefs and offers an advert for a 25% bonus. init must run first, because it
 * sets the counters and saves the new flightTime straight away. addBonus starts a three-second
 * window. During that window Update polls for an advert and either shows it and raises the total,
 * or shows the prompt when time runs out. dismissPrompt hides the prompt and restores the buttons.
 */
using UnityEngine;

public class SuccessScreen : MonoBehaviour {
	public tk2dTextMesh totalTimeText, gainedTimeText, requestText;
	public rateScreen RateScreen;
	public GameObject tryAgainButton, nextLevelButton;
	public GameObject prompt;
	
	/// <summary>
	/// currentBonus is the total on screen; Update steps it toward targetBonus.
	/// </summary>
	int currentBonus, targetBonus;
	bool canAddBonus = true;
	
	float checkAdvTimer;
	bool checkingAdvert;
	
	/// <summary>
	/// Experience added to the displayed total each frame.
	/// </summary>
	int add;
	// Use this for initialization
	void Start () {
	}
	
	public void init(){
		gameObject.SetActive(true);
		canAddBonus = true;
		
		checkingAdvert = false;
		checkAdvTimer = 0;
		
		currentBonus = Main.instance.flightTime;
		targetBonus = Main.instance.flightTime + Main.instance.activeMission.flightReward;
		
		// Worked example: a reward of 1000 gives CeilToInt(5)+1 = 6 per frame, about 167 frames to
		// finish. A reward of 0 still steps by 1.
		add = Mathf.CeilToInt(Main.instance.activeMission.flightReward*0.005f)+1;
		
		totalTimeText.text = "Total: "+currentBonus + " Experience";
		gainedTimeText.text = "You earned: "+Main.instance.activeMission.flightReward + " Experience";

		
		
		
		// The stored total is set now, so what is saved does not depend on the count-up finishing.
		Main.instance.flightTime = targetBonus;
		
		tryAgainButton.SetActive(true);
		nextLevelButton.SetActive(true);
		
		RateScreen.gameObject.SetActive(false);
		
		checkRate();
		
		prompt.SetActive(false);
		
		requestText.gameObject.SetActive(true);
		requestText.text = "Watch Advert for extra 25%?";
		
		if(!Main.instance.levelSelect.isCampaign){
			Main.instance.registerRandom();
		}
		
		// Only aircraft types 2 and 3 record campaign progress here.
		switch(Main.instance.activeMission.aircraft.aircraftType){
			case 0:
				break;
			case 1:
				
				break;
			case 2:
				if(Main.instance.levelSelect.isCampaign){
					// Progress advances only when the cleared level equals the completed count, so
					// replaying an earlier level changes nothing.
					if(Main.instance.levelSelect.levelSelected == Main.instance.airlinerCompleted){
						Main.instance.airlinerCompleted++;
						PlayerPrefs.SetInt("airlinerCompleted", Main.instance.airlinerCompleted);
						Main.instance.levelSelect.updateCompleted();
					}
				}
				break;
			case 3:
				if(Main.instance.levelSelect.isCampaign){
					if(Main.instance.levelSelect.levelSelected == Main.instance.cargoCompleted){
						Main.instance.cargoCompleted++;
						PlayerPrefs.SetInt("cargoCompleted", Main.instance.cargoCompleted);
						Main.instance.levelSelect.updateCompleted();
					}
				}
				break;
		}
		
		Main.instance.mainMenu.ads.refreshAdvert();
		Main.instance.adverts.SetActive(true);

		
		PlayerPrefs.SetInt("flightTime", Main.instance.flightTime);
		PlayerPrefs.Save();
	}
	
	void addBonus(){
		if(canAddBonus){
			tryAgainButton.SetActive(false);
			nextLevelButton.SetActive(false);
			checkingAdvert = canAddBonus;
			requestText.text = "Requesting advert...";
			// Seconds Update waits for an advert before showing the prompt.
			checkAdvTimer = 3;
		}
	}
	
	void dismissPrompt(){
		tryAgainButton.SetActive(true);
		nextLevelButton.SetActive(true);
		requestText.text = "Watch Advert for extra 25%?";
		prompt.SetActive(false);
	}
	
	void checkRate(){
		RateScreen.init();
	}
	
	// Update is called once per frame
	void Update () {
		// Min stops the count at targetBonus, including after the advert raises the target.
		currentBonus = Mathf.Min(currentBonus+add, targetBonus);
		totalTimeText.text = "Total: "+currentBonus + " Experience";
		
		if(checkingAdvert){
			// The window expired without an advert, so the prompt replaces the buttons.
			if(checkAdvTimer <= 0){
				tryAgainButton.SetActive(false);
				nextLevelButton.SetActive(false);
				prompt.SetActive(true);
				checkingAdvert = false;
			}
			else{
				
				
				if(AVAndroidInterface.AdColony.adAvailable()){
					checkingAdvert = false;
					// Clearing canAddBonus stops addBonus from starting another check, so the
					// bonus is granted once.
					canAddBonus = false;
					AVAndroidInterface.AdColony.showVideoNoDialog();
					
					// This local shadows the per-frame step field. Example: a reward of 1000 gives
					// 250 extra.
					int add = Mathf.CeilToInt(Main.instance.activeMission.flightReward*0.25f);
					
					
					targetBonus +=add;
					Main.instance.flightTime = targetBonus;
					
					PlayerPrefs.SetInt("flightTime", Main.instance.flightTime);
					PlayerPrefs.Save();
					checkRate();
					
					gainedTimeText.text += "\n25% Extra +"+add;
					
					tryAgainButton.SetActive(true);
					nextLevelButton.SetActive(true);
					
					requestText.gameObject.SetActive(false);
				}
				checkAdvTimer -= Time.deltaTime;
			}
		}
	}
}
