using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// One test a job of ../shared/JOBS.md, through the start's scene and commands.
/// </summary>
public class JobTests : GameTest {
	static GameMsg Hud { get { return SceneBuilder.hud; } }

	/// <summary>
	/// Drives the whole game through the scene SceneBuilder builds and the text commands
	/// Program.Command takes (button, wait, aim, fire, key, android). It then checks the game's
	/// statics, the HUD, the saved prefs, the clip names AudioSource recorded and the captured
	/// console output. Time moves only through "wait", one 0.02 s frame at a time. Arena and Spawn
	/// set up a fight with chosen planes, and a test may call Arena again to start over.
	/// </summary>
	[Fact]
	public void Job01_Start() {
		// The pref is written before Start, so loading on start must replace GameTest's 10000 with
		// 777.
		Prefs.SetInt("coinCount", 777);
		Start();
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
		Assert.Equal(777, GameData.coinCount);
		Assert.Contains("menu_music", AudioSource.started);
	}

	[Fact]
	public void Job02_SavedData() {
		Start();
		// A fresh store must get every key on the first start, holding the same numbers as the
		// statics GameTest set.
		foreach (string key in new[] { "sensitivityValue", "coinCount", "medical", "GUN1", "GUN2", "NULL", "GUN1G", "GUN2G", "NULLG", "curSelectedGun", "highestScore", "rewardCoins" })
			Assert.True(Prefs.HasKey(key), key);
		Assert.Equal(10000, Prefs.GetInt("coinCount"));
		Assert.Equal(60, Prefs.GetInt("GUN1"));
		GameData.saveCoinCount(1234);
		GameData.saveHighestScore(99);
		GameData.saveGunBulletsClip(1, 7);
		GameData.gunBullets[0] = 12;
		GameData.saveGunBullets();
		GameData.saveMedical(3);
		GameData.saveCurSelectedGun(1);

		// Reopening reads the file back, and zeroing the statics before the second Start shows
		// each value comes from storage.
		Prefs.Open(store);
		GameData.coinCount = GameData.highestScore = GameData.gunsBulletsClip[1] = GameData.gunBullets[0] = GameData.curSelectedGun = GameData.medicalCount = 0;
		Start();
		Assert.Equal(new[] { 1234, 99, 7, 12, 1, 3 }, new[] { GameData.coinCount, GameData.highestScore, GameData.gunsBulletsClip[1], GameData.gunBullets[0], GameData.curSelectedGun, GameData.medicalCount });
	}

	[Fact]
	public void Job03_FourHourReward() {
		// 3 h since the last reward gives nothing, 5 h with 800 coins adds 2000 (800 to 2800), and
		// 5 h with 1500 coins adds nothing, so the coin count matters too.
		Reward(3, 800, 800);
		Reward(5, 800, 2800);
		Reward(5, 1500, 1500);
	}

	void Reward(double hours, int coins, int expected) {
		// Backdates the last reward by hours in milliseconds, e.g. 5 h is 18,000,000 ms.
		long then = GameData.currentTimeMillis() - (long)(hours * 3600000);
		Prefs.SetInt("coinCount", coins);
		Prefs.SetLong("rewardCoins", then);
		Start();
		Assert.Equal(expected, GameData.coinCount);
		Assert.Equal(expected != coins, SceneBuilder.message.bShow && SceneBuilder.message.strMsg == "Reward 2000 coins");
		// Past four hours the stored time must move more than an hour beyond the backdated one,
		// even in the 1500-coin case where no coins were added.
		Assert.Equal(hours > 4, Prefs.GetLong("rewardCoins") > then + 3600000);
	}

	[Fact]
	public void Job04_Play() {
		Start();
		Do("button Menu PlayBtn");
		Assert.Equal(GameState.GAMEPLAY, GameData.gameState);
		Assert.Equal(new float[] { 0, 100, 0 }, new float[] { PlaneManager.wave, Player.lifeValue, GameData.score });
		Assert.Equal("WAVE 1", Hud.wave.text);
		Assert.Contains("next_wave", AudioSource.started);
		bool red = false, green = false;
		// 140 frames are 2.8 s. Within them the wave label must flash both red and green, and no
		// plane may appear yet.
		for (int i = 0; i < 140; i++) {
			Do("wait 0.02");
			red |= Hud.wave.color == Color.red;
			green |= Hud.wave.color == Color.green;
		}
		Assert.True(red && green && Hud.wave.gameObject.active);
		Assert.Empty(Planes());
		// By 3.0 s wave 1 has planes, each facing away from the player: its forward dotted with
		// the player-to-plane offset is positive.
		Do("wait 0.2");
		Assert.Equal(1, PlaneManager.wave);
		Assert.NotEmpty(Planes());
		foreach (Aircraft a in Planes())
			Assert.True(Vector3.Dot(a.transform.forward, a.transform.position - GameObject.Find("Player").transform.position) > 0);
		Do("wait 2.1");
		Assert.False(Hud.wave.gameObject.active);
		Assert.Contains("play_music", AudioSource.started);
	}

