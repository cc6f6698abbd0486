// Stand-in for the game engine's physics and camera (Collider as a sphere, Physics.Raycast,
// trigger enter messages, Camera with perspective or orthographic projection). Only the members
// the scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sphere of the given radius around its object's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        private static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Clear()
        {
            touching.Clear();
        }

        private static Collider[] Colliders()
        {
            return Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
        }

        /// <summary>Nearest sphere on the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float gap2 = toCentre.sqrMagnitude - along * along;
                float r2 = c.radius * c.radius;
                if (toCentre.sqrMagnitude <= r2 || gap2 > r2 || along < 0f)
                {
                    continue;
                }
                float distance = along - (float)Math.Sqrt(r2 - gap2);
                if (distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
                }
            }
            return found;
        }

        /// <summary>Sends OnTriggerEnter to both sides of each pair of spheres that began to overlap.</summary>
        internal static void Step()
        {
            // Every enabled pair that starts to overlap gets OnTriggerEnter on both objects, with
            // no trigger flag or rigidbody needed as Unity requires, and no exit or stay messages
            // are ever sent.
            Collider[] all = Colliders();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    float reach = a.radius + b.radius;
                    if (a.gameObject != b.gameObject && (a.transform.position - b.transform.position).sqrMagnitude < reach * reach)
                    {
                        var pair = new KeyValuePair<Collider, Collider>(a, b);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            a.gameObject.SendMessage("OnTriggerEnter", b);
                            b.gameObject.SendMessage("OnTriggerEnter", a);
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        /// <summary>
        /// Half the view height in world units; at 360 with pixelHeight 720, one unit is one pixel,
        /// whereas Unity's cameras start at 5.
        /// </summary>
        public float orthographicSize = 360f;
        public CameraClearFlags clearFlags = CameraClearFlags.Depth;
        /// <summary>
        /// This is a fixed 1280 by 720 that scripts may set, whereas Unity reads these from the
        /// render target as read-only values.
        /// </summary>
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Pixels per world unit at one unit of depth (or at any depth when orthographic).</summary>
        private float Scale(float depth)
        {
            float half = pixelHeight / 2f;
            return orthographic ? half / orthographicSize : half / (depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float s = Scale(local.z);
            return new Vector3(pixelWidth / 2f + local.x * s, pixelHeight / 2f + local.y * s, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float s = Scale(position.z);
            var local = new Vector3((position.x - pixelWidth / 2f) / s, (position.y - pixelHeight / 2f) / s, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
            }
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }
}
