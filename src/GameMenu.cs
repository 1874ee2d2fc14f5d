using UnityEngine;

/// <summary>
/// Answers the screens' buttons and moves the game between its states.
/// </summary>
public class GameMenu : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Messenger<string>.AddListener("ResponseMenuBtn", ResponseMenuBtn);
		Messenger<string>.AddListener("ResponsePlayBtn", ResponsePlayBtn);
		Messenger<string>.AddListener("ResponseSettingBtn", ResponseCloseBtn);
		Messenger<string>.AddListener("ResponseShopBtn", ResponseCloseBtn);
		Messenger.AddListener("ShowGameOver", ShowGameOver);
		Messenger.AddListener("ShowMenu", ShowMenu);
	}
	
	public void ResponseMenuBtn(string btn) {
		Messenger.Broadcast("PlayButtonClick");
		if (btn == "PlayBtn") {
			GameData.gameState = GameState.GAMEPLAY;
			Messenger.Broadcast("StartGame");
		} else if (btn == "SettingBtn") {
			GameData.gameState = GameState.GAMESETTING;
		} else if (btn == "ShopBtn") {
			GameData.gameState = GameState.GAMESHOP;
		} else if (btn == "ExitBtn") {
			U3dCallAndroid.OpenExitDialog();
		}
	}
	
	public void ResponsePlayBtn(string btn) {
		if (btn == "BackBtn") {
			EndGame();
			ShowMenu();
		}
	}
	
	public void ResponseCloseBtn(string btn) {
		if (btn == "CloseBtn") {
			ShowMenu();
		}
	}
	
	public void ShowGameOver() {
		GameData.gameState = GameState.GAMEOVER;
		EndGame();
		Messenger.Broadcast("PlayGameOver");
	}
	
	public void ShowMenu() {
		GameData.gameState = GameState.GAMEMENU;
	}
	
	/// <summary>
	/// The game changes score, coins and rounds in memory only; they are saved when a game ends.
	/// </summary>
	void EndGame() {
		if (GameData.score > GameData.highestScore) {
			GameData.saveHighestScore(GameData.score);
		}
		GameData.saveCoinCount(GameData.coinCount);
		GameData.saveGunBullets();
		GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun]);
		Messenger.Broadcast("GameOver");
		Messenger.Broadcast("DestroyAllPlane");
	}
}
