/*
 * Bomb that moves forward at 6 units per second; on hitting scenery it takes 4 life from the
 * player, plays a sound and removes itself.
 */
using UnityEngine;

public class B2Bullet : MonoBehaviour {
    public GameObject explosion;
    float movespeed = 6f;
    float damage = 4f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.Translate(Vector3.forward * movespeed * Time.deltaTime);
	}

    /// <summary>
    /// Static, so the explosion effect appears at most once per two seconds across all bombs, while
    /// damage still applies on every hit.
    /// </summary>
    static float eTime = 0;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag != "Scene")
            return;

        if(Time.time - eTime > 2)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            eTime = Time.time;
        }
        Player.lifeValue-=damage;
        Messenger.Broadcast("PlayB2Sound");
        Destroy(this.gameObject);
    }
}
