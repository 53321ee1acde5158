using System;
using System.Linq;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using AdPlugController;
using com.unity3d.player;
using UnityEngine;
using Xunit;

// One class, so xunit runs these one at a time: the engine's state is static.
public class AdControllerTests : IDisposable
{
	readonly string home = Directory.GetCurrentDirectory ();
	readonly string dir = Directory.CreateTempSubdirectory ().FullName;
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	public AdControllerTests ()
	{
		Directory.SetCurrentDirectory (dir);
		Console.SetOut (output);
		UnityPlayer.calls.Clear ();
		// 61 seconds is already past the point where InterstitialGatesAndFallback first sees an
		// interstitial, at 60, so tests that don't set the clock are not held back by it.
		Time.time = 61f;
		Input.releasedKey = null;
	}

	/// <summary>
	/// Restores the console and the working directory before deleting the temporary one, so the
	/// next test starts from the same place.
	/// </summary>
	public void Dispose ()
	{
		Console.SetOut (console);
		Directory.SetCurrentDirectory (home);
		Directory.Delete (dir, true);
	}

	/// <summary>
	/// Takes alternating string keys and int values, so ("a", 1, "b", 2) writes two keys; an odd
	/// count or a wrong type throws.
	/// </summary>
	static void Set (params object[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2)
			PlayerPrefs.SetInt ((string)pairs [i], (int)pairs [i + 1]);
	}

	/// <summary>
	/// -1 marks a key that was never written, which is how the asserts tell "never switched on"
	/// apart from 0.
	/// </summary>
	static int Get (string key)
	{
		return PlayerPrefs.GetInt (key, -1);
	}

	static void Online (params string[] lines)
	{
		File.WriteAllLines ("OnlineConfig.txt", lines);
	}

	/// <summary>
	/// Always differs from today's day of year: 40 gives 41, 365 gives 1, and 366 gives 2.
	/// </summary>
	static int OtherDay ()
	{
		return DateTime.Now.DayOfYear % 365 + 1;
	}

	[Fact]
	public void RefreshCountsTheLaunchAndReadsTheOnlineParameters ()
	{
		Online ("adInterType=0", "adSplashType=2", "adJiFenType=2", "adInterTrigger=1", "adSplashTrigger=1",
			"adInterFreq=3", "adSplashFreq=4", "adGodXiaoMiTrigger=1", "adVipXiaoMiTrigger=1");
		AdController.refreshAdController ();
		// From empty storage, one refresh counts launch 1 on day 1 and copies each online
		// parameter into storage; adGodXiaoMiTrigger lands in adGodTrigger and adVipXiaoMiTrigger
		// in adVipTrigger.
		Assert.Equal (new[] { 1, DateTime.Now.DayOfYear, 1, 0, 2, 2, 1, 1, 3, 4, 1, 1 },
			new[] { "startCount", "lastDay", "DayCount", "adInterType", "adSplashType", "adJiFenType", "adInterTrigger",
				"adSplashTrigger", "adInterFreq", "adSplashFreq", "adGodTrigger", "adVipTrigger" }.Select (Get));
	}

	[Fact]
	public void OnlineParametersFallBackAndSwitchesOnlyComeOn ()
	{
		Set ("adInterTrigger", 1);
		Online ("adInterType=21", "adSplashType=abc", "adSplashFreq=21", "adInterTrigger=0", "adSplashTrigger=yes", "adGodXiaoMiTrigger=11");
		AdController.refreshAdController ();
		// Out-of-range or unparsable values fall back to defaults, a missing frequency gives 8,
		// and an online 0 or a non-1 value does not turn off a stored trigger.
		Assert.Equal (new[] { 1, 1, 1, 8, 0, 1, -1, -1, -1 }, new[] { "adInterType", "adSplashType", "adJiFenType", "adInterFreq",
			"adSplashFreq", "adInterTrigger", "adSplashTrigger", "adGodTrigger", "adVipTrigger" }.Select (Get));
	}

	[Fact]
	public void LaunchCounterSwitchesOnAtThe17thAndThe32ndLaunch ()
	{
		// Two refreshes raise the count from 15 to 17. At 16 nothing is switched on; at 17 the
		// interstitial and splash triggers come on.
		Set ("startCount", 15);
		AdController.refreshAdController ();
		Assert.Equal (-1, Get ("adInterTrigger"));
		AdController.refreshAdController ();
		Assert.Equal (new[] { 1, 1, -1 }, new[] { Get ("adInterTrigger"), Get ("adSplashTrigger"), Get ("adGodTrigger") });
		Set ("startCount", 30);
		AdController.refreshAdController ();
		Assert.Equal (-1, Get ("adGodTrigger"));
		AdController.refreshAdController ();
		Assert.Equal (new[] { 1, 1, 32 }, new[] { Get ("adGodTrigger"), Get ("adVipTrigger"), Get ("startCount") });
	}

	[Fact]
	public void DayCounterSwitchesOnOnANewDayAndFromThe4thDay ()
	{
		AdController.refreshAdController ();
		Assert.Equal (new[] { 1, -1 }, new[] { Get ("DayCount"), Get ("adInterTrigger") });
		// A lastDay other than today counts a new day, raising DayCount from 2 to 3.
		Set ("lastDay", OtherDay (), "DayCount", 2);
		AdController.refreshAdController ();
		Assert.Equal (new[] { 3, 1, 1, -1, DateTime.Now.DayOfYear },
			new[] { "DayCount", "adInterTrigger", "adSplashTrigger", "adGodTrigger", "lastDay" }.Select (Get));
		Set ("lastDay", OtherDay ());
		AdController.refreshAdController ();
		Assert.Equal (new[] { 4, 1, 1 }, new[] { Get ("DayCount"), Get ("adGodTrigger"), Get ("adVipTrigger") });
	}

