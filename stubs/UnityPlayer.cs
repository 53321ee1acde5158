// Stand-in for the game's Android activity (UnityPlayer.currentActivity) and the ChuKong, Youmi and
// 360 ad networks behind it: no ad is shown and no server is reached; each request is printed and
// added to `calls`, and the offer walls hand over the points put in the device's storage.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayer currentActivity = new UnityPlayer ();
		public static List<string> calls = new List<string> ();

		static void record (string name)
		{
			Console.WriteLine ("activity: " + name);
			calls.Add (name);
		}

		// Points that a wall has earned and not yet handed over, set to 0 once handed over.
		static int takeScore (string key)
		{
			int score = PlayerPrefs.GetInt (key, 0);
			PlayerPrefs.SetInt (key, 0);
			return score;
		}

		public void showChuKongInterstitialAd (string arg) { record ("showChuKongInterstitialAd"); }
		public void showYoumiInterstitialAd (string arg) { record ("showYoumiInterstitialAd"); }
		public void show360InterstitialAd (string arg) { record ("show360InterstitialAd"); }
		public void showChuKongSplashAd (string arg) { record ("showChuKongSplashAd"); }
		public void showYoumiSplashAd (string arg) { record ("showYoumiSplashAd"); }
		public void show360SplashAd (string arg) { record ("show360SplashAd"); }
		public void showChuKongJiFenAd (string arg) { record ("showChuKongJiFenAd"); }
		public void showYoumiJiFenAd (string arg) { record ("showYoumiJiFenAd"); }
		public void show360JiFenAd (string arg) { record ("show360JiFenAd"); }
		public void exitGame () { record ("exitGame"); }

		public int updateChuKongJiFenWallScore (string arg) { return takeScore ("ChuKongWallScore"); }
		public int updateYoumiJiFenWallScore (string arg) { return takeScore ("YoumiWallScore"); }
		public int update360JiFenWallScore (string arg) { return takeScore ("360WallScore"); }

		public bool isNetworkConnected ()
		{
			return NetworkInterface.GetIsNetworkAvailable ();
		}

		// The game's server is not rebuilt: the call is recorded and answers whether the network is up.
		public bool connectServer ()
		{
			record ("connectServer");
			return isNetworkConnected ();
		}
	}
}
