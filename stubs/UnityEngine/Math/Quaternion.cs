// Stand-in for UnityEngine.Quaternion (headless): Euler (Z, then X, then Y, as Unity), eulerAngles, products.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Quaternion also defines == (true when the dot product is close to 1); this stub has
    /// none, so two values cannot be compared with ==.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        const float D2R = MathF.PI / 180f;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * D2R / 2, hy = y * D2R / 2, hz = z * D2R / 2;
            var qx = new Quaternion(MathF.Sin(hx), 0f, 0f, MathF.Cos(hx));
            var qy = new Quaternion(0f, MathF.Sin(hy), 0f, MathF.Cos(hy));
            var qz = new Quaternion(0f, 0f, MathF.Sin(hz), MathF.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                // R = Ry * Rx * Rz: row 1 is (cx sz, cx cz, -sx), column 2 of row 0 and 2 is (sy cx, cy cx)
                double r10 = 2.0 * (x * y + w * z), r11 = 1.0 - 2.0 * (x * x + z * z), sx = 2.0 * (w * x - y * z), cx = Math.Sqrt(r10 * r10 + r11 * r11);
                double ex = Math.Atan2(sx, cx), ey, ez;
                if (cx < 1e-3)
                {
                    // gimbal lock: z is 0 and y turns the x axis (column 0 is (cy, 0, -sy))
                    ey = Math.Atan2(2.0 * (w * y - x * z), 1.0 - 2.0 * (y * y + z * z));
                    ez = 0.0;
                }
                else
                {
                    ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    ez = Math.Atan2(r10, r11);
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(double rad)
        {
            float a = (float)(rad * 180.0 / Math.PI) % 360f;
            if (a < 0f) a += 360f;
            return a >= 359.9999f ? 0f : a;
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }
}
