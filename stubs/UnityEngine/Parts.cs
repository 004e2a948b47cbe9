// Stand-in for the Unity engine (UnityEngine): cameras, physics, bodies and the parts that only show or sound.
// Nothing is rendered: a renderer keeps its colour, and AudioSource and Animation log what they are asked to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Live<Camera> ().Find (camera => camera.tag == "MainCamera"); } }

		/// <summary>
		/// The ray from the camera through a screen point, the field of view spanning the screen's height.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 point)
		{
			float half = MathF.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 way = new Vector3 ((2 * point.x / Screen.width - 1) * half * Screen.width / Screen.height, (2 * point.y / Screen.height - 1) * half, 1);
			return new Ray (transform.position, transform.rotation * way);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>> ();

		/// <summary>
		/// Hits the nearest active collider in front of the ray; a ray that starts inside a collider passes out of it.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (SphereCollider sphere in Engine.Live<SphereCollider> ()) {
				Vector3 offset = ray.origin - sphere.transform.position;
				float along = Vector3.Dot (offset, ray.direction);
				float outside = Vector3.Dot (offset, offset) - sphere.radius * sphere.radius;
				if (outside <= 0 || along * along < outside)
					continue;
				float distance = -along - MathF.Sqrt (along * along - outside);
				if (distance > 0 && distance < nearest) {
					nearest = distance;
					hit.collider = sphere;
				}
			}
			return hit.collider != null;
		}

		public static void IgnoreCollision (Collider a, Collider b)
		{
			ignored.Add (Tuple.Create (a, b));
		}

		public static bool GetIgnoreCollision (Collider a, Collider b)
		{
			return ignored.Contains (Tuple.Create (a, b)) || ignored.Contains (Tuple.Create (b, a));
		}
	}

	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play ()
		{
			PlayOneShot (clip);
		}

		public void Pause ()
		{
		}

		public void PlayOneShot (AudioClip sound)
		{
			Debug.Log (gameObject.name + " plays " + sound.name);
		}
	}

	public class Animation : Component
	{
		string playing;

		/// <summary>
		/// A clip that is playing already goes on, and is not started or logged again.
		/// </summary>
		public void Play (string clip)
		{
			if (clip != playing)
				Debug.Log (gameObject.name + " animation " + clip);
			playing = clip;
		}
	}
}
