/*
 * Gameplay-group module that adds no behavior to ModuleBase.
 */
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Scene;


namespace BRINOLIO.Gameplay.Modules.DestructibleObjects
{
    public class Module : ModuleBase
    {
        public Module() : base() { }
        public override ModuleGroup group { get { return ModuleGroup.Gameplay; } }
    }
}
