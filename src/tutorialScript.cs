/*
 * Runs the training flight as a state machine in FixedUpdate, driven by tutorialState and the
 * current player aircraft. It places the jet, holds its altitude while the player raises the gear,
 * then climbs and spawns a drone that slides ahead of the jet until it is shot down. Each
 * transition hides every hint object and shows the next one along with a HUD chat line. After the
 * kill it unmutes, restores the controls and reminds the player to land until touchdown.
 */
using System;
using UnityEngine;

public class tutorialScript : MonoBehaviour
{
	private Aircraft jet;
	
	public GameObject takeOff;
	public GameObject hideLanding;
	public GameObject climbUp;
	public GameObject fireMissile;
	public GameObject landing;
	
	private enemyJet tutorialJet;
	
	private int tutorialState = -1;
	private float timer = 5;
	private float sin;
	
	private float dummyFowardDistance = -10;
	private float dummyUpDistance = 7;
	
	private float shakeTime = 1;

	private float landingTimer = 15;
		
	void Start () 
    {
		hideAll();
		
		// The missile button stays hidden until state 2 spawns the drone.
		Main.instance.island.SetActive(false);
		
		Main.instance.gameScreen.HUD.updateCatChat("Start training exercise, Take off Pilot!",0);
		takeOff.SetActive(true);
		
		Main.instance.gameScreen.HUD.missileButton.SetActive(false);
		
		Main.instance.showAds = false;

        Calibrate.mute = true;
	}

	private void hideAll () 
    {
		takeOff.SetActive(false);
		hideLanding.SetActive(false);
		climbUp.SetActive(false);
		fireMissile.SetActive(false);
		landing.SetActive(false);
	}

	void FixedUpdate()
    {
        // Mute is reapplied every step until the drone dies, when state 3 releases it.
        if (tutorialState < 4) Calibrate.mute = true;
		// The aircraft is fetched again every step, and while it is null nothing advances.
		jet = Main.instance.activeMission.aircraft;

		if (jet != null)
        {
			switch (tutorialState)
            {

				case -1:
					// Places the jet 100 units above the spawn airport and 2000 units against its
					// anchor's right axis, then goes straight to the gear step.
					jet.transform.position = Main.instance.activeMission.spawnAirport.transform.position + Vector3.up*100 - Main.instance.activeMission.spawnAirport.anchor.transform.right*2000 ;
					tutorialState = 1;
				break;

				case 0:
					if (jet.isLanded)
                    {
						takeOff.SetActive(true);
					}
                    else 
                    {
						tutorialState = 1;
						Main.instance.gamePad.gameObject.SetActive(false);
						Main.instance.gamePad.leftPad.forceReset();
						Main.instance.gamePad.rightPad.forceReset();
						
						hideAll();
						Main.instance.gameScreen.HUD.updateCatChat("Good job!, now close the landing gear",0);
						hideLanding.SetActive(true);
					}
				break;
			
				case 1:
					Vector3 getPos = jet.transform.position;
					// Altitude creeps toward 150 at one unit per second until the gear is raised.
					getPos.y = Mathf.MoveTowards(getPos.y,150,Time.deltaTime);
					jet.transform.position = getPos;
					if (!jet.wheelDown)
                    {
						Main.instance.gameScreen.HUD.landingGearObject.SetActive(false);
						
						hideAll();
						Main.instance.gameScreen.HUD.updateCatChat("Plane are more manuverable with landing gear closed",0);
						climbUp.SetActive(true);
						tutorialState = 2;
					}
				break;
			
				case 2:
					Vector3 getPos2 = jet.transform.position;
					// Climbs toward 151 at 40 units per second. Both rising above 150 and the 5
					// second timer running out are needed to continue.
					getPos2.y = Mathf.MoveTowards(getPos2.y,151,Time.deltaTime*40);
					jet.transform.position = getPos2;
					
					timer -= Time.deltaTime;
					
					if ((getPos2.y > 150)&&(timer<0))
                    {
						hideAll();
						fireMissile.SetActive(true);
						Main.instance.gameScreen.HUD.missileButton.SetActive(true);
						Main.instance.gameScreen.HUD.updateCatChat("Now try to fire a missile and destroy the drone!",0);
						
						tutorialJet = Main.instance.activeMission.addEnemy(0) as enemyJet;
						// The drone starts 10 units behind and 7 units above the jet, facing the
						// same way.
						tutorialJet.transform.position = jet.transform.position + jet.transform.forward*dummyFowardDistance + Vector3.up*dummyUpDistance;
						tutorialJet.transform.rotation = jet.transform.rotation;

						tutorialState = 3;
					}
				break;
			
				case 3:
				
					if (tutorialJet.health<=0)
                    {
						tutorialState = 4;
						hideAll();
						landing.SetActive(true);

                        Calibrate.mute = false;
						
						// The chat text is moved to a fixed x of 1.0 and y of 1.3 before the
						// return-to-base message.
						Vector3 posChat = Main.instance.gameScreen.HUD.catChatTxt.transform.position;
						posChat.x = 1.0f;
						posChat.y = 1.3f;
						Main.instance.gameScreen.HUD.catChatTxt.transform.position = posChat;
						Main.instance.gameScreen.HUD.catChatTxt.text = "Good job! return to base, You can land manually or just skip it";
						Main.instance.gameScreen.HUD.updateCatChat("Good job! return to base, You can land manually or just skip it",0);

						Main.instance.gamePad.gameObject.SetActive(true);

						Main.instance.gameScreen.HUD.landingGearObject.SetActive(true);

					}
                    else
                    {
						if (shakeTime>0)
                        {
							Main.instance.activeMission.forceShake = 0.3f;
							shakeTime -= Time.deltaTime;
						}
						
						// The drone stays pinned relative to the jet. It slides from 10 units
						// behind to 145 ahead at 45 units per second, about 3.4 seconds, while
						// bobbing around 10 units up.
						dummyFowardDistance = Mathf.MoveTowards(dummyFowardDistance,145,Time.deltaTime*45);
						dummyUpDistance = Mathf.MoveTowards(dummyUpDistance,10 + Mathf.Sin(sin)*2,Time.deltaTime*8);
						sin += Time.deltaTime;
						tutorialJet.transform.position = jet.transform.position + jet.transform.forward*dummyFowardDistance + Vector3.up*dummyUpDistance;
					}
					
				break;
			
				case 4:
                    Calibrate.mute = false;

					if (jet.isLanded)
                    {
						hideAll();
						Main.instance.gameScreen.HUD.updateCatChat("Good job training is over!",0);
						// State 5 has no case, so the script does nothing further.
						tutorialState = 5;
					}
                    else if (landingTimer<=0)
                    {
						// The first reminder comes after 15 seconds, then every 4 seconds. Each
						// reminder picks one of three messages with odds of 30%, 30% and 40%.
						float rand = UnityEngine.Random.value;
						if (rand<0.3f)
                        {
							Main.instance.gameScreen.HUD.updateCatChat("Good job! return to base, You can land manually or just skip it",0);
						} 
                        else if (rand<0.6f) 
                        {
							Main.instance.gameScreen.HUD.updateCatChat("Good job! return to base, Don't forget to slowdown upon approach",0);
						} 
                        else 
                        {
							Main.instance.gameScreen.HUD.updateCatChat("Good job! return to base, Don't forget to drop down the landing gear",0);
						}
						
						landingTimer = 4;
					}
                    else 
                    {
						landingTimer -= Time.deltaTime;
					}
				break;
			}
		}
	}
}
