/*
 * Drives the flight HUD texts and warnings. updateCatChat shows a chat line for five seconds and
 * plays the announcement sound. Update counts that timer down, hides the line, and mirrors
 * isCrashAlert onto the crash warning object. init resets these to hidden.
 */
using UnityEngine;


public class Hud : MonoBehaviour 
{
	public  const   int NORMAL = 0;
	public  const   int SCARED = 1;
	public  const   int ANNOUNCE = 2;

	public GameObject	groundLine;
	public GameObject	guideLine;
	public GameObject warningDisplay;
	public GameObject	crashWarning;

	public lockInterface	lockTarget;

	public	GameObject	landingGearObject;
	public	GameObject	missileButton;
	public	GameObject	airportHeightObject;
	public	GameObject	autoPilotBut;
	public 	GameObject	autoLand;

	public	Transform	airportGuide;
	public	Transform	aircraftGuide;

	public	tk2dSprite	marker;
	public	tk2dTextMesh	speedTxt;

	public	tk2dTextMesh	warningTxt;
	public	tk2dTextMesh	altitudeTxt;
	public	tk2dTextMesh	altitudeAirportTxt;
	public	tk2dTextMesh	landingGearStateTxt;
	public	tk2dTextMesh	catChatTxt;
	public	tk2dTextMesh	autoPilotTxt;

	public	tk2dTextMesh	missileText;

	public	tk2dTextMesh	returnBase;
	public	tk2dTextMesh	cameraTxt;

	/// <summary>
	/// Set from outside. Update shows or hides crashWarning only when this value differs from the
	/// last applied state.
	/// </summary>
	public	bool			isCrashAlert;
	private	bool			currentCrashState;

	private	float			catTimer;
	private	Vector3		chatPos;
	// Use this for initialization

	private void Start () 
	{

	}


	private void Awake()
	{
	}

	public void init()
	{
		catChatTxt.gameObject.SetActive(false);
		warningDisplay.SetActive(false);

		currentCrashState = isCrashAlert = false;
		crashWarning.SetActive(false);
	}

	public void updateCatChat(string txt,int state)
	{
		// A message is refused while more than 4 of its 5 seconds remain, so a new line cannot
		// replace one shown less than a second ago.
		if(catTimer < 4.0f)
		{
			catChatTxt.text = txt;
			catChatTxt.gameObject.SetActive(true);
			catTimer = 5.0f;

			Main.instance.soundHandler.playAudio(Main.instance.soundHandler.announcement,Vector3.zero);
		}
	}

	public void updateWarning(string txt)
	{
		warningTxt.text = txt;
		warningDisplay.SetActive(true);
	}

	private void Update () 
	{
		if(catTimer > 0.0f)
		{
			catTimer -= Time.deltaTime;
			if(catTimer <= 0.0f)
			{
				catChatTxt.gameObject.SetActive(false);
			}
		}

		if(currentCrashState != isCrashAlert)
		{
			// Applying only on change avoids calling SetActive every frame.
			currentCrashState = isCrashAlert;
			crashWarning.SetActive(currentCrashState);
		}
	}
}
