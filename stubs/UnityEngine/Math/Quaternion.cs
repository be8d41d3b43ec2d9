// Stand-in for Unity's UnityEngine.Quaternion (engine not available here): real rotation maths, Unity's conventions
// (left-handed, degrees, Euler order Z then X then Y).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's API is here: there is no Slerp, Angle, RotateTowards, normalized, or ==
    /// and != operators, which in Unity compare approximately through the dot product.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Angles in degrees, each in [0, 360).
        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2f * (y * z - w * x);
                float ex, ey, ez;
                if (Math.Abs(m12) < 0.999999f)
                {
                    ex = (float)Math.Asin(-m12);
                    ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    ex = m12 < 0f ? (float)Math.PI / 2f : -(float)Math.PI / 2f;
                    ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                    ez = 0f;
                }
                return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
            }
        }

        private static float Wrap360(float a)
        {
            a %= 360f;
            if (a < 0f)
            {
                a += 360f;
            }
            return a >= 360f ? 0f : a;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f)
            {
                return identity;
            }
            float h = angle * Mathf.Deg2Rad * 0.5f;
            float s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized, to = toDirection.normalized;
            if (from.sqrMagnitude == 0f || to.sqrMagnitude == 0f)
            {
                return identity;
            }
            float d = Vector3.Dot(from, to);
            if (d > 0.999999f)
            {
                return identity;
            }
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, from);
                if (axis.sqrMagnitude < 1e-6f)
                {
                    axis = Vector3.Cross(Vector3.up, from);
                }
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(from, to);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // A zero forward gives identity (Unity also logs "Look rotation viewing vector is zero"; not logged here).
        // A forward parallel to upwards turns the forward axis straight onto it.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-10f)
            {
                return FromToRotation(Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            // Rotation matrix with columns r, u, f.
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        // t clamped to [0, 1]; takes the shorter way and normalizes the result.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            float u = 1f - t;
            return Normalize(new Quaternion(a.x * u + b.x * sign * t, a.y * u + b.y * sign * t,
                a.z * u + b.z * sign * t, a.w * u + b.w * sign * t));
        }

        private static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        private static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the vector.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 qv = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(qv, v) * 2f;
            return v + t * q.w + Vector3.Cross(qv, t);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode() { return HashCode.Combine(x + 0f, y + 0f, z + 0f, w + 0f); }

        public override string ToString()
        {
            return "(" + Vector3.F1(x) + ", " + Vector3.F1(y) + ", " + Vector3.F1(z) + ", " + Vector3.F1(w) + ")";
        }
    }
}
