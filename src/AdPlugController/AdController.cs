/*
 * Decides whether and which ad to show and keeps a points total, with PlayerPrefs as the state its
 * static methods share. refreshAdController first updates switch, type and frequency keys from
 * local day and start counts and from Umeng online config. The Show methods then read those keys
 * to pick a Java method to call on the current Unity Android activity. The switch keys are only
 * ever set to 1 here, so once on they stay on. GetJiFen sums three Java calls, and refreshJiFen
 * adds that sum to the saved JiFen total.
 */
using UnityEngine;
using System;

namespace AdPlugController
{
public class AdController
{
	/// <summary>
	/// Read as minutes: ShowRandomInterAdvertise multiplies it by 60, so no interstitial shows in
	/// the first 60 seconds after the game starts.
	/// </summary>
	static float adTime = 1f;
	/// <summary>
	/// Lower bound in seconds for getExitGameDelayTime, which draws between this and twice this.
	/// </summary>
	static float delayTime = 15f;
	/// <summary>
	/// Cache filled by updateNetworkStatus; it stays true until the first check.
	/// </summary>
	static bool  isNetworkConnected = true;

	public static int vipScore = 1500;
	public static int vip1Score = 2000;

	public AdController ()
	{
	}

	/// <summary>
	/// Run this before the Show methods so their PlayerPrefs keys are current. The local triggers
	/// run first, then remote config, which can only turn switches on.
	/// </summary>
	public static void refreshAdController(){

		setAdTriggerByDayTime ();
		setAdTriggerByStartCount ();

		// Each refresh call asks Umeng to update online config and then reads one key.
		refreshInterAdvertiseType ();
		refreshSplashAdvertiseType ();
		refreshJiFenAdvertiseType ();
		refreshInterAdvertiseSwitch ();
		refreshSplashAdvertiseSwitch ();
		refreshInterAdvertiseFreq ();
		refreshSplashAdvertiseFreq ();
		refreshGodSwitch ();
		refreshVipSwitch ();

	}

	/// <summary>
	/// Asks the activity every time instead of trusting the cached field.
	/// </summary>
	public static bool CheckNetworkConnected(){

		updateNetworkStatus ();

		return isNetworkConnected;
	}

	/// <summary>
	/// Float Range includes both ends, so with delayTime 15 the result is between 15 and 30.
	/// </summary>
	public static float getExitGameDelayTime(){
		return UnityEngine.Random.Range (delayTime ,delayTime * 2);
	}

	/// <summary>
	/// Both this and isVip1 read the same "Vip" key: 1 means isVip and 2 means isVip1, so at most
	/// one is true.
	/// </summary>
	public static bool isVip(){
		int trigger = PlayerPrefs.GetInt ("Vip", 0);
		if (trigger == 1)
			return true;
		return false;
	}

