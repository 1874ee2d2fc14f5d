/*
 * Console host standing in for the Unity player. Main builds the scene, steps one frame and prints
 * the status. It then feeds each line read from standard input to Command until input ends or
 * PlayerLoop.quit is set. Command routes a line to the game's messenger, its static fields, the
 * gun rig or the frame loop. Status reads the same static game state to print the screen's
 * contents, then empties the list of started sounds so each report shows only what played since
 * the last one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The console start: does the Unity player's part. It builds the scene, runs frames and takes the
/// typed commands the README lists, one a line, printing what the screen and speakers would
/// show.
/// </summary>
public static class Program {
	public static void Main() {
		SceneBuilder.Build();
		PlayerLoop.Step();
		Console.WriteLine("Warship guns: commands are button, fire, aim, key escape, android, wait, status.");
		Status();
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	public static void Command(string line) {
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		try {
			// The key joins the first word to the word count, so "aim 10 20 30" becomes "aim4". A
			// known word with the wrong number of arguments falls to the default and is reported
			// as unknown.
			switch (w[0] + w.Length) {
			case "button3":
				// For example, "button Menu PlayBtn" broadcasts "ResponseMenuBtn" with "PlayBtn".
				Messenger<string>.Broadcast("Response" + w[1] + "Btn", w[2]);
				break;
			case "fire2":
				// Any word other than "on" releases the button.
				Player.bPressedFireBtn = w[1] == "on";
				break;
			case "aim4":
				Aim(new Vector3(Number(w[1]), Number(w[2]), Number(w[3])));
				break;
			case "key2":
				// Any key other than escape presses None, which GetKeyDown never reports. Step
				// runs one frame so the press is seen.
				PlayerLoop.Press(w[1] == "escape" ? KeyCode.Escape : KeyCode.None);
				PlayerLoop.Step();
				break;
			case "android2":
			case "android3":
				GameObject.Find("_GameFlight").SendMessage(w[1], w.Length > 2 ? w[2] : "");
				break;
			case "wait2":
				PlayerLoop.Run(Number(w[1]));
				break;
			case "status1":
				Status();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		} catch (Exception e) {
			// Bad numbers from Number, a missing receiver or a failing handler land here, and the
			// loop goes on to the next line.
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "1.5" parse the same under any locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Turns the gun's yaw and pitch so that its aim line passes through target.
	/// </summary>
	static void Aim(Vector3 target) {
		// Aims from the pitch pivot. If d = (100, 100, 0), yaw is atan2(100, 0) = 90° and pitch is
		// -45°. X rotation is negated because a positive X angle tips the barrel down.
		Vector3 d = target - Player.gunUpDown.position;
		Player.gunLeftRight.rotation = Quaternion.Euler(0, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		Player.gunUpDown.localRotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, 0, 0);
	}

	static void Status() {
		int gun = GameData.curSelectedGun;
		Console.WriteLine("state {0}, wave {1}, life {2:0.##}, score {3}, shot down {4}, coins {5}, highest score {6}, {7} rounds {8} clips {9}",
			GameData.gameState, PlaneManager.wave, Player.lifeValue, GameData.score, GameData.shotdown, GameData.coinCount,
			GameData.highestScore, GameData.guns[gun], GameData.gunBullets[gun], GameData.gunsBulletsClip[gun]);
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Plane")) {
			Aircraft a = go.GetComponent<Aircraft>();
			Console.WriteLine("  plane {0} {1}, life {2:0.##}, at {3}", a.GetType().Name, a.planeState, a.lifeValue, go.transform.position);
		}
		GameObject pack = GameObject.FindGameObjectWithTag("Blood");
		Console.WriteLine(pack ? "  health pack at " + pack.transform.position : "  health pack: none");
		if (SceneBuilder.hud.enemyBlood.gameObject.active)
			Console.WriteLine("  hud enemy health: {0:0.##}", SceneBuilder.hud.enemyBlood.sliderValue);
		if (SceneBuilder.hud.enemyMsg.gameObject.active)
			Console.WriteLine("  hud rising message: " + SceneBuilder.hud.enemyMsg.text);
		if (SceneBuilder.hud.wave.gameObject.active)
			Console.WriteLine("  hud wave banner: {0} ({1})", SceneBuilder.hud.wave.text, SceneBuilder.hud.wave.color == Color.green ? "green" : SceneBuilder.hud.wave.color == Color.red ? "red" : "white");
		if (SceneBuilder.message.bShow)
			Console.WriteLine("  hud message: " + SceneBuilder.message.strMsg);
		GameObject arm = GameObject.Find("arm");
		if (arm)
			Console.WriteLine("  lock marker at ({0:0}, {1:0})", arm.GetComponent<GUITexture>().pixelInset.x + 32, arm.GetComponent<GUITexture>().pixelInset.y + 32);
		// Counts each clip name in sorted order, then clears the list so the next status shows
		// only new sounds.
		SortedDictionary<string, int> sounds = new SortedDictionary<string, int>();
		foreach (string clip in AudioSource.started)
			sounds[clip] = sounds.GetValueOrDefault(clip) + 1;
		AudioSource.started.Clear();
		List<string> heard = new List<string>();
		foreach (KeyValuePair<string, int> kv in sounds)
			heard.Add(kv.Key + " x" + kv.Value);
		Console.WriteLine("  sounds: " + (heard.Count == 0 ? "none" : string.Join(", ", heard)));
	}
}
