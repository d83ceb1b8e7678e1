using UnityEngine;

/// <summary>
/// Holds the two virtual pads that setupGameScreen resets.
/// </summary>
public class GamePad : MonoBehaviour 
{

	public	VPad	leftPad;
	public	VPad	rightPad;

	// Use this for initialization
	private void Start () 
	{
	
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
