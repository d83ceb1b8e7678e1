/*
 * Shows the main menu and keeps the music and SFX labels in step with the SoundHandler volumes,
 * which it treats as on/off flags of 0 or 1. Start sets both labels and applies both volumes, and
 * each toggle flips its flag and then reapplies it through the matching update method.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public tk2dTextMesh musicText;
	public tk2dTextMesh sfxText;
	
	public DynamicAds ads;
	private bool first = true;
	// Use this for initialization
	void Start () {
		updateMusicDisplay();
		updateSfxDisplay();
	}
	public void init() {
		// refreshAdvert runs on every call except the first.
		if(first) first = false;
		else ads.refreshAdvert();
		gameObject.SetActive(true);
	}
	private void updateMusicDisplay() {
		// Only exactly 1 shows ON; any other value shows OFF.
		if(Main.instance.soundHandler.musicVol == 1.00f) {
			musicText.text = "Music: ON";			
		} else {
			musicText.text = "Music: OFF";
		}
		Main.instance.soundHandler.musicSource.volume = Main.instance.soundHandler.musicVol;
	}
	private void updateSfxDisplay() {
		if(Main.instance.soundHandler.sfxVol == 1.00f) {
			sfxText.text = "SFX: ON";			
		} else {
			sfxText.text = "SFX: OFF";
		}
		// The SFX volume is applied only to the lowWind source.
		Main.instance.soundHandler.lowWind.volume = Main.instance.soundHandler.sfxVol;
	}
	private void toggleMusic() {
		// Any value other than 0 is switched to 0; for example, 0.5 becomes 0.
		if(Main.instance.soundHandler.musicVol == 0.00f) {
			Main.instance.soundHandler.musicVol = 1.00f;
		} else {
			Main.instance.soundHandler.musicVol = 0.00f;
		}
		updateMusicDisplay();
	}
	private void toggleSfx() {
		if(Main.instance.soundHandler.sfxVol == 0.00f) {
			Main.instance.soundHandler.sfxVol = 1.00f;
		} else {
			Main.instance.soundHandler.sfxVol = 0.00f;
		}
		updateSfxDisplay();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
