/*
 * Plays background music on one shared AudioSource and one-shot sound effects on temporary
 * objects, and can attach configured AudioSources to other objects. Music volume comes from
 * musicVol and effect volume from sfxVol, which also decides whether effects play at all.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour {

	public			AudioSource lowWind;
	public			AudioClip engineExplode;
	public			AudioClip aircraftExplode;
	public			AudioClip missileLaunch;
	public 			AudioClip[] impacts;
	public			AudioClip announcement;
	public			AudioClip lockBeep;
	public			AudioClip catNormal, catScared;
	public			AudioClip waterImpact;
	public			AudioClip alarm;
	public			AudioClip landingGear;
	public			AudioClip touchDown;
	public			AudioClip gameNormalMusic, gameDangerMusic, menuMusic;
	public			AudioSource musicSource;

	public float sfxVol = 1, musicVol = 1;
	
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Passing null stops and clears the music. Passing the clip already assigned does nothing, so
	/// the track does not restart. A different clip replaces it and plays at musicVol.
	/// </summary>
	public void playMusic(AudioClip music){
		if(music == null){
			musicSource.Stop();
			musicSource.clip = null;
		}
		else{
			if(musicSource.clip != music){
				musicSource.clip = music;
				musicSource.volume = musicVol;
				musicSource.Play();
			}
		}
	}
	
	public void playAudio(AudioClip clip, Vector3 pos){
		if(clip != null){
			// Effects play only when sfxVol is exactly 1, so a value such as 0.5 plays nothing
			// rather than playing quietly.
			if(sfxVol == 1){
				// Each call creates a throwaway object at pos that is destroyed after clip.length
				// seconds, so it is removed once playback ends.
				GameObject obj = new GameObject(clip.name, typeof(AudioSource));
				
				obj.transform.position = pos;
				AudioSource audio = obj.GetComponent<AudioSource>();
				audio.dopplerLevel = 0;
				audio.maxDistance = (800);
				audio.rolloffMode = AudioRolloffMode.Linear;
				
				audio.clip = clip;
				audio.Play();
				
				Destroy(obj, clip.length);
			}
		}
	}
	
	/// <summary>
	/// Adds a new AudioSource on every call, so two calls on one object leave two sources. The
	/// method does not call Play.
	/// </summary>
	public AudioSource setAudioSource(AudioClip clip, GameObject obj){
		AudioSource audio = obj.AddComponent<AudioSource>();
		
		audio.clip = clip;
		audio.dopplerLevel = 0;
		audio.volume = sfxVol;
		return audio;
	}
	
	void Update () {
		
	}
}
