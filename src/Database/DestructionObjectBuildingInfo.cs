/*
 * Pairs a destructible object type and its width and height, 200 each by default, with the
 * parameters that hold its view, and forwards loading and unloading to those parameters.
 */
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using UnityEngine;

namespace BRINOLIO.Database
{
    public class DestructionObjectBuildingInfo : DatabaseItem<DestructionObjectBuildingInfo>
    {
        [Header("Info")]
        public DestructibleObjectParametersInfo parameters;
        public DestructibleObjectInfo.Type type;
        public float width = 200f;
        public float height = 200f;

        public void OnLoad(System.Action callback)
        {
            this.parameters.OnLoad(callback);
        }

        public void OnUnload()
        {
            this.parameters.OnUnload();
        }
    }
}
