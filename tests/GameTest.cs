using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a fresh process would: an empty store of its own, the game's
/// statics at their first values, the scene built by the start, output captured.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected readonly string store = Path.GetTempFileName();

	protected GameTest() {
		PreviewLabs.PlayerPrefs.Open(store);
		UnityEngine.Random.seed = 3;
		GameData.gameState = GameState.GAMEMENU;
		GameData.coinCount = 10000;
		GameData.gunsBulletsClip = new[] { 60, 20, 0 };
		GameData.gunBullets = new[] { 0, 0, 0 };
		GameData.highestScore = GameData.score = GameData.shotdown = GameData.curSelectedGun = 0;
		Player.lifeValue = 100;
		Player.bPressedFireBtn = false;
		U3dCallAndroid.showAdsCount = 0;
		Aircraft.FlightingCount = PlaneManager.wave = 0;
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(store);
	}

	protected static void Start() {
		SceneBuilder.Build();
		PlayerLoop.Step();
	}

	protected static void Do(params string[] commands) {
		foreach (string c in commands)
			Program.Command(c);
	}

	/// <summary>
	/// A game in play with the first wave's planes and the health pack cleared away.
	/// </summary>
	protected static void Arena() {
		Start();
		Do("button Menu PlayBtn", "wait 3.1");
		Messenger.Broadcast("DestroyAllPlane");
		Do("wait 0.02");
		Aircraft.FlightingCount = 0; // as the next wave would start
		AudioSource.started.Clear();
	}

	protected static Aircraft[] Planes() {
		return GameObject.FindGameObjectsWithTag("Plane").Select(go => go.GetComponent<Aircraft>()).ToArray();
	}

	/// <summary>
	/// Places a copy of PlaneManager's plane prefab i (AH64, B2, Fiatg50, Su27, E3) heading away
	/// from the player, as PlaneManager does.
	/// </summary>
	protected static Aircraft Spawn(int i, float x, float y, float z) {
		GameObject prefab = GameObject.Find("_GameFlight").GetComponent<PlaneManager>().planesObj[i];
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.LookRotation(new Vector3(x, 0, z)));
		return go.GetComponent<Aircraft>();
	}

	/// <summary>
	/// Keeps the gun on target for that long, re-aiming every frame.
	/// </summary>
	protected static void Track(Component target, float seconds) {
		for (int i = 0; i < seconds / PlayerLoop.step && target; i++)
			Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "aim {0} {1} {2}", target.transform.position.x, target.transform.position.y, target.transform.position.z), "wait 0.02");
	}

	protected static int Heard(string clip) {
		return AudioSource.started.Count(c => c == clip);
	}
}
