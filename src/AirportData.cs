/*
 * Works out, once at start, a chain of four approach points that run out from spawnPos along its
 * forward direction. The spacing is scaled by the distance between spawnPos and anchor, and each
 * point then gets its own height offset. If the two transforms sit at the same spot, all points
 * collapse onto or above the spawn.
 */
using UnityEngine;

public class AirportData : MonoBehaviour 
{
	public Transform spawnPos;
	public Transform anchor;
	public	string	locationName;

	public	int	difficulty;
	public	int	airportID;

	public	Vector3	land;
	public	Vector3 drop;
	public	Vector3	align;
	public	Vector3 pos;

	public	float	landAdded;
	public	float	dropAdded;
	public	float	alignAdded;
	public	float	posAdded;
	public	float	posDistance = 10.0f;
	

	
	private void Start ()
	{
		gameObject.isStatic = true;
		Vector3 diff = spawnPos.position - anchor.position;

		float power = diff.magnitude;
		if(power > 0.0f)
		{
			// Example with power 10 and posDistance 10: land is 20 ahead, drop 70 ahead and 7.5
			// up, align 140 ahead and 47.5 up, pos 240 ahead and 47.5 up.
			land = (spawnPos.position + (spawnPos.forward * power * 2.0f));
			drop = land + (spawnPos.forward * power * 5.0f) + (Vector3.up * (power * 0.75f));
			align = drop + (spawnPos.forward * power * 7.0f) + (Vector3.up * (power * 4.0f));
			pos = align + (spawnPos.forward * power * posDistance);

			land.y += landAdded;
			drop.y += dropAdded;
			align.y += alignAdded;
			pos.y += posAdded;
		}
		else
		{
			land = spawnPos.position;
			// With no spacing to scale by, drop is a fixed 20 units above the spawn and align and
			// pos share that point.
			drop = land + Vector3.up * 20.0f;
			align = drop;
			pos = drop;


		}
	}

	private void OnDrawGizmos()
	{
		 
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
