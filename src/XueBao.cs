/*
 * Moves the object forward at moveSpeed and flips direction each time 10 s pass, so it paces about
 * 15 units back and forth; ApplyDamage destroys it.
 */
using UnityEngine;

public class XueBao: MonoBehaviour
{
	private float moveTime=0;
	private float moveSpeed=1.5f;
	void Start () {
		this.name="XueBao";
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Translate(Vector3.forward*Time.deltaTime*moveSpeed);
		if(Time.time-moveTime>10)
		{  
			moveSpeed=-moveSpeed;
			moveTime=Time.time;
		}
		
	}
	
	
	private void ApplyDamage()
	{
		Destroy(this.gameObject);
	}
}
