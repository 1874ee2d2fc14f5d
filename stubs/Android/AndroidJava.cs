// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and for the game's Android
// activity behind UnityPlayer.currentActivity. There is no Android device here: each ad, rate, share,
// exit-dialog and more-games call prints one line of what it would show. The signing certificate text
// is this stand-in's own, so the game's package check stays false; no purchase is ever reported.
using System;
using System.Globalization;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		object target;

		internal AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(methodName, args); }

		/// <summary>
		/// Lets go of the Java reference; a later call fails.
		/// </summary>
		public void Dispose() { target = null; }

		object Invoke(string methodName, object[] args) {
			System.Reflection.MethodInfo m = target.GetType().GetMethod(methodName);
			if (m == null)
				throw new MissingMethodException("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(target, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		readonly string className;

		public AndroidJavaClass(string className) : base(className) { this.className = className; }

		public FieldType GetStatic<FieldType>(string fieldName) {
			if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
				throw new MissingFieldException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
			return (FieldType)(object)new AndroidJavaObject(new GameActivity());
		}
	}

	/// <summary>
	/// The game's activity as this machine can answer for it.
	/// </summary>
	public class GameActivity {
		public string getPackageName() { return "com.warship.ws"; }
		public string getSign() { return "stand-in certificate: CN=Console Host, O=Stand-in, C=US"; }
		public string getLandC() { return CultureInfo.CurrentCulture.Name; }
		public void showChartboost() { Show("Chartboost interstitial ad"); }
		public void showAdMobInterstitial() { Show("AdMob interstitial ad"); }
		public void showRateGame() { Show("prompt: rate this game?"); }
		public void rateGame() { Show("store page opened to rate the game"); }
		public void ShareOther() { Show("share sheet opened"); }
		public void OpenExitAds() { Show("exit dialog with ad (confirm: android ExitGame)"); }
		public void showMoreApps() { Show("more games page opened"); }

		static void Show(string what) { Console.WriteLine("[android] " + what); }
	}
}
