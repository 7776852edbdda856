// Stand-in for the Unity engine's 2D physics: axis-aligned boxes, gravity, contacts and box casts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        // Moves by its velocity alone, as set in the Inspector.
        public bool isKinematic;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        // Colliders this near each other touch.
        private const float contactOffset = 0.01f;
        // Boxes that only meet at a face do not overlap.
        private const float slop = 1e-4f;
        // The touching pairs, and whether each is a collision rather than a trigger.
        internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        // Casts a box along an axis, the angle not used: the nearest collider on the mask's layers that it
        // meets, counting those that it overlaps where it starts.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
        {
            var box = new Bounds(origin, size);
            var swept = Swept(box, direction * distance);
            return new RaycastHit2D
            {
                collider = Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(swept, c.bounds, -slop))
                    .OrderBy(c => (c.bounds.center.x - origin.x) * direction.x + (c.bounds.center.y - origin.y) * direction.y).FirstOrDefault()
            };
        }

        // The physics step: moves the bodies, kinematic ones first, then tells each script of the contacts
        // that its object's colliders began and ended.
        internal static void Simulate()
        {
            foreach (var body in Engine.objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).OrderBy(b => !b.isKinematic).ToList())
            {
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                }
                Move(body, Vector2.right);
                Move(body, Vector2.up);
            }
            var before = contacts;
            contacts = new Dictionary<(Collider2D, Collider2D), bool>();
            foreach (var a in Colliders())
            {
                foreach (var b in Colliders().Where(b => b.gameObject != a.gameObject && Overlap(a.bounds, b.bounds, contactOffset)))
                {
                    contacts[(a, b)] = !a.isTrigger && !b.isTrigger;
                }
            }
            foreach (var ((a, b), collision) in contacts.Where(c => !before.ContainsKey(c.Key)))
            {
                Engine.Send(a.gameObject, collision ? "OnCollisionEnter2D" : "OnTriggerEnter2D", collision ? new Collision2D { collider = b } : b);
            }
            foreach (var ((a, b), collision) in before.Where(c => c.Value && !contacts.ContainsKey(c.Key)))
            {
                Engine.Send(a.gameObject, "OnCollisionExit2D", new Collision2D { collider = b });
            }
        }

        // Moves a body along one axis; a non-kinematic one stops against the first face of a collider that it
        // runs into.
        private static void Move(Rigidbody2D body, Vector2 axis)
        {
            var box = body.GetComponent<Collider2D>();
            var start = box.bounds;
            float speed = body.velocity.x * axis.x + body.velocity.y * axis.y;
            body.transform.position += (Vector3)(axis * speed * Time.fixedDeltaTime);
            foreach (var other in Colliders().Where(c => !body.isKinematic && !box.isTrigger && !c.isTrigger && c.gameObject != body.gameObject && !Overlap(start, c.bounds, -slop) && Overlap(Swept(start, box.bounds.center - start.center), c.bounds, -slop)))
            {
                // Back out by the depth it went in, and stop along the axis.
                var depth = speed > 0 ? box.bounds.max - other.bounds.min : box.bounds.min - other.bounds.max;
                body.transform.position -= (Vector3)(axis * (depth.x * axis.x + depth.y * axis.y));
                body.velocity = axis.x != 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
            }
        }

        // The box and all that it passes over when it moves by offset.
        private static Bounds Swept(Bounds box, Vector2 offset) => new Bounds(box.center + (Vector3)(offset * 0.5f), box.size + new Vector3(Mathf.Abs(offset.x), Mathf.Abs(offset.y), 0));

        private static List<Collider2D> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        private static bool Overlap(float aMin, float aMax, float bMin, float bMax, float margin) => aMin < bMax + margin && bMin < aMax + margin;

        private static bool Overlap(Bounds a, Bounds b, float margin) => Overlap(a.min.x, a.max.x, b.min.x, b.max.x, margin) && Overlap(a.min.y, a.max.y, b.min.y, b.max.y, margin);
    }
}
