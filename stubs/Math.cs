// Stands in for the Unity engine: vectors, quaternions (System.Numerics does the rotation work) and colours.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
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
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

        /// <summary>
        /// A vector too short to have a direction normalizes to zero.
        /// </summary>
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        internal Numerics.Vector3 N { get { return new Numerics.Vector3(x, y, z); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Vector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }
    }

    public struct Quaternion
    {
        private Numerics.Quaternion q;

        private Quaternion(Numerics.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

        /// <summary>
        /// Degrees, applied about z, then x, then y.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            const float rad = MathF.PI / 180f;
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * MathF.PI / 180f));
        }

        /// <summary>
        /// Looks along forward with world up; a zero or vertical vector gives the identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Numerics.Vector3 z = forward.normalized.N;
            Numerics.Vector3 x = Numerics.Vector3.Cross(Numerics.Vector3.UnitY, z);
            // A vertical forward gives the identity here, whereas Unity's LookRotation still turns
            // to face straight up or down.
            if (x.LengthSquared() < 1e-10f)
                return identity;
            x = Numerics.Vector3.Normalize(x);
            Numerics.Vector3 y = Numerics.Vector3.Cross(z, x);
            return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(Numerics.Quaternion.Inverse(rotation.q));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.q * b.q);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 v = Numerics.Vector3.Transform(point.N, rotation.q);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }
}
