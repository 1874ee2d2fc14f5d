/*
 * Flies forward at 100 units per second. On its first collision with anything not tagged Plane, it
 * splashes on water or damages the player, then destroys itself.
 */
using UnityEngine;

public class AH64FireBullet : MonoBehaviour {
	
	public GameObject hitEffect;
	public Transform waterEffect;
	
	float movespeed = 100.0f;
	
	float damage = 3;
	
	// Use this for initialization
	void Start () {
		// Damage starts at 1, grows 0.35 per wave and is capped at 3: wave 4 gives 2.05, and wave
		// 7 would give 3.1, which is cut to 3.
		damage = 1 + (PlaneManager.wave - 1) * 0.35f;
		if (damage >= 3) {
			damage = 3;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.forward * movespeed * Time.deltaTime);
		
	}
	
	void OnCollisionEnter(Collision collision) {		
		if (collision.gameObject.tag == "Plane") {
			return;
		}
		
		if (collision.gameObject.name == "water") {
			
			Instantiate(waterEffect, transform.position, Quaternion.identity);
			Messenger.Broadcast("PlayHitWater");
		} else {
			
			Instantiate(hitEffect, transform.position, transform.rotation);
			
			Player.lifeValue -= damage;

			Messenger.Broadcast("PlayBulletHit");
		}
		
		DestroyObject(gameObject);
	}
}
