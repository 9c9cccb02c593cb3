/*
 * Attaches to each filtered point near the skill a modificator that shows a temporary arrow along
 * the route of each unit group passed to OnGroupCreated. The modificator does nothing on Apply.
 * OnGroupCreated spawns an arrow and tags a tween of showDuration that hides and forgets the arrow
 * on completion. Revert removes the remaining tweens, hides the arrows still listed and empties
 * both lists. Deactivation removes the skill's modificator from the points the filter matches at
 * that time.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    // Этот скил накладывает модификаторы(контейнер действия, для чего угодно), на объекты-точки. 
    public class PointsEnlighten : PointsFilter<PointsEnlighten>
    {
        [Header("Time")] 
        public float autoDestroyOnTime = -1f;

        // Выход стрелочки при создании юнита.
        [Header("Arrow show duration")]
        public float arrowShowDuration = -1f;

        public override IEnumerable<PointInfo> GetObjects()
        {
            return GetPoints(skillItem.position);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            var points = GetObjects();
            foreach (var point in points)
            {
                // autoDestroyOnTime sets the modificator's timer, and arrowShowDuration sets how
                // long each arrow's tween runs.
                point.AddSkill(skillItem.skill, new Modificator(GetOwner(), autoDestroyOnTime, arrowShowDuration));
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            var points = GetObjects();
            foreach (var point in points)
            {
                point.RemoveSkill(skillItem.skill);
            }
        }
        
        [System.Serializable]
        public class Modificator : PointVisualModificatorBase
        {
            public Player owner;
            public float showDuration;
            public float time;
            public bool timer;

            /// <summary>
            /// Arrows still on screen, kept so Revert can hide them.
            /// </summary>
            private readonly List<DirectionVisualizerComponent> directionVisualizers = new List<DirectionVisualizerComponent>();

            /// <summary>
            /// Tags of the running hide tweens, added in step with the arrows.
            /// </summary>
            private readonly List<object> tagObjects = new List<object>();

            public Modificator()
            {
                
            }
            
            public Modificator(Player owner, float time, float showDuration)
            {         
                this.owner = owner;
                this.showDuration = showDuration;
                this.time = time;
                this.timer = this.time >= 0f;
            }

            /// <summary>
            /// The clone starts with its own empty arrow and tag lists, so arrows shown by the
            /// source are not carried over.
            /// </summary>
            public override ModificatorBase Clone()
            {
                return new Modificator()
                {
                    owner = owner,
                    time = time,
                    timer = timer,
                    showDuration = showDuration
                };
            }
            
            public override bool AdvanceTick(float deltaTime)
            {             
                if(!timer)
                {
                    return false;
                }
                time -= deltaTime;
                return (time >= 0f);
            }

            /// <summary>
            /// Nothing changes on the point itself; arrows appear only through OnGroupCreated.
            /// </summary>
            public override void Apply(PointInfo point)
            {
            }

            public override void Revert(PointInfo point)
            {
                foreach (var tag in tagObjects)
                {
                    TweenerGlobal.gameTimeInstance.removeTweens(tag);
                }

                foreach (var directionVisualizer in directionVisualizers)
                {
                    directionVisualizer.HideArrow(false);
                }
                
                // Both lists are emptied once every tagged tween is removed and every arrow is
                // hidden.
                directionVisualizers.Clear();
                tagObjects.Clear();
            }
            
            public void OnGroupCreated(UnitGroup unitGroup)
            {
                // The arrow runs from the route's start to its end as taken in the group's
                // direction.
                var fromPoint = unitGroup.route.GetFrom(unitGroup.direction);
                var toPoint = unitGroup.route.GetTo(unitGroup.direction);

                var arrow = Battle.current.gameplay.SpawnArrow();
                // The arrow takes the group's owner, not the modificator's owner field.
                arrow.owner = unitGroup.owner;

                // A fresh object serves only as the tween tag, so Revert can remove this arrow's
                // tween by itself.
                var tagObject = new object();
                    
                arrow.ShowArrow(fromPoint.viewController, toPoint.viewController, true, DirectionVisualizerComponent.ArrowMode.ShowArrow);
                directionVisualizers.Add(arrow);
                tagObjects.Add(tagObject);
                // The tween runs from 0 to 1 over showDuration in game time and serves only as a
                // timer. On completion it hides the arrow and drops both list entries.
                TweenerGlobal.gameTimeInstance.addTween(tagObject, showDuration, from: 0, to: 1)
                    .tag(tagObject)
                    .onComplete(() =>
                    {
                        arrow.HideArrow(false);
                        directionVisualizers.Remove(arrow);
                        tagObjects.Remove(tagObject);
                    });
            }
        }
    }
}
