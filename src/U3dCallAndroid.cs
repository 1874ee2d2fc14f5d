/*
 * Static bridge to the current Android activity: each method fetches UnityPlayer.currentActivity
 * and calls a named Java method on it, for the package and signature check, the locale, ads,
 * rating, sharing, the exit dialog and more apps; showAllAds keeps a count across calls to choose
 * which ad call to make.
 */
using UnityEngine;
public class U3dCallAndroid  
{
	
	/// <summary>
	/// Counts showAllAds calls; zero means the first call has not happened yet.
	/// </summary>
	public static int showAdsCount=0;
	static int rV=-1;

	public static bool isValidPackage()
	{
		// Stores the locale result as a side effect before the check runs.
		GameData.bCh=isZh();
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");   //获取实例   
		
		string packageName = jo.Call<string>("getPackageName");
        string sign = jo.Call<string>("getSign");
		
        // Lowercased so the Contains test matches whatever case the Java side returns.
        sign = sign.ToLower();
		 
		 
		return GameData.packageName.Equals(packageName) &&sign.Contains("@44f18e71");

	}

	public static bool isZh()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");   //获取实例   
		
		string readJson = jo.Call<string>("getLandC");
		
		// Only the exact string "zh-CN" counts; any other value returns false.
		if("zh-CN".Equals(readJson))
		{
			return true;
		}
		
		return false;
	
	}

	public static void showAllAds()
	{  
		
		   // Integer Random.Range excludes 2, so rV is 0 or 1 with even odds.
		   rV=Random.Range(0,2);
         if(showAdsCount==0)
          {
			   // The first call always goes to ShowAdMobInterstitial; later calls pick either one.
			   rV=1;
			   
		   }
		 
		  switch(rV)
		  {   
			
			 case 0: showChartboostAds(); break;
			 case 1: ShowAdMobInterstitial(); break;
			 default: ShowAdMobInterstitial(); break;
		  }
		  showAdsCount++; 
		
	}

	public static void showChartboostAds()
	{
		// The using blocks release both Java references after each call.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("showChartboost");
	}

	public static void showRateGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("showRateGame");
	}
	
	public static void rateGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("rateGame");
	}

	public static void ShowAdMobInterstitial()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("showAdMobInterstitial");
	}

	public static void ShareOther()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("ShareOther");
	}
	public static void OpenExitDialog()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("OpenExitAds");
	}

	public static void ShowMoreGames()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   //获取实例   
			jo.Call("showMoreApps");
	}
}
