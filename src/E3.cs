using UnityEngine;

/// <summary>
/// This plane has no weapon; it only flies the shared AI.
/// </summary>
public class E3 : Aircraft {
	// Use this for initialization
	void Start () {
        smoke.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
        if(bDestroy)
            return;
        this.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
	    
        FlightAi();
	}
}
