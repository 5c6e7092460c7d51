// Engine stand-in: the built-in components the scripts use. Animation plays blank clips whose
// time advances with the frames (no skinning); AudioSource keeps play/stop state, no sound;
// Rigidbody integrates velocity, forces and gravity on the fixed step while not kinematic;
// Physics then finds the colliders whose world bounds overlap, sends their enter messages and
// pushes non-kinematic bodies out of solid colliders (no friction, no spin from contacts); Camera,
// Renderer and GUITexture hold state only (no renderer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0 }

	public class AnimationClip : Object
	{
		public float length = Resources.BlankClipLength;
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
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> states = new List<AnimationState>();
		private List<AnimationState> queued = new List<AnimationState>();
		public AnimationClip clip;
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

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			AddState(clip, newName);
		}
		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			// Any name plays and this returns true, because State makes a blank state for a name
			// it has not seen; Unity returns false when the animation has no clip of that name.
			AnimationState s = State(animation);
			foreach (AnimationState o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } queued.Clear(); }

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
		public bool playOnAwake = true;
		public float time;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; time = 0f; }
		public void Stop() { playing = false; time = 0f; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Empty here: Unity plays the clip once alongside the source's own sound, but this stub
		/// makes no sound and changes no state, so isPlaying and time stay as they were.
		/// </summary>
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

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Contacts: a pair of colliders touches while their world bounds overlap; no finer shapes.
		private const float Skin = 1e-4f;
		private static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		private static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) { ignored.Add(Pair(collider1, collider2)); ignored.Add(Pair(collider2, collider1)); }
			else { ignored.Remove(Pair(collider1, collider2)); ignored.Remove(Pair(collider2, collider1)); }
		}

		private static KeyValuePair<Collider, Collider> Pair(Collider a, Collider b) { return new KeyValuePair<Collider, Collider>(a, b); }

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		/// <summary>After the rigidbodies move: the enter messages of the pairs that begin to overlap,
		/// and non-kinematic bodies pushed out of the solid colliders they overlap.</summary>
		internal static void Contacts(List<Collider> colliders)
		{
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || ignored.Contains(Pair(a, b))) continue;
					Vector3 overlap = Overlap(a, b);
					if (overlap.x < -Skin || overlap.y < -Skin || overlap.z < -Skin) continue;
					now.Add(Pair(a, b));
					if (!a.isTrigger && !b.isTrigger)
					{
						if (ra != null && !ra.isKinematic) PushOut(ra, a, b, rb, overlap);
						else if (rb != null && !rb.isKinematic) PushOut(rb, b, a, ra, overlap);
					}
					if (touching.Contains(Pair(a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.Message(a.gameObject, "OnTriggerEnter", b);
						Engine.Message(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Vector3 impact = Velocity(ra) - Velocity(rb);
						Engine.Message(a.gameObject, "OnCollisionEnter", new Collision { collider = b, impactForceSum = impact });
						Engine.Message(b.gameObject, "OnCollisionEnter", new Collision { collider = a, impactForceSum = -impact });
					}
				}
			touching = now;
			foreach (Collider c in colliders) if (c.attachedRigidbody != null) c.attachedRigidbody.lastPosition = c.attachedRigidbody.transform.position;
		}

		private static Vector3 Velocity(Rigidbody body) { return body == null ? Vector3.zero : body.isKinematic ? body.kinematicVelocity : body.velocity; }

		// How far the bounds of a reach into those of b along each axis, by the shorter way out.
		private static Vector3 Overlap(Collider a, Collider b)
		{
			Vector3 aMin, aMax, bMin, bMax;
			a.WorldBounds(out aMin, out aMax);
			b.WorldBounds(out bMin, out bMax);
			return new Vector3(Mathf.Min(aMax.x - bMin.x, bMax.x - aMin.x), Mathf.Min(aMax.y - bMin.y, bMax.y - aMin.y), Mathf.Min(aMax.z - bMin.z, bMax.z - aMin.z));
		}

		// Along the axis of least overlap, the body leaves the other collider and takes its speed
		// along that axis (none for a collider that does not move).
		private static void PushOut(Rigidbody body, Collider own, Collider other, Rigidbody otherBody, Vector3 overlap)
		{
			int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
			Vector3 move = Vector3.zero;
			move[axis] = (own.transform.position[axis] < other.transform.position[axis] ? -1f : 1f) * Mathf.Max(0f, overlap[axis]);
			body.transform.position += move;
			Vector3 v = body.velocity;
			v[axis] = Velocity(otherBody)[axis];
			body.velocity = v;
		}
	}

	public class Rigidbody : Component
	{
		private Vector3 force;
		private Vector3 torque;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		private bool kinematic;
		// A kinematic body moves only by its transform; it keeps no speed of its own.
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; } }
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool freezeRotation;
		internal Vector3? lastPosition;

		// A kinematic body's speed is how far its transform went in the last step.
		internal Vector3 kinematicVelocity { get { return lastPosition == null ? Vector3.zero : (transform.position - lastPosition.Value) / Engine.FrameTime; } }

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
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
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			// Torque is divided by mass here, where Unity turns torque into spin through the
			// body's inertia tensor.
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += t;
			else angularVelocity += mode == ForceMode.Impulse ? t / mass : t;
		}
		/// <summary>
		/// Bodies never sleep in this stub, so there is nothing to wake; in Unity this wakes a
		/// sleeping body.
		/// </summary>
		public void WakeUp() { }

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

	public class Collider : Component
	{
		public bool isTrigger;

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null && !body.destroyed) return body;
				}
				return null;
			}
		}

		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>The box in world space that holds the collider, turned and scaled as its transform.</summary>
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 half = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 x = r * new Vector3(half.x, 0f, 0f), y = r * new Vector3(0f, half.y, 0f), z = r * new Vector3(0f, 0f, half.z);
			Vector3 extent = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			min = transform.position - extent;
			max = transform.position + extent;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		protected override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>
	/// Unlike Unity's, this sphere has no radius or center; its bounds are the inherited unit box,
	/// as wide as a sphere of Unity's default radius of 0.5.
	/// </summary>
	public class SphereCollider : Collider { }

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 impactForceSum;
	}

	public class Camera : Behaviour { }

	public class Renderer : Component { }

	public class SkinnedMeshRenderer : Renderer { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}
}
