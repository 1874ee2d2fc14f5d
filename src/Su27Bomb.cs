/*
 * Missile that flies straight at 30 units per second; any collision with an object not tagged
 * Plane explodes it and takes 10 life from the player, whatever it hit.
 */
using UnityEngine;

public class Su27Bomb : MonoBehaviour {
    public GameObject explosion;
    float movespeed = 30f;
    float damage = 10f;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.Translate(Vector3.forward * movespeed * Time.deltaTime);
	}

    void OnCollisionEnter(Collision collision)
    {
        // Collisions with Plane-tagged objects, including the launching aircraft, are ignored.
        if(collision.gameObject.tag == "Plane")
            return;

        Instantiate(explosion, transform.position, Quaternion.identity);
        
        Player.lifeValue -= damage;
        Messenger.Broadcast("PlayBombExplosion");
        Destroy(this.gameObject);
    }
	
}
