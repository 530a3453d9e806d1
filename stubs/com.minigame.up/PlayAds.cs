// Plain stand-in for the ad plug-in's Java class com.minigame.up.PlayAds: an interstitial is always
// loaded, and showing one prints a line.
namespace com.minigame.up {

	public class PlayAds {

		public bool isInterstitialLoaded() {
			return true;
		}
		public void displayInterstitial() {
			UnityEngine.Engine.Log("ad: interstitial shown");
		}
	}
}
