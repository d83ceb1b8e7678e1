/*
 * Holds the weather particle effects and switches them by mode. While enabled, it keeps them 10
 * units in front of the game camera. initWeather resets everything first, so only the chosen
 * effect emits.
 */
using UnityEngine;

public class Weather : MonoBehaviour {
	/// <summary>
	/// Mode values shared with WeatherPoint.weatherType and the mission's weather.
	/// </summary>
	public const int CLEAR = 0;
	public const int RAIN = 1;
	public const int SNOW = 2;
	public const int SAND = 3;
	
	public ParticleEmitter rain;
	public ParticleSystem sand;
	
	
	bool weatherEnabled;
	
	
	
	bool forceShake;
	
	// Use this for initialization
	void Start () {
	}
	
	void resetWeather(){
		rain.emit = false;
		sand.enableEmission = false;
		
		// Reset turns following on; only CLEAR turns it off. An unknown mode keeps following with
		// nothing emitting.
		weatherEnabled = true;
		forceShake = false;
	}
	
	public void initWeather(int weatherMode){
		resetWeather();
		switch(weatherMode){
			case RAIN:
				rain.emit = true;
				break;
			
			// SNOW and SAND both use the sand particle system.
			case SNOW:
				forceShake = true;
				sand.enableEmission = true;
				break;
			case SAND:
				forceShake = true;
				sand.enableEmission = true;
				break;
			
			case CLEAR:
				weatherEnabled = false;
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(weatherEnabled){
			transform.position = Main.instance.gameCam.transform.position + Main.instance.gameCam.transform.forward*10;
		}
	}
}
