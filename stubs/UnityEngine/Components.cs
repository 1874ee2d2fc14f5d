// Stand-in for Unity's engine (UnityEngine): the camera, plain physics, audio timing and the few
// display components the game's scripts touch. Nothing is drawn or heard; audio keeps time and
// records each clip it starts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// One pinhole projection onto Screen.width x Screen.height, looking along the object's forward.
	/// </summary>
	public sealed class Camera : Component {
		public float fieldOfView = 60f;

		public static Camera mainCamera {
			get {
				foreach (GameObject go in PlayerLoop.Live()) {
					Camera c = go.GetComponent<Camera>();
					if (c)
						return c;
				}
				return null;
			}
		}

		float Focal { get { return Screen.height * 0.5f / MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width * 0.5f + p.x / p.z * Focal, Screen.height * 0.5f + p.y / p.z * Focal, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 d = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, Focal);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	/// <summary>
	/// A box of size around the object's position plus center, kept aligned with the world axes.
	/// </summary>
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }

		internal bool Contains(Vector3 p) {
			Vector3 min = Min, max = Max;
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		internal bool Overlaps(Collider o) {
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}

		internal bool Intersect(Ray ray, out float distance) {
			Vector3 min = Min, max = Max;
			float near = 0, far = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (MathF.Abs(d) < 1e-7f) {
					if (o < min[i] || o > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				near = MathF.Max(near, MathF.Min(t1, t2));
				far = MathF.Min(far, MathF.Max(t1, t2));
				if (near > far)
					return false;
			}
			distance = near;
			return true;
		}
	}

	/// <summary>
	/// Moved by its velocity and gravity each frame unless kinematic; a collider on an object with a
	/// Rigidbody reports collisions.
	/// </summary>
	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.deltaTime / mass); }
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, ~4);
		}

		/// <summary>
		/// The nearest collider on a layer in layerMask; a collider that holds the ray's origin is
		/// never hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in PlayerLoop.Colliders()) {
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(ray.origin) || !c.Intersect(ray, out d) || d > distance)
					continue;
				distance = d;
				hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d, distance = d };
				hit = true;
			}
			return hit;
		}
	}

	/// <summary>
	/// Made by the host as a blank placeholder: a name and a length in seconds, no samples.
	/// </summary>
	public sealed class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AudioSource : Component {
		/// <summary>
		/// The name of every clip started, in order, for the start to print.
		/// </summary>
		public static readonly List<string> started = new List<string>();

		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float startTime;

		public void Play() {
			if (clip is null)
				return;
			playing = true;
			startTime = Time.time;
			started.Add(clip.name);
		}

		public void Pause() { Stop(); }
		public void Stop() { playing = false; }

		public bool isPlaying {
			get { return playing && gameObject && !(clip is null) && (loop || Time.time - startTime < clip.length); }
		}

		public float time {
			get { return isPlaying ? (Time.time - startTime) % clip.length : 0; }
		}
	}

	public sealed class ParticleSystem : Component {
		public float duration = 0.5f;
		float startTime = float.NegativeInfinity;

		public void Play() { startTime = Time.time; }
		public bool isPlaying { get { return Time.time - startTime < duration; } }
	}

	public sealed class Animation : Component {
		public WrapMode wrapMode;
		string playing;

		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string animation) { return playing == animation; }
	}

	public sealed class GUITexture : Component {
		public Rect pixelInset;
	}
}
