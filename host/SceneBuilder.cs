/*
 * Creates the whole game world in code, in a fixed order. It resets the frame loop and messenger,
 * then builds water and ship colliders, the HUD, the player's gun rig and shell prefab, a health
 * pack and six spawn points. Last comes _GameFlight, carrying the game components, sound clips and
 * plane prefabs, and PlayerLoop.Begin runs only after all of these exist. Make, Box, Body, Effect,
 * Clip and Prefab are small builders shared by every step. Each Plane<T> wrapper attaches its
 * weapon parts and prefabs to a common plane root.
 */
using UnityEngine;

/// <summary>
/// Builds in code what the game's scene and prefabs hold: objects, components, inspector values and
/// blank placeholder clips. Distances are in metres; the ship lies at the origin heading +z.
/// </summary>
public static class SceneBuilder {
	public static GameMsg hud;
	public static ShowMessage message;

	/// <summary>
	/// Shells sit on layer 8. The player's mask below is ~(1 &lt;&lt; 8) = ~256, every layer but
	/// this one, so the gun's ray passes through its own shells.
	/// </summary>
	const int shellLayer = 8;

	public static void Build() {
		PlayerLoop.Reset();
		// Messenger.Add combines delegates, so without this a second Build would leave handlers
		// from the first one running twice.
		Messenger.Cleanup();

		GameObject water = Make("water", null, 0, 0, 0);
		water.tag = "Scene";
		// The 2 m box centred at y -1 spans -2..0, so its top face is the water surface at y 0.
		Box(water, 4000, 2, 4000).center = new Vector3(0, -1, 0);
		GameObject ship = Make("Gunship", null, 0, 0, 0);
		ship.tag = "Scene";
		// Spans x -8..8, y 0..10 and z -40..40, so the deck top is at y 10.
		Box(ship, 16, 10, 80).center = new Vector3(0, 5, 0);

		// The HUD comes before _GameFlight, so GameData's reward message has a listener.
		GameObject ui = Make("HUD", null, 0, 0, 0);
		hud = ui.AddComponent<GameMsg>();
		hud.enemyBlood = Make("enemyBlood", ui, 400, 440, 0).AddComponent<UISlider>();
		hud.enemyMsg = Make("enemyMsg", ui, 400, 260, 0).AddComponent<UILabel>();
		hud.wave = Make("wave", ui, 160, 300, 0).AddComponent<UILabel>();
		// These start hidden; Status prints them only once game code activates them.
		foreach (Component c in new Component[] { hud.enemyBlood, hud.enemyMsg, hud.wave })
			c.gameObject.active = false;
		message = ui.AddComponent<ShowMessage>();
		message.guiText = Make("message", ui, 400, 120, 0).AddComponent<UILabel>();
		GameObject arm = Make("arm", ui, 0, 0, 0);
		// 368 + 32 = 400 and 208 + 32 = 240, which puts the marker's centre at the middle of the
		// 800 x 480 screen.
		arm.AddComponent<GUITexture>().pixelInset = new Rect(368, 208, 64, 64);

		GameObject player = Make("Player", null, 0, 11, 0);
		player.tag = "Player";
		// At y 11 with a centre offset of 1, the 4 m box spans y 10..14 and rests on the deck.
		Box(player, 4, 4, 4).center = new Vector3(0, 1, 0);
		GameObject yaw = Make("gunLeftRight", player, 0, 1, 0);
		// The yaw pivot is at world y 12 and the pitch pivot at 12.5. The camera and muzzles hang
		// under pitch, so they follow both turns.
		GameObject pitch = Make("gunUpDown", yaw, 0, 0.5f, 0);
		Make("Main Camera", pitch, 0, 0, -1).AddComponent<Camera>();
		GameObject gun = Make("gun", pitch, 0, 0, 0);
		gun.AddComponent<Animation>();
		gun.AddComponent<GunShipAnim>();
		Player p = player.AddComponent<Player>();
		player.AddComponent<PlayerShootSound>().Shoot = Clip("gun_shot", 0.4f);
		p.gunLeftRight2 = yaw.transform;
		p.gunUpDown2 = pitch.transform;
		// A point 20 m along the barrel.
		p.armPointTran = Make("armPoint", pitch, 0, 0, 20).transform;
		p.armRectTran = arm.transform;
		// The two muzzles sit 0.6 m either side of the pivot and 1.5 m forward.
		p.firePointLeft = Make("firePointLeft", pitch, -0.6f, 0, 1.5f).transform;
		p.firePointRight = Make("firePointRight", pitch, 0.6f, 0, 1.5f).transform;
		p.fireParticleLeft = new[] { Make("muzzleLeft", p.firePointLeft.gameObject, 0, 0, 0).AddComponent<ParticleSystem>() };
		p.fireParticleRight = new[] { Make("muzzleRight", p.firePointRight.gameObject, 0, 0, 0).AddComponent<ParticleSystem>() };
		p.layerMask = ~(1 << shellLayer);
		p.hitEffect = Effect("spark");
		p.waterEffect = Effect("splash").transform;
		GameObject shell = Make("bullet", null, 0, 0, 0);
		shell.layer = shellLayer;
		shell.AddComponent<PlayerFireBullet>();
		shell.AddComponent<Zidan>();
		// A non-kinematic body, so the shell falls under gravity.
		Body(Box(shell, 0.2f, 0.2f, 0.2f), false);
		p.bullet = Prefab(shell);

		GameObject pack = Make("XueBao", null, 40, 4, 40);
		pack.tag = "Blood";
		pack.AddComponent<XueBao>();
		Box(pack, 2, 2, 2);

		for (int i = 0; i < 6; i++) {
			float a = i * 60 * Mathf.Deg2Rad;
			// Six points 60° apart on a 250 m circle, 60 m up. For i = 1 the point is (250 sin
			// 60°, 60, 250 cos 60°) ≈ (216.5, 60, 125).
			Make("MakePlanePoint", null, 250 * System.MathF.Sin(a), 60, 250 * System.MathF.Cos(a)).tag = "MakePlanePoint";
		}

		GameObject flight = Make("_GameFlight", null, 0, 0, 0);
		flight.AddComponent<GameData>();
		flight.AddComponent<GameFlight>();
		GameSound s = flight.AddComponent<GameSound>();
		s.hitWaterClip = Clip("hit_water", 1);
		s.bulletHitClip = Clip("bullet_hit", 0.5f);
		s.planeExplosionClip = Clip("plane_explosion", 2);
		s.drinkMedicalClip = Clip("drink", 1);
		s.moneyTakeClip = Clip("money", 1);
		s.btnclick = Clip("button_click", 0.2f);
		s.playSound = Clip("play_music", 60);
		s.bulletFollowSound = Clip("shell_drop", 0.5f);
		s.gameOverSound = Clip("game_over", 0.3f);
		s.nextWaveSound = Clip("next_wave", 2);
		s.heart_beatSound = Clip("heartbeat", 1);
		s.menuSound = Clip("menu_music", 60);
		flight.AddComponent<PlaneManager>().planesObj = new[] { AH64(), B2(), Fiatg50(), Su27(), E3() };
		flight.AddComponent<GameMenu>();

		// Called only after every object and prefab exists.
		PlayerLoop.Begin();
	}

