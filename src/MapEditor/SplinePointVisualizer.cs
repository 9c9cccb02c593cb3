/*
 * Lets one spline point, in both play and edit mode, report its own movement to the owning spline
 * visualizer after each frame.
 */
using UnityEngine;

namespace BRINOLIO.MapEditor
{
    [ExecuteInEditMode]
    public class SplinePointVisualizer : MonoBehaviour
    {
        public SplineVisualizer splineVisualizer;

        public void Init(SplineVisualizer splineVisualizer)
        {
            this.splineVisualizer = splineVisualizer;
        }

        private Vector3 prevPosition;
        public void LateUpdate()
        {
            if (this.splineVisualizer == null)
                return;
            // A threshold of 0.01 on the squared distance means moves of more than 0.1 units.
            // prevPosition starts at zero, and smaller moves add up against it until they pass the
            // threshold.
            if ((this.transform.localPosition - prevPosition).sqrMagnitude > 0.01f)
            {
                this.splineVisualizer.UpdatePosition(this);
                this.prevPosition = this.transform.localPosition;
            }
        }
    }
}
