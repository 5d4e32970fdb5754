// Stand-in for the game engine (UnityEngine): vector, rotation, colour and number math with real
// results, and a random source that the host can seed.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		/// <summary>
		/// Trailing zeros are dropped, so this prints "(10, 20, 5)", where Unity's Vector3 prints a
		/// fixed number of decimals.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler(Vector3 e)
		{
			Quaternion Turn(float deg, float ax, float ay, float az)
			{
				double h = deg * Math.PI / 360;
				float s = (float)Math.Sin(h);
				return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
			}
			return Turn(e.y, 0, 1, 0) * Turn(e.x, 1, 0, 0) * Turn(e.z, 0, 0, 1);
		}

		// Looks along forward with the world's up as up.
		public static Quaternion LookRotation(Vector3 forward)
		{
			var f = forward.normalized;
			if (f == Vector3.zero) return identity;
			return Euler(new Vector3((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (d < 0)
			{
				d = -d;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			float wa = 1 - t, wb = t;
			if (d < 0.9995f)
			{
				double th = Math.Acos(d), s = Math.Sin(th);
				wa = (float)(Math.Sin((1 - t) * th) / s);
				wb = (float)(Math.Sin(t * th) / s);
			}
			var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public static Color magenta => new Color(1, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator ==(Color p, Color q) => Math.Abs(p.r - q.r) + Math.Abs(p.g - q.g) + Math.Abs(p.b - q.b) + Math.Abs(p.a - q.a) < 1e-5f;
		public static bool operator !=(Color p, Color q) => !(p == q);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
		/// <summary>
		/// Drops trailing zeros as well, unlike Unity's Color, which prints a fixed number of
		/// decimals.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
	}

	public static class Random
	{
		static System.Random source = new System.Random();
		public static int seed { set => source = new System.Random(value); }
		public static int Range(int min, int max) => source.Next(min, max);
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned. Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
	}
}
