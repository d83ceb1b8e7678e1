using UnityEngine;
using System.Xml;
using System.Globalization;

public class AdvertData
{
	public int updateTime;
	public string slotid;
	public string adURL;
	public string imgURL;
	public bool hd;
	public float x;
	public float y;
	public int active;
	
	public string slot;
	
	void Start ()
	{	
	}
	
	public void parse(XmlReader data)
	{
		// int.Parse and float.Parse throw if an attribute is missing or malformed, which stops the
		// parse of the whole file.
		updateTime = int.Parse(data.GetAttribute("updatetime")); 
		slotid = data.GetAttribute("slotid"); // also used as unique file name for the cached image
		adURL = data.GetAttribute("adurl"); // setting the data.GetAttribute("adurl") as the adURL for this advert
		imgURL = data.GetAttribute("imgurl"); // used to source the .png for the button for this advert
		// Only the exact lower-case string "true" counts; anything else, including a missing
		// attribute, gives false.
		hd = (data.GetAttribute("hd") == "true");
		x = float.Parse(data.GetAttribute("x"), CultureInfo.InvariantCulture);
		y = float.Parse(data.GetAttribute("y"), CultureInfo.InvariantCulture);
		active = int.Parse(data.GetAttribute("active"));
		
		// Starts equal to slotid; InHouseAds.sort later strips trailing digits so "IconAdvert3"
		// becomes slot "IconAdvert".
		slot = slotid;
	}
	
	void Update ()
	{
	}
}
