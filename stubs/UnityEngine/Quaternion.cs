// Stand-in for Unity's Quaternion: rotation value type with Unity's Euler order (Z, then X, then Y) and operators.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Has no == or != operator, so comparing two rotations with == does not compile here, where
	/// Unity treats rotations whose dot product is within a small epsilon of one as equal.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		#region Euler angles
		public static Quaternion Euler(float x, float y, float z)
		{
			float fHalf = Mathf.Deg2Rad * 0.5f;
			float cx = Mathf.Cos(x * fHalf), sx = Mathf.Sin(x * fHalf);
			float cy = Mathf.Cos(y * fHalf), sy = Mathf.Sin(y * fHalf);
			float cz = Mathf.Cos(z * fHalf), sz = Mathf.Sin(z * fHalf);
			return new Quaternion(
				cy * sx * cz + sy * cx * sz,
				sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz,
				cy * cx * cz + sy * sx * sz);
		}

		// Degrees in [0, 360), from the rotation matrix Ry * Rx * Rz.
		public Vector3 eulerAngles
		{
			get
			{
				float fSinX = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
				float fX = (float)System.Math.Asin(fSinX);
				float fY, fZ;
				if (Mathf.Abs(fSinX) < 0.99999f) {
					fY = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					fZ = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				} else {
					fY = Mathf.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					fZ = 0f;
				}
				return new Vector3(Mathf.Repeat(fX * Mathf.Rad2Deg, 360f), Mathf.Repeat(fY * Mathf.Rad2Deg, 360f), Mathf.Repeat(fZ * Mathf.Rad2Deg, 360f));
			}
		}
		#endregion

		#region Construction
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// Rotation whose z axis points along forward and whose y axis lies in the plane of forward and upwards.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 Z = forward.normalized;
			// A zero forward gives identity with no message, where Unity also logs that the look
			// rotation viewing vector is zero.
			if (Z == Vector3.zero)
				return identity;
			Vector3 X = Vector3.Cross(upwards, Z).normalized;
			if (X == Vector3.zero)
				X = (Mathf.Abs(Z.x) < 0.9f ? Vector3.right - Z * Z.x : Vector3.forward - Z * Z.z).normalized;
			Vector3 Y = Vector3.Cross(Z, X);
			return FromBasis(X, Y, Z);
		}

		static Quaternion FromBasis(Vector3 X, Vector3 Y, Vector3 Z)
		{
			float fTrace = X.x + Y.y + Z.z;
			float s;
			if (fTrace > 0f) {
				s = Mathf.Sqrt(fTrace + 1f) * 2f;
				return new Quaternion((Y.z - Z.y) / s, (Z.x - X.z) / s, (X.y - Y.x) / s, 0.25f * s);
			}
			if (X.x > Y.y && X.x > Z.z) {
				s = Mathf.Sqrt(1f + X.x - Y.y - Z.z) * 2f;
				return new Quaternion(0.25f * s, (Y.x + X.y) / s, (Z.x + X.z) / s, (Y.z - Z.y) / s);
			}
			if (Y.y > Z.z) {
				s = Mathf.Sqrt(1f + Y.y - X.x - Z.z) * 2f;
				return new Quaternion((Y.x + X.y) / s, 0.25f * s, (Z.y + Y.z) / s, (Z.x - X.z) / s);
			}
			s = Mathf.Sqrt(1f + Z.z - X.x - Y.y) * 2f;
			return new Quaternion((Z.x + X.z) / s, (Z.y + Y.z) / s, 0.25f * s, (X.y - Y.x) / s);
		}

		public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w); }
		#endregion

		#region Interpolation
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float fSign = Dot(a, b) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(a.x + (fSign * b.x - a.x) * t, a.y + (fSign * b.y - a.y) * t, a.z + (fSign * b.z - a.z) * t, a.w + (fSign * b.w - a.w) * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float fDot = Dot(a, b);
			if (fDot < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				fDot = -fDot;
			}
			if (fDot > 0.9995f)
				return Lerp(a, b, t);
			float fTheta = Mathf.Acos(fDot);
			float fSin = Mathf.Sin(fTheta);
			float fA = Mathf.Sin((1f - t) * fTheta) / fSin;
			float fB = Mathf.Sin(t * fTheta) / fSin;
			return new Quaternion(a.x * fA + b.x * fB, a.y * fA + b.y * fB, a.z * fA + b.z * fB, a.w * fA + b.w * fB);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float fMag = Mathf.Sqrt(Dot(q, q));
			return fMag < Mathf.Epsilon ? identity : new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
		}
		#endregion

		#region Operators
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates the point: v + 2w(q x v) + 2 q x (q x v).
		public static Vector3 operator *(Quaternion r, Vector3 p)
		{
			Vector3 Q = new Vector3(r.x, r.y, r.z);
			Vector3 T = Vector3.Cross(Q, p) * 2f;
			return p + T * r.w + Vector3.Cross(Q, T);
		}
		#endregion

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
