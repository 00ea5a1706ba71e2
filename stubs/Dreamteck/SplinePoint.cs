// Stand-in for Dreamteck Splines' SplinePoint and SplineSample (Dreamteck.Splines): a control point
// (position and normal) and the result of evaluating a spline at a percent.
using UnityEngine;

namespace Dreamteck.Splines
{
    public struct SplinePoint
    {
        public Vector3 position;
        public Vector3 normal;

        public SplinePoint(Vector3 position)
        {
            this.position = position;
            normal = Vector3.up;
        }

        public SplinePoint(Vector3 position, Vector3 normal)
        {
            this.position = position;
            this.normal = normal;
        }
    }

    // A point on a spline in world space: where, which way it runs, which way is up, and at what
    // percent (0..1 of its length).
    public struct SplineSample
    {
        public Vector3 position;
        public Vector3 direction;
        public Vector3 normal;
        public double percent;

        // Sideways to the right of the direction: cross(normal, direction).
        public Vector3 right
        {
            get { return Vector3.Cross(normal, direction).normalized; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.LookRotation(direction, normal); }
        }
    }
}
