/*
 * Fighter that flies forward under the shared flight AI and, while alive, launches one missile
 * aimed at the player from fire1 every five seconds; after destruction it turns off weiqi1 and
 * weiqi2.
 */
using UnityEngine;

public class Su27 : Aircraft {
    public Transform fire1;
    public Transform fire2;

    public Transform missile;

    float fireTime = 0;

    public Transform weiqi1;
    public Transform weiqi2;
	// Use this for initialization
	void Start () {
        smoke.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
        if(bDestroy)
        {
            if(weiqi1.gameObject.active) {
                weiqi1.gameObject.SetActiveRecursively(false);
            }
            if(weiqi2.gameObject.active) {
                weiqi2.gameObject.SetActiveRecursively(false);
            }
            return;
        }
        if(Time.time - fireTime > 5f && lifeValue > 0){
            Fire(fire1);
            fireTime = Time.time;
        }
        this.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
	    
        FlightAi();
	}

    public void Fire(Transform fire)
    {
        if(GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }

        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }

        // The aim is computed from the transform passed in, while the missile always spawns at
        // fire1; Update passes only fire1, so the two match.
        Quaternion targetRotation = Quaternion.LookRotation(player.position - fire.position);

        Instantiate(missile, fire1.position, targetRotation);
    }
}
