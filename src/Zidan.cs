/*
 * Launches the object with a diagonal push, spins it until its first collision and destroys it 3 s
 * after Start; each collision plays a sound through a GameSound shared by all instances.
 */
using UnityEngine;

public class Zidan : MonoBehaviour 
{   
	private float beginTime=0;
	private float liveTime=3;

	private bool bRotate=true;

	public static GameSound gameSound=null;
	// Use this for initialization
	void Start () 
	{
		beginTime=Time.time;
		rigidbody.AddForce((transform.right+transform.up)*200.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{   
		if(Time.time-beginTime>liveTime)
		{
		   GameObject.Destroy(this.gameObject);	
		}
		
		if(bRotate==true)
		{
		  transform.Rotate((transform.right+transform.up)*100*Time.deltaTime);
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{   
		if(gameSound==null)
		{
			// Found once by object name, then reused from the static field.
			gameSound=GameObject.Find("_GameFlight").GetComponent<GameSound>();
		}
		
		gameSound.PlayBulletFollowSound();
		
		bRotate=false;
	}
}
