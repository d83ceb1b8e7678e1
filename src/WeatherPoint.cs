/*
 * Weather zone that applies its weather while the player aircraft is within range on the
 * horizontal plane. init decides by chance whether the zone is active at all and sets a random
 * first delay; after that it checks every 5 seconds.
 */
using UnityEngine;

public class WeatherPoint : MonoBehaviour {
	public int weatherType = Weather.RAIN;
	public float chance = 1;
	public float range = 100;
	float delay;
	
	bool currentActive;
	// Use this for initialization
	void Start () {
		
	}
	
	public void init(){
		// A disabled component gets no Update calls. Example: chance 0.3 leaves about 30% of zones
		// active, and chance 1 always does.
		enabled = (Random.value < chance);
		// Random delays of 0 to 5 seconds keep zones from all checking on the same frame.
		delay = Random.value*5;
		currentActive = false;
	}
	
	void OnDrawGizmosSelected ()
   {
       Gizmos.color = Color.blue;
       Gizmos.DrawWireSphere(transform.position, range);
   }
	
	// Update is called once per frame
	void Update () {
		if(delay <= 0){
			Vector3 diff = transform.position - Main.instance.activeMission.aircraft.transform.position;
			// Zeroing y ignores altitude, so range is a vertical cylinder.
			diff.y = 0;
			if(diff.magnitude <= range){
				Main.instance.weather.initWeather(weatherType);
				currentActive = true;
			}
			else if (currentActive){
				// On leaving, the mission's own weather stays if it matches this zone's; otherwise
				// the weather is set to CLEAR.
				if(Main.instance.activeMission.weather == weatherType){
				}
				else{
					Main.instance.weather.initWeather(Weather.CLEAR);
				}
				currentActive = false;
			}
			
			delay = 5;
		}
		else{
			delay -= Time.deltaTime;
		}
	}
}
