// Plain stand-in of the Unity engine's 2D physics, not the engine: no collision response, only the overlaps
// of circle colliders (trigger messages) and rays against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; }
    }

    public class Rigidbody2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics2D
    {
        private static HashSet<(CircleCollider2D, CircleCollider2D)> _touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        // The nearest circle on a layer in the mask that the ray meets within distance; a ray that starts
        // inside a circle hits it at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction.Normalize();
            RaycastHit2D nearest = new RaycastHit2D();
            // Only circle colliders of active objects are tested, and a hit carries just the
            // collider and the distance. Unity's Raycast tests every collider shape and also
            // reports the point and the normal.
            foreach (CircleCollider2D circle in Circles().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                Vector2 toCentre = (Vector2)circle.transform.position - origin;
                float along = toCentre.x * direction.x + toCentre.y * direction.y;
                float squaredRadius = circle.radius * circle.radius;
                float squaredMiss = toCentre.x * toCentre.x + toCentre.y * toCentre.y - along * along;
                float hitAt;
                if (toCentre.magnitude <= circle.radius)
                {
                    hitAt = 0f;
                }
                else if (along < 0f || squaredMiss > squaredRadius)
                {
                    continue;
                }
                else
                {
                    hitAt = along - (float)Math.Sqrt(squaredRadius - squaredMiss);
                }
                if (hitAt <= distance && (nearest.collider == null || hitAt < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = circle, distance = hitAt };
                }
            }
            return nearest;
        }

        // Pairs that begin to overlap get OnTriggerEnter2D, pairs that stop get OnTriggerExit2D; a destroyed
        // collider's pair is dropped without a message.
        internal static void Triggers()
        {
            List<CircleCollider2D> circles = Circles().ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < circles.Count; i++)
            {
                for (int j = i + 1; j < circles.Count; j++)
                {
                    Vector3 gap = circles[i].transform.position - circles[j].transform.position;
                    // Every overlapping pair gets trigger messages here. Unity sends them only
                    // when one of the colliders is a trigger and one side has a Rigidbody2D, and
                    // it sends OnTriggerStay2D as well.
                    if (((Vector2)gap).magnitude < circles[i].radius + circles[j].radius)
                    {
                        touching.Add((circles[i], circles[j]));
                    }
                }
            }
            foreach ((CircleCollider2D, CircleCollider2D) pair in touching.Except(_touching))
            {
                Send(pair, "OnTriggerEnter2D");
            }
            foreach ((CircleCollider2D, CircleCollider2D) pair in _touching.Except(touching))
            {
                if (!pair.Item1._destroyed && !pair.Item2._destroyed)
                {
                    Send(pair, "OnTriggerExit2D");
                }
            }
            _touching = touching;
        }

        private static void Send((CircleCollider2D, CircleCollider2D) pair, string message)
        {
            foreach (MonoBehaviour behaviour in pair.Item1.gameObject._components.OfType<MonoBehaviour>())
            {
                Engine.Send(behaviour, message, pair.Item2);
            }
            foreach (MonoBehaviour behaviour in pair.Item2.gameObject._components.OfType<MonoBehaviour>())
            {
                Engine.Send(behaviour, message, pair.Item1);
            }
        }

        private static IEnumerable<CircleCollider2D> Circles() =>
            Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<CircleCollider2D>());
    }
}