	static GameObject AH64() {
		AH64 a = Plane<AH64>("AH64", 14, 4, 16, "ah64_gun");
		a.fireEffect1 = Gun(a.gameObject, "1", -2, -1, out a.fire1);
		a.fireEffect2 = Gun(a.gameObject, "2", 2, -1, out a.fire2);
		a.fireBullet = EnemyBullet();
		return Prefab(a.gameObject);
	}

	static GameObject B2() {
		B2 b = Plane<B2>("B2", 52, 5, 21, "b2_bomb_release");
		b.bombPoints = new Transform[5];
		for (int i = 0; i < 5; i++)
			b.bombPoints[i] = Make("bombPoint" + i, b.gameObject, (i - 2) * 6, -2, 0).transform;
		GameObject bomb = Make("B2Bullet", null, 0, 0, 0);
		bomb.AddComponent<B2Bullet>().explosion = Effect("bomb_explosion");
		bomb.AddComponent<BombSound>().bombClip = Clip("bomb_falling", 4);
		// Bombs get a non-kinematic body and fall. Missiles below are kinematic and are moved by
		// their own script.
		Body(Box(bomb, 1, 1, 1), false);
		b.bomb = Prefab(bomb).transform;
		return Prefab(b.gameObject);
	}

	static GameObject Fiatg50() {
		Fiatg50 f = Plane<Fiatg50>("Fiatg50", 11, 3, 8, "fiat_gun");
		f.fireEffect1 = Gun(f.gameObject, "1", -2, 0, out f.fire1);
		f.fireEffect2 = Gun(f.gameObject, "2", 2, 0, out f.fire2);
		f.fireBullet = EnemyBullet();
		return Prefab(f.gameObject);
	}

