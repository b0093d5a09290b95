// Stand-in for the mobile ads script, an ad service that is not rebuilt here: no network, it only
// prints that an interstitial showed.
using System;
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial()
	{
		Console.WriteLine("interstitial shown");
	}
}
