using UnityEngine;

public class GunShipAnim : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		animation.Stop();
		// Each shot animation plays once and stops rather than looping.
		animation.wrapMode = WrapMode.Once;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PlayLeftShoot() {
		animation.Play("left_shoot");
	}
	
	void PlayRightShoot() {
		animation.Play("right_shoot");
	}
}
