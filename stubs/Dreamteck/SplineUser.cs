// Stand-in for Dreamteck Splines' SplineUser (Dreamteck.Splines): the base of components that use a
// SplineComputer. Build and PostBuild run when the computer is set (or was set before Awake) and when
// it is rebuilt; LateRun runs every LateUpdate.
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineUser : MonoBehaviour
    {
        [SerializeField] private SplineComputer splineComputer;

        public SplineComputer computer
        {
            get { return splineComputer; }
            set
            {
                if (!ReferenceEquals(splineComputer, null))
                    splineComputer.RemoveUser(this);
                splineComputer = value;
                if (value != null)
                    value.AddUser(this);
                Rebuild();
            }
        }

        internal void Rebuild()
        {
            Build();
            PostBuild();
        }

        protected virtual void Build()
        {
        }

        protected virtual void PostBuild()
        {
        }

        protected virtual void LateRun()
        {
        }

        void Awake()
        {
            if (splineComputer != null)
            {
                splineComputer.AddUser(this);
                Rebuild();
            }
        }

        void LateUpdate()
        {
            LateRun();
        }
    }
}
