/*
 * Forwards house-ad clicks and more-games requests to the Android house-ads bridge, passing the
 * clicked slot id as referral.
 */
using System;
using UnityEngine;

internal class AVHouseAdInterface
{
	public static void OpenHouseAdUrl(String urlLink, String  fromSlotId)
	{
		AVAndroidInterface.HouseAds.ShowAppLinkInMarketPlaceWithReferral(urlLink,"com.evratro.jetflight3d".Replace(".", String.Empty),fromSlotId);
	}
	
	public static void OpenMoreGamesPage()
	{
		AVAndroidInterface.HouseAds.ShowMoreGamesInMarketPlace();
	}
}
