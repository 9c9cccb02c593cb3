/*
 * Skill modificator that, when used, strips active effects across the whole battle. For every
 * energy-spending skill element not owned by the neutral player, it deactivates all of that
 * element's modificators. It then removes every fake unit group and resets invisibility, freeze,
 * speed, scale, attack and halos on each unit in the remaining groups.
 */
using System.Linq;
using ME;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PlayersDespell : SkillUnitsModificatorInfoBase
    {

        public override ModificatorBase Create()
        {

            return new PlayersDespell.Modificator(this);

        }

        public class Modificator : PlayersModificatorBase
        {

            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase)
            {
                
            }

            protected override bool Use()
            {

                if (base.Use() == false) return false;

                var items = Battle.current.skills.items;
                var neutral = Battle.current.players.neutral;

                for (var i = 0; i < items.Count; ++i)
                {

                    // items is read by index through GetValueAt, covering every registered skill
                    // entry.
                    var item = items.GetValueAt(i);
                    var skillItems = item.skillItems;
                    for (var k = 0; k < skillItems.Count; ++k)
                    {

                        // Only elements that spend energy are despelled; others keep their
                        // modificators.
                        var elements = skillItems[k].elements
                                                    .Where(x => x.element.isSpendsEnergy == true).ToList();
                        for (var j = 0; j < elements.Count; ++j)
                        {

                            var element = elements[j];
                            // Skills owned by the neutral player are left active.
                            if (element.owner == neutral) continue;
                            
                            // The loop walks a snapshot, so deactivating can change
                            // element.modificators without disturbing it.
                            var modificators = element.modificators.ToList();
                            for (var n = 0; n < modificators.Count; ++n)
                            {
                                
                                element.Deactivate(modificators[n]);
                                
                            }

                        }
                    
                    }

                }

                var groups = Battle.current.units.groups;
                var group = groups.first;
                while (group != null)
                {

                    var currentGroup = group;
                    // The next group is read before the current one may be removed from the list.
                    group = group.next;
                    if (currentGroup.isFake == true)
                    {

                        // Fake groups are cleaned and dropped whole, so their units are not reset.
                        currentGroup.Clean(true);
                        Battle.current.units.RemoveGroup(currentGroup);
                        continue;

                    }
                    
                    var units = currentGroup.units;
                    var unit = units.first;
                    while (unit != null)
                    {

                        var currentUnit = unit;
                        // As with groups, the next unit is taken first so the walk keeps its
                        // place.
                        unit = unit.next;
                        
                        currentUnit.DisableInvisible();
                        // A freeze timer of 0 and coefficients of 1 are the neutral values each
                        // effect is reset to.
                        currentUnit.freezeTimer = 0f;
                        currentUnit.speedCoefficient = 1f;
                        currentUnit.scaleFactor = 1f;
                        currentUnit.attackCoefficient = 1f;
                        currentUnit.ResetAllHalo();

                    }

                }
                
                return true;

            }

        }

    }

}
