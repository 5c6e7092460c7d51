/*
 * Drives the high jumper's legacy Animation clips from player state changes. Awake caches one
 * AnimationState per clip and subscribes OnPlayerStateChanged to the player manager. Each state
 * then either plays a clip or blends the previous state's clip into the next through the base
 * class's SetBlendingParameters and BlendAnimations. Most target clips get speed 0, so they stand
 * still and advance only when another component calls SetAnimationTimePoint, which maps the state
 * back to its clip and writes normalizedTime. CleanUpForDestruction removes the subscription made
 * in Awake.
 */
using UnityEngine;
using System.Collections;
using HighjumpEvent;

public class HighjumpAnimationManager : AnimationManagerBase {
	
	private IHighjumpPlayerManager playerManager;
	
	private AnimationState StartingAnimation;
	private AnimationState RunningAnimation;
	private AnimationState ReadyToJumpAnimation;
	private AnimationState JumpingAnimation;
	private AnimationState HangInAirAnimation;
	private AnimationState FallingAnimation;
	private AnimationState LandingAnimation;
	private AnimationState LandSuccessAnimation;
	private AnimationState LandFailureAnimation;
	private AnimationState JumpEarlyAnimation;
	private AnimationState HitPostAnimation;
	private AnimationState IdleAnimation;
	
	/// <summary>
	/// The clip names here must match clips on this object's Animation component, and the
	/// "Player"-tagged object must already exist, because the player manager is fetched here.
	/// </summary>
	void Awake () {
		
		StartingAnimation = this.animation["start_run"];
		RunningAnimation = this.animation["run"];
		ReadyToJumpAnimation = this.animation["ready_to_jump"];
		JumpingAnimation = this.animation["jump_up"];
		HangInAirAnimation = this.animation["hang_in_air"];
		FallingAnimation = this.animation["fall_legs_up"];
		LandingAnimation = this.animation["land"];
		LandSuccessAnimation = this.animation["land_success"];
		LandFailureAnimation = this.animation["land_fail"];
		JumpEarlyAnimation = this.animation["jump_early"];
		HitPostAnimation = this.animation["hit_post"];
		
		IdleAnimation = this.animation["idle"];
		
		playerManager = SingletonManager.GetPlayerManager();
		playerManager.PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
		
	}
	
	/// <summary>
	/// The loop wrap mode makes idle repeat, and Play stops the other clips in the same layer, so
	/// any frozen blend state is replaced.
	/// </summary>
	public void ResetToIdle()
	{
		IdleAnimation.wrapMode = WrapMode.Loop;
		this.animation.Play(IdleAnimation.name);
	}
	
