/*
 * Draws tower range rings as particles, flies tower bullets along ballistic arcs, and each tick
 * hands idle towers a target. Four Level objects each own one spawned particle system, and each
 * Level gives every point's Range ring its own block of particles. Fire takes a pooled BulletItem,
 * binds it to a new battle-state bullet, and adds it to items. AdvanceTick moves every bullet and
 * drops the finished ones, runs the targeting pass, then clears blind-spot flags. RestoreBullets
 * rebuilds the bullets from saved state, and OnLoadBegin and OnUnload create and release the pools
 * and particle systems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Database.Managers;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Modules.Environment;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.UI.Gameplay;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Gameplay.HUD;
using ME;
using Rewired;
using UnityEngine;
using UnityEngine.Extensions;

namespace BRINOLIO.Gameplay.Modules
{
    [Serializable]
    public class TowersModule : ModuleBase
    {
        /// <summary>
        /// One ellipse ring of particles around a point; it stores the point's index rather than
        /// the point itself.
        /// </summary>
        [Serializable]
        public class Range
        {
            /// <summary>
            /// -1 means no point, and Update then draws nothing.
            /// </summary>
            public int pointId = -1;

            /// <summary>
            /// The getter looks the index up in the current battle on every read; the setter stores
            /// the point's index, or -1 for null.
            /// </summary>
            public PointInfo point
            {
                get { return Battle.current.gameplay.GetPointInfo(pointId); }

                set
                {
                    if (value == null)
                    {
                        pointId = -1;
                    }
                    else
                    {
                        pointId = value.index;
                    }
                }
            }

            public Vector2 position;
            public float rangeX;
            public float rangeY;

            /// <summary>
            /// Rotation offset of the ring in degrees; Update advances it by speed times deltaTime
            /// and resets it to 0 once it reaches 360.
            /// </summary>
            private float startAngle;
            public float speed = 5.0f;
            /// <summary>
            /// Last value from the grow tween; radiusX and radiusY are the ranges multiplied by it.
            /// </summary>
            private float currentScale;

            public Vector3 rotationAxis;

            Color32 color;

            /// <summary>
            /// Fully transparent colour, used to hide particles that belong to no visible ring.
            /// </summary>
            private readonly Color32 NO_DRAW = new Color32(0, 0, 0, 0);

            /// <summary>
            /// False when rangeX is 0 or less; Update then hides the ring's whole block.
            /// </summary>
            private bool draw;

            private float radiusX;
            private float radiusY;

            public Range(PointInfo point, Vector2 position, float rangeX, float rangeY)
            {
                WeakReferenceInfo.Register(this);
                this.Init(point, position, rangeX, rangeY);
            }

            /// <summary>
            /// Called again by Level.Add when a ring's range changes. Removing the tweens tagged
            /// with this first keeps a single grow animation per ring. Each tween update sets the
            /// radii to range times the value, so rangeX 100 at value 0.5 gives radiusX 50.
            /// </summary>
            public void Init(PointInfo point, Vector2 position, float rangeX, float rangeY)
            {
                this.point = point;
                this.position = position;
                this.rangeX = rangeX * 1f;
                this.rangeY = rangeY * 1f;
                rotationAxis = new Vector3(1, 0, 0);

                draw = this.rangeX > 0;
                
                global::TweenerGlobal.instance.removeTweens(this);
                global::TweenerGlobal.instance.addTween(this, 0.5f, 0.0f, 1.0f).tag(this, Battle.current)
                    .ease(ME.Ease.OutBounce).onUpdate((obj, value) =>
                    {
                        this.currentScale = value;
                        this.radiusX = this.rangeX * this.currentScale;
                        this.radiusY = this.rangeY * this.currentScale;
                    });
            }

            /// <summary>
            /// Hides count particles from startIndex onward; the array must hold at least
            /// startIndex + count entries.
            /// </summary>
            public void SetNoDraw(ref ParticleSystem.Particle[] particles, int startIndex, int count)
            {
                var end = startIndex + count;
                for (int i = startIndex; i < end; i++)
                {
                    particles[i].startColor = NO_DRAW;
                }
            }

            /// <summary>
            /// Fills this ring's block of count particles: colour from the owner's background
            /// colour with the given alpha, positions on the ellipse multiplied by the gameplay
            /// scale, and rotation set to the world's ortho angle.
            /// </summary>
            public void Update(float deltaTime, float alpha, ref ParticleSystem.Particle[] particles, int startIndex, int count)
            {
                if (this.point == null) return;
                
                int i, end;
                if (this.draw == false)
                {
                    end = startIndex + count;
                    for (i = startIndex; i < end; i++)
                    {
                        particles[i].startColor = NO_DRAW;
                    }
                    return;
                }

                var colorLocal = this.point.GetOwner().GetBackgroundColor();
                this.color = colorLocal;
                // alpha is expected in 0..1 and maps to a byte, so 0.5 gives 127.
                this.color.a = ((byte) (alpha * 255));

                this.startAngle += deltaTime * this.speed;
                if (this.startAngle >= 360.0f) this.startAngle = 0.0f;
                
                var towers = Battle.current.towers;
                var scale = towers.root.GetGameplayScale();
                var orthoAngle = towers.battle.parameters.world.orthoAngle;
                
                end = startIndex + count;
                var idx = 0;
                for (i = startIndex; i < end; i++)
                {
                    // Particle is a struct, so the copy is changed and then written back into the
                    // array.
                    var p = particles[i];
                    // idx and count pick this particle's slot on the ellipse of radiusX by radiusY
                    // around position, turned by startAngle.
                    var pos = Math.ArrangeByEllipse(this.position, idx, count, 360f, this.radiusX, this.radiusY, this.startAngle);
                    p.position = pos * scale;
                    p.startColor = this.color;
                    p.axisOfRotation = this.rotationAxis;
                    p.rotation = orthoAngle;
                    particles[i] = p;
                    ++idx;
                }
            }
            
        }

        /// <summary>
        /// One particle system holding the rings of many points. Ring k uses particles
        /// k*countOnCircle up to (k+1)*countOnCircle - 1, in rangesList order.
        /// </summary>
        [Serializable]
        public class Level
        {
            public ParticleSystem particleSystem;
            /// <summary>
            /// Kept equal to rangesList.Count; it sizes the particle array and bounds the Update
            /// loop.
            /// </summary>
            private int count;

            private ParticleSystem.Particle[] particles;
            public int countOnCircle = 40;
            
            public List<Range> rangesList = new List<Range>();
            
            public Level(ParticleSystem particleSystem, int countOnCircle)
            {
                WeakReferenceInfo.Register(this);

                this.particleSystem = particleSystem;
                this.countOnCircle = countOnCircle;
                this.Clean();
            }

            /// <summary>
            /// For a point that already has a ring, it moves the ring and restarts the grow tween
            /// only if a range changed. Otherwise it appends a ring and emits countOnCircle more
            /// particles. It then reads every particle into a resized array and hides the new
            /// block.
            /// </summary>
            public void Add(PointInfo point, Vector2 position, float rangeX, float rangeY)
            {
                if (this.Contains(point))
                {
                    var range = this.rangesList.FirstOrDefault(x => x.pointId == point.index);
                    range.position = position;
                    if (range.rangeX != rangeX || range.rangeY != rangeY)
                    {
                        range.Init(point, position, rangeX, rangeY);
                    }
                }
                else
                {
                    var range = new Range(point, position, rangeX, rangeY);
                    this.rangesList.Add(range);
                    ++this.count;

                    this.particleSystem.Emit(this.countOnCircle);
                    // With a third ring and 40 per circle this makes a 120-entry array, and the
                    // new block is 80..119.
                    this.particles = new ParticleSystem.Particle[this.count * this.countOnCircle];
                    this.particleSystem.GetParticles(this.particles);

                    // The new block stays hidden until the next Update gives it positions and
                    // colour.
                    range.SetNoDraw(ref this.particles, this.countOnCircle * (this.count - 1), this.countOnCircle);
                    this.particleSystem.SetParticles(this.particles, this.countOnCircle * this.count);
                }
            }

            /// <summary>
            /// Setting particles to null makes Update skip this level until the next Add.
            /// </summary>
            public void Clean()
            {
                this.rangesList.Clear();
                this.count = 0;

                if (this.particleSystem != null)
                {
                    this.particleSystem.Clear();
                    this.particleSystem.Stop();
                }

                this.particles = null;
            }

            public bool Contains(PointInfo point)
            {
                var yes = true;
                return this.rangesList.Any(x => x.pointId == point.index) == yes;
            }

            /// <summary>
            /// Finds the first ring whose point still resolves and has the same index, removes it,
            /// and shrinks the array to count*countOnCircle. Rings whose point no longer resolves
            /// are passed over.
            /// </summary>
            public void Remove(PointInfo point)
            {
                var index = -1;
                for (int i = 0; i < this.rangesList.Count; ++i)
                {
                    if (this.rangesList[i].point == null) continue;
                    if (this.rangesList[i].point.index == point.index)
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    this.rangesList.RemoveAt(index);
                    --this.count;
                    this.particles = new ParticleSystem.Particle[this.count * this.countOnCircle];
                }
            }

            /// <summary>
            /// Reads the live particles, lets each ring fill its block in list order, and writes
            /// back exactly count*countOnCircle particles.
            /// </summary>
            public void Update(float deltaTime, float alpha)
            {
                if (this.particles == null) return;

                this.particleSystem.GetParticles(this.particles);

                var start = 0;
                for (int i = 0; i < this.count; ++i)
                {
                    this.rangesList[i].Update(deltaTime, alpha, ref this.particles, start, this.countOnCircle);
                    start += this.countOnCircle;
                }

                this.particleSystem.SetParticles(this.particles, start);
            }

            /// <summary>
            /// Returns the particle system to its pool and drops the reference; OnUnload calls
            /// Clean first.
            /// </summary>
            public void Uload()
            {
                this.particleSystem.Recycle(true);
                this.particleSystem = null;
            }
        }

        /// <summary>
        /// Passed to every level's rings on each Update as their opacity.
        /// </summary>
        public float alpha;
        public bool serializable;
        /// <summary>
        /// Bullets in flight; AdvanceTick removes each one once it reaches its target.
        /// </summary>
        public List<BulletItem> items = new List<BulletItem>();

        /// <summary>
        /// Four levels, one per tower level; tower level n draws into levels[n - 1].
        /// </summary>
        private List<Level> levels;

        /// <summary>
        /// Number of levels, set in Init and used as the bound in both Clean methods.
        /// </summary>
        private int count;
        /// <summary>
        /// Invoked after each bullet that Fire starts.
        /// </summary>
        public Action onFire;
        /// <summary>
        /// Each distinct bullet view prefab that got a pool in OnLoadBegin; OnUnload clears these
        /// pools.
        /// </summary>
        private readonly List<BulletView> bulletViewSources = new List<BulletView>();

        public TowersModule(Battle battle, GameplayComponent root) : base(battle, root)
        {
            this.SetAlpha(1.0f);
            this.Init();
        }

        public TowersModule SetAlpha(float alpha)
        {
            this.alpha = alpha;
            return this;
        }

        public TowersModule SetSerializable(bool state)
        {
            this.serializable = state;
            return this;
        }

        public override ModuleBase.ModuleGroup group
        {
            get { return ModuleBase.ModuleGroup.Gameplay; }
        }

        /// <summary>
        /// Copies the four database range particle systems under root and wraps each in a Level
        /// with 40 particles per ring.
        /// </summary>
        public void Init()
        {
            ParticleSystem p1 = DatabaseManager.GetSource<ParticleSystem>(db => db.towerRange1Source);
            ParticleSystem p2 = DatabaseManager.GetSource<ParticleSystem>(db => db.towerRange2Source);
            ParticleSystem p3 = DatabaseManager.GetSource<ParticleSystem>(db => db.towerRange3Source);
            ParticleSystem p4 = DatabaseManager.GetSource<ParticleSystem>(db => db.towerRange4Source);

            // copy
            p1 = p1.Spawn();
            p2 = p2.Spawn();
            p3 = p3.Spawn();
            p4 = p4.Spawn();

            p1.SetParent(root, true, true);
            p2.SetParent(root, true, true);
            p3.SetParent(root, true, true);
            p4.SetParent(root, true, true);

            this.levels = new List<Level>();
            this.levels.Add(new Level(p1, 40));
            this.levels.Add(new Level(p2, 40));
            this.levels.Add(new Level(p3, 40));
            this.levels.Add(new Level(p4, 40));

            this.count = levels.Count;
        }

        
        public BattleState.Bullets.Bullet AllocalteBulletState()
        {
            return new BattleState.Bullets.Bullet();
        }

        public void DeallocateBulletState(BattleState.Bullets.Bullet bulletState)
        {
        }

        

        /// <summary>
        /// Creates pools for BulletInfo and BulletItem sized by the battle's bullet pool setting.
        /// Each player's level-1 tower bullet view then gets a pool under the battle root. Players
        /// without a tower bullet view are skipped, and a view shared by several players is
        /// recorded once.
        /// </summary>
        public override void OnLoadBegin(Action callback)
        {
            PoolItem.CreatePool<BulletInfo>(Battle.current.parameters.pool.bullets);
            PoolItem.CreatePool<BulletItem>(Battle.current.parameters.pool.bullets);

            foreach (var player in this.battle.players.allPlayers)
            {
                var bt = player.GetBuildingInfo(PointInfo.Type.Tower, 1);
                if (bt == null || bt.parameters == null || bt.parameters.bulletViewSource == null) continue;
                var viewSource = bt.parameters.bulletViewSource;
                viewSource.CreatePool(this.battle.parameters.pool.bullets, battle.GetRoot().transform);
                if (!bulletViewSources.Contains(viewSource))
                {
                    bulletViewSources.Add(viewSource);
                }
            }

            base.OnLoadBegin(callback);
        }

        /// <summary>
        /// Runs one targeting pass straight after loading, so towers can pick targets before the
        /// first tick.
        /// </summary>
        public override void OnLoadEnd()
        {
            base.OnLoadEnd();
            
            this.UpdateTowers(Time.deltaTime);
        }

        /// <summary>
        /// Bullets are destroyed before BulletItem.OnUnload runs, because OnUnload nulls the
        /// bulletView that Destroy still needs.
        /// </summary>
        public override void OnUnload(Action callback)
        {
            foreach (var lvl in this.levels)
            {
                lvl.Clean();
                lvl.Uload();
            }

            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].Destroy(false);
            }

            for (int i = 0; i < this.items.Count; i++)
            {
                this.items[i].OnUnload();
            }


            for (int i = 0; i < bulletViewSources.Count; i++)
            {
                bulletViewSources[i].ClearPool();
            }

            bulletViewSources.Clear();

            this.items.Clear();
            this.levels.Clear();

            base.OnUnload(callback);
        }

        /// <summary>
        /// Pooled projectile pairing a BulletInfo (the values and the battle-state bullet) with a
        /// spawned BulletView. The call order is Setup(state), SetTowerCharge, Setup(point, ...),
        /// then SetupVisual. Update then runs each tick until progress reaches 1.
        /// </summary>
        [Serializable]
        public class BulletItem : PoolItem
        {
            [NonSerialized, UnityEngine.HideInInspector]
            private BulletView bulletView;
            
            private BulletInfo info;

            public BulletItem()
            {
                WeakReferenceInfo.Register(this);
            }

            public override void OnNewPool()
            {
                base.OnNewPool();
                
            }

            /// <summary>
            /// Must come first, because every later step writes into info.values.
            /// </summary>
            public void Setup(BattleState.Bullets.Bullet bulletState)
            {
                info = PoolItem.Spawn<BulletInfo>(Battle.current.parameters.pool.bullets);
                info.bulletState = bulletState;
                info.radius = 10.0f;
            }

            /// <summary>
            /// Needs info.values.bulletView to be set already. Progress-driven views get a square
            /// size of twice the radius, a reset trail, and z set to 0. Views that ignore progress
            /// sit at the fire point with z equal to the fire point's y.
            /// </summary>
            public void SetupVisual()
            {
                bulletView = this.info.values.bulletView.Spawn();
                this.bulletView.Init(info);
                this.bulletView.SetParent(Battle.current.towers.root,true, true);
                this.bulletView.SetTransformAs(this.info.values.bulletView);
                this.bulletView.SetEffectEnabled(true);

                if (bulletView.ignoreProgress == false)
                {
                    this.bulletView.SetSize(new Vector2(this.bulletView.info.GetRadius() * 2.0f, this.bulletView.info.GetRadius() * 2.0f));

                    this.bulletView.gameObject.SetActive(true);
                    this.ResetTrail();
                    var pos = this.bulletView.transform.position;
                    var newPos = new Vector3(pos.x,
                        this.bulletView.transform.position.y, 0);
                    this.bulletView.rectTransform.anchoredPosition3D = newPos;
                }
                else
                {
                    this.bulletView.rectTransform.anchoredPosition3D =
                        new Vector3(this.info.values.firePoint.x, this.info.values.firePoint.y, this.info.values.firePoint.y);
                }

                if (this.info.values.flyTime <= 0.0f)
                {
                    this.bulletView.SetDirection(this.info.values.startVelocity);
                }

                this.bulletView.InitPositions(this.info.values.firePoint, this.info.values.willAtPosition);
            }

            /// <summary>
            /// Needs Setup(state) first. The charge's bullet view replaces the building's bullet
            /// view when the tower has a charge. The start velocity comes from solving pos(t) =
            /// fire + v*t - (0, g*t*t/2) for pos(T) = target. For example, fire (0,0), target
            /// (100,0), g 10 and T 2 give v = (50, 10).
            /// </summary>
            public void Setup(PointInfo point, Player owner, Unit attackingUnit, IBulletCustomTarget customTarget,
                Vector2 firePoint, float fireMetersPerSecond, Vector2 willAtPosition, float bulletGravity)
            {
                this.info.values.elapsedTime = 0;
                this.info.values.point = point;

                var towerCharge = this.info.towerChargeInfo;
                this.info.values.bulletView =
                    (towerCharge != null ? towerCharge.bulletViewSource : point.baseModule.buildingInfo.parameters.bulletViewSource);

                this.info.values.owner = owner;
                this.info.values.attackingUnit = attackingUnit;
                this.info.values.customTarget = customTarget;
                this.info.values.firePoint = firePoint;
                this.info.values.fireMetersPerSecond = fireMetersPerSecond;
                this.info.values.willAtPosition = willAtPosition;
                this.info.values.gravity = bulletGravity;
                this.info.values.prevPosition = firePoint;

                this.UpdateFlyTime();
                var T = this.info.values.flyTime;

                this.info.values.startVelocity =
                    (this.info.values.willAtPosition - this.info.values.firePoint) / T + new Vector2(0, bulletGravity) * T / 2.0f;
            }

            /// <summary>
            /// removeValue false keeps the bullet's values; OnUnload and the fade-out completion
            /// use it that way.
            /// </summary>
            public void Destroy(bool removeValue = true)
            {
                if (removeValue) this.info.ClearValue();

                this.bulletView.SetEffectEnabled(false);
                TweenerGlobal.gameTimeInstance.removeTweens(this.bulletView);

                this.Recycle();
                this.bulletView.Recycle(true);
            }

            /// <summary>
            /// Measures from the tower point's position to the target, not from firePoint, with a
            /// floor of 0.0001 against zero distance. A custom target's time wins and the speed is
            /// derived from it; otherwise 300 units at 150 per second gives 2 seconds.
            /// </summary>
            public void UpdateFlyTime()
            {
                var distance =
                    Mathf.Max(Vector2.Distance(this.info.values.point.GetPosition(), this.info.values.willAtPosition),
                        0.0001f);
                float time;
                if (this.info.values.customTarget != null && this.info.values.customTarget.GetCustomTimeToBullet(out time))
                {
                    this.info.values.flyTime = time;
                    this.info.values.fireMetersPerSecond = distance / time;
                }
                else
                {
                    this.info.values.flyTime = distance / this.info.values.fireMetersPerSecond;
                }
            }

            /// <summary>
            /// A hit unit goes to the tower module's OnUnitKill; otherwise a custom target receives
            /// the attack. A tower charge explodes at the target point, and disabling starts the
            /// fade that destroys the bullet.
            /// </summary>
            public void OnEnd()
            {
                var unit = this.info.values.attackingUnit;
                if (unit != null)
                {
                    this.info.values.point.towerModule.OnUnitKill(this.info.values.owner, unit);
                }
                else if (this.info.values.customTarget != null)
                {
                    this.info.values.customTarget.OnProjectileAttack(this.info.values.willAtPosition);
                }

                var towerCharge = this.info.towerChargeInfo;
                if (towerCharge != null)
                {
                    towerCharge.Explode(this.info.values.willAtPosition, this.info.GetOwner());
                }

                this.info.values.attackingUnit = null;

                this.SetEnableState(false);
            }

            /// <summary>
            /// Disabling hides the sprite and starts a tween lasting twice the view's fade-out
            /// delay. When the tween completes, the bullet is destroyed and its values cleared.
            /// </summary>
            public void SetEnableState(bool enabled)
            {
                var _spriteRenderer = this.bulletView.spriteRenderer;
                if (_spriteRenderer != null)
                {
                    _spriteRenderer.enabled = enabled;
                }

                if (!enabled)
                {
                    TweenerGlobal.gameTimeInstance.removeTweens(this.bulletView);
                    TweenerGlobal.gameTimeInstance.addTween(this.bulletView, this.bulletView.GetFadeoutDelayTime() * 2.0f,
                            0f, 1f).tag(this.bulletView, Battle.current)
                        .onComplete(()=>
                            {
                                this.Destroy(false);

                                this.info.ClearValue();
                            });
                }
            }

            /// <summary>
            /// Evaluates the arc at t = flyTime*value and points the view along the step from the
            /// previous position. With the example above, value 0.5 gives t 1 and position (50, 5).
            /// </summary>
            public void SetProgress(float value)
            {
                if (bulletView.ignoreProgress)
                    return;

                var t = this.info.values.flyTime * value;

                var pos = new Vector2();

                pos.x = this.info.values.firePoint.x + this.info.values.startVelocity.x * t;
                pos.y = this.info.values.firePoint.y + this.info.values.startVelocity.y * t -
                        this.info.values.gravity * t * t / 2.0f;

                this.bulletView.SetProgress(value);

                var diff = pos - this.info.values.prevPosition;
                this.bulletView.SetDirection(diff);

                this.bulletView.SetPosition(pos);

                this.info.values.prevPosition = pos;
            }

            /// <summary>
            /// Not clamped, so it can exceed 1 on the last tick.
            /// </summary>
            public float GetProgress()
            {
                return this.info.values.elapsedTime / this.info.values.flyTime;
            }

            /// <summary>
            /// Returns true after OnEnd so the caller drops the bullet. The final SetProgress may
            /// use a value above 1, which places the view slightly past the target on the same arc.
            /// </summary>
            public bool Update(float deltaTime)
            {
                this.info.values.elapsedTime += deltaTime;

                var progress = this.GetProgress();
                this.SetProgress(progress);
                if (progress >= 1.0f)
                {
                    this.OnEnd();
                    return true;
                }

                return false;
            }

            public void ResetTrail()
            {
                this.bulletView.StartCoroutine(this.ResetTrailCoroutine());
            }

            /// <summary>
            /// Sets the trail's time to 0 until the end of the frame in which the reused view is
            /// placed, then restores its length.
            /// </summary>
            IEnumerator ResetTrailCoroutine()
            {
                var trailRenderer = this.bulletView.trailRenderer;
                if (trailRenderer == null) yield break;

                var trailTime = trailRenderer.time;
                trailRenderer.time = 0;
                yield return new WaitForEndOfFrame();
                trailRenderer.time = trailTime;
            }

            public int GetTargetId()
            {
                return this.info.values.unitId;
            }

            /// <summary>
            /// Clears the pools of both the source view and the spawned view, then drops both
            /// references, so the item is unusable afterward.
            /// </summary>
            public void OnUnload()
            {
                this.info.values.bulletView.ClearPool();
                this.bulletView.ClearPool();

                this.bulletView = null;
                this.info = null;
            }

            public void SetTowerCharge(PointsChargeTower towerChargeInfo)
            {
                this.info.towerChargeInfo = towerChargeInfo;
            }
        }

        private struct BlindStopInfo
        {
            public SkillElement element;
            public SkillUnitsFilter filter;
        }

        /// <summary>
        /// The order matters: binding the state creates info, the charge has to be set before Setup
        /// picks the bullet view, and SetupVisual needs the values that Setup writes. The charge is
        /// null when the point has no PointsChargeTower modificator.
        /// </summary>
        public void Fire(PointInfo point, Player owner, Unit attackingUnit, IBulletCustomTarget customTarget,
            Vector2 firePoint, float fireMetersPerSecond, Vector2 willAtPosition, float bulletGravity)
        {
            var bullet = PoolItem.Spawn<BulletItem>(Battle.current.parameters.pool.bullets);
            var towerCharge = point.GetFirstOrDefaultModificator<PointsChargeTower.Modificator>()?.info;
            
            bullet.Setup(battle.currentState.bullets.Spawn());
            bullet.SetTowerCharge(towerCharge);
            bullet.Setup(point, owner, attackingUnit, customTarget, firePoint, fireMetersPerSecond, willAtPosition, bulletGravity);
            bullet.SetupVisual();
            bullet.SetEnableState(true);

            items.Add(bullet);

            if (this.onFire != null) this.onFire();
        }

        /// <summary>
        /// Offers the unit to each tower in list order and stops at the first that accepts it.
        /// </summary>
        public void SetUnit(Unit unit)
        {
            var towers = this.battle.gameplay.GetTowers();
            for (int i = 0; i < towers.Count; ++i)
            {
                var p = towers[i];
                if (p.towerModule.SetTarget(unit) == true)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Rejects units flagged as in a blind spot; ResetBlindZones clears these flags after each
        /// targeting pass.
        /// </summary>
        bool TestUnit(Unit unit)
        {
            return unit.isInBlindSpot == false;
        }
        /// <summary>
        /// Empties every ring, then removes each point from all levels and has its tower module
        /// refresh its info.
        /// </summary>
        public void UpdateTowersRange()
        {
            int i;
            for (i = 0; i < this.levels.Count; ++i)
            {
                this.levels[i].Clean();
            }

            var points = Battle.current.gameplay.points;
            for (i = 0; i < points.Count; ++i)
            {
                this.Clean(points[i]);
                points[i].towerModule.UpdateInfo();
                
            }
        }

        /// <summary>
        /// Runs for each tower that is not blind, is idle and is not disabled. The first target its
        /// SetTarget accepts wins, in this order: enemy units, then destructible objects, then the
        /// fly bomb. Units are skipped if fake, allied, already targeted, in a blind spot, or
        /// carrying a throwBackSkill.
        /// </summary>
        private void UpdateTowers(float deltaTime)
        {
            var groupsList = this.battle.units.groups;
            var objectsList = this.battle.gameplay.destructibleObjects;

            // These locals hold the neutral player and the local player, as used below.
            Player bluePlayer = battle.players.neutral;
            Player redPlayer = battle.players.me;
            FlyBomb flyBomb = battle.environment.flyBomb;
            
            
            var towers = this.battle.gameplay.GetTowers();

            for (int i = 0, count = towers.Count; i < count; ++i)
            {
                var p = towers[i];
                var towerModule = p.towerModule;

                if (towerModule.isBlind == true) continue;

                if (towerModule.values.state != TowerModule.State.Idle || p.baseModule.values.isDisabled == true) continue;

                var isInTarget = false;

                var tower = towerModule.GetOwner();
                var group = groupsList.first;
                while (group != null)
                {
                    var groupNext = group;
                    group = group.next;

                    if (groupNext.isFake == true) continue;

                    if (this.battle.players.InAlliance(groupNext.owner, tower) == true)
                        continue;

                    var unit = groupNext.units.first;
                    while (unit != null)
                    {
                        var unitNext = unit;
                        unit = unit.next;
                        var u = unitNext;

                        // не стрелять по щиту Вора
                        if (u.throwBackSkill != null) continue;

                        if (u.targeted == true) continue;
                        if (this.TestUnit(u) == false) continue;

                        if (towerModule.SetTarget(u) == true)
                        {
                            isInTarget = true;
                            break;
                        }
                    }

                    if (isInTarget == true) break;
                }

                if (isInTarget == true) continue;

                // Neutral-owned towers only ever target units, never objects or the fly bomb.
                if (p.GetOwner() == bluePlayer) continue;

                var objectsCount = objectsList.Count;

                for (int j = 0; j < objectsCount; ++j)
                {
                    var obj = objectsList[j];
                    if (obj.isAbleForAttack == false) continue;

                    if (towerModule.SetTarget(obj) == false) continue;

                    isInTarget = true;
                    break;
                }

                if (isInTarget == true) continue;

                // Only towers owned by the local player may target the fly bomb. Once one does,
                // the pass goes on with the next tower.
                if (p.GetOwner() != redPlayer || flyBomb == null || flyBomb.isAbleForAttack == false) continue;

                if (towerModule.SetTarget(flyBomb) == false) continue;
                isInTarget = true;
                continue;
            }

        }

        /// <summary>
        /// level is 1-based and must be 1..4. The point is removed from the other levels first, so
        /// it keeps a ring in one level only.
        /// </summary>
        public void AddToDraw(PointInfo point, Vector2 position, float rangeX, float rangeY, int level)
        {
            this.Clean(point, level);
            this.levels[level - 1].Add(point, position, rangeX, rangeY);
        }

        public void Clean()
        {
            for (int i = 0; i < this.count; ++i)
            {
                this.levels[i].Clean();
            }
        }

        /// <summary>
        /// except is the 1-based level to keep; the default -1 matches no index, so the point
        /// leaves every level.
        /// </summary>
        public void Clean(PointInfo point, int except = -1)
        {
            for (int i = 0; i < this.count; ++i)
            {
                if (i == except - 1) continue;
                this.levels[i].Remove(point);
            }
        }

        /// <summary>
        /// Decrementing i after RemoveAt keeps the next bullet from being skipped. Blind-spot flags
        /// are cleared after targeting, so flags set between ticks apply to the next pass.
        /// </summary>
        public override void AdvanceTick(float deltaTime)
        {
            for (int i = 0; i < this.items.Count; ++i)
            {
                if (this.items[i].Update(deltaTime) == true)
                {
                    this.items.RemoveAt(i);
                    --i;
                }
            }

            this.UpdateTowers(deltaTime);

            this.ResetBlindZones();
        }

        private void ResetBlindZones()
        {
            var _groups = Battle.current.units.groups;
            for (var group = _groups.first; group != null; group = group.next)
            {
                var _units = group.units;
                for (var unit = _units.first; unit != null; unit = unit.next)
                {
                    unit.isInBlindSpot = false;
                }
            }
        }

        /// <summary>
        /// Per-frame drawing of every level's rings at the module's alpha.
        /// </summary>
        public override void Update(float deltaTime)
        {
            for (int i = 0; i < this.levels.Count; ++i)
            {
                this.levels[i].Update(deltaTime, this.alpha);
            }
        }

        /// <summary>
        /// Current bullets are destroyed with their values cleared, then one new, unpooled
        /// BulletItem is built per saved state still in flight. For example, elapsed 1.5 of flyTime
        /// 2 is restored, while 2 of 2 is skipped.
        /// </summary>
        public void RestoreBullets(IEnumerable<BattleState.Bullets.Bullet> bulletStates)
        {
            for (var i = 0; i < items.Count; i++)
            {
                items[i].Destroy(true);
            }

            items.Clear();

            foreach (var bulletState in bulletStates)
            {
                var rate = bulletState.values.elapsedTime / bulletState.values.flyTime;
                if (rate >= 1f) continue;

                var bullet = new BulletItem();
                bullet.Setup(bulletState);
                bullet.SetupVisual();

                items.Add(bullet);
            }
        }
    }
}
