/*
 * Builds a scrollable two-column grid of the IconAdvert slot's adverts the first time init runs
 * while InHouseAds is ready. When the feed isn't ready or has no icons, it opens a marketplace
 * publisher search instead. Vertical touch drags move the holder between the bottom and top limits
 * worked out at build time. A drag beyond a small threshold marks the touch as a scroll and turns
 * off launching on every button; the next touch turns it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreGamesPage : MonoBehaviour
{
	public AdvertDisplay advertIcon;
	
	public Transform anchor;
	public GameObject holder;
	
	public tk2dSprite bg;
	
	private List<AdvertDisplay> buttons = new List<AdvertDisplay>();
	
	private float top;
	private float bottom;
	
	private bool ready;
	
	private bool shouldInit = true;
	
	private int touchID = -1;
	
	private bool canLaunch = true;
	private bool targetLaunch = true;
	
	// Use this for initialization.
	void Start ()
	{	
		// The background is scaled to twice the anchor's offset on each axis, with x negated.
		bg.transform.localScale = new Vector3(-anchor.position.x*2f,anchor.position.y*2f,1);
	}
	
	public void init()
	{
		if(InHouseAds.instance.ready)
		{
			gameObject.SetActive(true);
			
			canLaunch = true;
			
			if(shouldInit)
			{	
				List<AdvertData> adverts = InHouseAds.instance.getAdverts("IconAdvert");
				
				for(int i = 0; i < adverts.Count; i++)
				{
					// Column x is -2 or 2, and rows step down 3 units from -2, so the fifth advert
					// (i=4) lands at (-2, -8).
					float xpos = (i%2)*4-2;
					float ypos = -2+Mathf.FloorToInt(i/2)*-3;
					
					AdvertDisplay icon = Instantiate(advertIcon) as AdvertDisplay;
					icon.gameObject.layer = holder.layer;
					icon.transform.parent = holder.transform;
					icon.transform.localPosition = new Vector3(xpos,ypos,-1);
					icon.init(adverts[i]);

					buttons.Add(icon);
				}
				
				ready = adverts.Count > 0;
				
				bottom = holder.transform.position.y;
				// The scroll range is 3 units per row plus 1, less twice the start height, and
				// never negative; 5 adverts with bottom at 0 give 3 rows and a range of 10.
				float size = Mathf.Max(0,Mathf.CeilToInt(adverts.Count/2f)*3+1-(bottom*2f));
				top = bottom+size;
				
				shouldInit = false;
				
				holder.gameObject.GetComponent<tk2dCameraAnchor>().enabled = false;
			}
			
			if(ready)
			{	
				gameObject.SetActive(true);
				holder.SetActive(false);
				StartCoroutine(showPanel());
			}
			else
			{
				Application.OpenURL("market://search?q=pub:EVRATRO.COM");
			}
		}
		else
		{
			Application.OpenURL("market://search?q=pub:EVRATRO.COM");
		}
	}
	
	private IEnumerator showPanel()
	{
		yield return Input.touchCount>0;
			
		holder.SetActive(true);
	}
	
	private void setLaunchable(bool doLaunch)
	{
		for(int i = 0; i < buttons.Count; i++)
		{
			buttons[i].launchable = doLaunch;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		int temp = Input.touchCount;
		if(temp > 0)
		{
			while(temp > 0)
			{
				temp--;
				Touch touch = Input.touches[temp];
				switch(touch.phase)
				{
				case TouchPhase.Began	: 
					if(touchID == -1)
					{
						touchID = touch.fingerId;
						targetLaunch = true;
						// Setting temp to 0 ends the scan once the tracked touch has been handled.
						temp = 0;
					}
					break;
				case TouchPhase.Moved	: 
					if(touchID == touch.fingerId)
					{
						if(targetLaunch)
						{
							if(Mathf.Abs(touch.deltaPosition.y) > 0.5f)
							{
								targetLaunch = false;
							}
						}
						Vector3 pos = holder.transform.position;
						// The drag distance is scaled by deltaTime and clamped to the range from
						// bottom to top.
						pos.y = Mathf.Clamp(pos.y+(touch.deltaPosition.y*Time.deltaTime),bottom,top);
						holder.transform.position = pos;
						temp = 0;
					}
					break;
				case TouchPhase.Ended	:
					if(touchID == touch.fingerId)
					{
						touchID = -1;
						temp = 0;
					}
					break;
				}
			}
		}
		else
		{
			// With no touches at all, the tracked finger is cleared.
			touchID = -1;
		}
		
		if(targetLaunch != canLaunch)
		{
			canLaunch = targetLaunch;
			setLaunchable(canLaunch);
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SetActive(false);
		}
	}
}
