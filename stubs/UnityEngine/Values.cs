// Stand-in for the engine's value types and math helpers: vectors, colours, Mathf, Random.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static float Distance(Vector3 a, Vector3 b) {
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Vector4 {
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	/// <summary>
	/// Holds no components at all, unlike Unity's x, y, z, w quaternion, so a rotation here carries
	/// no value.
	/// </summary>
	public struct Quaternion {
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Vector4 v) {
			return new Color(v.x, v.y, v.z, v.w);
		}
	}

	public struct Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Ceil(float f) {
			return (float)Math.Ceiling(f);
		}

		public static float Round(float f) {
			return (float)Math.Round(f);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		/// <summary>
		/// min inclusive, max exclusive (max itself when the range is empty).
		/// </summary>
		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}
	}
}
