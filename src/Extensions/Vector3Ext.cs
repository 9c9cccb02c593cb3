using UnityEngine;

namespace BRINOLIO.Extensions
{
    /// <summary>
    /// Vector3 helpers.
    /// </summary>
    public static class Vector3Ext
    {
        /// <summary>
        /// Rotates point around pivot by angle radians about axis (the unit shadow passes its light
        /// angle already converted with Deg2Rad).
        /// </summary>
        public static Vector3 RotateAround(Vector3 point, Vector3 pivot, float angle, Vector3 axis)
        {
            return Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * (point - pivot) + pivot;
        }
    }
}