	[Fact]
	public void Job05_Waves() {
		Start();
		Do("button Menu PlayBtn", "wait 3.1");
		// Dropping every plane to height 0 must remove them all within two frames without counting
		// a shot down. The next wave is announced at once, and 3 s later wave 2 brings exactly one
		// plane.
		foreach (Aircraft a in Planes())
			a.transform.position = new Vector3(a.transform.position.x, 0, a.transform.position.z);
		Do("wait 0.04");
		Assert.Empty(Planes());
		Assert.Equal(0, GameData.shotdown);
		Assert.Equal("WAVE 2", Hud.wave.text);
		Do("wait 3");
		Assert.Equal(2, PlaneManager.wave);
		Assert.Single(Planes());
	}

	[Fact]
	public void Job06_EnemyFlight() {
		Start();
		// Two E3 copies (prefab 4) at height 400, at horizontal distances of 100 and 250.
		Aircraft[] planes = { Spawn(4, 0, 400, 100), Spawn(4, 250, 400, 0) };
		float last = 0, farthest = 0;
		int stays = 0, leaves = 0;
		bool descended = false, banked = false, ready = false;
		// 3000 frames are 60 s. At most one plane may be in Flight at a time. A plane may lose
		// height only in Flight and within 180.5 units, and may be Ready only at 196 units or
		// more.
		for (int i = 0; i < 3000; i++) {
			PlaneState[] before = planes.Select(a => a.planeState).ToArray();
			float[] height = planes.Select(a => a.transform.position.y).ToArray();
			Do("wait 0.02");
			Assert.InRange(Aircraft.FlightingCount, 0, 1);
			Assert.InRange(planes.Count(a => a.planeState == PlaneState.Flight), 0, 1);
			// Every 6 s each plane that was in Flight counts as staying or leaving, and both must
			// happen over the run.
			bool roll = Time.time - last > 6;
			if (roll)
				last = Time.time;
			for (int k = 0; k < 2; k++) {
				Aircraft a = planes[k];
				Vector3 v = a.transform.position;
				float distance = new Vector3(v.x, 0, v.z).magnitude;
				if (k == 0 && before[0] == PlaneState.Idle)
					farthest = Math.Max(farthest, distance);
				if (roll && before[k] == PlaneState.Flight) {
					if (a.planeState == PlaneState.Flight)
						stays++;
					else
						leaves++;
				}
				if (v.y < height[k]) {
					Assert.True(before[k] == PlaneState.Flight && distance < 180.5f);
					descended = true;
				}
				// A roll of -30 degrees reads back as 330, so a value above 300 means a bank to
				// that side while in Flight.
				banked |= before[k] == PlaneState.Flight && a.transform.eulerAngles.z > 300;
				ready |= a.planeState == PlaneState.Ready;
				if (a.planeState == PlaneState.Ready)
					Assert.True(distance >= 196);
			}
		}
		Assert.True(planes[0] && planes[1] && farthest >= 200 && ready && descended && banked);
		Assert.True(stays > 0 && leaves > 0, stays + " stays, " + leaves + " leaves");
	}

