/*
 * Rotates the adverts of one slot through a single AdvertDisplay child and keeps the next index in
 * PlayerPrefs, so the next launch shows the following advert. Update waits until InHouseAds is
 * ready, fetches the slot's adverts, and shows the default object only when there are none. After
 * that it rebuilds the icon whenever refreshAdvert raises the flag. When animated is set, a small
 * state machine scales this object from zero up to 105 percent and back once the icon's sprite
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicAds : MonoBehaviour
{
	private const int IDLE = 0;
	private const int OUT = 1;
	private const int IN = 2;
	private const int INIT = 3;
	
	public AdvertDisplay advertIcon;
	
	public string slot = "IconAdvert";
	
	public GameObject defaultAd;
	public string defaultPackage = "com.evratro.deerhunter4x4";
	
	public bool animated;
	
	private AdvertDisplay currentIcon;
	private int queue;
	
	private bool needInit = true;
	private bool needRefresh;
	
	private List<AdvertData> ads = new List<AdvertData>();
	
	private float timer;
	private int state;
	private float targetTimer = 0.2f;
	
	private Vector3 defaultSize;
	private Vector3 targetSize;
	
	private float initZ;
	
	// Use this for initialization
	void Start ()
	{
		queue = PlayerPrefs.GetInt("dynamicAdsQueue",0);
		
		if(defaultAd != null)
		{
			defaultAd.SetActive(true);
		}
	}
	
	void Awake()
	{
		initZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(needInit && InHouseAds.instance.ready)
		{
			ads = InHouseAds.instance.getAdverts(slot);
			if(defaultAd != null)
			{
				defaultAd.SetActive(ads.Count == 0);
			}
			refreshAdvert();
			needInit = false;
		}
		
		if(needRefresh)
		{
			if(ads.Count > 0)
			{
				if(currentIcon != null)
				{
					Destroy(currentIcon.gameObject);
				}
				currentIcon = Instantiate(advertIcon) as AdvertDisplay;
				currentIcon.gameObject.layer = gameObject.layer;
				currentIcon.transform.parent = transform;
				currentIcon.transform.localPosition = Vector3.zero;
				
				if(animated)
				{
					state = INIT;
					currentIcon.transform.localScale = Vector3.one;
				}
				else state = IDLE;
				
				// The stored index is wrapped first because the slot may now hold fewer adverts:
				// with 3 adverts and a stored 4, advert 4%3 = 1 is shown and 2 is saved.
				queue = queue%ads.Count;
				currentIcon.init(ads[queue]);
				queue = (queue+1)%ads.Count;
				PlayerPrefs.SetInt("dynamicAdsQueue",queue);
				PlayerPrefs.Save();
			}
			
			needRefresh = false;
		}
		
		switch(state)
		{
		case INIT:
			// This waits until the icon's sprite exists, then records the resting scale before
			// zeroing it.
			if(currentIcon.icon != null)
			{
				defaultSize = transform.localScale;
				targetSize = defaultSize*1.05f;
				
				transform.localScale = Vector3.zero;
			
				state = OUT;
			}
			break;
		case OUT:
			// The grow phase lasts 0.2 s and the shrink phase 0.1 s; targetTimer is switched at
			// each change and set back to 0.2 for the next run.
			if(timer >= targetTimer)
			{
				targetTimer = 0.1f;
				timer = 0;
				state = IN;
			}
			else
			{
				timer += Time.deltaTime;
			
				// On the last frame timer/targetTimer can go above 1, and Vector3.Lerp clamps it.
				transform.localScale = Vector3.Lerp(Vector3.zero, targetSize, timer/targetTimer);
			}
			break;
		case IN:
			if(timer >= targetTimer)
			{
				targetTimer = 0.2f;
				timer = 0;
				state = IDLE;
			}
			else
			{
				timer += Time.deltaTime;
			
				transform.localScale = Vector3.Lerp(targetSize, defaultSize, timer/targetTimer);
			}
			break;
		default: break;
		}
	}
	
	private void openDefaultLink()
	{
		Application.OpenURL("market://details?id="+defaultPackage);
	}
	
	public void refreshAdvert()
	{
		needRefresh = true;
	}
}
