// Stand-in for the Unity engine (not Unity): the Transform with Euler angles in Unity's Z-X-Y order.
using System;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 euler;

        /// <summary>Kept in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public Vector3 right => Rotate(new Vector3(1, 0, 0));

        /// <summary>Moves in local space.</summary>
        public void Translate(Vector3 translation) => position += Rotate(translation);

        /// <summary>Turns the position about the axis through point (Rodrigues), and the facing about the vertical.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float cos = MathF.Cos(angle * MathF.PI / 180), sin = MathF.Sin(angle * MathF.PI / 180);
            Vector3 v = position - point;
            Vector3 cross = new Vector3(axis.y * v.z - axis.z * v.y, axis.z * v.x - axis.x * v.z, axis.x * v.y - axis.y * v.x);
            float dot = axis.x * v.x + axis.y * v.y + axis.z * v.z;
            position = point + v * cos + cross * sin + axis * (dot * (1 - cos));
            eulerAngles = new Vector3(euler.x, euler.y + angle * axis.y, euler.z);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }

        // Rotates a local vector by the Euler angles: z first, then x, then y.
        Vector3 Rotate(Vector3 v)
        {
            float rad = MathF.PI / 180;
            float cz = MathF.Cos(euler.z * rad), sz = MathF.Sin(euler.z * rad);
            v = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
            float cx = MathF.Cos(euler.x * rad), sx = MathF.Sin(euler.x * rad);
            v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
            float cy = MathF.Cos(euler.y * rad), sy = MathF.Sin(euler.y * rad);
            return new Vector3(v.x * cy + v.z * sy, v.y, -v.x * sy + v.z * cy);
        }
    }
}