	[Fact]
	public void Job07_EnemyWeapons() {
		Arena();
		// From a fresh arena, the AH64 at 150 out must hurt the player within 3 s, with gun sounds
		// and one flight sound.
		Spawn(0, 0, 60, 150);
		Do("wait 3");
		Assert.True(Player.lifeValue < 100 && Heard("ah64_gun") > 0 && Heard("AH64_flight") == 1);

		Arena();
		// Su27 damage comes in steps of 10, e.g. 100 to 80.
		Spawn(3, 0, 60, 150);
		Do("wait 15");
		Assert.True(Player.lifeValue < 100 && (100 - Player.lifeValue) % 10 == 0);

		Arena();
		// The B2 just behind the player (z -10) gives one release sound and five falling sounds
		// and takes exactly 20 life.
		Spawn(1, 0, 60, -10);
		Do("wait 5");
		Assert.Equal(80, Player.lifeValue);
		Assert.Equal(new[] { 1, 5 }, new[] { Heard("b2_bomb_release"), Heard("bomb_falling") });

		Arena();
		Spawn(2, 0, 60, 250);
		Do("wait 12");
		Assert.True(Player.lifeValue < 100 && Heard("fiat_gun") > 0);

		Arena();
		// The E3 never harms the player in 10 s.
		Spawn(4, 0, 60, 150);
		Do("wait 10");
		Assert.Equal(100, Player.lifeValue);
	}

