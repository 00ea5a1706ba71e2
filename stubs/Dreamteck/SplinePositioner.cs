// Stand-in for Dreamteck Splines' SplinePositioner (Dreamteck.Splines): keeps its transform on its
// computer at its percent, facing along the spline with the normal up (placed when the computer is
// set or rebuilt and every Update).
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplinePositioner : SplineUser
    {
        [SerializeField] private double atPercent;

        public double percent
        {
            get { return atPercent; }
            set
            {
                atPercent = value;
                Place();
            }
        }

        protected override void PostBuild()
        {
            base.PostBuild();
            Place();
        }

        void Update()
        {
            Place();
        }

        private void Place()
        {
            if (computer == null)
                return;
            SplineSample s = computer.Evaluate(atPercent);
            transform.position = s.position;
            transform.rotation = s.rotation;
        }
    }
}
