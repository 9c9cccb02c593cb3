/*
 * Scatters mines around the clicked point. Each mine goes off when a matching player's unit on one
 * of the routes near it enters its detection ellipse, or when its timeout runs out. When a mine
 * goes off, it kills matching units inside a larger explosion ellipse. The modificator drops
 * minesCount mines on use, ticks them, discards the exploded ones and deactivates its skill
 * element once none remain. A Mine needs Setup after construction to collect its routes and start
 * its visual effect; without routes it can only go off by timeout. Both ellipses take the world
 * aspect ratio, so the vertical radius is the range times the aspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using static BRINOLIO.Gameplay.Modules.Routes.Module;
using static BRINOLIO.Gameplay.Modules.Routes.Spline;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using static BRINOLIO.Gameplay.PlayerStatistic;
using UnityEngine;
using UnityEngine.Extensions;
using Object = UnityEngine.Object;

namespace BRINOLIO.Database.EnergySkills.Modificators
{

    public class PositionMines : SkillPlaceHolderModificatorInfoBase
    {

        public class Modificator : ModificatorBase
        {

            public readonly PositionMines info;
            
            /// <summary>
            /// Mines still waiting; exploded ones are removed in AdvanceTick.
            /// </summary>
            private List<Mine> mines = new List<Mine>();

            public Modificator(PositionMines info) : base(info)
            {

                this.info = info;

            }

            public override ModificatorBase Clone()
            {

                if (base.Clone() is not Modificator clone) return null;
                // Each mine is copied and bound to the clone, so the copies read the clone's info
                // and owner.
                clone.mines = this.mines.Select(x => x.Clone(clone)).ToList();
                return clone; 

            }

            protected override bool Use()
            {

                if (base.Use() == false) return false;
                
                this.DropMines();

                return true;

            }

            public override void AdvanceTick(float deltaTime)
            {
                
                base.AdvanceTick(deltaTime);

                var deleteMines = false;
                for (var i = 0; i < this.mines.Count; ++i)
                {

                    var mine = this.mines[i];
                    mine.AdvanceTick(deltaTime);

                    // One flag for the whole pass lets RemoveAll run only on ticks where some mine
                    // went off.
                    deleteMines |= mine.isExploded;

                }

                if (deleteMines == true)
                {
                    this.mines.RemoveAll(x => x.isExploded == true);
                }

                // This also ends the skill when DropMines placed nothing, for example because the
                // filter was not a range filter.
                if (this.mines.Count == 0)
                {
                    this.skillElement.Deactivate();
                }

            }
            
            private void DropMines()
            {

                // The range filter's inRange is the scatter radius; with any other filter no mines
                // are dropped.
                if (this.element.filter is not SkillRangeFilterBase rangeFilter) return;
                
                var center = this.skillElement.mousePosition;
                var aspect = Battle.current.parameters.world.aspectRatio;
                for (int i = 0; i < info.minesCount; ++i)
                {

                    this.DropMine(center, rangeFilter.inRange, aspect);

                }

            }

            private void DropMine(Vector2 center, float range, float aspect)
            {

                var random = Battle.current.random;
                // x and y are drawn uniformly from the square from -1 to 1.
                var x = random.GetFloat(-1f, 1f);
                var y = random.GetFloat(-1f, 1f);
                if (x * x + y * y > range * range)
                {

                    // When x squared plus y squared exceeds range squared, each coordinate is
                    // folded toward zero: 0.8 becomes 0.2 and -0.9 becomes -0.1.
                    x = Mathf.Sign(x) * (1f - Mathf.Abs(x));
                    y = Mathf.Sign(y) * (1f - Mathf.Abs(y));

                }

                x *= range;
                // With range 100 and aspect 0.5, x 0.4 and y -0.6 give an offset of (40, -30) from
                // the center.
                y *= range * aspect;
                var position = new Vector2(x, y);
                position += center;

                // Setup is needed before the mine can detect units or show its effect.
                var mine = new Mine(this, position);
                mine.Setup();
                this.mines.Add(mine);

            }

        }

        /// <summary>
        /// Timeout and check period count in the same units as the deltaTime passed to AdvanceTick.
        /// </summary>
        public float timeout = 20f;
        public int minesCount = 10;
        /// <summary>
        /// The detection radius must be met by a unit for the mine to go off; the larger explosion
        /// radius sets who dies.
        /// </summary>
        public float detectionRange = 30f;
        public float explosionRange = 80f;
        public float chackTargetPeriod = 0.2f;
        
        public override ModificatorBase Create()
        {

            return new PositionMines.Modificator(this);

        }
        
    }

    /// <summary>
    /// One placed mine, owned by a PositionMines modificator, reading its tuning from the
    /// modificator's info and its owner from the modificator's owner.
    /// </summary>
    public class Mine : IVisualEffectOwner
    {
        
        public readonly PositionMines.Modificator modificator;
        public readonly Vector2 position;
        /// <summary>
        /// With detectionRange 30 and aspect 0.5, the radii are 30 across and 15 up and down.
        /// </summary>
        public readonly Math.Ellipse detectionEllipse;

        /// <summary>
        /// Starts at zero, so the first tick already scans for units.
        /// </summary>
        private float checkUnitsTimer;
        public float maxDuration => this.modificator.info.timeout;
        public long creationTick { get; private set; }
        public int effectOwnerId { get; set; }

        private void StartVisualEffect()
        {

            // Without visual effects configured, the mine simply shows nothing.
            if (!(this.modificator.GetVisualEffects() is { } v)) return;

            var effect = v.GetEveryObjectEffectView();
            if (effect == null) return;

            var holder = Battle.current.GetRoot().GetWindow().transform;
            // A pool of five views is created under the battle root window before the effect
            // starts at the mine's position.
            effect.CreatePool(5, holder);

            Battle.current.visualEffects.StartVisualEffect(this, effect, this.position, -1f, false);


        }

        public Player player => this.modificator.owner;

        public List<Route> routes { get; private set; }
        
        private float destructionTimer;

        public bool isExploded { get; private set; }

        public Mine(PositionMines.Modificator modificator, Vector2 position)
        {

            this.modificator = modificator;
            this.position = position;

            // The countdown starts at the full timeout.
            this.destructionTimer = modificator.info.timeout;
            var aspect = Battle.current.parameters.world.aspectRatio;
            this.detectionEllipse = new Math.Ellipse(
                this.position,
                new Vector2(this.modificator.info.detectionRange, this.modificator.info.detectionRange * aspect));

            // Starts at -1 until the visual effects module assigns an id.
            this.effectOwnerId = -1;
            this.creationTick = Battle.current.GetTick();

        }

        public Mine Clone(PositionMines.Modificator modificator)
        {

            var res = new Mine(modificator, this.position);
            // The clone copies route and timer state but does not call Setup, so no new visual
            // effect is started for it.
            res.routes = this.routes != null ? this.routes.ToList() : null;
            res.checkUnitsTimer = this.checkUnitsTimer;
            res.destructionTimer = this.destructionTimer;
            res.isExploded = this.isExploded;
            res.creationTick = this.creationTick;
            res.effectOwnerId = this.effectOwnerId;
            return res;

        }

        public void Setup()
        {
            
            this.routes = new List<Route>();
            var list = Battle.current.routes.GetList();
            for (var i = 0; i < list.Count; ++i)
            {

                var route = list[i];
                if (this.ScanRoute(route) == false) continue;
                
                this.routes.Add(route);

            }

            this.StartVisualEffect();

        }

        private bool ScanRoute(Route route)
        {

            // A route counts if any segment between consecutive points of any of its subsplines
            // crosses the detection ellipse; a subspline with fewer than two points adds no
            // segments.
            foreach (SubSpline subSpline in route.spline.subSplines)
            {

                var points = subSpline.points;
                for (int i = 0; i < points.Length - 1; ++i)
                {

                    var line = new Math.Line2D(points[i], points[i + 1]);
                    if (this.detectionEllipse.HasLine2DIntersection(line))
                    {

                        return true;

                    }
                    
                }

            }

            return false;

        }

        public void AdvanceTick(float deltaTime)
        {

            // A mine whose timeout has run out stops checking for units.
            if (this.CheckTimeout(deltaTime) == true) return;
            this.UpdateTargets(deltaTime);

        }

        private bool CheckTimeout(float deltaTime)
        {
            
            // Once the timer has run out, the mine reports done without exploding again.
            if (this.destructionTimer <= 0f) return true;
            
            this.destructionTimer -= deltaTime;
            if (this.destructionTimer > 0f) return false;
            
            this.Explode();
            return true;

        }

        private void UpdateTargets(float deltaTime)
        {

            this.checkUnitsTimer -= deltaTime;
            if (this.checkUnitsTimer > 0f) return;

            // Adding the period rather than setting it keeps the cadence: a timer at -0.05 with a
            // period of 0.2 becomes 0.15.
            this.checkUnitsTimer += this.modificator.info.chackTargetPeriod;
            this.FindTarget();

        }

        private void FindTarget()
        {
            
            // With no nearby routes, units never set the mine off.
            if (this.routes == null || this.routes.Count == 0) return;
            if (this.modificator.element.filter is not SkillRangeFilterBase rangeFilter) return;

            var players = Battle.current.players;
            var groups = Battle.current.units.groups;
            
            var group = groups.first;
            var player = this.modificator.owner;
            while (group != null)
            {
                
                var currentGroup = group;
                group = group.next;

                // Which groups count is decided by the range filter's ownerFilter, from the mine
                // owner's side.
                if (players.CompareMyRelations(player, currentGroup.owner, rangeFilter.ownerFilter) == false) continue;
                
                // Only groups on a route found by Setup can trigger the mine.
                if (this.routes.Contains(currentGroup.route) == false) continue;
                
                var units = currentGroup.units;
                var unit = units.first;
                while (unit != null)
                {

                    var currentUnit = unit;
                    unit = unit.next;

                    if (this.detectionEllipse.Contains(currentUnit.position) == false) continue;
                    
                    // The first unit inside the ellipse sets the mine off and ends the scan.
                    this.Explode();
                    return;

                }
                
            }

        }

        private void Explode()
        {
            
            // The mine is marked exploded and its effect stopped before the filter check, so
            // without a range filter it still counts as exploded but kills nothing.
            this.isExploded = true;
            Battle.current.visualEffects.StopVisualEffects(this, null);
            
            if (this.modificator.element.filter is not SkillRangeFilterBase rangeFilter) return;
            
            var aspect = Battle.current.parameters.world.aspectRatio;
            // With explosionRange 80 and aspect 0.5, units within 80 across and 40 up and down are
            // hit.
            var ellipse = new Math.Ellipse(
                this.position,
                new Vector2(this.modificator.info.explosionRange, this.modificator.info.explosionRange * aspect));
            
            var players = Battle.current.players;
            var player = this.modificator.owner;

            var groups = Battle.current.units.groups;
            var group = groups.first;
            while (group != null)
            {
                
                var currentGroup = group;
                group = group.next;

                // Unlike detection, the explosion does not check routes; any matching group's
                // units inside the ellipse are killed.
                if (players.CompareMyRelations(player, currentGroup.owner, rangeFilter.ownerFilter) == false) continue;

                var units = currentGroup.units;
                var unit = units.first;
                while (unit != null)
                {

                    var currentUnit = unit;
                    // The next unit is read before Kill, so the walk continues if the killed unit
                    // leaves the list.
                    unit = unit.next;

                    if (ellipse.Contains(currentUnit.position) == false) continue;
                    
                    currentUnit.Kill(Key.UnitsKilledByPlayerSkills);

                }

            }

        }

    }

}
