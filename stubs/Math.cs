// Stand-in for the Unity engine (UnityEngine): vectors, rotations and the math helpers that the
// game's scripts call. Rotations hand on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude
		{
			get { return (float)Math.Sqrt(Dot(this, this)); }
		}

		public Vector3 normalized
		{
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Equal when closer than a hair, as positions that went through float math are compared.
		public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		/// <summary>
		/// Equals here uses the approximate ==, unlike Unity, whose Equals compares the three
		/// components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public override string ToString()
		{
			return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>
		/// Degrees; z turns first, then x, then y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			float toRadians = (float)Math.PI / 180;
			return From(N.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 axis = Vector3.Cross(fromDirection, toDirection);
			float w = Vector3.Dot(fromDirection, toDirection) + fromDirection.magnitude * toDirection.magnitude;
			return From(N.Quaternion.Normalize(new N.Quaternion(axis.x, axis.y, axis.z, w)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(N.Quaternion.Slerp(To(a), To(b), Mathf.Clamp(t, 0, 1)));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return From(N.Quaternion.Inverse(To(rotation)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return From(To(a) * To(b));
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			N.Vector3 v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), To(rotation));
			return new Vector3(v.X, v.Y, v.Z);
		}

		static N.Quaternion To(Quaternion q)
		{
			return new N.Quaternion(q.x, q.y, q.z, q.w);
		}

		static Quaternion From(N.Quaternion q)
		{
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		// Halves round to the even number.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		// 1 for zero, as World.Fill expects.
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }

		/// <summary>
		/// Moves towards the target so that it gets there in about smoothTime.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			// The velocity passed in is overwritten, not read: each call covers the distance left
			// divided by smoothTime (with deltaTime .02 and smoothTime .2, a tenth of the
			// remaining gap), unlike Unity's SmoothDamp, which is a damped spring carrying
			// currentVelocity from call to call.
			currentVelocity = (target - current) / Math.Max(smoothTime, Time.deltaTime);
			return current + currentVelocity * Time.deltaTime;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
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
}
