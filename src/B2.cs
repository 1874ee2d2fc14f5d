/*
 * Bomber that flies forward under the shared flight AI. Whenever the player is within 40 units
 * horizontally and the bomber still has life, it drops a volley of five bombs at most every two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class B2 : Aircraft {

    public Transform[] bombPoints;
    public Transform bomb;

    float fireTime = 0;

    float doAiTime = 0;

    PlaneSound planeSound;

	// Use this for initialization
	void Start () {
        smoke.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	
        if(bDestroy)
            return;
        this.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
	    
        if(!player) {
            player=GameObject.FindGameObjectWithTag("Player").transform;
        }
        Vector3 pos = player.transform.position;
        pos.y = this.transform.position.y;
        if(Vector3.Distance(pos , this.transform.position) <40){

            if(Time.time - fireTime > 2f && lifeValue > 0)
            {
                ThrowBombs(5);
                fireTime = Time.time;
            }
           
        }

        FlightAi();
	}

    public void ThrowBombs(int count)
    {
        if(GameData.gameState != GameState.GAMEPLAY)
        {
            return;
        }
        // PlaneSound is looked up on first use and cached.
        if(!planeSound)
        {
            planeSound = GetComponent<PlaneSound>();
        }
        if(planeSound)
        {
            planeSound.Shoot();
        }
        // Each bomb in a volley uses a different bomb point: a point is picked at random from this
        // working list and removed once used.
        System.Collections.ArrayList pl = new System.Collections.ArrayList();
        pl.Clear();
        foreach(Transform obj in bombPoints)
        {
            pl.Add(obj);
        }
        for(int i = 0; i < count; i++) {
            int index = Random.Range(0, pl.Count);
            Transform tran = (Transform)pl[index];
            Instantiate(bomb, tran.position, this.transform.rotation);
            pl.Remove(tran);
        }
    }
}