	[Fact]
	public void InterstitialAdAsksForTheTypesNetwork ()
	{
		Set ("adGodTrigger", 1, "adInterTrigger", 1, "adInterFreq", 0, "adInterType", 2);
		AdController.ShowRandomInterAdvertise ();
		Assert.Contains ("umeng event: requestInterAd", output.ToString ());
		Assert.Equal (new[] { "show360InterstitialAd" }, UnityPlayer.calls);
	}

	[Fact]
	public void InterstitialGatesAndFallback ()
	{
		// Each call stays empty for its own reason: no adGodTrigger, Vip 1, Vip 2, then a clock at
		// 59. Only the last call, at 60, shows an ad, and the unknown type 7 goes to Youmi.
		Set ("adInterTrigger", 1, "adInterFreq", 0, "adInterType", 7);
		AdController.ShowRandomInterAdvertise ();
		Set ("adGodTrigger", 1, "Vip", 1);
		AdController.ShowRandomInterAdvertise ();
		Set ("Vip", 2);
		AdController.ShowRandomInterAdvertise ();
		Set ("Vip", 0);
		Time.time = 59f;
		AdController.ShowRandomInterAdvertise ();
		Assert.Empty (UnityPlayer.calls);
		Time.time = 60f;
		AdController.ShowRandomInterAdvertise ();
		Assert.Equal (new[] { "showYoumiInterstitialAd" }, UnityPlayer.calls);
	}

	[Fact]
	public void SplashAdNeedsBothSwitchesButNoVipOrTimeGate ()
	{
		Set ("adGodTrigger", 1, "adSplashType", 0, "Vip", 1);
		// Even at time 0 with Vip 1 the splash is shown, once adSplashTrigger joins adGodTrigger.
		Time.time = 0f;
		AdController.ShowRandomSplashAdvertise ();
		Assert.Empty (UnityPlayer.calls);
		Set ("adSplashTrigger", 1);
		AdController.ShowRandomSplashAdvertise ();
		Assert.Contains ("umeng event: requestSplashAd", output.ToString ());
		Assert.Equal (new[] { "showChuKongSplashAd" }, UnityPlayer.calls);
	}

	[Fact]
	public void OfferWallByTypeWithYoumiFallback ()
	{
		foreach (int type in new[] { 0, 2, 5 }) {
			Set ("adJiFenType", type);
			AdController.ShowJiFenWallAdvertise ();
		}
		Assert.Equal (new[] { "showChuKongJiFenAd", "show360JiFenAd", "showYoumiJiFenAd" }, UnityPlayer.calls);
	}

	[Fact]
	public void OfferWallPointsAreAddedOnce ()
	{
		// 100 + 1 + 30 + 5 = 136, and each wall's store reads 0 after it is handed over, so a
		// second refresh would add nothing.
		Set ("JiFen", 100, "ChuKongWallScore", 1, "YoumiWallScore", 30, "360WallScore", 5);
		AdController.refreshJiFen ();
		Assert.Equal (new[] { 136, 0, 0, 0 }, new[] { "JiFen", "ChuKongWallScore", "YoumiWallScore", "360WallScore" }.Select (Get));
		Assert.Equal (0, AdController.GetJiFen ());
	}

	[Fact]
	public void VipStatus ()
	{
		Assert.False (AdController.isVip () || AdController.isVip1 () || AdController.canOpenVip ());
		Set ("Vip", 1, "adVipTrigger", 1);
		Assert.True (AdController.isVip () && !AdController.isVip1 () && AdController.canOpenVip ());
		Set ("Vip", 2);
		Assert.True (!AdController.isVip () && AdController.isVip1 ());
	}

	[Fact]
	public void NetworkCheckAsksTheActivity ()
	{
		// Compares against the host's real network state, so the test passes whether the network
		// is up or down.
		Assert.Equal (NetworkInterface.GetIsNetworkAvailable (), AdController.CheckNetworkConnected ());
	}

	[Fact]
	public void ExitDelayIsFrom15To30Seconds ()
	{
		float delay = AdController.getExitGameDelayTime ();
		Assert.InRange (delay, 15f, 30f);
	}

	[Fact]
	public void ReleasingTheBackKeyExitsTheGame ()
	{
		var quit = new Quit ();
		// Update is private and is found by name, as the engine would do.
		MethodInfo update = typeof (Quit).GetMethod ("Update", BindingFlags.NonPublic | BindingFlags.Instance);
		update.Invoke (quit, null);
		Assert.Empty (UnityPlayer.calls);
		Input.releasedKey = KeyCode.Escape;
		update.Invoke (quit, null);
		Assert.Equal (new[] { "exitGame" }, UnityPlayer.calls);
	}

	[Fact]
	public void ConnectServerAsksTheActivity ()
	{
		AdController.ConnectServer ();
		Assert.Equal (new[] { "connectServer" }, UnityPlayer.calls);
	}
}
