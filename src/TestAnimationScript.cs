/*
 * Plays ten assigned animation clips in a fixed order, forever, on the GameObject's legacy
 * Animation component. Start launches a coroutine. Each cycle stops all animations, then for each
 * clip plays it, waits its length, and waits DelayBetweenAnimations before the next.
 */
using UnityEngine;
using System.Collections;
using Common;
using Common.InGame;
using Common.InGameInterfaces;

/// <summary>
/// Every AnimationClip field must be assigned and its clip present on the Animation component,
/// because lookup is by clip name. A missing one throws and ends the coroutine.
/// </summary>
public class TestAnimationScript:MonoBehaviour {

	public AnimationClip Animation01;
	public AnimationClip Animation02;
	public AnimationClip Animation03;
	public AnimationClip Animation04;
	public AnimationClip Animation05;
	public AnimationClip Animation06;
	public AnimationClip Animation07;
	public AnimationClip Animation08;
	public AnimationClip Animation09;
	public AnimationClip Animation10;

	/// <summary>
	/// Gap in seconds after each clip. With a 1.2 s clip and 0.5 here, the next clip starts 1.7 s
	/// after the first began. A full loop takes the ten clip lengths plus 5 s.
	/// </summary>
	public float DelayBetweenAnimations = 0.5f;

	void Awake() {

	}

	void Start() {
		// Runs the loop as a coroutine so the waits don't block a frame. It continues until the
		// GameObject is deactivated or destroyed.
		StartCoroutine(FullAnimationTest());
	}

	IEnumerator FullAnimationTest() {
		while (true) {
			// Stops every playing state at the top of each cycle, so clip 1 starts clean.
			animation.Stop();
			// WaitForSeconds counts scaled time, so changing Time.timeScale stretches or shrinks
			// both waits.
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation01.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation02.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation03.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation04.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation05.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation06.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation07.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation08.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation09.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
			yield return new WaitForSeconds( PlayAnimationAndGetLength(animation[Animation10.name]) );
			yield return new WaitForSeconds( DelayBetweenAnimations );
		}
	}

	/// <summary>
	/// Starts the named state and returns its length in seconds for the caller to wait on. Play
	/// stops other animations in the same layer by default.
	/// </summary>
	float PlayAnimationAndGetLength(AnimationState anim) {
		animation.Play(anim.name);
		return anim.length;
	}
}
