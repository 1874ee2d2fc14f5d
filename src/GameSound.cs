/*
 * Plays the game's sounds. In Start it adds a dedicated AudioSource for each recurring sound plus
 * one shared source for one-off clips, and subscribes its play methods to Messenger events. Update
 * switches between menu music and in-game music by game state, starts a heartbeat at low player
 * health, and turns the Escape key into a back or close message for the current screen. Some play
 * methods throttle restarts, so rapid repeated events do not restart a sound on every call.
 */
using UnityEngine;

public class GameSound : MonoBehaviour {
	
	public AudioClip hitWaterClip;
	AudioSource hitWaterAudio;
	public AudioClip bulletHitClip;
	AudioSource bulletHitAudio;
	
	public AudioClip planeExplosionClip;
	AudioSource planeExplosionAudio;
	
	public AudioClip drinkMedicalClip;
	public AudioClip moneyTakeClip;
	public AudioClip btnclick;
	 
	public AudioClip playSound;
	AudioSource playSoundAudio;
	
	
	public AudioClip bulletFollowSound;
	AudioSource bulletFollowSoundAudio;
	
	public AudioClip gameOverSound;
	public AudioClip nextWaveSound;
	AudioSource nextWaveAudio;
	
	AudioSource audio;//优先级较低，如关掉声音选项后禁止播放
	
	public AudioClip heart_beatSound;
	AudioSource heart_beatSoundAudio;
	
	public AudioClip menuSound;
	AudioSource menuSoundAudio;
	
	float startTime = 0;
	
