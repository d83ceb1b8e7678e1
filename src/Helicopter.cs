/*
 * Spins the helicopter's rotors every frame until a ground crash stops them. It marks itself as
 * vertical take-off with fixed, lowered wheels.
 */
using UnityEngine;


public class Helicopter : Aircraft 
{

	public	Transform		topRotor;
	public	Transform		sideRotor;
	private	bool			updateRotors = true;

	private void Start () 
	{
		isVotl = true;
		fixedWheel = wheelDown = true;

		aircraftType = 0;
	}

	private void Update () 
	{
		if(updateRotors)
		{
			// The top rotor spins at 600 degrees per second plus 10 for each unit of speed.
			topRotor.Rotate(Vector3.up * ((rigidbody.velocity.magnitude * 10.0f) + 600.0f) * Time.deltaTime);
			sideRotor.Rotate(Vector3.right * 600.0f * Time.deltaTime, Space.Self);
		}

	}

	public override void customCrashGround()
	{
		updateRotors = false;

		base.customCrashGround ();
	}
}
