/*
 * Hides its object when anything enters its trigger, playing the announcement sound, or as soon as
 * the mission's aircraft leaves the NORMAL state.
 */
using UnityEngine;

public class LevelEndHide : MonoBehaviour
{
	
	// Use this for initialization
	private void Start () 
	{
	
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Main.instance.soundHandler.playAudio (Main.instance.soundHandler.announcement,Vector3.zero);
		gameObject.SetActive(false);
	}
	
	private void Update () 
	{	
		int newState = Main.instance.activeMission.aircraft.state;
		if(newState != Aircraft.NORMAL)
		{
			gameObject.SetActive(false);
		}
	}
}
