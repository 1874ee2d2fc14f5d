/*
 * Fighter that keeps its two guns aimed at the player. While in Flight it fires both every 0.2
 * seconds, but only while closing in, as reported by bNearer. Start records the spawn height as
 * yHeight, so the shared altitude logic climbs back to it.
 */
using UnityEngine;

public class Fiatg50 : Aircraft {
    public ParticleSystem fireEffect1;
    public ParticleSystem fireEffect2;
    public Transform fire1;
    public Transform fire2;

    public Transform fireBullet;

    float fireTime = 0;
	float shootGunTime = 0;
	bool shootGunLeft = false;

	// Use this for initialization
	void Start () {
        smoke.gameObject.SetActiveRecursively(false);
        fireEffect1.gameObject.SetActiveRecursively(false);

        yHeight=this.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
	
        if(bDestroy)
        {
            // After destruction the muzzle effects are switched off each frame and nothing else
            // runs.
            if(fireEffect1.gameObject.active) {
                fireEffect1.gameObject.SetActiveRecursively(false);
            }
            if(fireEffect2.gameObject.active) {
                fireEffect2.gameObject.SetActiveRecursively(false);
            }
            return;
        }
        if(Time.time - fireTime > 0.2f && lifeValue > 0 && planeState == PlaneState.Flight){
			Fire(fireEffect2.gameObject.transform,fire2);
			Fire(fireEffect1.gameObject.transform,fire1);
            fireTime = Time.time;
            
        }
        FireTowardPlayer(fire1);
        FireTowardPlayer(fire2);
        this.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
	    
        FlightAi();
	}

    public void Fire(Transform fire,Transform firetran)
    {
        if(GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }

        // While the plane is moving away, the muzzle effect is hidden and no bullet spawns.
        if (bNearer) 
		{
            fire.gameObject.SetActiveRecursively(true);

			Instantiate(fireBullet, firetran.position, firetran.rotation);

			SendMessage("Shoot");
        }
        else
        {
            fire.gameObject.SetActiveRecursively(false);
        }
    }

    private void FireTowardPlayer(Transform fire)
    {
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }
        Quaternion targetRotation = Quaternion.LookRotation(player.position - fire.position);

         // A factor of 360 clamps to 1, so the gun points at the player at once.
         fire.rotation = Quaternion.Slerp(fire.rotation,
                       targetRotation,
                       360);

    }
}
