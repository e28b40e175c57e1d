// Stand-in for Unity's engine (UnityEngine 4.x): the built-in components, with no rendering, sound output,
// animation clips or collision response. Not Unity.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			// Any camera tagged MainCamera counts here, enabled or not, while Unity's Camera.main
			// takes only an enabled one.
			get { return Array.Find(FindObjectsOfType<Camera>(), c => c.tag == "MainCamera"); }
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;

		// No animation clips: a trigger starts nothing. The start plays the animation events itself.
		public void SetTrigger(string name) { }
	}

	public class AudioClip : Object
	{
		public float[] samples;
	}

	public enum FFTWindow { BlackmanHarris }

	public class AudioSource : Behaviour
	{
		public const int SAMPLE_RATE = 8000;
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		public int priority = 128;
		private bool playing;
		private float startTime;

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }

		// No sound output: a one-shot clip is not heard.
		public void PlayOneShot(AudioClip oneShot) { }

		// The magnitudes of a plain DFT (by Goertzel's recurrence) of the playing clip's samples at the play position.
		public void GetSpectrumData(float[] spectrum, int channel, FFTWindow window)
		{
			Array.Clear(spectrum, 0, spectrum.Length);
			if (!playing || clip == null || clip.samples == null || clip.samples.Length == 0) return;
			int windowLength = spectrum.Length * 2;
			int position = (int)((Time.time - startTime) * pitch * SAMPLE_RATE);
			if (!loop && position + windowLength > clip.samples.Length) return;
			double[] samples = new double[windowLength];
			for (int n = 0; n < windowLength; n++) samples[n] = clip.samples[(position + n) % clip.samples.Length];
			for (int k = 0; k < spectrum.Length; k++)
			{
				double coefficient = 2 * Math.Cos(2 * Math.PI * k / windowLength), previous = 0, beforePrevious = 0;
				foreach (double sample in samples)
				{
					double current = sample + coefficient * previous - beforePrevious;
					beforePrevious = previous;
					previous = current;
				}
				spectrum[k] = (float)(Math.Sqrt(Math.Max(0, previous * previous + beforePrevious * beforePrevious - coefficient * previous * beforePrevious)) / spectrum.Length);
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>
		/// No gravity acts on these bodies, while Unity's Rigidbody2D falls under a gravity scale
		/// of 1 by default.
		/// </summary>
		public float mass = 1;
		public float drag;
		internal Vector2 force;

		public void AddForce(Vector2 added) { force = force + added; }
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool Overlaps(Collider2D other) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override bool Overlaps(Collider2D other)
		{
			BoxCollider2D box = other as BoxCollider2D;
			if (box == null) return false;
			Vector3 distance = transform.position - box.transform.position;
			return Math.Abs(distance.x) < (size.x + box.size.x) / 2 && Math.Abs(distance.y) < (size.y + box.size.y) / 2;
		}
	}

	public class Collision2D { }

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds;
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingOrder;

		internal override void Cloned()
		{
			material = new Material { color = material.color, mainTextureOffset = material.mainTextureOffset, mainTextureScale = material.mainTextureScale };
		}
	}

	public class SpriteRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public float time;
		internal bool playing;

		public void Play()
		{
			if (!playing) time = 0;
			playing = true;
		}

		public void Stop() { playing = false; }
	}
}
