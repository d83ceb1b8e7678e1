/*
 * Launches a player missile from this anchor toward the active mission's target. It then hides
 * display and waits four seconds before showing it again and setting the HUD missile text to
 * READY.
 */
using UnityEngine;

public class missileAnchorHandler : MonoBehaviour
{
	private float timer = 0;
	private float reloadTimer = 4;
	private bool needReload;

	public GameObject display;

	void Start () 
    {
	
	}
	
	/// <summary>
	/// Does not check canFire itself; calling it during a reload restarts the four-second wait.
	/// </summary>
	public void fire()
    {
		missileHandler mh = Instantiate(Main.instance.missile,transform.position,transform.rotation) as missileHandler;
        mh.init(Main.instance.activeMission.getTarget(), Main.instance.activeMission.aircraft.rigidbody.velocity.magnitude, 300, true);
        mh.turnSpeed = 90f;

		display.SetActive(false);
		timer = 0;
		needReload = true;
	}

    public bool canFire()
    {
        return (!needReload);
    }
	
	void Update () 
    {
		if (needReload)
        {
			if (timer >= reloadTimer)
            {
				Main.instance.gameScreen.HUD.missileText.text = "READY";
				needReload = false;
				display.SetActive(true);
				timer = 0;
			}
            else 
            {
				timer += Time.deltaTime;
			}
		}
	}
}
