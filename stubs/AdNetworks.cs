// Stand-in for the ad networks' plug-in, not the real one: it shows no ad and only logs that an
// interstitial would show.
using UnityEngine;

public class AdNetworks : MonoBehaviour {
	public void ShowInterstitial() {
		Debug.Log("Interstitial ad shown");
	}
}
