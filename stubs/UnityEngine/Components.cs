// Engine stand-in: the built-in components the scripts use. Animation plays blank clips whose
// time advances with the frames (no skinning); AudioSource keeps play/stop state, no sound;
// Rigidbody integrates velocity, forces and gravity on the fixed step while not kinematic;
// colliders hold state only (no collisions between the art's colliders are simulated); Camera,
// Light, Renderer and GUITexture hold state only (no renderer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length = Resources.BlankClipLength;
		public float frameRate = 30f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> states = new List<AnimationState>();
		private List<AnimationState> queued = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animateOnlyIfVisible = true;

		internal override void CopiedFrom(Component original)
		{
			states = new List<AnimationState>();
			queued = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)original).states)
			{
				AnimationState c = (AnimationState)s.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(s, null);
				c.owner = this;
				states.Add(c);
			}
		}

		// A state asked for by any name exists: art is missing, so its clip is a blank one.
		private AnimationState State(string name)
		{
			AnimationState s = states.FirstOrDefault(x => x.name == name);
			if (s == null)
			{
				AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				s = AddState(c, name);
			}
			return s;
		}

		private AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { owner = this, name = name, clip = c, wrapMode = c.wrapMode };
			states.Add(s);
			return s;
		}

		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			AddState(clip, newName);
		}
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }
		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.enabled); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			foreach (AnimationState o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else queued.Add(s);
			return s;
		}
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = State(animation);
			if (!s.enabled) s.time = 0f;
			s.enabled = targetWeight > 0f;
			s.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } queued.Clear(); }
		public void Stop(string name) { foreach (AnimationState s in states.Where(x => x.name == name)) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { State(name).time = 0f; }
		public void Sample() { }
		public void SyncLayer(int layer) { }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			bool ended = false;
			foreach (AnimationState s in states.Where(x => x.enabled).ToList())
			{
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
				if (mode == WrapMode.ClampForever) s.time = Mathf.Min(s.time, s.length);
				else if ((mode == WrapMode.Once || mode == WrapMode.Default) && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
				{
					s.enabled = false;
					s.time = 0f;
					ended = true;
				}
			}
			if (ended && !isPlaying && queued.Count > 0)
			{
				AnimationState next = queued[0];
				queued.RemoveAt(0);
				Play(next.name);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		private bool playing;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal void Advance(float dt)
		{
			if (!playing) return;
			time += dt * pitch;
			if (time >= clip.length)
			{
				if (loop) time -= clip.length;
				else Stop();
			}
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Collisions between the art's colliders are not simulated: this only records the wish.
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
	}

	public class Rigidbody : Component
	{
		private Vector3 force;
		private Vector3 torque;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: force += f * mass; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f), ForceMode.Force); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += t;
			else angularVelocity += mode == ForceMode.Impulse ? t / mass : t;
		}
		public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }
		public void WakeUp() { }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public bool IsSleeping() { return false; }
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }

		internal void Step(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			Vector3 a = force / mass + (useGravity ? Physics.gravity : Vector3.zero);
			velocity = (velocity + a * dt) * Mathf.Clamp01(1f - drag * dt);
			if (!freezeRotation)
			{
				angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1f - angularDrag * dt);
				float w = angularVelocity.magnitude;
				if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			transform.position += velocity * dt;
			force = torque = Vector3.zero;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public Color backgroundColor;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.camera;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.grey;
	}
}
