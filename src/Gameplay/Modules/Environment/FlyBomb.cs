/*
 * Environment boss that waits idle for a random time, then flies one randomly chosen rally segment
 * with a sine wobble, dropping bombs, and goes idle again at the end. AdvanceTick drives it each
 * frame in a fixed order: idle countdown, flight, drop cooldown, then the bombs already dropped.
 * All of these share the flyState field. As a bullet target it loses one health per projectile hit
 * and stops acting once health reaches zero, while its bombs keep falling. It also lets shooters
 * predict its path through the same position function used for flight.
 */
namespace BRINOLIO.Gameplay.Modules.Environment
{
    using System;
    using System.Collections.Generic;
    using Database;
    using BRINOLIO.Gameplay.Scene;
    using UI.Gameplay.Gameplay;
    using UnityEngine;
    using UnityEngine.Extensions;
    using Random = BRINOLIO.Gameplay.Modules.Random;

    public class FlyBomb : BossBase, IBulletCustomTarget
    {
        private readonly Database.Map.MapEnvironmentModule.FlyBomb flyBombConfig;
        private FlyState _flyState = FlyState.Idle;
        private float idleTimer;
        private float flyTimer;
        private Vector2 startPosition;
        private Vector2 endPosition;
        private float rallyLenght;
        private float distance;
        private int droppedBombsCount;
        private FlyBombVisualiser flyBombVisualiser;
        private readonly List<Bomb> bombs = new List<Bomb>();
        private float dropCooldown;
        private Vector2 lastVelocity;
        private Vector2 lastPosition;
        private float flyHeight;
        private int health;
        private float timeToPass;
        private float? customTime;

        /// <summary>
        /// Setting the same state again does nothing; entering Fly resets the pass timer, distance
        /// and drop count so each pass starts from zero.
        /// </summary>
        private FlyState flyState
        {
            get => _flyState;
            set
            {
                if (_flyState == value)
                {
                    return;
                }

                _flyState = value;
                if (value == FlyState.Fly)
                {
                    distance = 0;
                    flyTimer = 0;
                    droppedBombsCount = 0;
                }
            }
        }

        public FlyBomb(Module module, GameplayComponent root, Database.Map.MapEnvironmentModule.FlyBomb flyBombConfig) : base(module, root)
        {
            this.flyBombConfig = flyBombConfig;
            health = flyBombConfig.health;
            // Runs before any visualiser exists, which is why StartIldeState checks it for null;
            // it only rolls the first idle duration.
            StartIldeState();
        }

        public bool isAbleForAttack => health > 0;

        public Vector2 towerShift { get; private set; }
        public bool isNeedInPrediction => true;
        public Vector2 velocity { get; private set; }

        public override void AdvanceTick(float deltaTime)
        {
            base.AdvanceTick(deltaTime);
            // UpdateIdle can switch to Fly, and UpdateFly then runs in the same tick, so a pass
            // begins moving on the tick the idle timer expires.
            UpdateIdle(deltaTime);
            UpdateFly(deltaTime);
            UpdateBombCooldown(deltaTime);
            UpdateBombs(deltaTime);
        }

        private void StartIldeState()
        {
            flyState = FlyState.Idle;
            if (flyBombVisualiser != null)
            {
                flyBombVisualiser.SetVisible(false);
            }

            idleTimer = Random.GetFloat(flyBombConfig.minIdleDuration, flyBombConfig.maxIdleDuration);
        }

        private void Kill()
        {
            flyState = FlyState.Killed;
            if (flyBombVisualiser != null)
            {
                flyBombVisualiser.SetVisible(false);
            }
        }

        private void StartFlyState()
        {
            // flyBombVisualiser is used without a null check below, so InitVisualizer must have
            // run before the first idle timer runs out.
            flyState = FlyState.Fly;
            var rallyPoints = flyBombConfig.rallyPoints;
            if (rallyPoints == null || rallyPoints.Length <= 0)
            {
                // With no rally points the boss falls straight back to idle and tries again after
                // a new random wait.
                StartIldeState();
                return;
            }

            flyHeight = Random.GetFloat(flyBombConfig.minDropBombHeight, flyBombConfig.maxDropBombHeight);
            flyBombVisualiser.SetVisible(true);
            var rallyPoint = rallyPoints[Random.GetInt(0, rallyPoints.Length)];
            // The whole segment is lifted by the random height, and towerShift exposes that lift
            // to targeting code.
            towerShift = new Vector2(0, flyHeight);
            startPosition = rallyPoint.start + towerShift;
            endPosition = rallyPoint.end + towerShift;
            droppedBombsCount = 0;

            var rally = endPosition - startPosition;
            rallyLenght = rally.magnitude;
            velocity = flyBombConfig.flyVelocity * rally.normalized;
            // For example, a segment of length 10 at flyVelocity 2 gives timeToPass 5 seconds.
            timeToPass = rallyLenght / flyBombConfig.flyVelocity;

            flyBombVisualiser.SetDirection(rally);
            flyBombVisualiser.ChangePosition(startPosition);
            lastPosition = startPosition;
            InitDropCooldown();
        }

        private void UpdateIdle(float deltaTime)
        {
            if (flyState != FlyState.Idle)
            {
                return;
            }

            idleTimer -= deltaTime;
            if (idleTimer > 0)
            {
                return;
            }

            StartFlyState();
        }

