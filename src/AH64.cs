/*
 * An enemy aircraft that, each frame until destroyed, flies forward at moveSpeed, calls FlightAi
 * and turns one gun transform toward the player. Every 0.2 seconds it fires from the matching
 * effect's transform. The firing side is drawn again at random every 10 seconds, so one side fires
 * for a stretch before it may switch. Once bDestroy is set, both gun transforms are hidden and all
 * movement and firing stop.
 */
using UnityEngine;

public class AH64 : Aircraft {

	public ParticleSystem fireEffect1;
	public ParticleSystem fireEffect2;
	
	public Transform fire1;
	public Transform fire2;
	
	public Transform fireBullet;
	
	float fireTime;
	float shootGunTime = 0;//右翅膀和左翅膀交替开枪的时间
	int shootGunIndex = 0;//0 for left, 1 for right
	
	PlaneSound planeSound;
	
	// Use this for initialization
	void Start () {
		smoke.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (bDestroy == true) {
			
			if (fire1.gameObject.active) {
				fire1.gameObject.SetActiveRecursively(false);
			}
			
			if (fire2.gameObject.active) {
				fire2.gameObject.SetActiveRecursively(false);
			}
			
			return;
		}
		
		// Firing also needs lifeValue above zero, while the aiming and movement below still run
		// each frame.
		if (Time.time - fireTime > 0.2f && lifeValue > 0) {
			
			if (Time.time - shootGunTime > 10) {
				// Random.Range with int arguments excludes the upper bound, so this yields only 0
				// or 1.
				shootGunIndex = Random.Range(0, 2);
				shootGunTime = Time.time;
			}	
			
			if (shootGunIndex == 0) {
				Fire(fireEffect2.gameObject.transform);
				fireEffect1.gameObject.SetActiveRecursively(false);
			} else {
				Fire(fireEffect1.gameObject.transform);
				fireEffect2.gameObject.SetActiveRecursively(false);
			}
			
			fireTime = Time.time;
		}
		
		if (shootGunIndex == 0) {
			FireTowardPlayer(fire2);
		} else {
			FireTowardPlayer(fire1);
		}
		
		transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
		
		FlightAi();
	}
	
	public void Fire(Transform fire) {
		
		if (GameData.gameState != GameState.GAMEPLAY) {
			return;
		}
		RaycastHit hit;
		Vector3 fwd = fire.TransformDirection (Vector3.forward);
		// If the first collider straight ahead is tagged Plane, the muzzle is hidden and no bullet
		// is spawned for this tick.
		if (Physics.Raycast(fire.position, fwd, out hit)) {
			if (hit.collider.gameObject.tag == "Plane") {
				fire.gameObject.SetActiveRecursively(false);
				return;
			}
		}
		
		fire.gameObject.SetActiveRecursively(true);
		Instantiate(fireBullet, fire.position, fire.rotation);
		
		if (!planeSound) {
			planeSound = GetComponent<PlaneSound>();
		}
		
		if (planeSound) {
			planeSound.Shoot();
		}
	}
	
	void TowardPlayer() {
		
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		Quaternion rot = Quaternion.LookRotation(transform.position - player.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 50);

	}
	
	void FireTowardPlayer(Transform fire) {
		
		if (!player) {
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		// Slerp's factor is Time.deltaTime * 50, clamped to 1. At 60 fps it is about 0.83, so the
		// gun covers most of the remaining turn each frame.
		Quaternion rot = Quaternion.LookRotation( player.position - fire.position);
		fire.rotation = Quaternion.Slerp(fire.rotation, rot, Time.deltaTime * 50);

	}
}
