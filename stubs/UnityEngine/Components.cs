// Stand-in for Unity (UnityEngine): the built-in components the scripts use (physics bodies and
// box colliders, camera, audio, renderers, animation, navigation). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only sets isPlaying, which nothing here clears again; Unity starts the default clip, and
	/// isPlaying turns false when the clip ends.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		/// <summary>A push away from the point, weaker with distance, as one physics step of force.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (isKinematic || distance > explosionRadius) return;
			Vector3 direction = distance > 0 ? away / distance : Vector3.up;
			velocity += direction * (explosionForce * (1 - distance / explosionRadius) / mass * Time.fixedDeltaTime);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t is not null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the turned box.</summary>
		public override Bounds bounds {
			get {
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f));
				return b;
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main {
			get { return Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool mute;
		public AudioClip clip;

		/// <summary>
		/// Plays nothing and ignores the clip; Unity plays the clip once on top of whatever the
		/// source is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	/// <summary>Each renderer holds its own material copies, as Unity's .material and .materials give.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };

		/// <summary>
		/// Reading material returns the stored material without making a copy; Unity's .material
		/// copies the shared material for this renderer on first use.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public bool Play() { return isPlaying = true; }
	}

	/// <summary>Walks straight to its destination at its speed; there is no navigation mesh here.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target) { destination = target; return moving = true; }

		public void Stop() { moving = false; }

		void Update()
		{
			if (moving) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	public class GUIText : Behaviour { }
}