        private Vector2 GetPositionForTime(float time)
        {
            // Progress along the segment is clamped, so after timeToPass the base point stays at
            // endPosition while the wobble below keeps using the unclamped time.
            var t = Mathf.Clamp(time, 0, timeToPass) / timeToPass;
            var position = Vector2.Lerp(startPosition, endPosition, t);

            var amplitude = flyBombConfig.amplitude;
            var cycles = flyBombConfig.frequency;

            // Each axis oscillates on its own: with frequency (0.5, 1) at time 0.25 the angles are
            // (π/4, π/2), giving a shift of (0.707, 1) scaled per axis by amplitude.
            cycles *= 2 * Mathf.PI * time;
            var shift = new Vector2(Mathf.Sin(cycles.x), Mathf.Sin(cycles.y));
            shift.Scale(amplitude);
            position += shift;
            return position;
        }
        
        private void UpdateFly(float deltaTime)
        {
            if (flyState != FlyState.Fly)
            {
                return;
            }

            flyTimer += deltaTime;
            // The pass ends when flyTimer * flyVelocity reaches the segment length, which is the
            // same moment flyTimer reaches timeToPass.
            distance = flyTimer * flyBombConfig.flyVelocity;


            var newPosition = GetPositionForTime(flyTimer);

            flyBombVisualiser.ChangePosition(newPosition);
            // lastVelocity is a finite-difference velocity that includes the wobble; dropped bombs
            // inherit it.
            lastVelocity = (newPosition - lastPosition) / deltaTime;
            lastPosition = newPosition;
            
            if (distance < rallyLenght)
            {
                return;
            }

            StartIldeState();
        }
        
        public override void InitVisualizer()
        {
            base.InitVisualizer();
            if (flyBombVisualiser != null)
            {
                flyBombVisualiser.Recycle();
            }

            var battleTranform = Battle.current.GetRoot().transform;

            // Pools hold one flyer and two bombs under the battle root; the spawned flyer is then
            // hidden again and given a fresh idle timer.
            flyBombConfig.visualiser.CreatePool(1, battleTranform);
            flyBombConfig.visualiser.bomb.CreatePool(2, battleTranform);
            flyBombVisualiser = flyBombConfig.visualiser.Spawn();
            flyBombVisualiser.SetParent(root, true, true);
            flyBombVisualiser.SetTransformAs(flyBombConfig.visualiser);
            StartIldeState();
        }

        private void UpdateBombCooldown(float deltaTime)
        {
            if (flyState != FlyState.Fly)
            {
                return;
            }

            // A cooldown at or below zero means InitDropCooldown refused to set a new one, so no
            // more bombs drop on this pass.
            if (dropCooldown <= 0)
            {
                return;
            }
            dropCooldown -= deltaTime;

            if (dropCooldown > 0)
            {
                return;
            }
            DropBomb();
            InitDropCooldown();
        }

        private void InitDropCooldown()
        {
            // A negative maxBombsByPass means no limit; with a limit of 3, the third drop makes
            // the count 3 and no new cooldown starts.
            if (flyBombConfig.maxBombsByPass >= 0 && droppedBombsCount >= flyBombConfig.maxBombsByPass)
            {
                return;
            }
            dropCooldown = Random.GetFloat(flyBombConfig.minDropBombPeriod, flyBombConfig.maxDropBombPeriod);
        }

        private void DropBomb()
        {
            if (flyBombVisualiser == null)
            {
                return;
            }

            
            var bomb = flyBombConfig.visualiser.bomb.Spawn(flyBombVisualiser.BombDropperPosition);
            // The dropper position is a Vector3 that converts to Vector2 here, so the bomb starts
            // at its x and y.
            bomb.InitConfig(flyBombConfig, lastVelocity, flyBombVisualiser.BombDropperPosition);
            bombs.Add(bomb);
            droppedBombsCount++;
        }

        private void UpdateBombs(float deltaTime)
        {
            for ( int i = 0; i < bombs.Count; i++)
            {
                bombs[i].AdvanceTick(deltaTime);
            }
            
            // Exploded bombs have already recycled themselves, so here they are only removed from
            // the list.
            bombs.RemoveAll(x => x.isExploded == true);
        }

        public void OnProjectileAttack(Vector2 position)
        {
            // The hit position is ignored; each hit costs exactly one health, and hits after death
            // keep lowering it while isAbleForAttack stays false.
            health --;
            if (health <= 0)
            {
                Kill();
            }
        }


        public Vector2 GetPosition()
        {
            // Returns the last position computed in UpdateFly, or the start point if no flight
            // tick has run yet this pass.
            return lastPosition;
        }

        public Vector2 GetRangePosition()
        {
            return GetPosition();
        }
        
        public bool IsWillBeAbleInTime(float t)
        {
            // True only if more than t seconds of the current pass remain: with timeToPass 5 and
            // flyTimer 3.5, t = 1 gives true and t = 2 gives false.
            return timeToPass - flyTimer > t;
        }

        public Vector2 GetPositionForTimeFromNow(float t)
        {
            return GetPositionForTime(flyTimer + t); 
        }

        public void SetCustomTimeToBullet(float time)
        {
            // Once set, the value is kept, since nothing in this class clears customTime.
            customTime = time;
        }

        public bool GetCustomTimeToBullet(out float time)
        {
            if (customTime.HasValue)
            {
                time = customTime.Value;
                return true;
            }

            time = 0;
            return false;
        }

        public override void OnUnload()
        {
            // Both pools are cleared before the live flyer is recycled.
            flyBombConfig.visualiser.ClearPool();
            flyBombConfig.visualiser.bomb.ClearPool();
            flyBombVisualiser.Recycle();
            base.OnUnload();
        }

        public enum FlyState
        {
            Idle,
            Fly,
            Killed,
        }
    }
}
