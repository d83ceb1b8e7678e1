/*
 * Base for lockable enemies. destroy removes both the lock marker and the enemy itself.
 * initKillCam lowers the player's gear if it is up, then points the mission's kill camera at this
 * enemy from a random spot.
 */
using UnityEngine;


public class Enemy : MonoBehaviour {

	public	const	int	DUMB = 0;
	public	const	int	EVADE = 1;
	public	const	int	BASIC = 2;
	public	const	int	OK = 3;
	public	const	int	GOOD = 4;
	public	const	int	ELITE = 5;
	public	const	int	LEGENDARY = 6;
	public	const	int	TURRET = 7;

	public	lockInterface	lockObject;
	public	int				health = 1;
	public	bool			isLocked = false;

	// Use this for initialization
	private void Start () 
	{
	
	}

	public	virtual	void	destroy()
	{
		Destroy(lockObject.gameObject);
		Destroy(gameObject);
	}

	public	virtual	void	initKillCam()
	{
		if(!Main.instance.activeMission.aircraft.wheelIsDown())
		{
			Main.instance.activeMission.aircraft.landingGearToggle();
		}

		Vector3	pos = Random.insideUnitSphere;
		pos.y = 0.0f;

		Main.instance.activeMission.killCamMode = true;
		// The horizontal offset is up to 15 units out, and the integer height is 5 to 14, since
		// the upper bound is excluded.
		Main.instance.activeMission.killPos = (pos * 15.0f)+ (Vector3.up * Random.Range(5,15));
		Main.instance.activeMission.killCam = transform;
	}

	private void Update () 
	{
	
	}
}
