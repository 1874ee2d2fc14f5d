/*
 * Visual player bullet that moves forward at movespeed units per second after other Updates each
 * frame.
 */
using UnityEngine;

public class PlayerFireBullet : MonoBehaviour {
    public float movespeed = 100f;

	// Use this for initialization
	void Start () {
	}


    void LateUpdate() {
        transform.Translate(Vector3.forward * movespeed * Time.deltaTime);
    }
    static float explosionTime = 0;
	
}