	[Fact]
	public void Job08_PlayerShooting() {
		Arena();
		// One frame of fire, starting from 0 loaded rounds and a clip of 60, leaves 29 and 59. It
		// shows the left shot animation and muzzle flash and spawns a bullet.
		Do("aim 0 200 100", "fire on", "wait 0.02");
		Assert.Equal(new[] { 29, 59 }, new[] { GameData.gunBullets[0], GameData.gunsBulletsClip[0] });
		Animation gun = GameObject.Find("gun").GetComponent<Animation>();
		Assert.True(gun.IsPlaying("left_shoot") && GameObject.Find("muzzleLeft").GetComponent<ParticleSystem>().isPlaying);
		Assert.NotNull(GameObject.Find("bullet"));
		Assert.Equal(1, Heard("gun_shot"));
		// 0.3 s later the right side fires, so shots alternate.
		Do("wait 0.3");
		Assert.True(gun.IsPlaying("right_shoot") && GameObject.Find("muzzleRight").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(2, Heard("gun_shot"));
		Do("wait 2.7");
		Assert.Equal(25, GameData.gunBullets[0]);

		// With both counts at 0, holding fire gives the "No Bullet" message and no shot sound.
		GameData.gunBullets[0] = GameData.gunsBulletsClip[0] = 0;
		AudioSource.started.Clear();
		Do("wait 1", "fire off");
		Assert.Equal("No Bullet! Click Bullet Icon to buy.", SceneBuilder.message.strMsg);
		Assert.Equal(0, Heard("gun_shot"));
	}

	[Fact]
	public void Job09_AimAndLock() {
		Arena();
		GameObject marker = GameObject.Find("Player").GetComponent<Player>().armRectTran.gameObject;
		Aircraft e3 = Spawn(4, 0, 60, 150);
		// The marker shows after 1.2 s on target. Aimed away, it stays 0.9 s and is gone by 1.1 s.
		Track(e3, 1.2f);
		Assert.True(marker.active);
		Do("aim 0 200 100", "wait 0.9");
		Assert.True(marker.active);
		Do("wait 0.2");
		Assert.False(marker.active);

		// Shots at (100, 0, 0) give the water sound and a splash; shots at (0, 5, 25) give the hit
		// sound and a spark.
		Do("aim 100 0 0", "wait 0.1", "fire on", "wait 0.1", "fire off");
		Assert.True(Heard("hit_water") > 0 && GameObject.Find("splash"));
		Do("aim 0 5 25", "wait 0.7", "fire on", "wait 0.1", "fire off");
		Assert.True(Heard("bullet_hit") > 0 && GameObject.Find("spark"));
	}

	[Fact]
	public void Job10_DamageAndKill() {
		Arena();
		// At wave 4 a hit is scaled by 1 - 4 × 0.05 = 0.8, and the enemy bar shows that life over
		// 100.
		PlaneManager.wave = 4;
		Aircraft e3 = Spawn(4, 0, 60, 150);
		Do("fire on");
		Track(e3, 0.02f);
		float life = 100 - GameData.gunsAttackPower[0] * 0.8f; // defense 0.05 a wave
		Assert.Equal(life, e3.lifeValue, 3);
		Assert.True(Hud.enemyBlood.gameObject.active);
		Assert.Equal(life * 0.01f, Hud.enemyBlood.sliderValue, 3);
		bool smoke = false;
		// Hits continue until the plane is destroyed, and smoke must show on the way.
		while (e3) {
			Track(e3, 0.02f);
			smoke |= e3 && e3.smoke.active;
		}
		Assert.True(smoke);
		// One kill gives 50 score, 1 shot down and 100 coins (10000 to 10100).
		Assert.Equal(new[] { 50, 1, 10100 }, new[] { GameData.score, GameData.shotdown, GameData.coinCount });
		Assert.Equal("+100 coins", Hud.enemyMsg.text);
		Assert.True(Heard("money") == 1 && Heard("plane_explosion") == 1 && GameObject.Find("explosion"));
	}

	[Fact]
	public void Job11_HealthPack() {
		Start();
		Transform pack = GameObject.FindGameObjectWithTag("Blood").transform;
		// From 9.9 s to 19.9 s the pack, starting beyond z 54, must move more than 10 units toward
		// lower z.
		Do("wait 9.9");
		float z = pack.position.z;
		Do("wait 10");
		Assert.True(z > 54 && pack.position.z < z - 10);
		Do("button Menu PlayBtn");
		// Two frames of fire on the pack at 40 life refill it to 100 once and destroy the pack.
		Player.lifeValue = 40;
		Do("fire on");
		Track(pack, 0.04f);
		Assert.Equal(100, Player.lifeValue);
		Assert.Equal("+Blood", Hud.enemyMsg.text);
		Assert.Equal(1, Heard("drink"));
		Assert.False(pack);
	}

	[Fact]
	public void Job12_HudMessages() {
		Start();
		// The wave label is up at 4.9 s after Play and gone by 5.1 s; the checks below use a
		// similar 2 s window.
		Do("button Menu PlayBtn", "wait 4.9");
		Assert.True(Hud.wave.gameObject.active);
		Do("wait 0.2");
		Assert.False(Hud.wave.gameObject.active);

		Messenger<string>.Broadcast("showMoveUpMsg", "+5 coins");
		float y = Hud.enemyMsg.transform.position.y;
		Do("wait 1.9");
		Assert.True(Hud.enemyMsg.gameObject.active && Hud.enemyMsg.transform.position.y > y);
		Do("wait 0.2");
		Assert.False(Hud.enemyMsg.gameObject.active);

		Messenger<float>.Broadcast("showEnemyBlood", 0.5f);
		Do("wait 1.9");
		Assert.True(Hud.enemyBlood.gameObject.active);
		Do("wait 0.2");
		Assert.False(Hud.enemyBlood.gameObject.active);
		Messenger<float>.Broadcast("showEnemyBlood", 0.5f);
		// A value of 0 hides the bar at once, with no frame run.
		Messenger<float>.Broadcast("showEnemyBlood", 0);
		Assert.False(Hud.enemyBlood.gameObject.active);

		Messenger<string>.Broadcast("showMsg", "hello");
		// A plain message lasts between 5.9 and 6.1 s.
		Do("wait 5.9");
		Assert.Equal("hello", SceneBuilder.message.guiText.text);
		Do("wait 0.2");
		Assert.False(SceneBuilder.message.guiText.gameObject.active);

		Messenger<float>.Broadcast("showEnemyBlood", 0.5f);
		Messenger<string>.Broadcast("showMoveUpMsg", "+5 coins");
		// Back must hide both the bar and the rising message within a frame.
		Do("button Play BackBtn", "wait 0.02");
		Assert.False(Hud.enemyBlood.gameObject.active || Hud.enemyMsg.gameObject.active);
	}

	[Fact]
	public void Job13_Sounds() {
		Start();
		Do("button Menu SettingBtn");
		Assert.Equal(1, Heard("button_click"));
		Do("button Setting CloseBtn", "button Menu PlayBtn", "wait 0.1");
		Assert.Contains("play_music", AudioSource.started);
		Player.lifeValue = 40;
		Do("wait 0.04");
		Assert.Equal(1, Heard("heartbeat"));

		// Two hit sounds asked for at once play once; after 0.12 s another plays.
		Messenger.Broadcast("PlayBulletHit");
		Messenger.Broadcast("PlayBulletHit");
		Assert.Equal(1, Heard("bullet_hit"));
		Do("wait 0.12");
		Messenger.Broadcast("PlayBulletHit");
		Assert.Equal(2, Heard("bullet_hit"));

		// At 0 life the game-over sound repeats 34 to 36 times in 12 s, about every 0.34 s, then
		// stops.
		Player.lifeValue = 0;
		Do("wait 12");
		Assert.InRange(Heard("game_over"), 34, 36);
		AudioSource.started.Clear();
		Do("wait 2");
		Assert.Equal(0, Heard("game_over"));
	}

	[Fact]
	public void Job14_GameOver() {
		Start();
		Do("button Menu PlayBtn", "wait 3.1");
		// Game over must save exactly these values: score 700 as highest, 12345 coins, GUN1G the
		// 17 loaded rounds and GUN1 the clip of 40.
		GameData.score = 700;
		GameData.coinCount = 12345;
		GameData.gunBullets[0] = 17;
		GameData.gunsBulletsClip[0] = 40;
		Player.lifeValue = 0;
		Do("wait 0.04");
		Assert.Equal(GameState.GAMEOVER, GameData.gameState);
		Assert.True(Heard("game_over") > 0);
		Assert.Empty(Planes());
		Assert.Null(GameObject.FindGameObjectWithTag("Blood"));
		Prefs.Open(store);
		Assert.Equal(new[] { 700, 12345, 17, 40 }, new[] { Prefs.GetInt("highestScore"), Prefs.GetInt("coinCount"), Prefs.GetInt("GUN1G"), Prefs.GetInt("GUN1") });
		Do("button Menu PlayBtn");
		Assert.Equal(GameState.GAMEPLAY, GameData.gameState);
		Assert.Equal(100, Player.lifeValue);
	}

	[Fact]
	public void Job15_BackKey() {
		Start();
		// On the menu, escape asks Android for the exit dialog; from settings or the shop it goes
		// back to the menu.
		Do("key escape");
		Assert.Contains("[android] exit dialog", output.ToString());
		Do("button Menu SettingBtn", "key escape");
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
		Do("button Menu ShopBtn");
		Assert.Equal(GameState.GAMESHOP, GameData.gameState);
		Do("key escape");
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);

		Do("button Menu PlayBtn", "wait 3.1");
		// Escape in play goes to the menu, clears the planes, plays no game-over sound and still
		// records 300 as the highest score.
		GameData.score = 300;
		AudioSource.started.Clear();
		Do("key escape", "wait 0.02");
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
		Assert.Empty(Planes());
		Assert.Equal(0, Heard("game_over"));
		Assert.Equal(300, GameData.highestScore);

		Do("button Menu PlayBtn");
		Player.lifeValue = 0;
		Do("wait 0.02", "key escape");
		Assert.Equal(GameState.GAMEOVER, GameData.gameState);
	}

