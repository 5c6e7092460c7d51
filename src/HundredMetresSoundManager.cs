/*
 * Plays runner and crowd audio for the 100 m event on two AudioSources added at start-up. The
 * player manager calls it every frame with the path timer and state, and it places footsteps at
 * fixed points along each phase. It also answers state changes with grunts and a crowd cheer.
 */
using UnityEngine;
using Common.InGame;
using HundredMetresEvent;
using Common.InGameInterfaces;

    
public class HundredMetresSoundManager:SoundManagerBase, HundredMetresEvent.IHundredMetresSoundManager
{
	#region Variables
	IGameManager gameManager;
	IHundredMetresPlayerManager playerManager;
	private AudioSource playerSoundsAudioSource;
	private AudioSource crowdAudioSource;
	
	public AudioClip footstep1;
	public AudioClip footstep2;
	public AudioClip poleLandingAudioClip;
	public AudioClip jumpingAudioClip;
	public AudioClip SpinFingerClickAudioClip;
	public AudioClip landingAudioClip;
	public AudioClip cheerAudioClip;
	public AudioClip ooohAudioClip;
	public AudioClip jeerAudioClip;
	public AudioClip maleStartRunGrunt;
	public AudioClip maleSuccessGrunt;
	public AudioClip femaleStartRunGrunt;
	public AudioClip femaleSuccessGrunt;
	
	/// <summary>
	/// Footsteps already played in each phase; all reset on entering InGame.
	/// </summary>
	int startRunningSoundsPlayed;
	int runningSoundsPlayed;
	int crossTransRunningSoundsPlayed;
	int crossRunningSoundsPlayed;
	int slowDownSoundsPlayed;
	#endregion
	
	#region Game Engine
	public HundredMetresSoundManager()
	{
	}
	
	void Awake() {
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		playerManager = HundredMetresEvent.SingletonManager.GetPlayerManager();		
		// Both sources are added to the base class's audioSourceList after base.Awake.
		playerSoundsAudioSource = (AudioSource) this.gameObject.AddComponent(typeof(AudioSource));
		playerSoundsAudioSource.playOnAwake = false;
		
		crowdAudioSource = (AudioSource) this.gameObject.AddComponent(typeof(AudioSource));
		crowdAudioSource.playOnAwake = false;
		base.Awake();
		
		gameManager.GameStateChanged += new GameStateChangedEventHandler(OnGameStateChanged);
		playerManager.PlayerStateChanged +=new PlayerStateChangedEventHandler(OnPlayerStateChanged);
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(crowdAudioSource);
	}

	protected void OnGameStateChanged(GameState gameState) {
		if(gameState == GameState.InGame) {
			this.startRunningSoundsPlayed = 0;
			this.runningSoundsPlayed = 0;
			this.crossTransRunningSoundsPlayed = 0;
			this.crossRunningSoundsPlayed = 0;
			this.slowDownSoundsPlayed = 0;
		}
		base.OnGameStateChanged(gameState);
	}	

	#endregion
	
	#region Methods
	
	public void PlayDiscusLandedSound(){
		playerSoundsAudioSource.PlayOneShot(this.poleLandingAudioClip);
	}
	
	public void PlaySpinFingerClick() {
		playerSoundsAudioSource.PlayOneShot(this.SpinFingerClickAudioClip);
	}
	
	/// <summary>
	/// A footstep plays at most once per call. If the timer jumps several intervals in one frame,
	/// the missed steps play over the following frames.
	/// </summary>
	public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState){
		if(playerState == PlayerStateEnum.StartingToRun) {
			
			if(this.playRandomFootstep(.45f, this.startRunningSoundsPlayed, timePoint)){
				this.startRunningSoundsPlayed++;
			}
		}
		
		if(playerState == PlayerStateEnum.Running) {
			
			// An interval of 0.041 gives about 24 steps over a 0-to-1 run.
			if(this.playRandomFootstep(.041f, this.runningSoundsPlayed, timePoint)){
				this.runningSoundsPlayed++;
			}
		}
		
		if(playerState == PlayerStateEnum.CrossLine) {
			if(this.playRandomFootstep(.4f, this.crossRunningSoundsPlayed, timePoint)) {
				this.crossRunningSoundsPlayed++;
			}
		}
		
		// The slow-down has five fixed steps, alternating clips, at timer points 0.15 apart by
		// 0.17 up to 0.83.
		if(playerState == PlayerStateEnum.SlowDown) {
			if(this.slowDownSoundsPlayed == 0 && timePoint > .15f ) {
				slowDownSoundsPlayed++;
				playerSoundsAudioSource.PlayOneShot(footstep1);
			}else if(this.slowDownSoundsPlayed == 1 && timePoint > .32f ) {
				slowDownSoundsPlayed++;
				playerSoundsAudioSource.PlayOneShot(footstep2);
			}else if(this.slowDownSoundsPlayed == 2 && timePoint > .49f ) {
				slowDownSoundsPlayed++;
				playerSoundsAudioSource.PlayOneShot(footstep1);
			}else if(this.slowDownSoundsPlayed == 3 && timePoint > .66f ) {
				slowDownSoundsPlayed++;
				playerSoundsAudioSource.PlayOneShot(footstep2);
			}else if(this.slowDownSoundsPlayed == 4 && timePoint > .83f ) {
				slowDownSoundsPlayed++;
				playerSoundsAudioSource.PlayOneShot(footstep1);
			}
		}
	}
	
	/// <summary>
	/// Step n (progression) plays once the timer passes interval × (n + 1). E.g. with 0.45, step 0
	/// plays after 0.45 and step 1 after 0.9. Returns true so the caller can count it.
	/// </summary>
	public bool playRandomFootstep(float interval, int progression, float timePoint){
		if(timePoint > (interval * (progression + 1))){
			if(UnityEngine.Random.value > 0.5){
				playerSoundsAudioSource.PlayOneShot(footstep2);
			}
			else{
				playerSoundsAudioSource.PlayOneShot(footstep1);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only Win and StartingToRun make sound here; the clip set is chosen by the character's sex.
	/// </summary>
	public void OnPlayerStateChanged(PlayerStateEnum playerState){
		if(playerState == PlayerStateEnum.Win) {
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource.PlayOneShot(this.maleSuccessGrunt);
			} else {
				playerSoundsAudioSource.PlayOneShot(this.femaleSuccessGrunt);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
		}
			else if(playerState == PlayerStateEnum.StartingToRun) { 
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource.PlayOneShot(this.maleStartRunGrunt);
			}else {
				playerSoundsAudioSource.PlayOneShot(this.femaleStartRunGrunt);
			}
		}
	}
	#endregion
}
