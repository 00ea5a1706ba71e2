/*
 * Subclasses SplineUser with Start left empty and LateRun, Build and PostBuild overrides that only
 * call the base versions, so it adds no behavior.
 */
using UnityEngine;

namespace Dreamteck.Splines
{
    public class BlankUser:SplineUser
    {
        // Use this for initialization
        void Start()
        {

        }

        protected override void LateRun()
        {
            base.LateRun();
        }

        /// <summary>
        /// Dropping a base call would skip whatever the base step does.
        /// </summary>
        protected override void Build()
        {
            base.Build();
        }

        protected override void PostBuild()
        {
            base.PostBuild();
        }
    }
}
