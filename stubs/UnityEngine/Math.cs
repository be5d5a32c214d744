// Stand-in for the engine's math types (Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Random, Rect,
// Color, Color32, Ray, Resolution): the members the game's scripts call, with real math. Euler
// angles follow the engine's order: about Z, then X, then Y.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>Eases each coordinate towards the target over about smoothTime, in this frame's time.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            return new Vector3(
                Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
                Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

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

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float[] m = Matrix4x4.Rotation(this);
                // Rows of R = Ry * Rx * Rz: m[6] = -sin x; m[2], m[10] give y; m[4], m[5] give z.
                double sx = Math.Max(-1.0, Math.Min(1.0, -m[6]));
                double ex = Math.Asin(sx), ey, ez;
                if (Math.Abs(sx) < 0.9999)
                {
                    ey = Math.Atan2(m[2], m[10]);
                    ez = Math.Atan2(m[4], m[5]);
                }
                else
                {
                    ey = Math.Atan2(-m[8], m[0]);
                    ez = 0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI;
            return (float)(d < 0 ? d + 360.0 : d);
        }
    }

    /// <summary>
    /// default(Matrix4x4) holds a null array here, so its members throw, unlike Unity, where the
    /// default matrix is all zeros.
    /// </summary>
    public struct Matrix4x4
    {
        // Row-major: m[row * 4 + column].
        private float[] m;

        private Matrix4x4(float[] values)
        {
            m = values;
        }

        /// <summary>The 4x4 rows of a rotation, as a flat row-major array.</summary>
        internal static float[] Rotation(Quaternion q)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            return new float[]
            {
                1 - 2 * (y * y + z * z), 2 * (x * y - z * w), 2 * (x * z + y * w), 0,
                2 * (x * y + z * w), 1 - 2 * (x * x + z * z), 2 * (y * z - x * w), 0,
                2 * (x * z - y * w), 2 * (y * z + x * w), 1 - 2 * (x * x + y * y), 0,
                0, 0, 0, 1,
            };
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float[] r = Rotation(q);
            for (int row = 0; row < 3; row++)
            {
                r[row * 4] *= s.x;
                r[row * 4 + 1] *= s.y;
                r[row * 4 + 2] *= s.z;
            }
            r[3] = pos.x;
            r[7] = pos.y;
            r[11] = pos.z;
            return new Matrix4x4(r);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new float[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        r[i * 4 + j] += a.m[i * 4 + k] * b.m[k * 4 + j];
                    }
                }
            }
            return new Matrix4x4(r);
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            float w = m[12] * p.x + m[13] * p.y + m[14] * p.z + m[15];
            return new Vector3(
                (m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3]) / w,
                (m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7]) / w,
                (m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]) / w);
        }

        /// <summary>Gauss-Jordan inverse.</summary>
        internal Matrix4x4 inverse
        {
            get
            {
                var a = (float[])m.Clone();
                var r = new float[16];
                for (int i = 0; i < 4; i++)
                {
                    r[i * 5] = 1;
                }
                for (int c = 0; c < 4; c++)
                {
                    int pivot = c;
                    for (int i = c + 1; i < 4; i++)
                    {
                        if (Math.Abs(a[i * 4 + c]) > Math.Abs(a[pivot * 4 + c]))
                        {
                            pivot = i;
                        }
                    }
                    for (int j = 0; j < 4; j++)
                    {
                        float t = a[c * 4 + j]; a[c * 4 + j] = a[pivot * 4 + j]; a[pivot * 4 + j] = t;
                        t = r[c * 4 + j]; r[c * 4 + j] = r[pivot * 4 + j]; r[pivot * 4 + j] = t;
                    }
                    float d = a[c * 4 + c];
                    for (int j = 0; j < 4; j++)
                    {
                        a[c * 4 + j] /= d;
                        r[c * 4 + j] /= d;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        float f = a[i * 4 + c];
                        if (i == c || f == 0)
                        {
                            continue;
                        }
                        for (int j = 0; j < 4; j++)
                        {
                            a[i * 4 + j] -= f * a[c * 4 + j];
                            r[i * 4 + j] -= f * r[c * 4 + j];
                        }
                    }
                }
                return new Matrix4x4(r);
            }
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        /// <summary>
        /// A critically damped spring towards the target, stepped by this frame's time; it does not
        /// pass the target.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            if (dt <= 0)
            {
                return current;
            }
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float offset = current - target;
            float push = (currentVelocity + omega * offset) * dt;
            currentVelocity = (currentVelocity - omega * push) * decay;
            float result = target + (offset + push) * decay;
            if ((current < target) == (result > target) && result != target)
            {
                currentVelocity = 0;
                return target;
            }
            return result;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Never returns max itself, since NextDouble stays below 1, unlike Unity, whose float
            // Range includes both ends.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        private static byte Byte(float f)
        {
            return (byte)Math.Round(Math.Max(0, Math.Min(1, f)) * 255);
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }
}
