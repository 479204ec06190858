// Stand-in for UnityEngine's Collider2D and BoxCollider2D: point tests in world space (no physics simulation).
namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; } = Vector2.zero;

        /// <summary>True when the world point lies inside the collider, which is enabled and on an active object.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!IsAlive(this) || !enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            return ContainsLocal(ToLocal(point));
        }

        /// <summary>The world point in the collider's unscaled, unrotated frame (rotation about z only).</summary>
        internal Vector2 ToLocal(Vector2 point)
        {
            Transform t = transform;
            Vector3 d = new Vector3(point.x, point.y, 0f) - new Vector3(t.position.x, t.position.y, 0f);
            float angle = t.rotation.eulerAngles.z * Mathf.Deg2Rad;
            float cos = Mathf.Cos(-angle);
            float sin = Mathf.Sin(-angle);
            Vector2 r = new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos);
            Vector3 s = t.lossyScale;
            return new Vector2(s.x == 0f ? float.PositiveInfinity : r.x / s.x, s.y == 0f ? float.PositiveInfinity : r.y / s.y) - offset;
        }

        internal virtual bool ContainsLocal(Vector2 local) => false;
    }

    public sealed partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool ContainsLocal(Vector2 local)
        {
            return System.Math.Abs(local.x) <= size.x / 2f && System.Math.Abs(local.y) <= size.y / 2f;
        }
    }
}
