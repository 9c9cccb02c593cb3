/*
 * Sacrifices the units stationed at the selected points in exchange for morale. Use kills every
 * whole unit at each point and sums morale per point owner. It then credits each owner once, after
 * all points are processed.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PointsVictim : SkillPointModificatorInfoBase
    {
        [Header("Properties")]
        public float moralePerUnit;

        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public class Modificator : PointsModificatorBase
        {
            private readonly PointsVictim info;
            public Modificator(PointsVictim infoBase) : base(infoBase)
            {
                info = infoBase;
            }

            protected override bool Use()
            {
                if (!base.Use()) return false;
                var pointsList = points;
                var moraleByPlayers = new Dictionary<Player, float>();
                for (var i = 0; i < pointsList.Count; i++)
                {
                    var point = pointsList[i];
                    // The value is truncated: 12.7 units kills 12, and with moralePerUnit 0.5 that
                    // point yields 6 morale.
                    var killCount = (int)point.baseModule.value;
                    var moraleValue = info.moralePerUnit * killCount;
                    point.baseModule.KillUnits(owner, owner, killCount, true, PlayerStatistic.Key.UnitsDeadBySkills);
                    // The owner is read after the kill, and points with the same owner add up in
                    // one dictionary entry.
                    var pointOwner = point.GetOwner();
                    if (moraleByPlayers.ContainsKey(pointOwner))
                        moraleByPlayers[pointOwner] += moraleValue;
                    else moraleByPlayers[pointOwner] = moraleValue;
                }

                foreach (var moraleByPlayer in moraleByPlayers)
                    moraleByPlayer.Key.AddMoralePoints(moraleByPlayer.Value);
                return true;
            }


        }
    }
}
