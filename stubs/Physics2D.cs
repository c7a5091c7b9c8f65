// Stand-in for Unity's 2D physics (not Unity's code): plain axis-aligned boxes, gravity, push-out,
// trigger and collision messages, rays and circle overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic, Kinematic, Static
    }

    /// <summary>
    /// Only a Dynamic body moves; switching it to another type stops it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        public Vector2 velocity;
        public float gravityScale = 1;

        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                if (value != RigidbodyType2D.Dynamic)
                {
                    velocity = Vector2.zero;
                }
            }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size
        {
            get { return Vector2.zero; }
        }

        internal Vector2 Min
        {
            get { return (Vector2)transform.position + offset - Size * 0.5f; }
        }

        internal Vector2 Max
        {
            get { return (Vector2)transform.position + offset + Size * 0.5f; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size
        {
            get { return size; }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D _hit)
        {
            return _hit.collider != null;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask)
        {
            return _mask.value;
        }

        public static implicit operator LayerMask(int _value)
        {
            return new LayerMask { value = _value };
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// How close two solid boxes count as touching.
        /// </summary>
        const float contactOffset = 0.01f;
        const int ignoreRaycastLayer = 2;

        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest enabled collider on the ray within the distance; a ray that starts inside a
        /// collider hits it at 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction, float _distance = float.PositiveInfinity, int _layerMask = ~(1 << ignoreRaycastLayer))
        {
            RaycastHit2D hit = new RaycastHit2D { distance = _distance };
            foreach (Collider2D c in Colliders())
            {
                if ((_layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float near = 0;
                float far = _distance;
                bool crosses = Slab(_origin.x, _direction.x, c.Min.x, c.Max.x, ref near, ref far) && Slab(_origin.y, _direction.y, c.Min.y, c.Max.y, ref near, ref far);
                if (crosses && near <= far && (hit.collider == null || near < hit.distance))
                {
                    hit = new RaycastHit2D { collider = c, distance = near };
                }
            }
            return hit;
        }

        static bool Slab(float _origin, float _direction, float _min, float _max, ref float _near, ref float _far)
        {
            if (_direction == 0)
            {
                return _origin >= _min && _origin <= _max;
            }
            float t1 = (_min - _origin) / _direction;
            float t2 = (_max - _origin) / _direction;
            _near = Math.Max(_near, Math.Min(t1, t2));
            _far = Math.Min(_far, Math.Max(t1, t2));
            return true;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 _point, float _radius)
        {
            return Colliders().FindAll(c =>
            {
                Vector2 closest = new Vector2(Math.Clamp(_point.x, c.Min.x, c.Max.x), Math.Clamp(_point.y, c.Min.y, c.Max.y));
                return Vector2.Distance(closest, _point) <= _radius;
            }).ToArray();
        }

        static List<Collider2D> Colliders()
        {
            return Engine.Live<Collider2D>().FindAll(c => c.enabled);
        }

        /// <summary>
        /// One fixed step: Dynamic bodies fall and move, then each in turn is pushed out of the solid
        /// boxes it overlaps, then pairs that start or stop overlapping (touching, for solid pairs) are told.
        /// </summary>
        internal static void Simulate(float _dt)
        {
            List<Collider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>().FindAll(rb => rb.bodyType == RigidbodyType2D.Dynamic);
            foreach (Rigidbody2D rb in bodies)
            {
                rb.velocity = rb.velocity + gravity * rb.gravityScale * _dt;
                rb.position = rb.position + rb.velocity * _dt;
            }
            foreach (Rigidbody2D rb in bodies)
            {
                foreach (Collider2D own in colliders.FindAll(c => c.gameObject == rb.gameObject && !c.isTrigger))
                {
                    foreach (Collider2D other in colliders.FindAll(c => c.gameObject != rb.gameObject && !c.isTrigger))
                    {
                        PushOut(rb, own, other);
                    }
                }
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (a.gameObject != b.gameObject && Overlap(a, b, trigger ? 0 : contactOffset, trigger))
                    {
                        now.Add((a, b));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = now;
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!before.Contains((a, b)))
                {
                    Tell(a, b, "Enter");
                }
            }
            foreach ((Collider2D a, Collider2D b) in before)
            {
                if (!now.Contains((a, b)))
                {
                    Tell(a, b, "Exit");
                }
            }
        }

        /// <summary>
        /// How far the two boxes overlap on each axis; negative where they are apart.
        /// </summary>
        static Vector2 Depth(Collider2D _a, Collider2D _b)
        {
            return new Vector2(Math.Min(_a.Max.x, _b.Max.x) - Math.Max(_a.Min.x, _b.Min.x), Math.Min(_a.Max.y, _b.Max.y) - Math.Max(_a.Min.y, _b.Min.y));
        }

        static bool Overlap(Collider2D _a, Collider2D _b, float _margin, bool _strict)
        {
            Vector2 depth = Depth(_a, _b) + new Vector2(_margin, _margin);
            return _strict ? depth.x > 0 && depth.y > 0 : depth.x >= 0 && depth.y >= 0;
        }

        static void Tell(Collider2D _a, Collider2D _b, string _phase)
        {
            if (_a.isTrigger || _b.isTrigger)
            {
                Engine.Send(_a.gameObject, "OnTrigger" + _phase + "2D", _b);
                Engine.Send(_b.gameObject, "OnTrigger" + _phase + "2D", _a);
            }
            else
            {
                Engine.Send(_a.gameObject, "OnCollision" + _phase + "2D", new Collision2D { gameObject = _b.gameObject });
                Engine.Send(_b.gameObject, "OnCollision" + _phase + "2D", new Collision2D { gameObject = _a.gameObject });
            }
        }

        /// <summary>
        /// Moves the body out along the shallower axis of the overlap and clears that component of
        /// its velocity.
        /// </summary>
        static void PushOut(Rigidbody2D _rb, Collider2D _own, Collider2D _other)
        {
            Vector2 depth = Depth(_own, _other);
            float x = depth.x;
            float y = depth.y;
            if (x <= 0 || y <= 0)
            {
                return;
            }
            Vector2 away = (_own.Min + _own.Max) - (_other.Min + _other.Max);
            if (x < y)
            {
                _rb.position = _rb.position + new Vector2(away.x < 0 ? -x : x, 0);
                _rb.velocity.x = 0;
            }
            else
            {
                _rb.position = _rb.position + new Vector2(0, away.y < 0 ? -y : y);
                _rb.velocity.y = 0;
            }
        }
    }
}
