// Stand-in for Unity's Physics, Ray, RaycastHit, Collider and BoxCollider (UnityEngine can't be had here).
using System;

namespace UnityEngine
{
    /// <summary>A ray from origin along +z, the only direction Camera.ScreenPointToRay makes here.</summary>
    public struct Ray
    {
        public Vector3 origin;

        public Ray(Vector3 origin)
        {
            this.origin = origin;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
    }

    /// <summary>A box of size (scaled by the object's lossy scale) around transform.position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest BoxCollider of an active scene object whose box contains the ray's (x, y); the ray is
        /// taken to run along +z, as Camera.ScreenPointToRay makes it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Scene.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    BoxCollider box = c as BoxCollider;
                    if (box == null)
                    {
                        continue;
                    }
                    Vector3 scale = go.transform.lossyScale;
                    Vector3 center = go.transform.position;
                    Vector3 half = Vector3.Scale(box.size, scale) / 2f;
                    if (Math.Abs(ray.origin.x - center.x) <= Math.Abs(half.x) && Math.Abs(ray.origin.y - center.y) <= Math.Abs(half.y))
                    {
                        float distance = center.z - Math.Abs(half.z) - ray.origin.z;
                        if (!found || distance < hitInfo.distance)
                        {
                            found = true;
                            hitInfo.collider = box;
                            hitInfo.distance = distance;
                        }
                    }
                }
            }
            return found;
        }
    }
}
