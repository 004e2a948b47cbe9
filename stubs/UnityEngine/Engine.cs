// Stand-in for the Unity engine (UnityEngine): the frame loop and what the host sets each frame (input,
// screen, time), the console and the stored preferences. Engine is the host's side; the rest are the
// engine's members that the scripts call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Scheduled
		{
			public Object owner;
			public float at;
			public System.Action run;
		}

		internal static List<GameObject> all = new List<GameObject> ();
		static List<Scheduled> scheduled = new List<Scheduled> ();

		/// <summary>
		/// Clears the scene, as a new start of the game does.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject body in all.ToArray ())
				if (!body.destroyed)
					Remove (body);
			all.Clear ();
			scheduled.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Input.mouseButtonDown = false;
			Input.axes.Clear ();
			Debug.last = null;
		}

		/// <summary>
		/// Runs one frame of seconds of real time: new scripts start, every script updates, bodies move,
		/// then what is due in game time runs: invokes, coroutines and destroys.
		/// </summary>
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				if (!script.started) {
					script.started = true;
					Call (script, "OnEnable");
					Call (script, "Start");
				}
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				if (script.started)
					Call (script, "Update");
			foreach (Rigidbody body in Live<Rigidbody> ())
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			List<Scheduled> due = scheduled.FindAll (item => item.at <= Time.time);
			scheduled.RemoveAll (due.Contains);
			foreach (Scheduled item in due)
				if (!item.owner.destroyed)
					item.run ();
		}

		internal static List<T> Live<T> () where T : Component
		{
			return all.Where (body => body.activeInHierarchy).SelectMany (body => body.components.OfType<T> ())
				.Where (part => !(part is Behaviour) || (part as Behaviour).enabled).ToList ();
		}

		internal static void Schedule (Object owner, float at, System.Action run)
		{
			scheduled.Add (new Scheduled { owner = owner, at = at, run = run });
		}

		internal static bool Call (Component script, string method, object value = null)
		{
			MethodInfo info = script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				return false;
			object[] arguments = info.GetParameters ().Length == 0 ? null : new object[] { value };
			info.Invoke (script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return true;
		}

		internal static void Remove (GameObject body)
		{
			foreach (GameObject child in all.FindAll (o => o.transform.parent == body.transform))
				Remove (child);
			body.destroyed = true;
			foreach (Component part in body.components) {
				part.destroyed = true;
				if (part is MonoBehaviour && ((MonoBehaviour)part).started)
					Call (part, "OnDisable");
			}
			all.Remove (body);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static bool multiTouchEnabled;
		/// <summary>
		/// Set by the host for the frame in which the left mouse button goes down.
		/// </summary>
		public static bool mouseButtonDown;
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseButtonDown;
		}

		public static float GetAxis (string axis)
		{
			float value;
			axes.TryGetValue (axis, out value);
			return value;
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static float dpi = 160;
	}

	public static class Debug
	{
		internal static string last;

		/// <summary>
		/// As the engine's console does with Collapse on, a line just like the one before is not shown again.
		/// </summary>
		public static void Log (object message)
		{
			if (message.ToString () != last)
				System.Console.WriteLine (last = message.ToString ());
		}

		public static void LogError (object message)
		{
			Log ("Error: " + message);
		}
	}

	/// <summary>
	/// Kept in playerprefs.txt in the folder the game runs from, one key=value a line.
	/// </summary>
	public static class PlayerPrefs
	{
		const string path = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null)
					values = File.Exists (path) ? File.ReadAllLines (path).Where (line => line.Contains ('='))
						.ToDictionary (line => line.Split ('=') [0], line => int.Parse (line.Split ('=') [1])) : new Dictionary<string, int> ();
				return values;
			}
		}

		public static int GetInt (string key)
		{
			int value;
			Values.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static void Save ()
		{
			File.WriteAllLines (path, Values.Select (pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HideInInspector : System.Attribute
	{
	}
}
