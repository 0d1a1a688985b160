// Stand-in for Unity's math types, not the engine's: vectors, rotations, colours, rays and boxes.
using System;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 down => new Vector3(0, -1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 right => new Vector3(1, 0, 0);
	/// <summary>
	/// Any index other than 0 and 1 gives z here; Unity throws IndexOutOfRangeException outside 0
	/// to 2.
	/// </summary>
	public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized;
		float half = angle * MathF.PI / 360, s = MathF.Sin(half);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
	}

	/// <summary>Turns about z, then x, then y, as Unity does.</summary>
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Math.Clamp(t, 0, 1);
		if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
		var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		float m = MathF.Sqrt(Dot(q, q));
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}

	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

	/// <summary>Every caller looks with the world's up, so this turns by yaw and pitch alone.</summary>
	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		// upwards is ignored, so the result never rolls; Unity's LookRotation uses it to set the
		// up direction.
		Vector3 f = forward.normalized;
		return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
	}

	public Vector3 eulerAngles {
		get {
			float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
			float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
			return new Vector3(Degrees(MathF.Asin(Math.Clamp(-m12, -1, 1))), Degrees(MathF.Atan2(m02, m22)), Degrees(MathF.Atan2(m10, m11)));
		}
	}

	static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var u = new Vector3(q.x, q.y, q.z);
		var t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public static class Mathf {
	public static float Abs(float f) => Math.Abs(f);
}

public static class Random {
	static System.Random generator = new System.Random();
	public static int Range(int min, int max) => generator.Next(min, max);
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red => new Color(1, 0, 0);
	public static Color black => new Color(0, 0, 0);
	public static Color Lerp(Color x, Color y, float t) {
		t = Math.Clamp(t, 0, 1);
		return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	}
	/// <summary>Nearly equal counts as equal, as in Unity.</summary>
	public static bool operator ==(Color x, Color y) => (x.r - y.r) * (x.r - y.r) + (x.g - y.g) * (x.g - y.g) + (x.b - y.b) * (x.b - y.b) + (x.a - y.a) * (x.a - y.a) < 1e-10f;
	public static bool operator !=(Color x, Color y) => !(x == y);
	public override bool Equals(object o) => o is Color c && this == c;
	/// <summary>
	/// Every colour hashes to 0 here; Unity's hash comes from the components.
	/// </summary>
	public override int GetHashCode() => 0;
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
	public Vector3 point;
	public float distance;
	public Collider collider;
	/// <summary>
	/// Always the collider's transform here; Unity gives the attached Rigidbody's transform when
	/// the collider has one.
	/// </summary>
	public Transform transform => collider.transform;
}

public struct Bounds {
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	public Vector3 min => center - size / 2;
	public Vector3 max => center + size / 2;
}
}
