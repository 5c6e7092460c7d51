/*
 * Builds a character GameObject from a model prefab in Resources and gives it animations and a
 * layer. GetCharacter instantiates the prefab and always adds an idle clip; for in-game use it
 * also copies the current event's clips onto it. Colliders and rigidbodies are removed unless the
 * use is in-game and the mode needs colliders. Clips are copied by instantiating an animation
 * prefab, reading named clips off its Animation component and then destroying that temporary copy.
 * The current event and the collider flag are read from GameModeSingleton at call time, so they
 * must be set before a character is requested.
 */
using UnityEngine;

public class CharacterFactory : MonoBehaviour {

	/// <summary>
	/// Only CharacterUse.InGame gets event clips and may keep colliders. Every other use gets just
	/// the idle clip and loses all physics components.
	/// </summary>
	public GameObject GetCharacter(CharacterModel model, CharacterUse use, int layer) {

		// GetModelString throws for an unlisted model before anything is loaded or instantiated.
		Object obj = Resources.Load(this.GetModelString(model, use), typeof(GameObject));
		GameObject newCharacterGameObject = Instantiate(obj) as GameObject;

		// Idle is added first for every use, so it is present even when the event switch adds
		// nothing.
		this.AddIdleAnimation(newCharacterGameObject);


		if (use == CharacterUse.InGame) {

			this.AddEventAnimations(newCharacterGameObject);

			// Colliders stay only if the current game mode asks for them.
			if (!GameModeSingleton.Instance.CollidersNeededForEvent)
				this.DisableAllColliders(newCharacterGameObject);
		}
		else {
			// Any use other than InGame strips physics components unconditionally.
			this.DisableAllColliders(newCharacterGameObject);
		}



		// The root is set here; the loop below repeats this for its descendants.
		newCharacterGameObject.layer = layer;
		// The typeof(Component) lookup returns at least each object's Transform, so every active
		// GameObject is reached, some of them several times. Children that are inactive at this
		// point are not returned by this overload and keep their prefab layer.
		Component[] components = newCharacterGameObject.GetComponentsInChildren(typeof(Component));
		foreach 	(Component c in components)
							c.gameObject.layer = layer;




		return newCharacterGameObject;
	}

	/// <summary>
	/// Removes rigidbodies, colliders and BoneColliderUnit components from the whole hierarchy,
	/// inactive children included. Destroy takes effect at the end of the frame, so these
	/// components still exist until then.
	/// </summary>
	private void DisableAllColliders(GameObject newCharacterGameObject) {
		
		Component[] rigidbodies = newCharacterGameObject.GetComponentsInChildren(typeof(Rigidbody), true);
		foreach (Component c in rigidbodies) {
			Destroy(c as Rigidbody);
		}
		
		Component[] colliders = newCharacterGameObject.GetComponentsInChildren(typeof(Collider), true);
		foreach (Component c in colliders) {
			Destroy(c as Collider);
		}
		
		Component[] boneColliders = newCharacterGameObject.GetComponentsInChildren(typeof(BoneColliderUnit), true);
		foreach (Component c in boneColliders) {
			Destroy(c as BoneColliderUnit);
		}
	}
	
