/*
 * Module built from a battle and a gameplay root; it only forwards both to its base and defines a
 * two-value form enum.
 */
namespace BRINOLIO.Gameplay.Modules
{
    using System;
    using UI.Gameplay.Gameplay;
    using UnityEngine;
    using Database;
    using Tools;

    [Serializable]
    public class EffectsModule : ModuleBase
    {
        public enum FormType : byte
        {
            Box,
            Ellipse,
        }
        
        public EffectsModule(Battle battle, GameplayComponent root) : base(battle, root)
        {
        }
    }
}
