/*
 * Base component for skill target filters: subclasses return the game objects a skill element
 * would affect and answer range tests. The GetObjects overloads here return null or do nothing, so
 * a subclass that does not override them selects nothing. The static InAlliance maps a players
 * filter to a relation test between a skill owner and another player, using the current battle's
 * alliance data.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Skills;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Filters
{
    [System.Serializable]
    public abstract class SkillFilterBase : MonoBehaviour, ISkillFilter
    {
        public abstract bool InRange(Vector2 position, Vector2 center);

        public abstract float startRange { get; set; }


        public virtual List<IModifiable> GetObjects(SkillElement element, float timeShift = 0.0f)
        {
            return null;
        }

        public virtual List<IModifiable> GetObjects(SkillElement element, Vector2 position, float timeShift = 0.0f)
        {
            return null;
        }

        /// <summary>
        /// Fills lists supplied by the caller; this default leaves both untouched.
        /// </summary>
        public virtual void GetObjects(SkillElement element, Vector2 position, List<IModifiable> byPosition,
            List<IModifiable> allPosible, float timeShift = 0.0f)
        {

        }

        /// <summary>
        /// Allies excludes the owner itself while AlliesAndMe includes it. Enemies excludes the
        /// neutral player while EnemiesAndNeutral keeps it. Any other filter value yields false.
        /// </summary>
        public static bool InAlliance(Gameplay.Player owner, Gameplay.Player other, PlayersFilter filter)
        {
            switch (filter)
            {
                case PlayersFilter.All:
                    {
                        return true;
                    }
                case PlayersFilter.Me:
                    {
                        return owner == other;
                    }

                case PlayersFilter.Allies:
                    {
                        return Gameplay.Battle.current.players.InAlliance(other, owner) && owner != other;
                    }
                case PlayersFilter.AlliesAndMe:
                    {
                        return Gameplay.Battle.current.players.InAlliance(other, owner);
                    }
                case PlayersFilter.Enemies:
                    {
                        return
                            !Gameplay.Battle.current.players.InAlliance(other, owner) &&
                            Gameplay.Battle.current.players.neutral != other;
                    }

                case PlayersFilter.EnemiesAndNeutral:
                    {
                        return !Gameplay.Battle.current.players.InAlliance(other, owner);
                    }

                case PlayersFilter.Neutral:
                    {
                        return Gameplay.Battle.current.players.neutral == other;
                    }
            }
            return false;
        }
    }
}
