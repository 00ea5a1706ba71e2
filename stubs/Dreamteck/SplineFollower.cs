// Stand-in for Dreamteck Splines' SplineFollower (Dreamteck.Splines): moves its transform along its
// computer. Each Update, while follow is on and it has a computer, it advances followSpeed units a
// second of scaled time (stopping at percent 1) and places itself; SetPercent and SetDistance place it
// at once. Placing: sample position + right * offset.x + normal * offset.y, facing the spline's
// direction with the normal up.
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineFollower : SplineUser
    {
        public bool follow = true;
        public float followSpeed;
        public Vector2 offset;
        public SplineSample followResult;

        public void SetPercent(double percent)
        {
            if (computer == null)
                return;
            Place(percent);
        }

        // Distance in world units from the spline's start.
        public void SetDistance(float distance)
        {
            if (computer == null)
                return;
            float length = computer.CalculateLength();
            Place(length > 0f ? distance / length : 0.0);
        }

        void Update()
        {
            if (!follow || computer == null)
                return;
            double percent = followResult.percent;
            float length = computer.CalculateLength();
            if (length > 0f)
                percent += followSpeed * Time.deltaTime / length;
            Place(percent);
        }

        private void Place(double percent)
        {
            followResult = computer.Evaluate(percent);
            transform.position = followResult.position + followResult.right * offset.x + followResult.normal * offset.y;
            transform.rotation = followResult.rotation;
        }
    }
}
