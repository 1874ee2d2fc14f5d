/*
 * Adds one non-looping AudioSource holding the Shoot clip and plays it from ShootSound.
 */
using UnityEngine;

public class PlayerShootSound : MonoBehaviour {
	public AudioClip Shoot;

	private AudioSource ShootAudio;

	// Use this for initialization
	private void Awake () {
		ShootAudio=this.gameObject.AddComponent("AudioSource") as AudioSource;
		ShootAudio.loop=false;
		ShootAudio.playOnAwake=false;
		ShootAudio.clip=Shoot;
		ShootAudio.volume=1.0f;
		ShootAudio.rolloffMode=AudioRolloffMode.Linear;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShootSound()
	{
		
		
		// A call while the clip is under 0.1 s in is ignored; at 0.15 s it restarts from the
		// beginning.
		if(!ShootAudio.isPlaying || ShootAudio.time>0.1f)
	{   
	   ShootAudio.Play();
	  }
	}
}