	[Fact]
	public void Job16_CoinsFromAndroid() {
		Start();
		// The ads callback adds 500 (10000 to 10500) and shows a message; the test expects the
		// menu state afterward.
		Do("button Menu PlayBtn", "android AddPointsByAds 500");
		Assert.Equal(10500, GameData.coinCount);
		Assert.Equal("Get 500 coins", SceneBuilder.message.strMsg);
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
		// A non-numeric amount changes nothing, and the FormatException shows up in the console
		// output.
		Do("android AddPointsByAds abc", "wait 0.1");
		Assert.Equal(10500, GameData.coinCount);
		Assert.Contains("FormatException", output.ToString());
		// Paid coins arrive as a string and are saved at once: 10500 + 300 = 10800 in the reopened
		// store.
		GameObject.Find("_GameFlight").SendMessage("AddPointsByPay", "300");
		Prefs.Open(store);
		Assert.Equal(10800, Prefs.GetInt("coinCount"));
		Do("android ExitGame");
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void Job17_AndroidBridge() {
		Start();
		// Outside Android the package check fails, and the zh check follows the current culture.
		Assert.False(U3dCallAndroid.isValidPackage() || GameData.bValidPackage);
		Assert.Equal(CultureInfo.CurrentCulture.Name == "zh-CN", U3dCallAndroid.isZh());
		U3dCallAndroid.showAllAds();
		Assert.EndsWith("AdMob interstitial ad", output.ToString().Trim());
		for (int i = 0; i < 20; i++)
			U3dCallAndroid.showAllAds();
		Assert.Contains("Chartboost", output.ToString());
		U3dCallAndroid.showRateGame();
		U3dCallAndroid.rateGame();
		U3dCallAndroid.ShareOther();
		U3dCallAndroid.OpenExitDialog();
		U3dCallAndroid.ShowMoreGames();
		// 26 "[android]" lines are 1 + 20 ad calls plus the five calls above, one line each.
		Assert.Equal(26, output.ToString().Split('\n').Count(l => l.StartsWith("[android]")));
	}
}
