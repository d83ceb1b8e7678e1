/*
 * A lazily created singleton that loads the advert list from an XML feed, parses each ad element
 * into AdvertData and sets ready once the list is sorted. GetXMLFromServer reads the cached XML
 * under persistentDataPath and reuses it if it was saved on the same day of the month. Otherwise
 * it downloads after a two-second delay, saves a fresh cache and records the day in PlayerPrefs.
 * Sorting also rewrites the slot of adverts whose slot ids end in digits to the id without those
 * digits, and getAdverts matches against that slot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class InHouseAds : MonoBehaviour
{
	/// <summary>
	/// This guards DownloadXmlFromServer against overlapping runs.
	/// </summary>
	private bool m_IsDownloadingNewXML = false;
	
	public bool ready;
	
	/// <summary>
	/// LoadXmlFromCache sets this, and AdvertDisplay writes the cached images here.
	/// </summary>
	public string cachePath;
	private string xmlCacheFilePath;
	string m_XmlSrc = string.Empty;
	
	private static InHouseAds _instance;
	
	public List<AdvertData> adverts = new List<AdvertData>();
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public static InHouseAds instance
	{
		get
		{
			// Unity's overloaded == also treats a destroyed instance as null, so in that case a
			// new host object is created.
			if(_instance == null)
			{
				_instance = new GameObject().AddComponent<InHouseAds>();
				_instance.gameObject.name = "\\[T]/ [--InHouseAds--] \\[T]/";
			}
			
			return _instance;
		}
	}
	
	public void GetXMLFromServer ()
	{
		LoadXmlFromCache();
		
		// Only the day of the month is stored, so a cache saved on the same date of an earlier
		// month is also reused.
		if (m_XmlSrc == string.Empty || PlayerPrefs.GetInt("advertUpdate") != DateTime.Now.Day)
		{
			Debug.Log("download xml");
			StartCoroutine (DownloadXmlFromServer ());
		}
		else
		{
			ParseXmlFile();
			
			adverts.Sort(sort);
			
			ready = true;
		}
	}
	
	/// <summary>
	/// Returns a new list, so callers can keep it while adverts changes; the matches come in sorted
	/// order.
	/// </summary>
	public List<AdvertData> getAdverts(string slot)
	{
		List<AdvertData> temp = new List<AdvertData>();
		foreach(AdvertData ad in adverts)
		{
			if(ad.slot == slot)
			{
				temp.Add(ad);
			}
		}
		
		return temp;
	}
	
	//====================================================
	// LOAD XML FILE THAT CACHED LOCALLY
	//====================================================
	private void LoadXmlFromCache ()
	{
		cachePath = Path.Combine(Application.persistentDataPath, "HouseAds/");
		xmlCacheFilePath = Path.Combine (cachePath, "advertCache.xml");
		
		if (File.Exists(xmlCacheFilePath))
		{
			m_XmlSrc = File.ReadAllText(xmlCacheFilePath);
			
			Debug.Log("read local");
		}
	}
	
	//====================================================
	// DOWNLOAD HOUSE ADS XML FROM SERVER
	//====================================================
	
	private IEnumerator DownloadXmlFromServer ()
	{
		if (m_IsDownloadingNewXML)
		{
			yield break;
		}
		
		m_IsDownloadingNewXML = true;
			
		yield return new WaitForSeconds(2);
		
		yield return StartCoroutine(DownloadXML(GetUrlForCurrentPlatform()+"/true"));	
		
		// m_XmlSrc is replaced only when a download succeeds, so after a failed download any
		// cached text is parsed instead.
		if (m_XmlSrc != string.Empty)
		{
			ParseXmlFile();	
			
			adverts.Sort(sort);
			
			ready = true;
		}
		else
		{
			Debug.LogError("Advert XML source was empty! From link: "+GetUrlForCurrentPlatform()+"/true");
		}
		
		m_IsDownloadingNewXML = false;
	}
	
	/// <summary>
	/// Orders ids by their text without trailing digits, then by that number, so Icon2 comes before
	/// Icon10; when either id has no trailing number the two are compared as plain strings.
	/// </summary>
	private int sort(AdvertData a, AdvertData b)
	{
		int ai = extractInt(a.slotid);
		if(ai >= 0)
		{
			int bi = extractInt(b.slotid);
			if(bi >= 0)
			{
				string as_ = a.slotid.TrimEnd('0','1','2','3','4','5','6','7','8','9');
				string bs_ = b.slotid.TrimEnd('0','1','2','3','4','5','6','7','8','9');
				a.slot = as_;
				b.slot = bs_;
				int temp = as_.CompareTo(bs_);
				if(temp == 0)
				{
					return ai.CompareTo(bi);
				}
				else
				{
					return temp;
				}
			}
			else
			{
				return a.slotid.CompareTo(b.slotid);
			}
		}
		else
		{
			return a.slotid.CompareTo(b.slotid);
		}
	}
	
	/// <summary>
	/// Returns the whole string's value if it is an integer, otherwise the value of its trailing
	/// digits, or -1 when there are none; for Icon12 the loop adds 2*1 and then 1*10, giving 12.
	/// </summary>
	private int extractInt(string s)
	{
		int numPower = 0;
		
		int num = 0;
		
		if(int.TryParse(s, out num))
		{
			return num;
		}
		
		int i = s.Length;
		int power = 1;
		while(i > 0)
		{
			i--;
			
			int temp;
			if(int.TryParse(s.Substring(i,1), out temp))
			{
				num += temp*power;
				power *= 10;
				numPower++;
			}
			else 
			{
				i = 0;
				break;
			}
		}
		
		if(numPower > 0)
		{
			return num;
		}
		else return -1;
	}
	
	private void ParseXmlFile ()
	{
		StringReader stringReader = new StringReader (m_XmlSrc);			
		XmlReader reader = XmlReader.Create(stringReader);
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				// Ads whose adurl equals the package string used as the referral in
				// AVHouseAdInterface are skipped.
				if(reader.Name == "ad" && reader.GetAttribute("adurl") != "com.evratro.jetflight3d")
				{
					AdvertData ad = new AdvertData();
					ad.parse(reader);
					adverts.Add(ad);
				}
			}
		}
	}
	
	private string GetUrlForCurrentPlatform()
	{
		return "http://adserver.example/a/ad/30";
	}
		
	//====================================================
	// DOWNLOAD XML FROM GIVEN URL
	//====================================================
	private IEnumerator DownloadXML (String xmlURL)
	{
		// An empty base URL would leave only /true, so that string is rejected along with the
		// empty one.
		if (xmlURL != String.Empty && xmlURL != "/true")
		{
			WWW xmlDownload = new WWW(xmlURL);
			yield return xmlDownload;
			if (xmlDownload.error != null)
			{
				Debug.LogError ("Xml Download Error("+xmlURL+"): "+xmlDownload.error);
			}
			else
			{
				m_XmlSrc = System.Text.Encoding.UTF8.GetString(xmlDownload.bytes, 0, xmlDownload.bytes.Length);
				
				PlayerPrefs.SetInt("advertUpdate",DateTime.Now.Day);
				PlayerPrefs.Save();
			
				// cachePath and xmlCacheFilePath must already be set, which LoadXmlFromCache does
				// at the start of GetXMLFromServer.
				Directory.CreateDirectory(cachePath);
				File.WriteAllText (xmlCacheFilePath, m_XmlSrc);
				
				Debug.Log ("XML File saved locally to "+xmlCacheFilePath);
			}
		}
		else
		{
			Debug.LogError ("Xml download string was empty");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
