/*
 * Gives the cooldown a map uses for its time mod: one fixed value in multiplayer, otherwise the
 * value for the AI difficulty.
 */
using BRINOLIO.Managers;
using UnityEngine;

namespace BRINOLIO.Database.Map
{
    public class MapTimeModModule : MapModuleBase
    {
        public float easyModeCooldown = 300f;
        public float normalModeCooldown = 240f;
        public float hardModeCooldown = 180f;
        public float expertModeCooldown = 90f;
        public float multiplayerModeCooldown = 300f;

        /// <summary>
        /// Multiplayer is checked first, so difficulty is ignored there; a difficulty outside the
        /// four listed falls back to the easy cooldown.
        /// </summary>
        public float GetCooldown(AIComplexity complexity, bool multiplayer)
        {
            if (multiplayer == true)
            {
                return this.multiplayerModeCooldown;
            }
            else
            {
                switch (complexity)
                {
                    case AIComplexity.Easy: return this.easyModeCooldown;
                    case AIComplexity.Normal: return this.normalModeCooldown;
                    case AIComplexity.Hard: return this.hardModeCooldown;
                    case AIComplexity.Expert: return this.expertModeCooldown;
                }

                return this.easyModeCooldown;
            }
        }
    }
}
