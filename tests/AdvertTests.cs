/*
 * Tests the house adverts end to end. Server points HttpClient's process-wide default proxy at
 * AdServer, which answers the game's adserver.example requests from files in a folder. Cached
 * instead fills the advert cache and today's update day. Each test builds the demo scene or starts
 * the game, drives it through the GameTest helpers, then checks InHouseAds, the cache files and
 * the printed output and errors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>House adverts, served by the advert-server stand-in through the proxy setting, or from the cache.</summary>
public class AdvertTests : GameTest
{
	/// <summary>
	/// Four adverts. IconAdvert10 comes before IconAdvert2 so the slot sort shows, and Banner's x
	/// of 1.5 feeds the number-parsing checks. The IconAdvert3 entry names com.evratro.jetflight3d,
	/// which the first test expects to be left out of the three adverts.
	/// </summary>
	const string Ads = "<ads>"
		+ "<ad updatetime=\"1\" slotid=\"IconAdvert10\" adurl=\"com.example.ten\" imgurl=\"http://adserver.example/img/ten.png\" hd=\"true\" x=\"0\" y=\"0\" active=\"1\"/>"
		+ "<ad updatetime=\"1\" slotid=\"Banner1\" adurl=\"com.example.banner\" imgurl=\"http://adserver.example/img/banner.png\" hd=\"false\" x=\"1.5\" y=\"2\" active=\"1\"/>"
		+ "<ad updatetime=\"1\" slotid=\"IconAdvert2\" adurl=\"com.example.two\" imgurl=\"http://adserver.example/img/two.png\" hd=\"false\" x=\"0\" y=\"0\" active=\"1\"/>"
		+ "<ad updatetime=\"1\" slotid=\"IconAdvert3\" adurl=\"com.evratro.jetflight3d\" imgurl=\"http://adserver.example/img/own.png\" hd=\"false\" x=\"0\" y=\"0\" active=\"1\"/>"
		+ "</ads>";

	string Cache { get { return Path.Combine(data, "HouseAds"); } }

	/// <summary>
	/// A blank square image of the given side. 64 is the size the icon tests accept; 16 and 32
	/// pixel ones mark an image that must be refetched or must not be used.
	/// </summary>
	static byte[] Png(int size) { return new Texture2D(size, size, TextureFormat.ARGB32, false).EncodeToPNG(); }

	/// <summary>Serves the advert list and 64-pixel images from a folder, reached through the proxy setting.</summary>
	sealed class Server : IDisposable
	{
		readonly TcpListener listener;
		/// <summary>
		/// Taken before the constructor replaces it, so Dispose can put back the process-wide
		/// proxy.
		/// </summary>
		readonly IWebProxy proxy = HttpClient.DefaultProxy;

		public Server(string folder, string ads)
		{
			// The list sits at a/ad/30/true, the path the game requests. AdServer serves by path
			// alone, so the host in the advert URLs does not matter.
			Directory.CreateDirectory(Path.Combine(folder, "a", "ad", "30"));
			File.WriteAllText(Path.Combine(folder, "a", "ad", "30", "true"), ads);
			Directory.CreateDirectory(Path.Combine(folder, "img"));
			foreach (string name in new[] { "ten", "two", "banner" }) File.WriteAllBytes(Path.Combine(folder, "img", name + ".png"), Png(64));
			listener = AdServer.Start(folder, 0);
			// Port 0 lets the listener take a free port, read back from its endpoint. WWW builds a
			// new HttpClient for each request, so every download made after this goes through this
			// proxy.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		}

		public void Dispose()
		{
			HttpClient.DefaultProxy = proxy;
			listener.Stop();
		}
	}

	void Cached(string ads, params string[] images)
	{
		Directory.CreateDirectory(Cache);
		File.WriteAllText(Path.Combine(Cache, "advertCache.xml"), ads);
		// Today's day of the month as advertUpdate makes the cache count as fresh, so the list is
		// read locally. This overwrites any saved preferences file.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "advertUpdate=" + DateTime.Now.Day + "\n");
		foreach (string slot in images) File.WriteAllBytes(Path.Combine(Cache, slot + ".png"), Png(64));
	}

	[Fact]
	public void TheListComesFromTheServerIsCachedParsedAndSortedBySlot()
	{
		using (new Server(Path.Combine(data, "server"), Ads))
		{
			Scene.BuildDemo();
			Run("frames 99");
			Assert.False(InHouseAds.instance.ready);
			Assert.True(FramesUntil(() => InHouseAds.instance.ready, 5));
		}
		Assert.Equal(Ads, File.ReadAllText(Path.Combine(Cache, "advertCache.xml")));
		Assert.Contains("advertUpdate=" + DateTime.Now.Day, Saved());
		Assert.Equal(3, InHouseAds.instance.adverts.Count);
		// Sorted by the number after the prefix: 2 comes before 10, where an ordinal string sort
		// would put IconAdvert10 first.
		Assert.Equal(new[] { "IconAdvert2", "IconAdvert10" }, InHouseAds.instance.getAdverts("IconAdvert").ConvertAll(a => a.slotid));
		AdvertData banner = InHouseAds.instance.getAdverts("Banner")[0];
		Assert.Equal(1.5f, banner.x);
		Assert.False(banner.hd);
		Assert.Contains("READY: True\nads: 3", Output);
	}

	[Fact]
	public void TheDaysCacheIsReadWithoutTheServerAndAnOldOneIsFetchedAgainOrKeptWhenTheServerFails()
	{
		Cached(Ads);
		// This culture uses a comma decimal separator and a period group separator, so parsing 1.5
		// under it would give 15. The 1.5 check therefore shows the list is parsed independently
		// of culture. The culture is restored after the first frame.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		Scene.BuildDemo();
		Run("frames 1");
		CultureInfo.CurrentCulture = culture;
		Assert.True(InHouseAds.instance.ready);
		Assert.Equal(1.5f, InHouseAds.instance.getAdverts("Banner")[0].x);
		Assert.Contains("read local", Output);

		string later = Path.Combine(data, "later");
		Directory.CreateDirectory(later);
		Directory.Move(Cache, Path.Combine(later, "HouseAds"));
		// A different day, so the moved cache counts as old. Day % 28 + 1 maps 5 to 6 and 28 to 1,
		// and never equals the current day.
		File.WriteAllText(Path.Combine(later, "PlayerPrefs.txt"), "advertUpdate=" + (DateTime.Now.Day % 28 + 1) + "\n");
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", later);
		Scene.BuildDemo();
		// No Server runs in this test, so the fetch is expected to fail. The error is logged, and
		// the old cache still makes the list ready.
		Run("frames 99");
		Assert.False(InHouseAds.instance.ready);
		Run("frames 5");
		Assert.Contains("Xml Download Error", Errors);
		Assert.True(InHouseAds.instance.ready);
	}

	[Fact]
	public void TheRotatingAdvertShowsTheNextAdvertEachRefreshPopsInAndOpensItsStoreLink()
	{
		Cached(Ads, "IconAdvert2", "IconAdvert10");
		demo scene = Scene.BuildDemo();
		// The rotating advert pops in: its scale drops to 0, overshoots past 1, then settles at 1.
		Assert.True(FramesUntil(() => scene.dynamicAds.transform.localScale.x == 0, 5));
		Assert.False(scene.dynamicAds.defaultAd.activeSelf);
		Assert.Contains("dynamicAdsQueue=1", Saved());
		Assert.True(FramesUntil(() => scene.dynamicAds.transform.localScale.x > 1, 15));
		Assert.True(FramesUntil(() => scene.dynamicAds.transform.localScale.x == 1, 10));
		Run("tap Sprite");
		Assert.Contains("OpenURL market://details?id=com.example.two", Output);

		// Space moves on to IconAdvert10. After Refresh Advert the queue wraps back to
		// IconAdvert2, so its link has been opened twice, counted as the split's pieces minus one.
		Run("key Space", "frames 2", "tap Sprite");
		Assert.Contains("OpenURL market://details?id=com.example.ten", Output);
		Run("click Refresh Advert", "frames 2", "tap Sprite#1");
		Assert.Equal(2, Output.Split("id=com.example.two").Length - 1);
	}

	[Fact]
	public void WithNoAdvertForItsSlotTheDefaultAdvertShowsAndOpensItsLink()
	{
		Cached("<ads></ads>");
		Scene.BuildDemo();
		Run("frames 2", "tap DefaultAdvert");
		Assert.Contains("OpenURL market://details?id=com.evratro.deerhunter4x4", Output);
		Assert.False(Shown("AdvertIcon(Clone)"));
	}

	[Fact]
	public void IconImagesComeFromTheCacheElseAreDownloadedAndCachedAndTooSmallOnesAreFetchedAgain()
	{
		Cached(Ads, "IconAdvert10");
		// IconAdvert2 is cached at 16 pixels, too small, so it must be fetched again at 64.
		File.WriteAllBytes(Path.Combine(Cache, "IconAdvert2.png"), Png(16));
		using (new Server(Path.Combine(data, "server"), Ads))
		{
			Main main = StartGame(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
			// Written after start. If IconAdvert10 were downloaded rather than read from the
			// cache, its icon would be 32 pixels and fail the width check below.
			File.WriteAllBytes(Path.Combine(data, "server", "img", "ten.png"), Png(32));
			Run("tap MoreGamesButton", "frames 2");
		}
		Assert.Contains("Error loading image", Errors);
		Texture2D two = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		two.LoadImage(File.ReadAllBytes(Path.Combine(Cache, "IconAdvert2.png")));
		Assert.Equal(64, two.width);
		Assert.Equal(2, Main.instance.moreGames.holder.transform.childCount);
		foreach (AdvertDisplay icon in UnityEngine.Object.FindObjectsOfType<AdvertDisplay>())
			Assert.Equal(64, icon.icon.GetComponent<tk2dSprite>().Collection.texture.width);
	}

	[Fact]
	public void ASlotIdThatEscapesTheCacheFolderIsNotWritten()
	{
		using (new Server(Path.Combine(data, "server"), Ads))
		{
			StartGame();
			AdvertDisplay icon = UnityEngine.Object.Instantiate(Main.instance.moreGames.advertIcon);
			// Seen from the HouseAds folder, ../IconAdvert10 would land in the data folder itself,
			// where the file is checked to be absent. The icon is still expected to appear.
			icon.init(new AdvertData { slotid = "../IconAdvert10", imgURL = "http://adserver.example/img/ten.png" });
			Run("frames 2");
			Assert.NotNull(icon.icon);
		}
		Assert.Contains("Invalid slot id for cached image: ../IconAdvert10", Errors);
		Assert.False(File.Exists(Path.Combine(data, "IconAdvert10.png")));
	}

	[Fact]
	public void TheMoreGamesPageLaysOutIconsScrollsWithinBoundsTellsTapFromDragAndClosesOnEscape()
	{
		Cached(Ads, "IconAdvert2", "IconAdvert10");
		StartGame(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		Run("tap MoreGamesButton", "frames 1");
		Assert.True(Shown("Icons"));
		Transform holder = Main.instance.moreGames.holder.transform;
		Assert.Equal(new Vector3(2, -2, -1), holder.GetChild(1).localPosition);

		// A drag of 100 moves the holder to y 2, and one of 10000 stops at y 4. A tap after that
		// drag opens nothing; after a drag of 0 the same tap opens the link.
		Run("drag 100");
		Assert.Equal(2, holder.position.y, 2);
		Run("drag 10000");
		Assert.Equal(4, holder.position.y, 2);
		Run("tap Sprite#2");
		Assert.DoesNotContain("OpenURL", Output);
		Run("drag 0", "tap Sprite#2");
		Assert.Contains("OpenURL market://details?id=com.example.two", Output);

		Run("key Escape");
		Assert.False(Shown("MoreGames"));
	}

	[Fact]
	public void WithNoAdvertsReadyMoreGamesOpensTheStoreSearch()
	{
		StartGame();
		Run("tap MoreGamesButton");
		Assert.Contains("OpenURL market://search?q=pub:EVRATRO.COM", Output);
		Assert.False(Shown("MoreGames"));
	}

	[Fact]
	public void PlugInCallsOpenStoreLinks()
	{
		new AVHouseAd { adURL = "com.example.two", slotId = "IconAdvert2" }.AdvertPressed();
		// The referrer carries utm_source, the game's package name without dots, and utm_content,
		// the slot id, URL-encoded as %3D for = and %26 for &.
		Assert.Contains("OpenURL market://details?id=com.example.two&referrer=utm_source%3Dcomevratrojetflight3d%26utm_content%3DIconAdvert2", Output);
		AVHouseAdInterface.OpenMoreGamesPage();
		Assert.Contains("OpenURL market://search?q=pub:EVRATRO.COM", Output);
	}
}
