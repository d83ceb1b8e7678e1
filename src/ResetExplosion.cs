using UnityEngine;

public class ResetExplosion : MonoBehaviour
{
	private ParticleSystem Explosion;
	private float TimeElapsed;
	
	// Use this for initialization
	void Start ()
	{
		// Throws at start if no object named "Explosion" exists.
		Explosion = GameObject.Find("Explosion").GetComponent<ParticleSystem>();
	}
	
	void PlayExplosion()
	{
		if(Explosion != null)
		{
			Explosion.Play();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		TimeElapsed += Time.deltaTime;
		
		// Replays the explosion every two seconds, resetting the timer to zero.
		if(TimeElapsed > 2.0f)
		{
			TimeElapsed = 0;
			PlayExplosion();
		}
	}
}