	/// <summary>
	/// This is called whenever the state of the player changes
	/// </summary>
	/// <param name='playerState'>
	/// Player state. Indicates the new state that the player is in.
	/// </param>
	internal void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
		if (playerState == PlayerStateEnum.Starting)
		{
			this.animation.Play(StartingAnimation.name);
			
			// Starting is the only state branch that plays a clip at normal speed, and the
			// coroutine hands over to Running once that clip has had time to finish.
			StartCoroutine(StartAnimationTimerCoroutine());
			
		}
		else if (playerState == PlayerStateEnum.Running)
		{
			// Running is switched on at full weight but frozen, so its frame comes only from
			// SetAnimationTimePoint(Running, t).
			RunningAnimation.enabled = true;
			RunningAnimation.weight = 1f;
			RunningAnimation.speed = 0f;
			
		}
		else if (playerState == PlayerStateEnum.ReadyToJump)
		{
			// After a crash the blend target is the hit-post clip. Any blend still running is
			// stopped by name, and the weights are snapped so hit-post is fully shown before it is
			// blended into ready-to-jump.
			if (this.toAnimation == HitPostAnimation)
			{
				StopCoroutine("BlendAnimations");
				this.fromAnimation.weight = 0f;
				this.fromAnimation.enabled = false;
				this.toAnimation.weight = 1f;
				SetBlendingParameters(HitPostAnimation, ReadyToJumpAnimation);
				StartCoroutine(BlendAnimations());
			}
			else
			{
				SetBlendingParameters(RunningAnimation, ReadyToJumpAnimation);
				StartCoroutine(BlendAnimations());	
			}
			
			ReadyToJumpAnimation.blendMode = AnimationBlendMode.Blend;
			ReadyToJumpAnimation.speed = 0f;
			
		}
		else if (playerState == PlayerStateEnum.JumpingUp)
		{
			SetBlendingParameters(ReadyToJumpAnimation, JumpingAnimation);
			StartCoroutine(BlendAnimations());
			
			JumpingAnimation.blendMode = AnimationBlendMode.Blend;
			// JumpingAnimation is frozen so its frame is set only through
			// SetAnimationTimePoint.
			JumpingAnimation.speed = 0f;
		}
		else if (playerState == PlayerStateEnum.EarlyJump)
		{
			// An early jump skips the blend coroutine: running drops to zero weight and jump_early
			// takes full weight at once.
			RunningAnimation.weight = 0f;
			//set all the parameters
			JumpEarlyAnimation.enabled = true;
			JumpEarlyAnimation.weight = 1f;
			JumpEarlyAnimation.blendMode = AnimationBlendMode.Blend;
			//force the animation to the start
			JumpEarlyAnimation.speed = 0f;
		}
		else if (playerState == PlayerStateEnum.Flipping)
		{
			SetBlendingParameters(JumpingAnimation, HangInAirAnimation);
			StartCoroutine(BlendAnimations());
			HangInAirAnimation.blendMode = AnimationBlendMode.Blend;
			HangInAirAnimation.speed = 0f;
			
		}
		else if (playerState == PlayerStateEnum.Falling)
		{
			SetBlendingParameters(HangInAirAnimation, FallingAnimation);
			StartCoroutine(BlendAnimations());
			FallingAnimation.blendMode = AnimationBlendMode.Blend;
			//ensure we set the anim to frame by frame at the end
			FallingAnimation.speed = 0f;
			
		}
		else if (playerState == PlayerStateEnum.Landing)
		{
			SetBlendingParameters(FallingAnimation, LandingAnimation);
			StartCoroutine(BlendAnimations());
			LandingAnimation.blendMode = AnimationBlendMode.Blend;
			LandingAnimation.speed = 0f;
		}
		else if (playerState == PlayerStateEnum.LandSuccess)
		{
			SetBlendingParameters(LandingAnimation, LandSuccessAnimation);
			StartCoroutine(BlendAnimations());
			LandSuccessAnimation.blendMode = AnimationBlendMode.Blend;
			//ensure we set the anim to frame by frame at the end
			LandSuccessAnimation.speed = 0f;
		}
		else if (playerState == PlayerStateEnum.LandFailure)
		{
			SetBlendingParameters(LandingAnimation, LandFailureAnimation);
			StartCoroutine(BlendAnimations());
			LandFailureAnimation.blendMode = AnimationBlendMode.Blend;
			LandFailureAnimation.speed = 0f;
		}
		else if (playerState == PlayerStateEnum.Crashing)
		{
			SetBlendingParameters(RunningAnimation, HitPostAnimation);
			// Started by name, unlike the other blends, so the ReadyToJump branch can stop it with
			// StopCoroutine("BlendAnimations").
			StartCoroutine("BlendAnimations");
			HitPostAnimation.enabled = true;
			HitPostAnimation.blendMode = AnimationBlendMode.Blend;
			HitPostAnimation.speed = 0f;
		}
	}
	
	private IEnumerator StartAnimationTimerCoroutine()
	{	
	
		// WaitForSeconds uses the clip's length, so a start_run clip 1.2 seconds long switches the
		// player to Running 1.2 seconds after Starting.
		yield return new WaitForSeconds(StartingAnimation.length);
		playerManager.PlayerState = PlayerStateEnum.Running;
	}
	
	/// <summary>
	/// Sets the animation time point based on the playerState passed in
	/// </summary>
	/// <param name='playerState'>
	/// Player state.
	/// </param>
	/// <param name='timePoint'>
	/// Time point.
	/// </param>
	internal void SetAnimationTimePoint(PlayerStateEnum playerState, float timePoint)
	{
		AnimationState anim = GetAnimationStateForState(playerState);
		
		// normalizedTime runs from 0 to 1 across the clip, so a value of 0.5 shows the middle
		// frame of the frozen clip for that state.
		anim.normalizedTime = timePoint;
	}
	
	private AnimationState GetAnimationStateForState(PlayerStateEnum state)
	{
		// Starting, and any other state without a case, throws, so SetAnimationTimePoint may only
		// be called for the listed states. Flipping maps to hang_in_air and Crashing maps to
		// hit_post.
		switch(state)
		{
			case PlayerStateEnum.Running:
				return RunningAnimation;	
			case PlayerStateEnum.ReadyToJump:
				return ReadyToJumpAnimation;
			case PlayerStateEnum.JumpingUp:
				return JumpingAnimation;
			case PlayerStateEnum.EarlyJump:
				return JumpEarlyAnimation;
			case PlayerStateEnum.Flipping:
				return HangInAirAnimation;	
			case PlayerStateEnum.Falling:
				return FallingAnimation;
			case PlayerStateEnum.Landing:
				return LandingAnimation;	
			case PlayerStateEnum.LandSuccess:
				return LandSuccessAnimation;	
			case PlayerStateEnum.LandFailure:
				return LandFailureAnimation;	
			case PlayerStateEnum.Crashing:
				return HitPostAnimation;
			default:
				throw new System.Exception("Invalid state when setting animation");	
		}
	}
	
	public void CleanUpForDestruction()
	{
		// A new delegate wrapping the same method compares equal to the one added in Awake, so
		// this removes that handler and the player manager stops calling OnPlayerStateChanged.
		playerManager.PlayerStateChanged -= new PlayerStateChangedEventHandler(OnPlayerStateChanged);
	}
}
