/*
 * Pickup ring. The first trigger entry plays the announcement, adds boost and adds value to the
 * mission's flight bonus, and any entry hides the ring. setup scales the ring and lifts it above
 * the highest terrain under it. init re-arms the ring and shows it again.
 */
using UnityEngine;

public class bonusRing : MonoBehaviour {
	public int value = 1;
	bool canPick = true;
	// Use this for initialization
	void Start () {
	
	}
	
	
	
	void OnTriggerEnter(Collider other){
		if(canPick){
			Main.instance.soundHandler.playAudio(Main.instance.soundHandler.announcement, Vector3.zero);
			Main.instance.activeMission.aircraft.addBoost(1);
			Main.instance.activeMission.flightBonus +=value;
			canPick = false;
		}
		// The ring hides on every entry, even one that gives no bonus.
		gameObject.SetActive(false);
	}
	
	public void setup(float scale, int _value){
		value = _value;
		transform.localScale = Vector3.one * scale;
		
		// Three sample points are spaced by scale along the right axis. Despite their names,
		// "middle" sits at -scale, "right" at the centre and "left" at +scale.
		Vector3 middle = transform.position - (transform.right * scale);
		Vector3 right = transform.position;
		Vector3 left = transform.position + (transform.right * scale);
		
		// Rays start at height 1000 and reach down 1000 units, so they sample terrain between 0
		// and 1000.
		right.y = middle.y = left.y = 1000;
		
		float midH = checkRaycast(middle, Vector3.down, 1000);
		float leftH = checkRaycast(left, Vector3.down, 1000);
		float rightH = checkRaycast(right, Vector3.down, 1000);
		float highest = Mathf.Max(midH, leftH, rightH);
		
		if(highest >= 1000){
			return;
		}
		
		// Example: highest 40 and scale 5 put the ring at y 50, over its centre point.
		right.y = highest + (scale*2);
		
		transform.position = right;
	}
	
	float checkRaycast(Vector3 start, Vector3 direction, float distance){
		RaycastHit hit;
		if(Physics.Raycast(start, direction, out hit, distance)){
			return hit.point.y;
		}
		// A miss counts as ground at height 0.
		return 0;
	}
	
	public void init(){
		canPick = true;
		gameObject.SetActive(true);
	}
	
	void OnDrawGizmos () {
		
	}
	void Update () {
	
	}
}
