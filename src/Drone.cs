using UnityEngine;

/// <summary>
/// Adds nothing to Aircraft besides a log line on init.
/// </summary>
public class Drone : Aircraft
{

	// Use this for initialization
	private void Start () 
	{
	
	}
	
	public override void customInit()
	{
		Debug.Log ("inited drone");
		base.customInit ();
	}


	// Update is called once per frame
	private void Update () 
	{
	
	}
}
