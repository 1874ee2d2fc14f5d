/*
 * Gives the object two added AudioSources: one loops a flight clip picked at random when Awake
 * finishes, the other plays the shoot clip through Shoot.
 */
using UnityEngine;

public class PlaneSound : MonoBehaviour {
	public AudioClip[] flightClip;
	public AudioClip shootClip;
	private AudioSource audio;
	private AudioSource shootaudio;

	// Use this for initialization
	private void Awake () {
		audio=this.gameObject.AddComponent("AudioSource") as AudioSource;
		audio.loop=false;
		audio.playOnAwake=false;		
		audio.volume=1.0f;
		audio.rolloffMode=AudioRolloffMode.Linear;
		shootaudio=this.gameObject.AddComponent("AudioSource") as AudioSource;
		shootaudio.clip=shootClip;
		shootaudio.loop=false;
		shootaudio.playOnAwake=false;
		shootaudio.volume=1.0f;
		shootaudio.rolloffMode=AudioRolloffMode.Linear;	
		FlightSound();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FlightSound()
	{
		audio.loop=true;
		// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
		// chosen.
		audio.clip=flightClip[Random.Range(0,flightClip.Length)];
		audio.Play();
	}

	public void StopFlight()
	{
		audio.Stop();
	}

	public void Shoot()
	{
	 
	   
		
	// Restarts only when idle or already past 0.1 s, so a second call 0.05 s after the first is
	// dropped.
	if(!shootaudio.isPlaying || shootaudio.time>0.1f)
	{   
	   shootaudio.Play();
	  }
	}
}
