/*
 * Plays the high jump sounds from two inputs. Per-frame curve progress reaches UpdateCurvesounds,
 * which fires timed one-shot cues for the current player state. Player state change events trigger
 * grunts and crowd reactions. Awake adds four audio sources to this object and registers them in
 * the inherited list. Per-phase counters make each timed cue play once; they reset when the game
 * enters InGame, and the bar-hit sound is limited to one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighjumpEvent;
using Common.InGame;
using Common.InGameInterfaces;

public class HighjumpSoundManager : SoundManagerBase, ISoundManager, IHighjumpSoundManager {
	
	private IGameManager gameManager;
	private HighjumpEvent.IHighjumpPlayerManager playerManager;
	
	private AudioSource barHitAudioSource;
	private AudioSource playerSoundsAudioSource;
	private AudioSource playerSoundsAudioSource_secondary;
	private AudioSource crowdAudioSource;
	
	public AudioClip footstep1;
	public AudioClip footstep2;
	public AudioClip playerHitPillar;
	
	public AudioClip playerHitBar;
	
	public AudioClip jumpingAudioClip;
	public AudioClip landingAudioClip;
	
	public AudioClip cheerAudioClip;
	public AudioClip ooohAudioClip;
	public AudioClip jeerAudioClip;
	
	public AudioClip maleGruntSuccessfulJumpAudioClip;
	public AudioClip maleGruntJumpAudioClip;
	public AudioClip maleGruntEarlyJumpAudioClip;
	
	public AudioClip femaleGruntSuccessfulJumpAudioClip;
	public AudioClip femaleGruntJumpAudioClip;
	public AudioClip femaleGruntEarlyJumpAudioClip;
	
	/// <summary>
	/// Each counter holds how many cues of its phase have already played in the current run. The
	/// checks below compare against it so that each cue fires once and in order.
	/// </summary>
	int runningSoundsPlayed = 0;
	int crashingSoundsPlayed = 0;
	int jumpingSoundsPlayed = 0;
	int landingSoundsPlayed = 0;
	
	/// <summary>
	/// Set while the bar-hit clip is playing. It blocks repeat plays until BarSoundFinishedTimer
	/// clears it.
	/// </summary>
	bool isPlayingBarCollision = false;
	
	/// <summary>
	/// The four sources are created before the base Awake and the event subscriptions. Bar hits,
	/// the two player channels and the crowd each get their own source.
	/// </summary>
	void Awake() {
		gameManager = CommonSingletonManager.GetGameManager();
		playerManager = HighjumpEvent.SingletonManager.GetPlayerManager();
		
		//Initialise Sound Sources
		barHitAudioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		barHitAudioSource.playOnAwake = false;
		
		playerSoundsAudioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource.playOnAwake = false;
		
		playerSoundsAudioSource_secondary = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		playerSoundsAudioSource_secondary.playOnAwake = false;
		
		crowdAudioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		crowdAudioSource.playOnAwake = false;
		
		base.Awake();
		
		gameManager.GameStateChanged += OnGameStateChanged;
		playerManager.PlayerStateChanged += OnPlayerStateChanged;
		
		audioSourceList.Add(barHitAudioSource);
		audioSourceList.Add(playerSoundsAudioSource);
		audioSourceList.Add(crowdAudioSource);
		audioSourceList.Add(playerSoundsAudioSource_secondary);
	}
	
	/// <summary>
	/// Only entering InGame clears the counters, so a new run can play every timed cue again. Every
	/// state is still passed on to the base handler.
	/// </summary>
	protected void OnGameStateChanged(GameState gameState) {
		if(gameState == GameState.InGame) {
			runningSoundsPlayed = 0;
			crashingSoundsPlayed = 0;
			jumpingSoundsPlayed = 0;
			landingSoundsPlayed = 0;
		}
		base.OnGameStateChanged(gameState);
	}
	
	/// <summary>
	/// timePoint is the progress value supplied by the caller. States without a branch here play
	/// nothing, and LandSuccess and LandFailure reach empty handlers.
	/// </summary>
	public void UpdateCurvesounds(float timePoint, PlayerStateEnum playerState) {
		//Check player state running
		if(playerState == PlayerStateEnum.Running) {
			UpdateRunningSounds(timePoint);
		}
		//Check player state crashing
		else if(playerState == PlayerStateEnum.Crashing) {
			UpdateCrashingSounds(timePoint);
		}
		else if(playerState == PlayerStateEnum.ReadyToJump) {
			UpdateJumpingSounds(timePoint);
		}
		else if(playerState == PlayerStateEnum.Falling) {
			UpdateLandingSounds(timePoint);
		}
		else if(playerState == PlayerStateEnum.LandSuccess) {
			UpdateLandSuccess(timePoint);
		}
		else if(playerState == PlayerStateEnum.LandFailure) {
			UpdateLandFailure(timePoint);
		}
	}
	
	private void UpdateLandFailure(float timePoint) {
	}
	
	private void UpdateLandSuccess(float timePoint) {
	}
	
	private void UpdateLandingSounds(float timePoint) {
		// Plays once, on the first call in Falling where timePoint exceeds 0.8.
		if(landingSoundsPlayed == 0 && timePoint > 0.8f) {
			landingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(landingAudioClip);
		}
	}

	private void UpdateJumpingSounds(float timePoint) {
		// The jump clip and the grunt use separate sources, so both play together. The grunt
		// depends on the selected character's sex.
		if(jumpingSoundsPlayed == 0 && timePoint > 0.3f) {
			jumpingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(jumpingAudioClip);
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntJumpAudioClip);
			}
			else {
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntJumpAudioClip);
			}
		}
	}

	/// <summary>
	/// The two cues must play in sequence, one per call at most. If progress jumps from 0.1 to 0.25
	/// in one call, only footstep2 plays; the pillar hit waits for the next call.
	/// </summary>
	private void UpdateCrashingSounds(float timePoint) {
		if(crashingSoundsPlayed == 0 && timePoint > 0.13f) {
			crashingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
		else if(crashingSoundsPlayed == 1 && timePoint > 0.2f) {
			crashingSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(playerHitPillar);
		}
	}

	/// <summary>
	/// Nine footsteps alternate footstep1 and footstep2 at rising thresholds. Each needs the one
	/// before it, so at most one step plays per call, and a big jump in timePoint makes later steps
	/// trail behind.
	/// </summary>
	public void UpdateRunningSounds(float timePoint) {
		if(runningSoundsPlayed == 0 && timePoint > 0.03f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		}
		else if(runningSoundsPlayed == 1 && timePoint > 0.13f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
		else if(runningSoundsPlayed == 2 && timePoint > 0.26f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		}
		else if(runningSoundsPlayed == 3 && timePoint > 0.39f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
		else if(runningSoundsPlayed == 4 && timePoint > 0.52f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		}
		else if(runningSoundsPlayed == 5 && timePoint > 0.66f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
		else if(runningSoundsPlayed == 6 && timePoint > 0.77) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		}
		else if(runningSoundsPlayed == 7 && timePoint > 0.90f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep2);
		}
		else if(runningSoundsPlayed == 8 && timePoint > 0.99f) {
			runningSoundsPlayed++;
			playerSoundsAudioSource.PlayOneShot(footstep1);
		}
	}

	public void PlayerBarCollisionSound() {
		// Touches outside InGame are silent, and so are touches while the previous bar clip is
		// still playing.
		if(!isPlayingBarCollision && gameManager.CurrentGameState == GameState.InGame) {
			isPlayingBarCollision = true;
			barHitAudioSource.PlayOneShot(playerHitBar);
			StartCoroutine(BarSoundFinishedTimer());
		}
	}
	
	IEnumerator BarSoundFinishedTimer() {
		// Waits for the clip's own length, so a longer clip keeps the guard up longer.
		yield return new WaitForSeconds(playerHitBar.length);
		isPlayingBarCollision = false;
	}
	
	/// <summary>
	/// The crowd reaction uses the shared crowd source through the base fade helper. Crashing is
	/// delayed instead of reacting immediately.
	/// </summary>
	private void OnPlayerStateChanged(PlayerStateEnum playerState) {
		if(playerState == PlayerStateEnum.LandSuccess) {
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntSuccessfulJumpAudioClip);
			}
			else {
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntSuccessfulJumpAudioClip);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, cheerAudioClip, 2f));
		}
		else if(playerState == PlayerStateEnum.LandFailure) {
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource_secondary.PlayOneShot(maleGruntEarlyJumpAudioClip);
			}
			else {
				playerSoundsAudioSource_secondary.PlayOneShot(femaleGruntEarlyJumpAudioClip);
			}
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, ooohAudioClip, 0.5f));
		}
		else if(playerState == PlayerStateEnum.EarlyJump) {
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 
				2f));
			if(GameModeSingleton.Instance.IsCharacterMale()) {
				playerSoundsAudioSource.PlayOneShot(maleGruntEarlyJumpAudioClip);
			}
			else {
				playerSoundsAudioSource.PlayOneShot(femaleGruntEarlyJumpAudioClip);
			}
		}
		else if(playerState == PlayerStateEnum.Crashing){
			StartCoroutine(CrashingSoundDelayCoroutine());
		}
	}
	
	/// <summary>
	/// After 0.3 seconds it checks the state again. Jeers play only if the player is still
	/// crashing, so a quick state change cancels them.
	/// </summary>
	IEnumerator CrashingSoundDelayCoroutine () {
		yield return new WaitForSeconds(0.3f);
		if(playerManager.PlayerState == PlayerStateEnum.Crashing) //If this event is not the current state we don't want to affect the crowd system
			StartCoroutine(FadeInFadeOutSound(crowdAudioSource, jeerAudioClip, 2f));
	}
}
