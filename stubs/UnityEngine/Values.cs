// Plain stand-in for the Unity engine (not Unity itself): vectors, colours, maths, time, random.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 zero {
			get { return new Vector2(0f, 0f); }
		}
		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}
		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}
		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	// Holds the Euler angles it was made from.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public Quaternion(Vector3 eulerAngles) {
			this.eulerAngles = eulerAngles;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	// A fixed step: every frame lasts deltaTime.
	public static class Time {
		public static float time;
		public static float deltaTime = 0.02f;
	}

	public static class Random {
		static System.Random random = new System.Random();

		// Both ends can come out.
		public static float Range(float min, float max) {
			return min + (max - min) * random.Next(0x1000001) / 0x1000000;
		}
		// The top end never comes out.
		public static int Range(int min, int max) {
			return max <= min ? min : random.Next(min, max);
		}
	}
}
