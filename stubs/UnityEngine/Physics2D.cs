// Stands in for the Unity engine's 2D physics: axis-aligned boxes, rays and layers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; the host adds its own, as a project's layer settings do.
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
        };

        public int value;

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        internal Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }

        public bool IsTouchingLayers(int layerMask) => Physics2D.Colliders(layerMask)
            .Any(other => other != this && Overlap(other, 0) >= -0.01f && Overlap(other, 1) >= -0.01f);

        // How far the boxes overlap along x (axis 0) or y; negative where they are apart.
        internal float Overlap(Collider2D other, int axis)
        {
            Bounds a = bounds, b = other.bounds;
            float distance = axis == 0 ? a.center.x - b.center.x : a.center.y - b.center.y;
            float reach = axis == 0 ? a.extents.x + b.extents.x : a.extents.y + b.extents.y;
            return reach - System.Math.Abs(distance);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
    }

    public class Rigidbody2D : Component
    {
        // Moves, then pushes the body out of each box it overlaps along the axis of least overlap.
        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
            Collider2D own = GetComponent<Collider2D>();
            foreach (Collider2D other in Physics2D.Colliders(~0).Where(other => other != own))
            {
                float x = own.Overlap(other, 0), y = own.Overlap(other, 1);
                Bounds a = own.bounds, b = other.bounds;
                if (x <= 0 || y <= 0)
                {
                    continue;
                }
                if (x < y)
                {
                    float reach = a.extents.x + b.extents.x;
                    transform.position.x = b.center.x + (a.center.x < b.center.x ? -reach : reach);
                }
                else
                {
                    float reach = a.extents.y + b.extents.y;
                    transform.position.y = b.center.y + (a.center.y < b.center.y ? -reach : reach);
                }
            }
        }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders(int layerMask) =>
            GameObject.scene.Where(gameObject => (layerMask & 1 << gameObject.layer) != 0)
                .SelectMany(gameObject => gameObject.components.OfType<Collider2D>());

        // The nearest box on the mask's layers along the ray; a ray that starts inside a box hits it at its origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 unit = direction.normalized;
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestDistance = float.PositiveInfinity;
            foreach (Collider2D collider in Colliders(layerMask))
            {
                Bounds box = collider.bounds;
                float enter = 0, exit = distance;
                if (Slab(origin.x, unit.x, box.center.x, box.extents.x, ref enter, ref exit)
                    && Slab(origin.y, unit.y, box.center.y, box.extents.y, ref enter, ref exit)
                    && enter < nearestDistance)
                {
                    nearestDistance = enter;
                    nearest = new RaycastHit2D { point = origin + unit * enter, collider = collider };
                }
            }
            return nearest;
        }

        // Narrows [enter, exit] to where the ray lies between the box's sides on one axis.
        static bool Slab(float origin, float direction, float centre, float extent, ref float enter, ref float exit)
        {
            float near = centre - extent - origin, far = centre + extent - origin;
            if (direction == 0)
            {
                return near <= 0 && far >= 0;
            }
            enter = Mathf.Max(enter, Mathf.Min(near / direction, far / direction));
            exit = Mathf.Min(exit, Mathf.Max(near / direction, far / direction));
            return enter <= exit;
        }
    }
}
