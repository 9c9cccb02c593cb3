/*
 * Holds one ParticleSystem slot for each Orientation value; the array length comes from counting
 * the enum's values at runtime.
 */
namespace BRINOLIO.Gameplay.Modules
{
    using System;
    using UnityEngine;

    public class ParticleSystemOrientation
    {
        public readonly ParticleSystem[] ps = new ParticleSystem[ParticleSystemOrientation.orientationsCount];

        public enum Orientation
        {
            Left,
            Right,
        }

        public static readonly int orientationsCount = Enum.GetValues(typeof(Orientation)).Length;
    }
}
