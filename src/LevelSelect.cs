/*
 * Builds and pages a row of mission cards for the chosen aircraft: either the fixed campaign list
 * from Main, or fifteen randomly generated missions. rebuild resets paging and the mode text, then
 * calls buildPage, which destroys the old cards and creates new ones through createLevelSelect
 * into levelSelectors. init then refreshes the experience text and each card's lock state. Paging
 * only moves holderPos, and Update eases the holder toward it. nextLevel advances through
 * levelSelectors from levelSelected, which a card sets when it starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {
	
	public LevelSelectObject levelObj;
	public Transform holder;
	/// <summary>
	/// Holds the current cards; buildPage destroys every entry before refilling it, and nextLevel
	/// indexes it by levelSelected.
	/// </summary>
	private List<LevelSelectObject> levelSelectors = new List<LevelSelectObject>();
	
	/// <summary>
	/// Highest page index; pages run from 0 to numPage, and each page is 10 units wide.
	/// </summary>
	private int numPage = 4;
	public bool isCampaign;
	
	public tk2dTextMesh flightTimeTxt;
	public tk2dTextMesh gameModeTxt;
	
	public GameObject moreFlightObject;
	/// <summary>
	/// Experience added to the requirement of most random missions in buildPage.
	/// </summary>
	public int addRequirement;
	
	public int aircraftMode = 1; //	0 heli, 1 prop 
	public int currentPage;
	public int levelSelected;
	
	public GameObject prevBut;
	public GameObject nextBut;
	
	/// <summary>
	/// Target holder position; only its x changes, and Update eases the holder toward it.
	/// </summary>
	private Vector3 holderPos = Vector3.zero;
	
	void Start () {
	}
	
	public void rebuild () {
		currentPage = 0;
		prevBut.SetActive(false);
		nextBut.SetActive(true);
		// Snaps the holder straight to page 0 instead of easing there through Update.
		holderPos.x = -10*currentPage;
		holder.position = holderPos;
		if(isCampaign)	gameModeTxt.text = "Campaign";
		else			gameModeTxt.text = "Random";
			
		moreFlightObject.SetActive(!isCampaign);
		buildPage();
	}
	
	public void init () {
		gameObject.SetActive(true);
		
		flightTimeTxt.text = Main.instance.flightTime.ToString()+" Experience";
		
		for(int i=0; i<levelSelectors.Count; i++) {
			levelSelectors[i].init();
		}
	}
	
	private void buildPage () {
		float x = -4;
		while (levelSelectors.Count > 0) {
			Destroy(levelSelectors[0].gameObject);
			levelSelectors.RemoveAt(0);
		}
		
		if(isCampaign) {
			int completed = 0;
			MissionObject[] missionObject = new MissionObject[] {};
			
			switch(aircraftMode) {
			case 2: completed = Main.instance.airlinerCompleted; missionObject = Main.instance.jetplaneMissions; break;
			case 3: completed = Main.instance.cargoCompleted; missionObject = Main.instance.antonovMissions; break;
			case 0: completed = Main.instance.heliCompleted; missionObject = Main.instance.heliMissions; break;
			default : completed = Main.instance.privateCompleted; missionObject = Main.instance.privatePlaneMissions; break;
			}
		
			// Campaign requirements accumulate: each mission needs the first mission's requirement
			// plus the rewards of all missions before it, so a first requirement of 0 and rewards
			// of 10 and 20 give requirements 0, 10 and 30.
			int requirement = missionObject[0].flightRequirement;
			for(int i=0; i<missionObject.Length; i++) {
				LevelSelectObject select = createLevelSelect(i, missionObject[i]);
				select.mission.flightRequirement = requirement;
				select.numText.text = (1+i).ToString();
				select.completed.SetActive(i < completed);
				requirement+=select.mission.flightReward;
				
				// Mission i = 3k+j lands at 10k-3+3j, so each group of three fills one 10-unit
				// page: i=0,1,2 sit at -3, 0 and 3, and i=3 sits at 7.
				if(i%3 == 0) x++;
				float xPos = x + i*3;
				
				select.transform.localPosition = new Vector3(xPos, 0);
			}
			
		} else {
			for(int i=0; i<15; i++) {
				LevelSelectObject select = createLevelSelect(i, null);
				select.completed.SetActive(false);
			}
			
			// Sorted by ascending reward so the numbering starts with the lowest-paying mission.
			levelSelectors.Sort(levelSorter);
			for(int i=0; i<15; i++) {
				LevelSelectObject select = levelSelectors[i];
				
				// Random.Range(0,2) returns 0 or 1, so the first mission never gets the extra
				// requirement, the second gets it half the time and all later ones always do; init
				// is called again to refresh the card's lock state and text.
				if(i > Random.Range(0,2)) {
					select.mission.flightRequirement += Mathf.FloorToInt(addRequirement);
					select.init();
				}
				
				select.numText.text = (1+i).ToString();
				
				if(i%3 == 0) x++;
				float xPos = x + i*3;
				select.transform.localPosition = new Vector3(xPos, 0);
			}
		}
	}
	
	public void updateCompleted () {
		if(isCampaign) {
			int completed = 0;
			
			switch(aircraftMode) {
			case 2: completed = Main.instance.airlinerCompleted; break;
			case 3: completed = Main.instance.cargoCompleted; break;
			case 0: completed = Main.instance.heliCompleted; break;
			default : completed = Main.instance.privateCompleted; break;
			}
		
			for(int i=0; i<15; i++) {
				LevelSelectObject select = levelSelectors[i];
				select.completed.SetActive(i < completed);
			}
		}
	}
	
	private int levelSorter (LevelSelectObject a, LevelSelectObject b) {
		return a.mission.flightReward.CompareTo(b.mission.flightReward);
	}
	
	private LevelSelectObject createLevelSelect (int queue, MissionObject data) {
		LevelSelectObject select = (LevelSelectObject)Instantiate(levelObj);
		if(data == null) {
			select.initRandom(aircraftMode);
		} else {
			select.mission = data;
			select.init();
		}
		
		select.Queue = queue;
		select.transform.parent = holder;
		levelSelectors.Add(select);
		return select;
	}
	
	private void prevPage () {
		if(currentPage > 0) {
			currentPage --;
			holderPos.x = -10*currentPage;
			nextBut.SetActive(true);
			if(currentPage == 0)
				prevBut.SetActive(false);
		}
	}
	
	private void nextPage () {
		if(currentPage < numPage) {
			currentPage ++;
			holderPos.x = -10*currentPage;
			prevBut.SetActive(true);
			if(currentPage == numPage)
				nextBut.SetActive(false);
		}
	}
	
	private void changeMode () {
		isCampaign = !isCampaign; 
		rebuild();
		init();
	}
	
	private void changeAircraft () {
		// Cycles through modes 0 to 3, then rebuilds the cards and refreshes their lock state.
		aircraftMode = (aircraftMode + 1) % 4;
		rebuild();
		init();
	}
	
	private void freeFlight () {
		Main.instance.freeFlightMission(aircraftMode);
	}
	
	public void nextLevel () {
		// Past the last card, campaign mode returns to the selection screen and random mode
		// generates a fresh mission. Otherwise the next card is re-initialised so its lock
		// reflects newly earned experience, and startMission does nothing if the card is still
		// locked.
		if(levelSelected >= levelSelectors.Count - 1) {
			if(isCampaign) {
				Main.instance.initLevelSelect();
			} else {
				Main.instance.initRandomMission(aircraftMode);
			}
		} else {
			levelSelected++;
			levelSelectors[levelSelected].init();
			levelSelectors[levelSelected].startMission();
		}
	}
	
	void Update () {
		// Moves a fixed fraction of the remaining distance each frame, so the page slide slows as
		// it nears the target.
		holder.position = Vector3.Lerp(holder.position, holderPos, 5*Time.deltaTime);
	}
}
