using UnityEngine;
using System;

/// <summary>
/// Serializable so its fields appear and can be set in the Unity inspector.
/// </summary>
[Serializable]
public class AVHouseAd
{
	public bool	HD;
	public bool active;
	public bool defaultAd;

	public int updateTime;
	
	public float x = 0.0f;
	public float y = 0.0f;
	
	public string	slotId;
	public string	adURL;
	public string	imageURL;

	public Texture2D image;
	
	/// <summary>
	/// Sent from the GameObject script when game object is clicked on.
	/// </summary>
	public void AdvertPressed ()
	{
		AVHouseAdInterface.OpenHouseAdUrl(adURL, slotId);
	}
}
