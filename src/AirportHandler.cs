using UnityEngine;

/// <summary>
/// Holds no state or behaviour; airport values live in AirportData.
/// </summary>
public class AirportHandler : MonoBehaviour
{
	
	// Use this for initialization
	private void Start () 
	{

	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
