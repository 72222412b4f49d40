// Stand-in for the Unity engine: plain physics and renderers, as the game's scripts call them. Bodies
// and colliders live on the ground plane; a collider is a circle of its radius on x and z.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        // Mass 1: the force changes the velocity over this frame.
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;

        // Falls at 9.81 while no solid collider without a body lies under it on x and z, and lands on
        // the top of the highest one that does.
        internal void Fall(float deltaTime, Collider[] colliders)
        {
            var p = transform.position;
            var own = GetComponent<Collider>();
            float floor = float.NegativeInfinity;
            foreach (var c in colliders)
            {
                if (!c.isTrigger && !c.GetComponent<Rigidbody>() && c.transform.position.y <= p.y && c.Touches(p, own ? own.radius : 0))
                {
                    floor = Math.Max(floor, c.transform.position.y);
                }
            }
            if (useGravity && p.y > floor)
            {
                velocity.y -= 9.81f * deltaTime;
            }
            p += velocity * deltaTime;
            if (p.y < floor)
            {
                p.y = floor;
                velocity.y = 0;
            }
            transform.position = p;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Touches(Collider other) => other.Touches(transform.position, radius);

        internal bool Touches(Vector3 point, float distance)
        {
            var p = transform.position;
            return MathF.Sqrt((p.x - point.x) * (p.x - point.x) + (p.z - point.z) * (p.z - point.z)) < radius + distance;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
        internal bool visible = true;

        // Each renderer has a material of its own, so a copy gets one too.
        internal override void Copied() => material = new Material { color = material.color };
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }
}
