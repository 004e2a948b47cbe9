// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours and the maths helpers that the
// scripts call. Rotations follow the engine: Euler angles in degrees, turned about z, then x, then y.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return MathF.Sqrt (Dot (this, this)); } }
		/// <summary>
		/// A zero vector gives NaN components here, whereas Unity's normalized returns a zero
		/// vector when the magnitude is too small.
		/// </summary>
		public Vector3 normalized { get { return this * (1 / magnitude); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp (t, 0, 1);
		}

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion Euler (float x, float y, float z)
		{
			return About (0, 1, 0, y) * About (1, 0, 0, x) * About (0, 0, 1, z);
		}

		static Quaternion About (float ax, float ay, float az, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad / 2, sine = MathF.Sin (half);
			return new Quaternion (ax * sine, ay * sine, az * sine, MathF.Cos (half));
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3 (q.x, q.y, q.z);
			Vector3 twice = Vector3.Cross (axis, v) * 2;
			return v + twice * q.w + Vector3.Cross (axis, twice);
		}

		/// <summary>
		/// Each angle in degrees from 0 to 360.
		/// </summary>
		public Vector3 eulerAngles {
			get {
				float pitch = MathF.Asin (Mathf.Clamp (2 * (w * x - y * z), -1, 1));
				float yaw = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}

		static float Degrees (float radians)
		{
			return (radians * Mathf.Rad2Deg + 360) % 360;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

		public static float Clamp (float value, float min, float max)
		{
			// Math.Clamp throws when min is greater than max, whereas Unity's Mathf.Clamp never
			// throws.
			return Math.Clamp (value, min, max);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp (t, 0, 1);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do
					point = new Vector3 (Next (), Next (), Next ());
				while (point.magnitude > 1);
				return point;
			}
		}

		static float Next ()
		{
			return (float)random.NextDouble () * 2 - 1;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red { get { return new Color { r = 1, a = 1 }; } }
		public static Color green { get { return new Color { g = 1, a = 1 }; } }
	}
}
