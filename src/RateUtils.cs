/*
 * Opens a store page with Application.OpenURL: Rate opens the app's page and OtherGames opens the
 * developer's listing. The private SAMSUNG flag picks the SS-suffixed pair of URLs when true; as
 * declared it is false, so the other pair is used.
 */
using UnityEngine;

[System.Serializable]
public class RateUtils {

	public const string OtherGamesUrl = "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID";
	public const string RateUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
	public const string RateUrlSS = "http://www.samsungapps.com/appquery/appDetail.as?appId=YOUR_APP_ID";
	public const string OtherGamesUrlSS = "http://www.samsungapps.com/appquery/sellerProductList.as?SellerID=YOUR_SELLER_ID";
	
	private static bool SAMSUNG=false;
	
	/// <summary>
	/// Open Google play.
	/// </summary>
	public static void Rate(){
		if(SAMSUNG){
			Application.OpenURL(RateUrlSS);		
		}else{
			Application.OpenURL(RateUrl);		
		}
	}

	/// <summary>
	/// Other Games.
	/// </summary>
	public static void OtherGames(){
		if(SAMSUNG){
			Application.OpenURL(OtherGamesUrlSS);		
		}else{
			Application.OpenURL(OtherGamesUrl);		
		}
	}

}