	static GameObject Su27() {
		Su27 s = Plane<Su27>("Su27", 15, 6, 22, "su27_missile_launch");
		s.fire1 = Make("fire1", s.gameObject, 0, -2, 4).transform;
		s.fire2 = Make("fire2", s.gameObject, 0, -2, 4).transform;
		s.weiqi1 = Make("weiqi1", s.gameObject, -1, 0, -10).transform;
		s.weiqi2 = Make("weiqi2", s.gameObject, 1, 0, -10).transform;
		GameObject missile = Make("Su27Bomb", null, 0, 0, 0);
		missile.AddComponent<Su27Bomb>().explosion = Effect("missile_explosion");
		Body(Box(missile, 1, 1, 1), true);
		s.missile = Prefab(missile).transform;
		return Prefab(s.gameObject);
	}

	static GameObject E3() {
		return Prefab(Plane<E3>("E3", 44, 12, 47, "none").gameObject);
	}

	/// <summary>
	/// A plane's root: tag, collider, kinematic body, smoke, explosion and its sounds.
	/// </summary>
	static T Plane<T>(string name, float width, float height, float length, string shot) where T : Aircraft, new() {
		// The root gets a width x height x length box with a kinematic body, and smoke at the
		// tail, length / 2 behind centre. Its flight clip is named after the plane and lasts 5 s.
		GameObject go = Make(name, null, 0, 0, 0);
		go.tag = "Plane";
		Body(Box(go, width, height, length), true);
		T plane = go.AddComponent<T>();
		plane.smoke = Make("smoke", go, 0, 0, -length / 2);
		plane.smoke.AddComponent<ParticleSystem>();
		plane.destroyExplosion = Effect("explosion");
		PlaneSound sound = go.AddComponent<PlaneSound>();
		sound.flightClip = new[] { Clip(name + "_flight", 5) };
		sound.shootClip = Clip(shot, 0.3f);
		return plane;
	}

	/// <summary>
	/// A gun's muzzle (turned toward the player by the plane) with its fire effect on it.
	/// </summary>
	static ParticleSystem Gun(GameObject plane, string n, float x, float y, out Transform fire) {
		// The muzzle sits 3 m ahead of the plane's centre.
		fire = Make("fire" + n, plane, x, y, 3).transform;
		return Make("fireEffect" + n, fire.gameObject, 0, 0, 0).AddComponent<ParticleSystem>();
	}

	static Transform EnemyBullet() {
		GameObject go = Make("AH64FireBullet", null, 0, 0, 0);
		AH64FireBullet b = go.AddComponent<AH64FireBullet>();
		b.hitEffect = Effect("bullet_spark");
		b.waterEffect = Effect("bullet_splash").transform;
		Body(Box(go, 0.5f, 0.5f, 0.5f), true);
		return Prefab(go).transform;
	}

	static GameObject Effect(string name) {
		GameObject go = Make(name, null, 0, 0, 0);
		go.AddComponent<ParticleSystem>();
		return Prefab(go);
	}

	static GameObject Prefab(GameObject go) {
		// Registers the object with the frame loop and returns it unchanged, so calls can be
		// chained.
		PlayerLoop.MakePrefab(go);
		return go;
	}

	static GameObject Make(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// The position is local to the parent when one is given, and world position otherwise.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Collider Box(GameObject go, float x, float y, float z) {
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		return c;
	}

	static void Body(Collider c, bool kinematic) {
		c.gameObject.AddComponent<Rigidbody>().isKinematic = kinematic;
	}

	static AudioClip Clip(string name, float length) {
		// The length in seconds sets how long AudioSource.isPlaying stays true for an unlooped
		// clip, for example 60 s for play_music.
		return new AudioClip(name, length);
	}
}