	public static bool isVip1(){
		int trigger = PlayerPrefs.GetInt ("Vip", 0);
		if (trigger == 2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// adVipTrigger is set to 1 from the fourth counted day, after more than 30 earlier refreshes,
	/// or by remote config.
	/// </summary>
	public static bool canOpenVip(){
		
		int trigger = PlayerPrefs.GetInt ("adVipTrigger", 0);
		if (trigger == 1)
			return true;
		return false;
	}
	public static int GetJiFen(){
		
		// Each helper returns the points that its wall hands over.
		int chukongJiFen = GetChuKongJiFen ();
		int youmiJiFen = GetYouMiJiFen ();
		int adJiFen = Get360JiFen();

		return chukongJiFen + youmiJiFen + adJiFen;
	}

	/// <summary>
	/// Three gates in order: the stored switches, the 60 second start delay, then a random draw.
	/// </summary>
	public static void ShowRandomInterAdvertise(){
		
		if (! canPlayInterAdvertise()) {
			return;
		}

		if (Time.time < adTime * 60f)
			return;
		
		// A freq of 0 or a missing key means show every time. Otherwise integer Range excludes the
		// upper bound, so with freq 8 the draw is 0 to 7 and an ad shows about once in 8 calls.
		int trigger = PlayerPrefs.GetInt ("adInterFreq", 0);
		if (trigger == 0) {
			ShowInterAdvertise ();
		} else {
			int tmp = UnityEngine.Random.Range (0, trigger);
			if (tmp == 0) {
				ShowInterAdvertise ();
			}
		}
	
	}

	/// <summary>
	/// Works like the interstitial path, but without the start delay or VIP check. Freq falls back
	/// to 0 here, so when enabled it shows on every call.
	/// </summary>
	public static void ShowRandomSplashAdvertise(){

		if (! canPlaySplashAdvertise()) {
			return;
		}
		
		int trigger = PlayerPrefs.GetInt ("adSplashFreq", 0);
		if (trigger == 0) {
			ShowSplashAdvertise ();
		} else {
			int tmp = UnityEngine.Random.Range (0, trigger);
			if (tmp == 0) {
				ShowSplashAdvertise ();
			}
		}
	}

	public static void ShowJiFenWallAdvertise(){

		// A missing key reads as type 1, and any value other than 0, 1 or 2 also goes to the type
		// 1 wall.
		int jifenType = PlayerPrefs.GetInt ("adJiFenType", 1);
		if (jifenType == 0) {
			ShowChuKongJiFenWallAdvertise();
		} else if (jifenType == 1) {
			ShowYouMiJiFenWallAdvertise();
		}else if (jifenType == 2) {
			Show360JiFenWallAdvertise();
		}
		else{
			ShowYouMiJiFenWallAdvertise();
		}
	}

	static void ShowInterAdvertise(){

		int interType = PlayerPrefs.GetInt ("adInterType", 1);
		// The event is logged before dispatch, so it counts requests of every type, fallback
		// included.
		Umeng.Analytics.Event("requestInterAd");
		if (interType == 0) {
			ShowChuKongInterAdvertise();
		} else if (interType == 1) {
			ShowYoumiInterAdvertise();
		} else if (interType == 2) {
			Show360InterAdvertise();
		}
		else{
			ShowYoumiInterAdvertise();
		}
	}

	static void ShowSplashAdvertise(){

		// Same choice as for interstitials: missing or unknown types use type 1.
		int splashType = PlayerPrefs.GetInt ("adSplashType", 1);
		Umeng.Analytics.Event("requestSplashAd");
		if (splashType == 0) {
			ShowChuKongSplashAdvertise();
		} else if (splashType == 1) {
			ShowYoumiSplashAdvertise();
		} else if (splashType == 2) {
			Show360SplashAdvertise();
		}
		else{
			ShowYoumiSplashAdvertise();
		}
	}

	static void ShowChuKongInterAdvertise(){
		
		// Each Java bridge in this class gets UnityPlayer.currentActivity and calls a method by
		// name on it, passing a fixed string. It only works on Android builds where the activity
		// defines that method.
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showChuKongInterstitialAd","hello world");
	}

	static void ShowYoumiInterAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showYoumiInterstitialAd","hello world");
	}

	static void Show360InterAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("show360InterstitialAd","hello world");
	}

	static void ShowChuKongSplashAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showChuKongSplashAd","hello world");
	}

