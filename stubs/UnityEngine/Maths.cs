// Stand-in for the engine's maths types: written from what the game's scripts call; no drawing or physics.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>
		/// Two vectors count as equal when their squared distance is under 1e-9, a looser tolerance
		/// than Unity's, which is about 1e-10.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < 1e-9f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public override bool Equals(object other) { return other is Vector2 v && x.Equals(v.x) && y.Equals(v.y); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 fwd { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Reflect(Vector3 inDirection, Vector3 normal) { return inDirection - 2f * Dot(normal, inDirection) * normal; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Turns the direction along the arc and blends the length linearly.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float ma = a.magnitude, mb = b.magnitude;
			if (ma < 1e-6f || mb < 1e-6f) return Lerp(a, b, t);
			Vector3 da = a / ma, db = b / mb;
			float angle = MathF.Acos(Mathf.Clamp(Dot(da, db), -1f, 1f));
			if (angle < 1e-5f) return Lerp(a, b, t);
			Vector3 axis = Cross(da, db);
			if (axis.sqrMagnitude < 1e-12f)
			{
				axis = Cross(da, Vector3.right);
				if (axis.sqrMagnitude < 1e-6f) axis = Cross(da, Vector3.up);
			}
			Vector3 dir = Quaternion.AngleAxis(angle * t * Mathf.Rad2Deg, axis) * da;
			return dir * (ma + (mb - ma) * t);
		}

		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0f;
			return MathF.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}


		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// As with Vector2, the squared-distance tolerance here is 1e-9, not Unity's 1e-10.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-9f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// Left-handed axes (x right, y up, z forward); +90 about y turns forward into right.
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2(u x (u x v)), with u the vector part.
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 c = Vector3.Cross(u, v);
			return v + 2f * q.w * c + 2f * Vector3.Cross(u, c);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return MathF.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-20f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < 0.5f) return identity;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Degrees; z is applied first, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, new Vector3(0f, 0f, 1f));
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n < 1e-20) return Vector3.zero;
				double s = 2.0 / n;
				// Rotation matrix entries needed to read back the angles.
				double m00 = 1 - s * (qy * qy + qz * qz), m01 = s * (qx * qy - qw * qz), m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz), m11 = 1 - s * (qx * qx + qz * qz), m12 = s * (qy * qz - qw * qx);
				double m22 = 1 - s * (qx * qx + qy * qy);
				double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double ax, ay, az;
				if (cosX > 1e-6)
				{
					ax = Math.Atan2(-m12, cosX);
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				else
				{
					// Pitch at +-90: only y - z (or y + z) is defined, so put it all in y.
					ax = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ay = m12 < 0 ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
					az = 0;
				}
				const double r2d = 180.0 / Math.PI;
				return new Vector3(Wrap360(ax * r2d), Wrap360(ay * r2d), Wrap360(az * r2d));
			}
			set { this = Euler(value); }
		}

		static float Wrap360(double deg)
		{
			double r = deg % 360.0;
			if (r < 0) r += 360.0;
			float f = (float)r;
			return f >= 360f ? 0f : f;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity silently here; Unity returns identity too but also
			// logs a message.
			if (f.sqrMagnitude < 0.5f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// Rotation whose matrix has columns r, u, f (maps x to r, y to u, z to f).
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			if (a.sqrMagnitude < 0.5f || b.sqrMagnitude < 0.5f) return identity;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(a, Vector3.right);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(a, Vector3.up);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalized(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalized(a); b = Normalized(b);
			float d = Dot(a, b);
			if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995f) return Lerp(a, b, t);
			float theta = MathF.Acos(d), sin = MathF.Sin(theta);
			float wa = MathF.Sin((1f - t) * theta) / sin, wb = MathF.Sin(t * theta) / sin;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		static Quaternion Normalized(Quaternion q)
		{
			float n = MathF.Sqrt(Dot(q, q));
			return n < 1e-10f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public override bool Equals(object other) { return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
	}

	/// <summary>
	/// The matrix has no fourth row, so it holds only affine transforms; Unity's Matrix4x4 keeps
	/// all sixteen entries.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;

		// Translation * rotation * scale.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0f, 0f), u = q * new Vector3(0f, s.y, 0f), f = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.x; m.m01 = u.x; m.m02 = f.x; m.m03 = pos.x;
			m.m10 = r.y; m.m11 = u.y; m.m12 = f.y; m.m13 = pos.y;
			m.m20 = r.z; m.m21 = u.z; m.m22 = f.z; m.m23 = pos.z;
			return m;
		}

		/// <summary>
		/// With no bottom row there is no divide by w, so this matches Unity's MultiplyPoint3x4
		/// rather than its MultiplyPoint, which also divides by the projected w.
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat(float t, float length) { return Clamp(t - MathF.Floor(t / length) * length, 0f, length); }

		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}

		public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }


		public static float Round(float f) { return MathF.Round(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
		public static float Floor(float f) { return MathF.Floor(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Tan(float f) { return MathF.Tan(f); }
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
		public static float Acos(float f) { return MathF.Acos(f); }

	}

	public static class Random
	{
		/// <summary>
		/// The generator is System.Random, so a given seed yields a different sequence than it does
		/// in Unity.
		/// </summary>
		static int _seed = Environment.TickCount;
		static System.Random _rng = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; _rng = new System.Random(value); }
		}

		// 0..1 with both ends reachable.
		public static float value { get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); } }

		public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator *(float d, Color c) { return c * d; }
		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		/// <summary>
		/// Components are compared exactly here; Unity's Color equality allows a small tolerance,
		/// as its Vector4 comparison does.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override bool Equals(object other) { return other is Color c && this == c; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object other) { return other is Rect r && this == r; }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public struct Ray
	{
		Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return origin + _direction * distance; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Returns a copy; assigning sorts the new keys by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])_keys.Clone(); }
			set { _keys = value == null ? new Keyframe[0] : value.OrderBy(k => k.time).ToArray(); }
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		// Cubic Hermite between neighbouring keys; clamped outside the key range.
		public float Evaluate(float t)
		{
			int n = _keys.Length;
			if (n == 0) return 0f;
			if (t <= _keys[0].time) return _keys[0].value;
			if (t >= _keys[n - 1].time) return _keys[n - 1].value;
			int i = 1;
			while (_keys[i].time < t) i++;
			Keyframe k0 = _keys[i - 1], k1 = _keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}
}