	// Use this for initialization
	void Start () {
		// All sources share one setup: no looping, no play on awake, full volume and linear
		// rolloff. Any repetition is driven from Update or Invoke instead.
		audio = gameObject.AddComponent("AudioSource") as AudioSource;
		audio.loop = false;
		audio.playOnAwake = false;	
		audio.volume = 1f;
		audio.rolloffMode = AudioRolloffMode.Linear;
		
		hitWaterAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		hitWaterAudio.loop = false;
		hitWaterAudio.playOnAwake = false;	
		hitWaterAudio.volume = 1f;
		hitWaterAudio.clip = hitWaterClip;
		hitWaterAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayHitWater", PlayHitWater);
		
		bulletHitAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		bulletHitAudio.loop = false;
		bulletHitAudio.playOnAwake = false;	
		bulletHitAudio.volume = 1f;
		bulletHitAudio.clip = bulletHitClip;
		bulletHitAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayBulletHit", PlayBulletHit);
		
		planeExplosionAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		planeExplosionAudio.loop = false;
		planeExplosionAudio.playOnAwake = false;	
		planeExplosionAudio.volume = 1f;
		planeExplosionAudio.clip = planeExplosionClip;
		planeExplosionAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayPlaneExplosion", PlayPlaneExplosion);
		
		heart_beatSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		heart_beatSoundAudio.loop = false;
		heart_beatSoundAudio.playOnAwake = false;	
		heart_beatSoundAudio.volume = 1f;
		heart_beatSoundAudio.clip = heart_beatSound;
		heart_beatSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		
		menuSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		menuSoundAudio.loop = false;
		menuSoundAudio.playOnAwake = false;	
		menuSoundAudio.volume = 1f;
		menuSoundAudio.clip = menuSound;
		menuSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		
		playSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		playSoundAudio.loop = false;
		playSoundAudio.playOnAwake = false;	
		playSoundAudio.volume = 1f;
		playSoundAudio.clip = playSound;
		playSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		
		bulletFollowSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		bulletFollowSoundAudio.loop = false;
		bulletFollowSoundAudio.playOnAwake = false;	
		bulletFollowSoundAudio.volume = 1f;
		bulletFollowSoundAudio.clip = bulletFollowSound;
		bulletFollowSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayBulletFollowSound", PlayBulletFollowSound);
		
		nextWaveAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		nextWaveAudio.loop = false;
		nextWaveAudio.playOnAwake = false;	
		nextWaveAudio.volume = 1f;
		nextWaveAudio.clip = nextWaveSound;
		nextWaveAudio.rolloffMode = AudioRolloffMode.Linear;
		
		Messenger.AddListener("PlayGameOver", PlayGameOver);
		Messenger.AddListener("PlayNextWave", PlayNextWave);
		Messenger.AddListener("PlayMoneyTake", PlayMoneyTake);
		Messenger.AddListener("PlayDrinkMedical", PlayDrinkMedical);
		Messenger.AddListener("PlayButtonClick", PlayButtonClick);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.gameState == GameState.GAMEPLAY)
		{
			// Menu music is paused, not stopped, so returning to a menu resumes it where it left
			// off.
			if(menuSoundAudio.isPlaying)
				menuSoundAudio.Pause();
			
			// This retriggers whenever the clip finishes, so the heartbeat repeats while health is
			// at or below 50 and not exactly 0.
			if(Player.lifeValue <= 50 && Player.lifeValue!=0 && !heart_beatSoundAudio.isPlaying)
			{
				PlayHeart_beatSound();
			}
			// Restarting the non-looping in-game track each time it finishes keeps it playing
			// continuously.
			if(!playSoundAudio.isPlaying)
				playSoundAudio.Play();
		}
		else{
			if(!menuSoundAudio.isPlaying)
			{
				menuSoundAudio.Play();
			}
			// In-game music is stopped, so the next GAMEPLAY frame restarts it from the beginning.
			if(playSoundAudio.isPlaying)
				playSoundAudio.Stop();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape sends the same message as the current screen's own back or close button;
			// GAMEOVER has no mapping.
			switch(GameData.gameState)
			{
			case GameState.GAMEPLAY:
				Messenger<string>.Broadcast("ResponsePlayBtn", "BackBtn");
				break;
			case GameState.GAMEMENU:
				Messenger<string>.Broadcast("ResponseMenuBtn", "ExitBtn");
				break;
			case GameState.GAMESETTING:
				Messenger<string>.Broadcast("ResponseSettingBtn", "CloseBtn");
				break;
			case GameState.GAMESHOP:
				Messenger<string>.Broadcast("ResponseShopBtn", "CloseBtn");
				break;
			case GameState.GAMEOVER:
				break;
			}
		}
	}
	
	
	public void PlayButtonClick () {
		// These one-off sounds share a single source, so starting one cuts off any clip still
		// playing on it, including the game over repeats.
		audio.clip = btnclick;
		audio.Play();
	}
	
	public void PlayMoneyTake() {
		audio.clip = moneyTakeClip;
		audio.Play();
	}
	
	public void PlayDrinkMedical () {
		audio.clip = drinkMedicalClip;
		audio.Play();
	}
	
	public void PlayHitWater () {
		if (!hitWaterAudio.isPlaying) {
			hitWaterAudio.Play();
		}
	}
	
	public void PlayBulletHit() {
		// A hit restarts the clip only if it is idle or already past 0.1 seconds, so a burst of
		// hits inside that window does not restart it each time.
		if (!bulletHitAudio.isPlaying || bulletHitAudio.time > 0.1f) {
			bulletHitAudio.Play();
		}
	}
	
	public void PlayPlaneExplosion() {
		planeExplosionAudio.Play();
	}
	
	void PlayHeart_beatSound(){
			heart_beatSoundAudio.Play();		
	}
	
	public void PlayBulletFollowSound () {
		// Uses the same throttle as bullet hits, with a 0.2-second window.
		if (!bulletFollowSoundAudio.isPlaying || bulletFollowSoundAudio.time > 0.2f) {
			bulletFollowSoundAudio.Play();
		}
			
	}
	
	public void PlayGameOver() {
		// The first call stamps the start time. Repeats come from the Invoke below every 0.3
		// seconds, roughly 35 in all, until 10.5 seconds have passed. Then startTime is cleared,
		// so a later call begins a fresh run.
		if (startTime == 0) {
			startTime = Time.time;
		}
		
		if (Time.time - startTime > 10.5f) {
			startTime = 0;
			return;
		}

		audio.clip = gameOverSound;
		audio.Play();
		
		Invoke("PlayGameOver", 0.3f);
	}
	
	public void PlayNextWave() {
		nextWaveAudio.Play();
	}
}
