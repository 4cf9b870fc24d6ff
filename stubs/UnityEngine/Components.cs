// Stand-in for the engine's built-in components and assets (colliders, 2D bodies, renderers,
// camera, sound, animator, textures) and for WWW: only the members that src/ calls. Nothing is
// drawn or heard; what would be is noted so the host can show it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Collider : Component { public bool enabled = true; }
	public class Collider2D : Component { public bool enabled = true; }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

	/// <summary>No collision detection: forces add up, and each fixed step a body that is not
	/// kinematic gains velocity (force / mass x dt, no gravity) and moves by it.</summary>
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector2 velocity;
		public float angularVelocity;
		Vector2 force;
		float torque;

		public void AddForce(Vector2 f) { force += f; }
		public void AddTorque(float t) { torque += t; }

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += force / mass * dt;
				angularVelocity += torque / mass * dt;
				transform.position += (Vector3)(velocity * dt);
				transform.Rotate(Vector3.forward, angularVelocity * dt);
			}
			force = Vector2.zero;
			torque = 0;
		}
	}

	/// <summary>A contact, handed to scripts by the host.</summary>
	public class Collision2D
	{
		public GameObject gameObject;
		public Collision2D(GameObject other) { gameObject = other; }
	}

	public class Material : Object { public Color color = Color.white; }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		public Material material { get { return shared ?? (shared = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour { public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height); }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener { public static bool pause; }

	/// <summary>Plays nothing; notes the last clip played.</summary>
	public class AudioSource : Behaviour
	{
		float vol = 1, stereo;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public AudioClip lastClip;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pan { get { return stereo; } set { stereo = Mathf.Clamp(value, -1, 1); } }

		public void Play() { isPlaying = true; lastClip = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastClip = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastClip = clip; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public class Texture2D : Object { }
	public class Sprite : Object { }
	public class TextAsset : Object { }

	/// <summary>A real HTTP GET, started at once and read in the background.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		/// <summary>Requests still under way; the host keeps to real time while there are any.</summary>
		public static int Pending;
		volatile bool done;
		long total = -1, received;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url)
		{
			Interlocked.Increment(ref Pending);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
					using (Stream body = await response.Content.ReadAsStreamAsync())
					{
						total = response.Content.Headers.ContentLength ?? -1;
						var buffer = new MemoryStream();
						var chunk = new byte[8192];
						int n;
						while ((n = await body.ReadAsync(chunk, 0, chunk.Length)) > 0) { buffer.Write(chunk, 0, n); received += n; }
						data = buffer.ToArray();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { failure = e.Message; }
				done = true;
				Interlocked.Decrement(ref Pending);
			});
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1 : total > 0 ? (float)received / total : 0; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public string error { get { return done ? failure : null; } }
		public void Dispose() { }
	}
}
