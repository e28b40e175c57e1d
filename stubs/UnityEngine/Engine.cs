// Stand-in for Unity's engine (UnityEngine 4.x): the engine's loop, its clock, input, levels and coroutines. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// What the start calls to play the engine's part: one frame at a time, and the scene builder that LoadLevel calls.
	public static class Engine
	{
		public const float FRAME_TIME = 0.02f;
		public static Action<string> SceneBuilder;
		internal static int frameCount;
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		private static Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
		private static List<Routine> routines = new List<Routine>();
		private static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float until;
		}

		public static void Frame()
		{
			frameCount++;
			Call(null);
			// FixedUpdate runs exactly once per frame and time steps by a fixed 0.02 s, while
			// Unity runs it zero or more times per frame against real time.
			Call("FixedUpdate");
			Physics();
			Call("Update");
			Resume(false);
			Resume(true);
			Input.down.Clear();
			foreach (GameObject destroyed in destroyQueue.ToList()) Destroy(destroyed);
			destroyQueue.Clear();
			if (Application.pendingLevel != null) Load();
		}

		private static void Call(string methodName)
		{
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
				if (!behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
				if (methodName != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, methodName);
			}
		}

		private static void Physics()
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				body.velocity = (body.velocity + body.force * (FRAME_TIME / body.mass)) * (1 / (1 + body.drag * FRAME_TIME));
				body.force = Vector2.zero;
				body.transform.position = body.transform.position + (Vector3)(body.velocity * FRAME_TIME);
			}
			foreach (ParticleSystem particles in Object.FindObjectsOfType<ParticleSystem>())
				if (particles.playing) particles.time += FRAME_TIME;

			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(colliders[i], colliders[j]);
					if (!colliders[i].Overlaps(colliders[j])) continue;
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					// Every overlapping pair of enabled boxes gets OnTriggerEnter2D, and no exit
					// or stay message is sent; Unity needs a trigger and a Rigidbody2D in the
					// pair.
					foreach (MonoBehaviour behaviour in colliders[i].GetComponents<MonoBehaviour>()) Send(behaviour, "OnTriggerEnter2D", colliders[j]);
					foreach (MonoBehaviour behaviour in colliders[j].GetComponents<MonoBehaviour>()) Send(behaviour, "OnTriggerEnter2D", colliders[i]);
				}
			}
			touching = now;
		}

		private static void Resume(bool endOfFrame)
		{
			foreach (Routine routine in routines.ToList())
			{
				if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
					continue;
				}
				object wait = routine.steps.Current;
				bool ready = endOfFrame
					? wait is WaitForEndOfFrame
					: !(wait is WaitForEndOfFrame) && routine.frame < frameCount && Time.time >= routine.until - 0.0001f;
				if (ready) Advance(routine);
			}
		}

		internal static void Begin(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Advance(routine);
		}

		private static void Advance(Routine routine)
		{
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.frame = frameCount;
			routine.until = wait != null ? Time.time + wait.seconds : 0;
		}

		internal static object Send(MonoBehaviour behaviour, string methodName, params object[] args)
		{
			Tuple<Type, string, int> key = Tuple.Create(behaviour.GetType(), methodName, args.Length);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type type = key.Item1; type != null && method == null; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			return method == null ? null : method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static void Destroy(GameObject gameObject)
		{
			gameObject.destroyed = true;
			gameObject.components.ForEach(c => c.destroyed = true);
			GameObject.all.Remove(gameObject);
			gameObject.transform.children.ToList().ForEach(c => Destroy(c.gameObject));
		}

		private static void Load()
		{
			string level = Application.pendingLevel;
			Application.pendingLevel = null;
			GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList().ForEach(Destroy);
			Application.loadedLevelName = level;
			SceneBuilder(level);
		}
	}

	public static class Time
	{
		public static float time { get { return Engine.frameCount * Engine.FRAME_TIME; } }
		/// <summary>
		/// This gives game time, unlike Unity's wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Input
	{
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> down = new HashSet<string>();

		/// <summary>
		/// The set value comes back at once with no smoothing, while Unity smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		// For the start: an axis holds its value until set again; a button is down for the next frame only.
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void PressButton(string buttonName) { down.Add(buttonName); }
	}

	public static class Application
	{
		internal static string pendingLevel;
		public static string loadedLevelName;

		public static void LoadLevel(string name) { pendingLevel = name; }
	}

	public static class Screen
	{
		public static bool showCursor = true;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + value * (max - min); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }
	public class WaitForEndOfFrame { }
	public class HideInInspector : Attribute { }

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here, while Unity adds the required component along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
