// Stand-in for Dreamteck Splines' SplineComputer (Dreamteck.Splines): the spline is the polyline
// through its points (local to its transform), evaluated in world space by length along it.
using System.Collections.Generic;
using UnityEngine;

namespace Dreamteck.Splines
{
    /// <summary>
    /// Keeps no samples. Evaluate and CalculateLength rebuild the world positions from the points
    /// on every call, whereas Dreamteck's SplineComputer reads samples cached by its last rebuild,
    /// and GetPoint carries only position and normal into world space.
    /// </summary>
    public class SplineComputer : MonoBehaviour
    {
        public enum Space
        {
            World,
            Local,
        }

        public SplinePoint[] points = new SplinePoint[0];

        private readonly List<SplineUser> users = new List<SplineUser>();

        public int pointCount
        {
            get { return points == null ? 0 : points.Length; }
        }

        public SplinePoint GetPoint(int index, Space space = Space.World)
        {
            SplinePoint p = points[index];
            if (space == Space.Local)
                return p;
            return new SplinePoint(transform.TransformPoint(p.position), transform.TransformDirection(p.normal));
        }

        // Nothing is cached, so there is nothing to recompute; the users are told to rebuild.
        public void RebuildImmediate()
        {
            foreach (SplineUser user in users.ToArray())
            {
                if (user == null)
                {
                    users.Remove(user);
                    continue;
                }
                if (user.computer == this)
                    user.Rebuild();
            }
        }

        internal void AddUser(SplineUser user)
        {
            if (!users.Contains(user))
                users.Add(user);
        }

        internal void RemoveUser(SplineUser user)
        {
            users.Remove(user);
        }

        // Length of the polyline in world units.
        public float CalculateLength()
        {
            Vector3[] world = WorldPositions();
            float length = 0f;
            for (int i = 1; i < world.Length; i++)
                length += Vector3.Distance(world[i - 1], world[i]);
            return length;
        }

        // The world-space sample at percent (clamped to 0..1) of the length.
        public SplineSample Evaluate(double percent)
        {
            if (percent < 0.0)
                percent = 0.0;
            if (percent > 1.0)
                percent = 1.0;
            SplineSample sample = new SplineSample();
            sample.percent = percent;
            int n = pointCount;
            if (n == 0)
            {
                sample.position = transform.position;
                sample.direction = transform.forward;
                sample.normal = transform.up;
                return sample;
            }
            Vector3[] world = WorldPositions();
            if (n == 1)
            {
                sample.position = world[0];
                sample.direction = transform.forward;
                sample.normal = WorldNormal(0, sample.direction);
                return sample;
            }

            float total = 0f;
            float[] lengths = new float[n - 1];
            for (int i = 0; i < n - 1; i++)
            {
                lengths[i] = Vector3.Distance(world[i], world[i + 1]);
                total += lengths[i];
            }
            float target = (float)(percent * total);
            int seg = 0;
            while (seg < n - 2 && target > lengths[seg])
            {
                target -= lengths[seg];
                seg++;
            }
            float t = lengths[seg] > 0f ? Mathf.Clamp01(target / lengths[seg]) : 0f;
            Vector3 a = world[seg];
            Vector3 b = world[seg + 1];
            // Position moves in a straight line between two points and direction is that segment's
            // own, so direction jumps at each interior point, whereas Dreamteck's curved spline
            // types turn smoothly through them.
            sample.position = a + (b - a) * t;
            Vector3 dir = b - a;
            sample.direction = dir.sqrMagnitude > 0f ? dir.normalized : transform.forward;
            Vector3 na = WorldNormal(seg, sample.direction);
            Vector3 nb = WorldNormal(seg + 1, sample.direction);
            sample.normal = Orthogonal(na + (nb - na) * t, sample.direction);
            return sample;
        }

        private Vector3[] WorldPositions()
        {
            int n = pointCount;
            Vector3[] world = new Vector3[n];
            for (int i = 0; i < n; i++)
                world[i] = transform.TransformPoint(points[i].position);
            return world;
        }

        private Vector3 WorldNormal(int index, Vector3 direction)
        {
            Vector3 normal = points[index].normal;
            if (normal.sqrMagnitude < 1e-8f)
                normal = Vector3.up;
            return Orthogonal(transform.TransformDirection(normal), direction);
        }

        // normal made at right angles to direction and of length 1 (the transform's up if it cannot).
        private Vector3 Orthogonal(Vector3 normal, Vector3 direction)
        {
            Vector3 n = normal - direction * Vector3.Dot(normal, direction);
            if (n.sqrMagnitude < 1e-8f)
            {
                n = transform.up - direction * Vector3.Dot(transform.up, direction);
                if (n.sqrMagnitude < 1e-8f)
                    return Vector3.up;
            }
            return n.normalized;
        }
    }
}
