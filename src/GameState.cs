/// <summary>
/// 游戏的状态
/// </summary>
public enum GameState {
	GAMEMENU,
	GAMEPLAY,
	GAMESETTING,
	GAMESHOP,
	GAMEOVER
}
