// Stand-in for the game's ad service, which is not rebuilt: reklamGoster() logs that an interstitial
// ad was shown and counts it.
using UnityEngine;

public class Reklam : MonoBehaviour {
	public int shown;
	public void reklamGoster(){
		shown++;
		Debug.Log("interstitial ad shown");
	}
}
