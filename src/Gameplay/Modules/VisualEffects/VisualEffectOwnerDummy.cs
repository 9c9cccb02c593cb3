/*
 * A minimal effect owner that supplies a player and an effectOwnerId of -1 for effects with no
 * owning object; maxDuration and creationTick keep their defaults.
 */
using BRINOLIO.Database.Skills;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.VisualEffects {

    public class VisualEffectOwnerDummy : IVisualEffectOwner {

        public VisualEffectOwnerDummy(Player owner) {
            this.effectOwnerId = -1;
            this.player = owner;
        }

        public float maxDuration { get; private set; }
        public long creationTick { get; private set; }
        public int effectOwnerId { get; set; }
        public Player player { get; private set; }

    }

}
