using UnityEngine;

public class BombSound : MonoBehaviour {
	public AudioClip bombClip;
	private AudioSource audio;
	// Use this for initialization
	void Start () {
		audio=this.gameObject.AddComponent("AudioSource") as AudioSource;
		audio.loop=false;
		audio.playOnAwake=false;
		audio.clip=bombClip;
		audio.volume=1.0f;
		audio.rolloffMode=AudioRolloffMode.Linear;
		BombFlightSound();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loops bombClip until the source is stopped or destroyed; Start calls this at once.
	/// </summary>
	public void BombFlightSound()
	{
		audio.loop=true;
		audio.clip=bombClip;
		audio.Play();
	}
}
