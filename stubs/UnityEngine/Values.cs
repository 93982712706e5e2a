// Stand-in for the Unity engine (not Unity): value types and enums the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// degrees, turned about z, then x, then y, as in Unity
		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion qx = axis(x, 1f, 0f, 0f), qy = axis(y, 0f, 1f, 0f), qz = axis(z, 0f, 0f, 1f);
			return qy * qx * qz;
		}

		// degrees (0-360) about x, y and z, the reverse of Euler, as in Unity
		public Vector3 eulerAngles
		{
			get {
				double ax = Math.Asin(Math.Max(-1.0, Math.Min(1.0, 2.0 * (w * x - y * z))));
				double ay = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
				double az = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3(degrees(ax), degrees(ay), degrees(az));
			}
		}

		static float degrees(double rad)
		{
			double deg = rad * 180.0 / Math.PI;
			return (float)(deg < 0.0 ? deg + 360.0 : deg);
		}

		static Quaternion axis(float deg, float ax, float ay, float az)
		{
			double half = deg * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// Only three key codes exist here, numbered 0 to 2, unlike Unity, where Escape is 27.
	/// </summary>
	public enum KeyCode { Escape, Menu, Mouse2 }

	public enum RuntimePlatform { LinuxPlayer, Android }

	/// <summary>
	/// Unity's Arabic and other languages are missing, so from Catalan on each member's number is
	/// smaller than Unity's.
	/// </summary>
	public enum SystemLanguage
	{
		Afrikaans, Catalan, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hebrew,
		Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Unknown
	}
}
