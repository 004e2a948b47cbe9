// Stand-in for the Unity engine (UnityEngine): objects, components, scripts and transforms, with only the
// members that the game's scripts, the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal Object Clone ()
		{
			return (Object)MemberwiseClone ();
		}

		/// <summary>
		/// Copies the object of original with its children and components into the scene. References inside
		/// the copy point at the copy; others stay. Returns the copy of original itself.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = source.Copy (copies);
			foreach (Object made in copies.Values)
				for (System.Type type = made.GetType (); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue (made) as Object;
						if (value != null && copies.ContainsKey (value))
							field.SetValue (made, copies [value]);
					}
			copy.name = source.name + "(Clone)";
			copy.prefab = false;
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copies [original];
		}

		/// <summary>
		/// Removes a whole object, its children with it, after delay seconds of game time.
		/// </summary>
		public static void Destroy (Object target, float delay = 0)
		{
			// Only a GameObject can be destroyed here, since the cast fails for a component.
			// Unity's Destroy also takes a component and removes just that component.
			Engine.Schedule (target, Time.time + delay, () => Engine.Remove ((GameObject)target));
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.Live<T> ().ToArray ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		/// <summary>
		/// Set by the host on an object that is only copied, as a prefab is: it and its children never run.
		/// </summary>
		public bool prefab;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.all.Add (this);
		}

		internal GameObject Copy (Dictionary<Object, Object> copies)
		{
			GameObject copy = (GameObject)Clone ();
			copies [this] = copy;
			copy.components = new List<Component> ();
			foreach (Component part in components) {
				Component made = (Component)part.Clone ();
				if (made is MonoBehaviour)
					((MonoBehaviour)made).started = false;
				copies [part] = made;
				copy.components.Add (made);
			}
			foreach (GameObject child in Engine.all.FindAll (o => o.transform.parent == transform))
				child.Copy (copies);
			Engine.all.Add (copy);
			return copy;
		}

		public bool activeInHierarchy {
			get { return activeSelf && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only the flag changes here, whereas Unity also calls OnEnable or OnDisable on the
			// object's scripts.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T part = new T ();
			part.gameObject = this;
			components.Add (part);
			return part;
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)components.Find (part => part is T);
		}

		public static GameObject Find (string name)
		{
			return Engine.all.Find (o => o.name == name && o.activeInHierarchy);
		}

		public Animation animation { get { return GetComponent<Animation> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
	}

	public enum SendMessageOptions
	{
		RequireReceiver
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string method, SendMessageOptions options)
		{
			SendMessage (method, null, options);
		}

		/// <summary>
		/// Calls the method of that name on every script of this object.
		/// </summary>
		public void SendMessage (string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component part in gameObject.components.ToArray ())
				if (part is MonoBehaviour)
					received |= Engine.Call (part, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + method + " has no receiver!");
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, whereas Unity's enabled is a property whose change calls OnEnable
		/// or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void InvokeRepeating (string method, float delay, float rate)
		{
			float at = Time.time + delay;
			System.Action call = null;
			call = () => {
				Engine.Call (this, method);
				at += rate;
				Engine.Schedule (this, at, call);
			};
			Engine.Schedule (this, at, call);
		}

		public void StartCoroutine (string method)
		{
			StartCoroutine ((IEnumerator)GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null));
		}

		/// <summary>
		/// Runs the routine to its first yield now, and on from each WaitForSeconds in game time.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Any yield other than WaitForSeconds resumes at the current game time. So a
				// routine started in Update goes on in that same frame, where Unity resumes it in
				// the next frame.
				Engine.Schedule (this, Time.time + (wait == null ? 0 : wait.seconds), () => StartCoroutine (routine));
			}
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// This is a plain field: setting it keeps localPosition, so the world position moves,
		/// whereas Unity's parent setter keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public void LookAt (Transform target)
		{
			LookAt (target.position);
		}

		public void LookAt (Vector3 point)
		{
			Vector3 way = point - position;
			float pitch = System.MathF.Atan2 (way.y, System.MathF.Sqrt (way.x * way.x + way.z * way.z));
			rotation = Quaternion.Euler (-pitch * Mathf.Rad2Deg, System.MathF.Atan2 (way.x, way.z) * Mathf.Rad2Deg, 0);
		}

		public void Rotate (float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler (x, y, z);
		}

		public void Translate (float x, float y, float z)
		{
			position = position + TransformDirection (new Vector3 (x, y, z));
		}

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}
	}
}
