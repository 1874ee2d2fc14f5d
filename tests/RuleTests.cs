/*
 * Tests game rules through GameTest's helpers: wave group sizes, AH64 bullet damage by wave, and
 * kill payouts and collisions. Each test sets static state such as PlaneManager.wave or
 * Player.lifeValue, acts, waits in game time, then asserts.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests : GameTest {
	[Fact]
	public void WaveSizeByWave() {
		Start();
		// Each pair is a wave and the largest group expected; for {4, 2}, 80 broadcasts at wave 3
		// must give sizes 1 and 2 only.
		foreach (int[] rule in new[] { new[] { 1, 1 }, new[] { 4, 2 }, new[] { 10, 4 } }) {
			System.Collections.Generic.SortedSet<int> sizes = new System.Collections.Generic.SortedSet<int>();
			for (int i = 0; i < 80; i++) {
				PlaneManager.wave = rule[0] - 1;
				Messenger.Broadcast("MakeOneWavePlane");
				Do("wait 0.02");
				sizes.Add(Planes().Length);
			}
			Assert.Equal(System.Linq.Enumerable.Range(1, rule[1]), sizes);
		}
	}

	[Fact]
	public void AH64BulletDamageByWaveAndWaterHit() {
		Start();
		Transform bullet = GameObject.Find("_GameFlight").GetComponent<PlaneManager>().planesObj[0].GetComponent<AH64>().fireBullet;
		// Pairs are wave and damage; at wave 4, life drops from 100 to 97.95.
		foreach (float[] rule in new[] { new[] { 1, 1f }, new[] { 4, 2.05f }, new[] { 7, 3f }, new[] { 12, 3f } }) {
			PlaneManager.wave = (int)rule[0];
			Player.lifeValue = 100;
			Object.Instantiate(bullet, new Vector3(0, 20, 0), Quaternion.LookRotation(Vector3.down));
			Do("wait 0.2");
			Assert.Equal(100 - rule[1], Player.lifeValue, 3);
		}
		Object.Instantiate(bullet, new Vector3(100, 5, 0), Quaternion.LookRotation(Vector3.down));
		Do("wait 0.2");
		Assert.Equal(1, Heard("hit_water"));
		Assert.NotNull(GameObject.Find("bullet_splash"));
	}

	[Fact]
	public void KillPaidOnceAndCollisions() {
		Arena();
		Aircraft a = Spawn(4, 0, 200, 300);
		Do("wait 0.04");
		Assert.Equal(PlaneState.Flight, a.planeState);
		Assert.Equal(1, Aircraft.FlightingCount);
		a.lifeValue = 1;
		// The second call hits a dead plane and must not pay again.
		a.SendMessage("ApplyDamage");
		a.SendMessage("ApplyDamage");
		Assert.Equal(new[] { 50, 1, 10100 }, new[] { GameData.score, GameData.shotdown, GameData.coinCount });
		Assert.Equal(0, Aircraft.FlightingCount);

		// Crash is moved down to y 0 and c onto b; score must rise by 100 and shotdown by 2.
		Aircraft crash = Spawn(4, 300, 100, 0), b = Spawn(4, -300, 100, 0), c = Spawn(4, -300, 100, 200);
		Do("wait 0.02");
		crash.transform.position = new Vector3(300, 0, 0);
		c.transform.position = b.transform.position;
		Do("wait 0.02");
		// Destroyed Unity objects test false.
		Assert.False(crash || b || c);
		Assert.Equal(new[] { 150, 3 }, new[] { GameData.score, GameData.shotdown });
	}
}
