/*
 * Shows one advert as a tappable tk2d sprite built from its image, taking that image from a PNG
 * cache in the InHouseAds cache folder or else downloading it and writing the cache. init only
 * stores the advert and raises a flag, and the next Update starts the loading coroutine. Both load
 * paths end in imageLoad, which replaces any earlier sprite and points the button's message at
 * openLink, which acts only while launchable is true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class AdvertDisplay : MonoBehaviour
{
	private AdvertData ad;
	
	private Texture2D image;
	private bool needToLoad;
	
	public GameObject icon;
	public bool launchable = true;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	public void init(AdvertData ad)
	{
		this.ad = ad;
		
		// Update clears this flag before starting the coroutine, so each init starts one load.
		needToLoad = true;
	}
	
	private IEnumerator loadImage()
	{
		image = GetLocalImage();
		if (image == null)
		{
			yield return StartCoroutine(DownloadImageToAdvert());
		}
		else
		{
			imageLoad();
		}
	}
	
	private void imageLoad()
	{	
		if(icon != null)
		{
			// The sprite collection made for the previous texture is destroyed along with the
			// sprite, so repeated loads don't leave collections behind.
			Destroy(icon.GetComponent<tk2dSprite>().Collection.gameObject);
			Destroy(icon.gameObject);
		}
		// The pivot is the image centre, and at 100 pixels per meter a 200x200 image becomes a 2x2
		// unit sprite.
		icon = tk2dSprite.CreateFromTexture(image, tk2dSpriteCollectionSize.PixelsPerMeter(100), new Rect(0, 0, image.width, image.height), new Vector2(image.width / 2, image.height / 2));
		icon.transform.parent = transform;	
		icon.transform.localScale = Vector3.one;
		icon.layer = gameObject.layer;
		
		icon.transform.localPosition = Vector3.back;
		
		// Parenting the collection here means destroying this object also removes it.
		icon.GetComponent<tk2dSprite>().Collection.transform.parent = transform;
		
		icon.AddComponent<tk2dButton>();
		tk2dButton button = icon.GetComponent<tk2dButton>();
		button.targetScale = 0.99f;
		
		button.targetObject = gameObject;
		// tk2dButton sends this message to this object, which reaches the private openLink.
		button.messageName = "openLink";
		
		needToLoad = false;
	}
	
	private void openLink()
	{
		if(launchable)
		{
			Debug.Log(ad.adURL + " " + ad.slotid);
			Application.OpenURL("market://details?id="+ad.adURL);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(needToLoad)
		{
			needToLoad = false;
			StartCoroutine(loadImage());
		}
	}
	
	//====================================================
	// DOWNLOADING NEW IMAGE FOR ADVERT TO DISPLAY
	//====================================================
	private IEnumerator DownloadImageToAdvert()
	{
		WWW imageDownload = new WWW(ad.imgURL);
		
		yield return imageDownload;
		
		if (imageDownload.error != null)
		{
			Debug.LogError("Image Download error: "+imageDownload.error);
		}
		else
		{
			// LoadImageIntoTexture resizes this 0x0 texture to the size of the downloaded image.
			image = new Texture2D (0, 0, TextureFormat.ARGB32, false);
			
			imageDownload.LoadImageIntoTexture (image);
			
			String cacheFile = GetCacheFilePath();
			if (cacheFile != null)
			{
				Directory.CreateDirectory(InHouseAds.instance.cachePath);
				FileStream cache = new FileStream(cacheFile, FileMode.Create);
				BinaryWriter w = new BinaryWriter(cache);
				w.Write(image.EncodeToPNG());
				w.Close();
				cache.Close();
			}
			else
			{
				Debug.LogError("Invalid slot id for cached image: "+ad.slotid);
			}
		}
		
		// This runs only when GetLocalImage returned null, so after a download error image is
		// still null and no sprite is built.
		if (image != null)
		{
			imageLoad();
		}
		
		imageDownload.Dispose ();
		imageDownload = null;
		
		System.GC.Collect ();
		
		yield break;
	}
	
	//====================================================
	// CHECK IF AD IMAGE ALREADY CACHED LOCALLY
	//====================================================
	private Texture2D GetLocalImage ()
	{
			String path = GetCacheFilePath();
			if(path != null && File.Exists(path))
			{
				var data = File.ReadAllBytes(path);
				var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				tex.LoadImage(data);

				// Textures of 20 pixels or less on either side count as unreadable, so the advert
				// falls back to downloading.
				if (tex != null && tex.width>20 && tex.height>20)
				{
					return tex;
				}
				else
				{
					Debug.LogError("AVHouseAdManager.GetLocalImage() - Error loading image: "+path);
				}
			}
		
		return null;
	}
	
	// Full path of the cached image for this advert, or null if it would lie outside the cache folder.
	private String GetCacheFilePath ()
	{
		String folder = Path.GetFullPath(InHouseAds.instance.cachePath);
		String path = Path.GetFullPath(Path.Combine(folder, ad.slotid+".png"));
		if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !folder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			folder += Path.DirectorySeparatorChar;
		}
		// The separator is appended first so that a sibling folder sharing the prefix, such as
		// HouseAdsX, can't match; a slot id like ../x resolves outside the folder and gives null.
		return path.StartsWith(folder, StringComparison.Ordinal) ? path : null;
	}
}
