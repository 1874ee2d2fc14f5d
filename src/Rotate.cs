using UnityEngine;

public class Rotate : MonoBehaviour {
    public Vector3 frotate;

    private bool bRotate = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Rotates by frotate degrees every frame, so the speed depends on the frame rate.
	    if(bRotate)
        this.transform.Rotate(frotate);
	}

    public void StopRotate()
    {
        bRotate = false;
    }
}
