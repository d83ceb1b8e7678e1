/*
 * Shows one mission card, locked or unlocked by comparing Main's experience total with the
 * mission's requirement, along with the mission text and reward, and starts that mission only when
 * the card is unlocked.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectObject : MonoBehaviour {

	public MissionObject mission;
	
	public GameObject locked;
	public GameObject unlocked;
	public GameObject completed;
	
	public tk2dSprite bg;
	public tk2dTextMesh requirementText;
	public tk2dTextMesh destinationText;
	public tk2dTextMesh rewardText;
	public tk2dTextMesh numText;
	
	public int Queue;
	
	private bool isRandom;
	private bool isUnlocked;
	
	void Start () {
	
	}
	
	public void init () {
		// Both states are cleared first so that re-running init after experience changes leaves
		// only one of them showing.
		locked.SetActive(false);
		unlocked.SetActive(false);
		
		if(Main.instance.flightTime >= mission.flightRequirement) {
			isUnlocked = true;
			unlocked.SetActive(true);
			
			if(isRandom) {
			} else {
				// Airport references are looked up by ID once and then cached on the mission.
				if(mission.spawnAirport == null) {
					mission.spawnAirport = Main.instance.getAirportByID(mission.spawnAirportID);
				}
				if(mission.targetAirport == null) {
					mission.targetAirport = Main.instance.getAirportByID(mission.targetAirportID);
				}
				
				rewardText.text+="Mission:\n"+mission.missionDesc;
			}
			
			if(mission.enemyAIList.Count > 0) {
				// The description is rebuilt from enemyAIList, counting entries equal to 7 as AA
				// and all others as planes, so repeated init calls don't stack the text.
				mission.missionDesc = string.Empty;
				int plane = 0; int ground = 0;
				for(int i=0; i<mission.enemyAIList.Count; i++) {
					if(mission.enemyAIList[i] == 7) {
						ground ++;
					} else {
						plane ++;
						}
				}
				if(plane > 0)		mission.missionDesc += "Destroy "+plane+" enemy plane\n";
				if(ground > 0)		mission.missionDesc += "Destroy "+ground+" enemy AA\n";
			}
			
			destinationText.text = "Mission:\n"+mission.missionDesc;
			rewardText.text = "Rewards:\n"+mission.flightReward+" Experience";
		} else {
			isUnlocked = false;
			locked.SetActive(true);
			requirementText.text = "Required:\n"+mission.flightRequirement +" Experience";
		}
	}
	
	public void initRandom (int aircraftType) {
		mission = Main.instance.gameScreen.generateRandomMission(aircraftType);
		// Parented to this card so that destroying the card also removes the generated mission.
		mission.transform.parent = transform;
		isRandom = true;
		init();
	}
	
	public void startMission () {
		if(isUnlocked) {
			// Records this card's index so LevelSelect.nextLevel continues from here.
			Main.instance.levelSelect.levelSelected = Queue;
			Main.instance.initMission(mission);
		}
	}
	
	void Update () {
	
	}
}