	/// <summary>
	/// Each case instantiates a source prefab, copies its named clips onto the character under the
	/// same names, then destroys the source.
	/// </summary>
	private void AddEventAnimations(GameObject newCharacterGameObject) {
		switch (GameModeSingleton.Instance.CurrentEvent) {
			case EventEnum.Highjump:{
				
				// AddIdleAnimation also reads this high jump prefab, so in a high jump game it is
				// loaded and instantiated twice per character.
				Object anim = Resources.Load("Characters/Anims/high_jump_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "start_run");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "run");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_to_jump");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "jump_up");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "hang_in_air");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "fall_legs_up");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "land");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "land_success");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "land_fail");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "jump_early");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "hit_post");
				
				// The source copy only carries the clips and is destroyed once they have been
				// copied.
				Destroy(clipSource);
			}
		
				break;

			case EventEnum.Discus: {
				Object anim = Resources.Load("Characters/Anims/discus_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "idle_to_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "spin_anim");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "throw");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "look_up");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "successful_throw");
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "early_throw");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "late_throw");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "foul_throw");
				
				Destroy(clipSource);
				}
				break;

			case EventEnum.Longjump: {
				Object anim = Resources.Load("Characters/Anims/long_jump_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "idle_to_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "run_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "jump");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "success");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "fail");
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "jump_too_early");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_to_run");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "land_and_turn");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "no_jump");
				
				Destroy(clipSource);
				}
				break;

			case EventEnum.HundredMetres: {
				Object anim = Resources.Load("Characters/Anims/100m_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "idle_to_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_to_set");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "start_sprinting");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "cross_line");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "slow_down");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "win");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "lose");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "run_loop");
				
				Destroy(clipSource);
				}
				break;

			// Hurdles first adds the same sprint clip set as the 100 m case, then adds hurdle
			// clips from a second source.
			case EventEnum.Hurdles: {
				Object anim = Resources.Load("Characters/Anims/100m_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "idle_to_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_to_set");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "start_sprinting");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "cross_line");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "slow_down");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "win");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "lose");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "run_loop");
				
				Destroy(clipSource);

				// This second source supplies five clips, which are added after the sprint set.
				Object hurdlesAnim = Resources.Load("Characters/Anims/110m_hurdles_anim", typeof(GameObject));
				GameObject hurdlesAnimGO = Instantiate(hurdlesAnim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, hurdlesAnimGO, "hurdle_success");
				this.AddAnimationClip(newCharacterGameObject, hurdlesAnimGO, "hurdle_late");
				this.AddAnimationClip(newCharacterGameObject, hurdlesAnimGO, "hurdle_early");
				this.AddAnimationClip(newCharacterGameObject, hurdlesAnimGO, "hurdle_miss");
				this.AddAnimationClip(newCharacterGameObject, hurdlesAnimGO, "sprint_loop");
				
				Destroy(hurdlesAnimGO);
				}
				break;

			case EventEnum.Javelin: {
				Object anim = Resources.Load("Characters/Anims/javelin_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_idle");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_idle_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_run_up");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_throw_late");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_throw_early");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_throw_normal");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_watch_throw");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_throw_fail");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "javelin_throw_success");
				
				Destroy(clipSource);
				}
				break;

			// The 1500 m and 400 m events share the clip set used for the 100 m.
			case EventEnum.FifteenHundred:
			case EventEnum.FourHundredMetres:{
				Object anim = Resources.Load("Characters/Anims/100m_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "idle_to_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "ready_to_set");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "start_sprinting");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "cross_line");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "slow_down");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "win");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "lose");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "run_loop");
				
				Destroy(clipSource);
				}
				break;

			case EventEnum.Shotput: {
				Object anim = Resources.Load("Characters/Anims/shotput_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_idle_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_idle_ready");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_ready_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_spin");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_throw_look_up");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_watch_throw");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_throw_success");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_throw_fail");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_throw_early");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "shotput_throw_late");

				
				Destroy(clipSource);
				}
				break;

			case EventEnum.Polevault:{

				// This source's clips carry a pv_ prefix, so they are registered and must be
				// played under those prefixed names.
				Object anim = Resources.Load("Characters/Anims/pole_vault_pole_anim", typeof(GameObject));
				GameObject clipSource = Instantiate(anim) as GameObject;
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_idle");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_idle_to_start");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_run_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_lower_pole");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_pole_down_loop");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_start_jump");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_jump_over");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_jump_success");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_jump_fail");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_jump_early");
				this.AddAnimationClip(newCharacterGameObject, clipSource, "pv_jump_late");

				Destroy(clipSource);
				}break;

			// Any other event leaves the character with only its idle clip.
			default:
				break;
		}
	}
	
	/// <summary>
	/// Looks the clip up by name on the source's legacy Animation component and registers it on the
	/// target under the same name, so later code plays it by that string. Both objects need an
	/// Animation component.
	/// </summary>
	private void AddAnimationClip(GameObject toAddTo, GameObject clipSource, string animationString) {

		AnimationClip clip = clipSource.animation.GetClip(animationString);
		toAddTo.animation.AddClip (clip, animationString);
	}
	
	/// <summary>
	/// Every character takes its idle clip from the high jump animation prefab, whatever the event.
	/// </summary>
	private void AddIdleAnimation(GameObject newCharacterGameObject) {
		Object anim = Resources.Load("Characters/Anims/high_jump_anim", typeof(GameObject));
		GameObject clipSource = Instantiate(anim) as GameObject;
		
		AnimationClip idleAnimation = clipSource.animation.GetClip("idle");
		newCharacterGameObject.animation.AddClip (idleAnimation, "idle");
		// Making idle the default clip means the Animation component plays it when Play is called
		// without a name.
		newCharacterGameObject.animation.clip = newCharacterGameObject.animation["idle"].clip;

		// The temporary source is destroyed after its idle clip has been copied.
		Destroy(clipSource);
	}

	/// <summary>
	/// Maps each model value to its prefab path under Resources.
	/// </summary>
	private string GetModelString(CharacterModel model, CharacterUse use) {

		switch (model) {

		case CharacterModel.Pectorius:{
			return "Characters/pectorius";
		}
		case CharacterModel.Brutus:{
			return "Characters/brutus";
		}	
		case CharacterModel.Chick1:{
			return "Characters/girlSpartan_01";
		}
		case CharacterModel.Chick2:{
			return "Characters/girlSpartan_02";
		}
		case CharacterModel.Grandpa:{
			return "Characters/oldSpartan";
		}
		}
		
		// Reached for any model value without a case, such as an integer cast to CharacterModel.
		throw new System.Exception("Invalid Character Model in Character Factory");
	}

}