	static void ShowYoumiSplashAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showYoumiSplashAd","hello world");
	}

	static void Show360SplashAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("show360SplashAd","hello world");
	}

	static int GetChuKongJiFen(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		// The call returns an int that GetJiFen adds to the other two walls.
		return currentActivity.Call<int>("updateChuKongJiFenWallScore","hello world");
	}

	static int GetYouMiJiFen(){
			
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<int>("updateYoumiJiFenWallScore","hello world");
	}

	static int Get360JiFen(){

		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity.Call<int>("update360JiFenWallScore","hello world");
	}

	static void ShowChuKongJiFenWallAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showChuKongJiFenAd","hello world");
	}

	static void ShowYouMiJiFenWallAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showYoumiJiFenAd","hello world");
	}

	static void Show360JiFenWallAdvertise(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("show360JiFenAd","hello world");
	}

	static void updateNetworkStatus(){
		
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Stores the answer in the shared field that CheckNetworkConnected returns.
		isNetworkConnected = currentActivity.Call<bool>("isNetworkConnected");
	}

	public static void ExitGame(){
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("exitGame");
	}

	public static void ConnectServer(){
		AndroidJavaClass unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		// The bool result is discarded.
		currentActivity.Call<bool>("connectServer");
	}

	/// <summary>
	/// All three must hold: the god switch is on, the player is at neither VIP level, and the
	/// interstitial switch is on. A missing key reads as 0 and blocks ads.
	/// </summary>
	static bool canPlayInterAdvertise(){
		
		int trigger = PlayerPrefs.GetInt ("adGodTrigger", 0);
		if (trigger == 0) {
			return false;
		}
		
		if(isVip() || isVip1())
		{
			return false;
		}

		trigger = PlayerPrefs.GetInt ("adInterTrigger", 0);
		if (trigger != 0)
			return true;
		return false;
	}

	static bool canPlaySplashAdvertise(){
		
		// Unlike interstitials, VIP status does not block splash ads.
		int trigger = PlayerPrefs.GetInt ("adGodTrigger", 0);
		if (trigger == 0) {
			return false;
		}
		
		trigger = PlayerPrefs.GetInt ("adSplashTrigger", 0);
		if (trigger != 0)
			return true;
		return false;
	}

	/// <summary>
	/// Counts distinct days the refresh runs on. DayOfYear is never 0, so a stored 0 means no day
	/// has been recorded yet.
	/// </summary>
	static void setAdTriggerByDayTime(){
		
		int nowDay = System.DateTime.Now.DayOfYear;
		int lastDay = PlayerPrefs.GetInt ("lastDay", 0);
		int dayCount = PlayerPrefs.GetInt ("DayCount", 0);
		
		// On the first run only the day is recorded and the count set to 1; no switch changes.
		if (lastDay == 0) {
			
			PlayerPrefs.SetInt ("lastDay", nowDay);
			dayCount ++;
			PlayerPrefs.SetInt ("DayCount", dayCount);
			
		} else if (lastDay != nowDay) {
			
			// On a new day, interstitial and splash switches turn on.
			PlayerPrefs.SetInt ("adInterTrigger", 1);
			PlayerPrefs.SetInt ("adSplashTrigger", 1);
			PlayerPrefs.SetInt ("lastDay", nowDay);
			dayCount ++;
			PlayerPrefs.SetInt ("DayCount", dayCount);
			
			// The count reaches 4 on the fourth distinct day; from then on the god and VIP
			// switches are set.
			if(dayCount > 3)
			{
				PlayerPrefs.SetInt ("adGodTrigger", 1);
				PlayerPrefs.SetInt ("adVipTrigger", 1);
			}
		}
	}

	/// <summary>
	/// Counts refresh calls. The check uses the count from before this call, so the 17th call (16
	/// earlier) turns on interstitial and splash, and the 32nd turns on god and VIP.
	/// </summary>
	static void setAdTriggerByStartCount(){
		
		int startCount = PlayerPrefs.GetInt ("startCount", 0);
		if (startCount > 15) {
			PlayerPrefs.SetInt ("adInterTrigger", 1);
			PlayerPrefs.SetInt ("adSplashTrigger", 1);
		}
		
		if (startCount > 30) {
			PlayerPrefs.SetInt ("adGodTrigger", 1);
			PlayerPrefs.SetInt ("adVipTrigger", 1);
		}
		
		startCount ++;
		PlayerPrefs.SetInt ("startCount", startCount);
	}
	
	static void refreshInterAdvertiseType(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trigStr = Umeng.Analytics.GetConfigParamForKey("adInterType");
		// getIntByString gives -1 for anything outside "0" to "20", and that falls back to type 1.
		int trigVal = getIntByString (trigStr);
		if (trigVal != -1) {
			PlayerPrefs.SetInt ("adInterType", trigVal);
		} else {
			PlayerPrefs.SetInt ("adInterType", 1);
		}
	}

	static void refreshSplashAdvertiseType(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trigStr = Umeng.Analytics.GetConfigParamForKey("adSplashType");
		int trigVal = getIntByString (trigStr);
		if (trigVal != -1) {
			PlayerPrefs.SetInt ("adSplashType", trigVal);
		} else {
			PlayerPrefs.SetInt ("adSplashType", 1);
		}
	}

	static void refreshJiFenAdvertiseType(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trigStr = Umeng.Analytics.GetConfigParamForKey("adJiFenType");
		int trigVal = getIntByString (trigStr);
		if (trigVal != -1) {
			PlayerPrefs.SetInt ("adJiFenType", trigVal);
		} else {
			PlayerPrefs.SetInt ("adJiFenType", 1);//默认有米积分墙
		}
	}

	static void refreshInterAdvertiseSwitch(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trig = Umeng.Analytics.GetConfigParamForKey("adInterTrigger");
		// Only the exact string "1" acts. Any other value leaves the stored switch as it was, it
		// never clears it.
		if (trig == "1") {
			PlayerPrefs.SetInt ("adInterTrigger", 1);
		}
	}

	static void refreshSplashAdvertiseSwitch(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trig = Umeng.Analytics.GetConfigParamForKey("adSplashTrigger");
		if (trig == "1") {
			PlayerPrefs.SetInt ("adSplashTrigger", 1);
		}
	}

	static void refreshInterAdvertiseFreq(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trigStr = Umeng.Analytics.GetConfigParamForKey("adInterFreq");
		int trigVal = getIntByString (trigStr);
		if (trigVal != -1) {
			PlayerPrefs.SetInt ("adInterFreq", trigVal);
		} else {
			// Without a valid remote value, about one call in 8 shows an interstitial.
			PlayerPrefs.SetInt ("adInterFreq", 8);
		}
	}
	
	static void refreshSplashAdvertiseFreq(){
		
		Umeng.Analytics.UpdateOnlineConfig();
		string trigStr = Umeng.Analytics.GetConfigParamForKey("adSplashFreq");
		int trigVal = getIntByString (trigStr);
		if (trigVal != -1) {
			PlayerPrefs.SetInt ("adSplashFreq", trigVal);
		} else {
			// Without a valid remote value, the splash freq is 0, so a splash shows on every
			// allowed call.
			PlayerPrefs.SetInt ("adSplashFreq", 0);
		}
	}

	static void refreshGodSwitch(){

		Umeng.Analytics.UpdateOnlineConfig();
		// Writes adGodTrigger, the key both ad gates check first.
		string trig = Umeng.Analytics.GetConfigParamForKey("adGodXiaoMiTrigger");
		if (trig == "1") {
			PlayerPrefs.SetInt ("adGodTrigger", 1);
		}
	}

	static void refreshVipSwitch(){

		Umeng.Analytics.UpdateOnlineConfig();
		string trig = Umeng.Analytics.GetConfigParamForKey("adVipXiaoMiTrigger");
		if (trig == "1") {
			PlayerPrefs.SetInt ("adVipTrigger", 1);
		}
	}

	/// <summary>
	/// Adds the points that the walls hand over to the saved total.
	/// </summary>
	public static void refreshJiFen(){

		// Whatever the three walls return is added on each call. For example, saved 100 and
		// returns 20, 0 and 5 make 125.
		int gainJiFen = GetJiFen ();
		int jifen = PlayerPrefs.GetInt ("JiFen", 0);
		PlayerPrefs.SetInt ("JiFen", jifen + gainJiFen);
	}
	
	/// <summary>
	/// Exact string match only: "0" to "20" map to their values, while empty, "21", " 5" or "05"
	/// give -1. Callers treat -1 as "use the default".
	/// </summary>
	static int getIntByString(string value){
		
		int result = -1;
		
		if(value.Length==0){
			return result;
		}
		
		if(value=="0"){
			result= 0;
		}else if(value=="1"){
			result= 1;
		}else if(value=="2"){
			result= 2;
		}else if(value=="3"){
			result= 3;
		}else if(value=="4"){
			result= 4;
		}else if(value=="5"){
			result= 5;
		}else if(value=="6"){
			result= 6;
		}else if(value=="7"){
			result= 7;
		}else if(value=="8"){
			result= 8;
		}else if(value=="9"){
			result= 9;
		}else if(value=="10"){
			result= 10;
		}else if(value=="11"){
			result= 11;
		}else if(value=="12"){
			result= 12;
		}else if(value=="13"){
			result= 13;
		}
		else if(value=="14"){
			result= 14;
		}
		else if(value=="15"){
			result= 15;
		}else if(value=="16"){
			result= 16;
		}else if(value=="17"){
			result= 17;
		}else if(value=="18"){
			result= 18;
		}else if(value=="19"){
			result= 19;
		}else if(value=="20"){
			result= 20;
		}else{
			result = -1;
		}
		return result;
	}
}
}
