using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    /// <summary>
    /// Base for modificators that act on points. Activation takes the points among the targets,
    /// puts the modificator on each of them (unless addModificatorToPoint is false) with the
    /// aura, activation animations and every-object effect of the info, and deactivation takes it
    /// off again; the points list itself stays as it was, so subclasses can undo their work on it
    /// after the base. Losing a point (its owner changes, or a despell) ends the modificator
    /// unless the info says it cannot be destroyed by a point. The points and unit groups tell the
    /// modificator of what happens on them through the virtual hooks.
    /// Like PlayersModificatorBase it keeps the point indices too, so a clone re-resolves its
    /// points from the battle.
    /// </summary>
    public abstract class PointsModificatorBase : ModificatorBase
    {
        private List<PointInfo> _points;

        private List<int> pointIds = new List<int>();

        public List<PointInfo> points
        {
            get
            {
                if (_points != null) return _points;

                _points = new List<PointInfo>();
                for (var i = 0; i < pointIds.Count; i++)
                {
                    var point = Battle.current.gameplay.GetPointInfo(pointIds[i]);
                    if (point == null) continue;
                    _points.Add(point);
                }
                return _points;
            }
            private set
            {
                _points = value ?? new List<PointInfo>();
                pointIds = _points.Select(x => x.index).ToList();
            }
        }

        protected PointsModificatorBase(SkillModificatorInfoBase infoBase)
            : base(infoBase) {}

        /// <summary>
        /// Null when the info is not point skill data (some point skills use unit skill data).
        /// </summary>
        private SkillPointModificatorInfoBase pointInfoBase => infoBase as SkillPointModificatorInfoBase;

        /// <summary>
        /// False keeps the modificator off the points it acts on: they do not list it and show no
        /// halo for it.
        /// </summary>
        public virtual bool addModificatorToPoint => true;

        public virtual bool canBeDestroyedByPoint
        {
            get
            {
                var info = pointInfoBase;
                return info == null || info.cantBeDestroyedByPoint == false;
            }
        }

        public override bool hasHalo
        {
            get
            {
                var info = pointInfoBase;
                return info != null && info.useAura;
            }
        }

        public override Color haloColor
        {
            get
            {
                var info = pointInfoBase;
                return info != null ? info.auraColor : base.haloColor;
            }
        }

        public override bool OnActivate(IEnumerable<Skills.IModifiable> modifiable)
        {
            // Points are captured before the base check, as players are in PlayersModificatorBase.
            points = modifiable.OfType<PointInfo>().ToList();

            if (!base.OnActivate(modifiable)) return false;

            for (var i = 0; i < points.Count; i++)
            {
                OnAddToPoint(points[i]);
            }

            StartVisualEffects(points);

            return true;
        }

        /// <summary>
        /// With autoselectPoints, the local owner gets the points selected once the skill is used.
        /// </summary>
        protected override bool Use()
        {
            if (!base.Use()) return false;

            var info = pointInfoBase;
            var battle = Battle.current;
            if (info != null && info.autoselectPoints && owner == battle.players.me && battle.input != null)
            {
                battle.input.SelectPointsByModificator(this);
            }

            return true;
        }

        public override bool OnDeactivate()
        {
            for (var i = 0; i < points.Count; i++)
            {
                OnRemoveFromPoint(points[i]);
            }

            var battle = Battle.current;
            if (battle.input != null)
            {
                battle.input.OnPointSkillDeactivated(this);
            }

            return base.OnDeactivate();
        }

        public override ModificatorBase Clone()
        {
            var result = base.Clone() as PointsModificatorBase;
            if (result == null) return null;

            // Only indices are copied; the clone's point list is rebuilt from the battle on first
            // access.
            result.pointIds = points.Select(x => x.index).ToList();
            result._points = null;

            return result;
        }

        public override void OnUnload()
        {
            _points = null;
            base.OnUnload();
        }

        /// <summary>
        /// The point is lost to this modificator: if it is one of its points, the modificator
        /// ends, which takes it off all its points.
        /// </summary>
        public virtual void DeactivateByPoint(PointInfo point)
        {
            if (!points.Contains(point)) return;

            var element = skillElement;
            if (element == null) return;

            element.Deactivate(this);
        }

        /// <summary>
        /// Puts the modificator on a point it now acts on.
        /// </summary>
        protected void OnAddToPoint(PointInfo point)
        {
            if (!addModificatorToPoint) return;

            point.AddModificator(this);
            SetCustomAnimationsForPoint(point, true, false);
        }

        /// <summary>
        /// Takes the modificator off a point it no longer acts on.
        /// </summary>
        protected void OnRemoveFromPoint(PointInfo point)
        {
            if (addModificatorToPoint)
            {
                point.RemoveModificator(this);
                SetCustomAnimationsForPoint(point, false, false);
            }

            OnPointDeactivated(point);
        }

        /// <summary>
        /// Called when a point has left the modificator, after it was taken off the point.
        /// </summary>
        protected virtual void OnPointDeactivated(PointInfo point)
        {
        }

        /// <summary>
        /// Sets the animator values of the info on the point's view: those for activation while
        /// active, those for deactivation after. restore is set when a rebuilt view gets the
        /// values again, and is passed to each entry's restore flag so the view can jump to the
        /// end of the animation.
        /// </summary>
        public void SetCustomAnimationsForPoint(PointInfo point, bool active, bool restore)
        {
            var info = pointInfoBase;
            if (info == null || point.viewController == null) return;

            var animations = active ? info.animationsOnActivation : info.animationsOnDeactivation;
            if (animations == null) return;

            var visual = point.viewController.visual;
            for (var i = 0; i < animations.Length; i++)
            {
                var animation = animations[i];
                if (!string.IsNullOrEmpty(animation.attributeName))
                {
                    visual.SetCustomAnimation(animation.attributeName, animation.attributeValue);
                }
                if (!string.IsNullOrEmpty(animation.restoreAttributeName))
                {
                    visual.SetCustomAnimationBooleanValue(animation.restoreAttributeName, restore);
                }
            }
        }

        public virtual void OnTypeChanged(PointInfo pointinfo, PointInfo.Type oldType, PointInfo.Type newType)
        {
        }

        public virtual void OnBuildingInfoChanged(PointInfo pointinfo, BuildingInfo oldInfo, BuildingInfo newInfo)
        {
        }

        /// <summary>
        /// A group has left one of the modificator's points.
        /// </summary>
        public virtual void OnUnitsMoved(UnitGroup group)
        {
        }

        /// <summary>
        /// A unit of a group that left one of the modificator's points was created.
        /// </summary>
        public virtual void OnUnitCreated(Unit unit)
        {
        }

        /// <summary>
        /// A group that left one of the modificator's points has stopped taking units.
        /// </summary>
        public virtual void OnGroupClosed(UnitGroup group)
        {
        }
    }
}
