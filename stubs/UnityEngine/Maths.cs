// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion about z, Color, Rect,
// Mathf, Random): only the members the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
		{
			float m = vector.magnitude;
			return m > maxLength && m > 0 ? vector * (maxLength / m) : vector;
		}

		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	}

	/// <summary>
	/// A turn about z only, as a 2D game needs.
	/// </summary>
	public struct Quaternion
	{
		internal float angle;

		internal Quaternion(float angle)
		{
			this.angle = angle;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			// Only the sign of axis.z counts here; Unity turns about any axis, so the result
			// differs for an axis off z. For example, AngleAxis(30, (0,0,-1)) gives -30 about z,
			// matching Unity for that axis.
			return new Quaternion(axis.z < 0 ? -angle : angle);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		/// <summary>
		/// Critically damped spring toward target over Time.deltaTime; a paused frame leaves it where it is.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			if (dt <= 0)
				return current;
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float x = omega * dt;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if ((target - current > 0) == (output > target)) {
				output = target;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public static class Random
	{
		internal static System.Random source = new System.Random();

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}

		/// <summary>
		/// max is included.
		/// </summary>
		public static float Range(float min, float max)
		{
			const int steps = 1 << 24;
			return min + (max - min) * source.Next(steps + 1) / steps;
		}
	}
}
