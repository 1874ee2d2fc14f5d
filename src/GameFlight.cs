/*
 * Starts the first enemy wave when StartGame is broadcast. It also handles calls marked as Android
 * responses, which credit coins or quit the app.
 */
using UnityEngine;

public class GameFlight : MonoBehaviour {
	
	float switchBannerAdsTime;
	bool bShowAdmob = true;
	
	// Use this for initialization
	void Start () {
		Messenger.AddListener("StartGame", StartGame);
		Messenger.AddListener("GameOver", GameOver);
		
		switchBannerAdsTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void StartGame() {
		Messenger.Broadcast("MakeFirstWavePlane");
	}
	
	public void GameOver() {
	}
	
	
	#region response from android
	/// <summary>
	/// int.Parse throws on a non-numeric string; in that case no coins are saved and no message is
	/// sent.
	/// </summary>
	public void AddPointsByAds(string coins) {
		GameData.saveCoinCount(GameData.coinCount + int.Parse(coins));
		Messenger<string>.Broadcast("showMsg", "Get "+ coins + " coins");
		Messenger.Broadcast("ShowMenu");
		
	}

	public void AddPointsByPay(string coins) {
		GameData.saveCoinCount(GameData.coinCount + int.Parse(coins));
		Messenger<string>.Broadcast("showMsg", "Get "+ coins + " coins");
		Messenger.Broadcast("ShowMenu");
	}
	
	public void ExitGame(string str) {
		Application.Quit();
	}
	#endregion
}
