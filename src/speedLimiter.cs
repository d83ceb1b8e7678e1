/*
 * Copies this object's forward and vertical speed limits onto the active mission's aircraft as
 * soon as that aircraft exists. It then disables itself so that Update stops running.
 */
using UnityEngine;

public class speedLimiter : MonoBehaviour
{
	public float speedFowardMax = 50;
    public float speedFowardMin = 40;
    public float speedUpMax = 20;
    public float speedUpMin = -20;
	
	void Start () 
    {
	    
	}
	
	void Update ()
    {
		if ((Main.instance.activeMission!=null)&&(Main.instance.activeMission.aircraft!=null))
        {
			Main.instance.activeMission.aircraft.maxFowardSpeed = speedFowardMax;
			Main.instance.activeMission.aircraft.minFowardSpeed = speedFowardMin;
			Main.instance.activeMission.aircraft.maxUpSpeed = speedUpMax;
			Main.instance.activeMission.aircraft.minUpSpeed = speedUpMin;
			enabled = false;			
		}
	}
}
