/*
 * Moves one battle unit along a route spline, applies its skill effects (freeze, invisibility,
 * magnet, throw-back, short way, charge) and each tick sends its body, weapon, shadow and effect
 * sprites to the module's renderer. All per-unit simulation state lives in the nested Values
 * object, and the Unit properties forward to it, so a whole state can be copied with CopyFrom or
 * handed in through Init. Init runs SetupSprites, which caches size parameters, route length, the
 * owner's sprite tables and halo rects. After that, Move is called every tick and returns true
 * when the unit reaches the end of its route or its magnet completes. GetPositionInTime,
 * GetPositionWithTime and IsValidAfterTime predict where the unit will be, using the speed factors
 * that Move applies. Kill gives the unit back to its group and updates the owner's statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.EnergySkills.Modificators;
using ModificatorBase = BRINOLIO.Database.EnergySkills.Modificators.ModificatorBase;
using static BRINOLIO.Database.EnergySkills.Modificators.Magnet;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Environment;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using static BRINOLIO.SpriteRender.Utilities;
using UnityEngine;
using AudioManager = BRINOLIO.Managers.AudioManager;
using EnergySkills = BRINOLIO.Database.EnergySkills;
using Sprite = BRINOLIO.SpriteRender.Utilities;

namespace BRINOLIO.Gameplay.Modules.Units
{
    /// <summary>
    /// Combines forwarding properties over Values with cached rendering data (sizes, sprite tables,
    /// halo rects) that SetupSprites, ChangeOwnerTo and AddHalo rebuild from the current owner.
    /// </summary>
    public class Unit : Extensions.IntrusiveList<Unit>.Item, BRINOLIO.Database.Skills.IModifiable
    {
        /// <summary>
        /// Holds every piece of mutable per-unit state in one object, so it can be copied wholesale
        /// with CopyFrom or passed to Init; the Unit properties read and write these fields and
        /// store none of them themselves.
        /// </summary>
        public class Values : Extensions.IntrusiveList<Values>.Item
        {
            public int uniqueId;
            public float attackCoefficient = 1f;
            public float speedCoefficient = 1f;
            public float areaSpeedCoefficient = 1f;
            /// <summary>
            /// Seconds of freeze left. While it is above zero, Move does not advance the unit and
            /// counts it down; when it reaches zero, Move decrements negativeSkillsCount and
            /// removes the Freeze halo.
            /// </summary>
            public float freezeTimer;
            public int lastReverseSkillId = -1;
            public float scaleFactor = 1f;
            public Vector2 position;
            public Vector2 prevPosition;
            public EnergySkills.SkillItem plagueSkillItem;
            public Modules.Routes.Module.Route route;
            /// <summary>
            /// Passed to the spline's InterpolateByDistance together with direction to pick the
            /// lane position.
            /// </summary>
            public short splineIndex;
            /// <summary>
            /// Chooses which end of the route the unit starts from; Reverse flips it and mirrors
            /// currentDistance to match.
            /// </summary>
            public bool direction;
            /// <summary>
            /// Distance travelled from the starting end in the current direction: 0 at spawn, and
            /// routeLength or more means the unit has arrived.
            /// </summary>
            public float currentDistance;
            public bool targeted;
            /// <summary>
            /// Counts down in Move; compared with the invisibility skill's fadein and fadeout
            /// durations to decide visibility and alpha.
            /// </summary>
            public float invisibleTimer = -1;
            public int betrayalGardenSkillId = -1;
            public bool isDetectedByEnemyTower;
            /// <summary>
            /// Speed is divided by this, and Move resets it to 1 after each successful step, so a
            /// slowdown has to be applied again every tick to keep working.
            /// </summary>
            public float skillSlowdownCoefficient = 1f;
            public int weapon;
            public int newWeapon;
            public bool needDowngrade;
            public bool needUpgrade;
            public bool upgrading;
            public float animationTimer;
            public float downgradeTimer;
            public float routeLength;
            public Player originOwner;
            public int positiveSkillsCount;
            public int negativeSkillsCount;
            public bool isInBlindSpot;
            /// <summary>
            /// Speed is multiplied by this, and like skillSlowdownCoefficient it is reset to 1
            /// after every step.
            /// </summary>
            public float blindSpotSpeedCoefficient = 1f;
            public BRINOLIO.Database.Map.ZoneType zone;
            /// <summary>
            /// For ground units Move recomputes this from the map zones at the new position on
            /// every tick; flying units always get 1.
            /// </summary>
            public float zoneSlowdownCoefficient = 1f;
            public EnergySkills.Modificators.UnitsCharge chargeInfo;
            public float shootTimer;
            public long spawnTick;
            public EnergySkills.Modificators.UnitsInvisibility invisibilitySkill;
            public bool showTarget;
            public bool isDisarmed;
            public PointsShortWay shortWay;
            public BRINOLIO.Gameplay.Modules.Environment.Toad boss;
            /// <summary>
            /// One effect per SkillEffectInfo offset slot; None marks an empty slot, and Move draws
            /// only the Bottom slot and one aura slot.
            /// </summary>
            public SkillEffectInfo.EffectType[] skillEffect = new SkillEffectInfo.EffectType[SkillEffectInfo.OffsetsCount];
            public MagnetInfo magnetInfo;
            public EnergySkills.Modificators.UnitsThrowBack throwBackSkill;
            public float throwBackTimer;
            public SkillModificators<UnitModificatorBase> skills = new SkillModificators<UnitModificatorBase>();

            /// <summary>
            /// Copies field by field. Reference fields such as route, chargeInfo, boss and
            /// originOwner are assigned directly, so both Values then point to the same objects.
            /// </summary>
            public void CopyFrom(Values values)
            {
                uniqueId = values.uniqueId;

                // Effects
                attackCoefficient = values.attackCoefficient;
                speedCoefficient = values.speedCoefficient;
                areaSpeedCoefficient = values.areaSpeedCoefficient;
                freezeTimer = values.freezeTimer;
                lastReverseSkillId = values.lastReverseSkillId;
                scaleFactor = values.scaleFactor;

                // Variables
                position = values.position;
                prevPosition = values.prevPosition;
                plagueSkillItem = values.plagueSkillItem;
                route = values.route;
                splineIndex = values.splineIndex;
                direction = values.direction;
                currentDistance = values.currentDistance;
                targeted = values.targeted;
                invisibleTimer = values.invisibleTimer;
                invisibilitySkill = values.invisibilitySkill;
                isDetectedByEnemyTower = values.isDetectedByEnemyTower;
                weapon = values.weapon;
                newWeapon = values.newWeapon;
                needDowngrade = values.needDowngrade;
                needUpgrade = values.needUpgrade;
                upgrading = values.upgrading;
                animationTimer = values.animationTimer;
                downgradeTimer = values.downgradeTimer;
                routeLength = values.routeLength;
                originOwner = values.originOwner;
                betrayalGardenSkillId = values.betrayalGardenSkillId;
                skillSlowdownCoefficient = values.skillSlowdownCoefficient;
                positiveSkillsCount = values.positiveSkillsCount;
                negativeSkillsCount = values.negativeSkillsCount;
                zone = values.zone;
                zoneSlowdownCoefficient = values.zoneSlowdownCoefficient;
                isInBlindSpot = values.isInBlindSpot;
                blindSpotSpeedCoefficient = values.blindSpotSpeedCoefficient;
                boss = values.boss;
                chargeInfo = values.chargeInfo;
                shootTimer = values.shootTimer;
                spawnTick = values.spawnTick;
                showTarget = values.showTarget;
                isDisarmed = values.isDisarmed;
                throwBackSkill = values.throwBackSkill;
                throwBackTimer = values.throwBackTimer;
                shortWay = values.shortWay;

                // ToArray makes a separate array, so changing halo slots on one copy does not
                // change the other.
                skillEffect = values.skillEffect.ToArray();
                skills.CopyFrom(values.skills);

                MagnetInfo.CopyFrom(ref magnetInfo, values.magnetInfo);
            }

            /// <summary>
            /// Passes null into the magnet slot through MagnetInfo.MoveFrom, the same call the
            /// magnetInfo property setter uses.
            /// </summary>
            public void OnDeallocate()
            {
                MagnetInfo.MoveFrom(ref magnetInfo, null);
            }
        }

        /// <summary>
        /// Every forwarding property dereferences this, so it has to be assigned before the unit is
        /// initialised for a route, moved or drawn.
        /// </summary>
        public Values values;

        /// <summary>
        /// Cached from the battle's unit parameters in SetupSprites; Move and CalcHeight read them
        /// on every tick.
        /// </summary>
        float unitSize;
        float flySize;
        float weaponSize;
        float flyHeight;
        AnimationCurve takeOffCurve;
        float takeOffDistance;

        /// <summary>
        /// Sprite tables indexed by the orientation (chunkIndex) that the spline returns;
        /// ChangeOwnerTo rebuilds them from the owner's UnitInfo.
        /// </summary>
        Sprite.Rect[] unitSpritesDowngrading;
        Sprite.Rect[] unitSprites;
        Sprite.Rect[] unitShadows;
        Sprite.Rect[] fly1Sprites;
        Sprite.Rect[] fly2Sprites;
        Sprite.Rect[] unitWeapons;
        /// <summary>
        /// Z offset added to the weapon sprite: +0.01 for items marked backward and -0.01
        /// otherwise.
        /// </summary>
        float[] unitWeaponsOrder;
        Vector2[] unitWeaponsOffset;

        /// <summary>
        /// Spline progress saved by the last Move; GetPosition reuses it for its interpolation.
        /// </summary>
        float progress;

        [NonSerialized]
        [HideInInspector]
        Module module;

        /// <summary>
        /// Set in ChangeOwnerTo. Downgrade, ApplyAnimation and GetShadowSize read it, so the unit
        /// must have been given an owner first.
        /// </summary>
        UnitInfo info;

        /// <summary>
        /// Halo rects indexed as [effect offset][orientation]; AddHalo fills them, and there are
        /// separate tables for the two alternating flight frames.
        /// </summary>
        readonly Sprite.Rect[][] skillEffectRects = new Sprite.Rect[SkillEffectInfo.OffsetsCount][];
        readonly Sprite.Rect[][] skillFlyEffectRects1 = new Sprite.Rect[SkillEffectInfo.OffsetsCount][];
        readonly Sprite.Rect[][] skillFlyEffectRects2 = new Sprite.Rect[SkillEffectInfo.OffsetsCount][];

        /// <summary>
        /// Number of SpriteShifts values, which is five.
        /// </summary>
        static public readonly ushort spriteShiftsCount = (ushort)Enum.GetValues(typeof(SpriteShifts)).Length;
        /// <summary>
        /// Labels which layer of the unit each Draw_INTERNAL call draws.
        /// </summary>
        public enum SpriteShifts: uint
        {
            Unit,
            Weapon,
            Shadow,
            BottomEffect,
            TopEffect
        }

        #region Properties
        public int uniqueId { get { return values.uniqueId; } set { values.uniqueId = value; } }

        public Vector2 position { get { return values.position; } set { values.position = value; } }

        public Vector2 prevPosition { get { return values.prevPosition; } set { values.prevPosition = value; } }

        public float attackCoefficient { get { return values.attackCoefficient; } set { values.attackCoefficient = value; } }

        public float speedCoefficient { get { return values.speedCoefficient; } set { values.speedCoefficient = value; } }

        public float areaSpeedCoefficient
        {
            get
            {
                return values.areaSpeedCoefficient;
            }
            set
            {
                values.areaSpeedCoefficient = value;
            }
        }

        public float freezeTimer { get { return values.freezeTimer; } set { values.freezeTimer = value; } }

        public int lastReverseSkillId { get { return values.lastReverseSkillId; } set { values.lastReverseSkillId = value; } }

        public float scaleFactor { get { return values.scaleFactor; } set { values.scaleFactor = value; } }

        public EnergySkills.SkillItem plagueSkillItem { get { return values.plagueSkillItem; } set { values.plagueSkillItem = value; } }
        /// <summary>
        /// True whenever a plague skill item is attached; Disarm clears it.
        /// </summary>
        public bool plague { get { return plagueSkillItem != null; } }

        public Modules.Routes.Module.Route route { get { return values.route; } set { values.route = value; } }

        public short splineIndex { get { return values.splineIndex; } set { values.splineIndex = value; } }

        public bool direction { get { return values.direction; } set { values.direction = value; } }

        public float currentDistance { get { return values.currentDistance; } set { values.currentDistance = value; } }

        /// <summary>
        /// Taken from the group on every read, so it follows the group's current owner and is null
        /// while the unit has no group.
        /// </summary>
        public Player owner
        {
            get
            {
                if (group == null)
                    return null;
                return group.owner;
            }
        }

        public Player originOwner
        {
            get
            {
                return values.originOwner;
            }
            private set
            {
                values.originOwner = value;
            }
        }

        public int betrayalGardenSkillId { get { return values.betrayalGardenSkillId; } set { values.betrayalGardenSkillId = value; } }

        public float skillSlowdownCoefficient { get { return values.skillSlowdownCoefficient; } set { values.skillSlowdownCoefficient = value; } }

        /// <summary>
        /// Also reads true while a magnet is attached, whatever the stored flag says; setting it
        /// false does not clear that.
        /// </summary>
        public bool targeted { get { return values.targeted || magnetInfo != null; } set { values.targeted = value; } }

        public float invisibleTimer
        {
            get
            {
                return values.invisibleTimer;
            }
            set
            {
                values.invisibleTimer = value;
            }
        }

        /// <summary>
        /// True only after the timer passes fadeinDuration. With SetInvisible(3, skill) and
        /// fadeinDuration 0.5, it is true for the first 2.5 seconds while the timer counts down
        /// from 3 to 0.5.
        /// </summary>
        public bool invisible
        {
            get
            {
                return invisibilitySkill != null && values.invisibleTimer > invisibilitySkill.fadeinDuration;
            }
        }

        public int weapon { get { return values.weapon; } set { values.weapon = value; } }

        public int newWeapon { get { return values.newWeapon; } set { values.newWeapon = value; } }

        /// <summary>
        /// Reads false while the unit is frozen, but the stored flag is kept and shows again when
        /// the freeze ends; needUpgrade works the same way.
        /// </summary>
        public bool needDowngrade { get { return values.needDowngrade && freezeTimer <= 0; } set { values.needDowngrade = value; } }

        public bool needUpgrade { get { return values.needUpgrade && freezeTimer <= 0; } set { values.needUpgrade = value; } }

        public bool upgrading { get { return values.upgrading; } set { values.upgrading = value; } }

        public float animationTimer { get { return values.animationTimer; } set { values.animationTimer = value; } }

        /// <summary>
        /// Reads 0 while disarmed, so GetUnitSprites never picks the downgrading sprites for a
        /// disarmed unit.
        /// </summary>
        public float downgradeTimer { get { return isDisarmed ? 0 : values.downgradeTimer; } set { values.downgradeTimer = value; } }

        public float routeLength { get { return values.routeLength; } private set { values.routeLength = value; } }

        public UnitGroup group { get; private set; }

        public int positiveSkillsCount { get { return values.positiveSkillsCount; } set { values.positiveSkillsCount = value; } }

        public int negativeSkillsCount { get { return values.negativeSkillsCount; } set { values.negativeSkillsCount = value; } }

        public EnergySkills.Modificators.UnitsInvisibility invisibilitySkill
        {
            get
            {
                return values.invisibilitySkill;
            }
            set
            {
                values.invisibilitySkill = value;
            }
        }

        /// <summary>
        /// Needs a group; reads group.isFake directly.
        /// </summary>
        public bool isFake
        {
            get
            {
                return group.isFake;
            }
        }

        public SkillEffectInfo.EffectType[] skillEffect
        {
            get
            {
                return values.skillEffect;
            }
            set
            {
                values.skillEffect = value;
            }
        }

        public SkillModificators<UnitModificatorBase> skills
        {
            get
            {
                return values.skills;
            }
            set
            {
                values.skills = value;
            }
        }

        public bool isDetectedByEnemyTower { get { return values.isDetectedByEnemyTower; } set { values.isDetectedByEnemyTower = value; } }

        public BRINOLIO.Database.Map.ZoneType zone { get { return values.zone; } private set { values.zone = value; } }

        public float zoneSlowdownCoefficient { get { return values.zoneSlowdownCoefficient; } private set { values.zoneSlowdownCoefficient = value; } }

        public bool isInBlindSpot { get { return values.isInBlindSpot; } set { values.isInBlindSpot = value; } }

        public bool showTarget { get { return values.showTarget; } set { values.showTarget = value; } }

        public float blindSpotSpeedCoefficient { get { return values.blindSpotSpeedCoefficient; } set { values.blindSpotSpeedCoefficient = value; } }

        public EnergySkills.Modificators.UnitsCharge chargeInfo
        {
            get
            {
                return values.chargeInfo;
            }
            set
            {
                values.chargeInfo = value;
            }
        }

        public float shootTimer
        {
            get
            {
                return values.shootTimer;
            }
            set
            {
                values.shootTimer = value;
            }
        }

        public long spawnTick
        {
            get
            {
                return values.spawnTick;
            }
            set
            {
                values.spawnTick = value;
            }
        }

        public bool isDisarmed
        {
            get
            {
                return values.isDisarmed;
            }
            set
            {
                values.isDisarmed = value;
            }
        }

        /// <summary>
        /// GetSpeed returns 0 while frozen, so this float division then gives positive infinity, or
        /// NaN if no distance is left.
        /// </summary>
        public float timeToPoint
        {
            get
            {
                return distanceToPoint / GetSpeed();
            }
        }

        /// <summary>
        /// Distance still to go before arrival; it is negative once the unit has run past
        /// routeLength.
        /// </summary>
        public float distanceToPoint
        {
            get
            {
                return routeLength - currentDistance;
            }
        }

        /// <summary>
        /// The setter goes through MagnetInfo.MoveFrom rather than a plain assignment, the same
        /// path OnDeallocate uses.
        /// </summary>
        public MagnetInfo magnetInfo
        {
            get
            {
                return values.magnetInfo;
            }
            set
            {
                MagnetInfo.MoveFrom(ref values.magnetInfo, value);
            }
        }

        public EnergySkills.Modificators.UnitsThrowBack throwBackSkill
        {
            get
            {
                return values.throwBackSkill;
            }
            set
            {
                values.throwBackSkill = value;
            }
        }

        public float throwBackTimer
        {
            get
            {
                return values.throwBackTimer;
            }
            set
            {
                values.throwBackTimer = value;
            }
        }

        public PointsShortWay shortWay
        {
            get
            {
                return values.shortWay;
            }
            set
            {
                values.shortWay = value;
            }
        }

        /// <summary>
        /// Assigning a boss also marks the unit targeted; assigning null leaves the targeted flag
        /// as it was.
        /// </summary>
        public Modules.Environment.Toad boss
        {
            get
            {
                return values.boss;
            }
            set
            {
                values.boss = value;

                if (value != null)
                    targeted = true;
            }
        }
        #endregion

        #region Unit interface

        /// <summary>
        /// Registers with WeakReferenceInfo; values is still unset, so it has to be provided, for
        /// example through Init, before the unit is used.
        /// </summary>
        public Unit() { WeakReferenceInfo.Register(this); }
        /// <summary>
        /// Binds the module and builds the cached sizes and halos at once; with no group yet, owner
        /// is null and ChangeOwnerTo leaves the sprite tables untouched.
        /// </summary>
        public Unit (Module module, ushort index, ushort id)
            : this()
        {
            this.module = module;
            WeakReferenceInfo.Register(this);
            SetupSprites();
        }
        /// <summary>
        /// Rebinds module and group and replaces the state only when a Values object is given;
        /// otherwise the existing state is kept. SetupSprites then reloads sprites for the group's
        /// owner and re-resolves halos from the skillEffect slots.
        /// </summary>
        public void Init(Module module, UnitGroup group, Values values = null)
        {
            this.module = module;
            this.group = group;

            if (values != null)
                this.values = values;

            SetupSprites();
        }

        /// <summary>
        /// Resets the unit for a fresh trip along route from the end chosen by direction. The group
        /// has to be assigned first, because originOwner and weapon are read through it.
        /// </summary>
        public void Init (Module module, UnitGroup group, Modules.Routes.Module.Route route, short splineIndex, bool direction, Player owner)
        {
            this.module = module;
            this.group = group;

            // owner reads group.owner, so this depends on the group assignment just above.
            originOwner = this.owner;

            // The starting weapon comes from the base module of the group's source point;
            // newWeapon matches it, so no upgrade or downgrade is pending.
            weapon = group.fromPoint.baseModule.weapon;

            newWeapon = weapon;

            needDowngrade = false;
            needUpgrade = false;
            upgrading = false;
            animationTimer = 0;

            attackCoefficient = 1;
            speedCoefficient = 1;
            isInBlindSpot = false;
            showTarget = false;
            blindSpotSpeedCoefficient = 1;
            scaleFactor = 1;
            plagueSkillItem = null;

            // Passes this unit so the skill container can act on it while clearing.
            skills.Clear(this);

            targeted = false;

            invisibleTimer = 0;
            invisibilitySkill = null;

            this.route = route;
            this.splineIndex = splineIndex;
            this.direction = direction;
            currentDistance = 0;

            // Start position is the route end that direction selects; both position and
            // prevPosition are set there, so the first wind calculation in Move sees no
            // displacement.
            Vector2 startPosition = route.GetFrom (direction).GetPosition();
            prevPosition = startPosition;
            position = startPosition;

            boss = null;

            // Clearing every slot before SetupSprites means RestoreHalo finds only None and loads
            // no halos for the new trip.
            for(int index = 0; index < skillEffect.Length; index++)
                skillEffect [index] = SkillEffectInfo.EffectType.None;
            
            chargeInfo = null;
            shootTimer = 0;

            // GetUnitSprites alternates flight frames by how many ticks have passed since this
            // value.
            spawnTick = Battle.current.GetTick ();

            SetupSprites();
        }
        /// <summary>
        /// Order matters: battle parameters first, then route length (only when a route is set),
        /// then the owner's sprite tables and weapon, and halos last, because AddHalo reads the
        /// owner's effect info.
        /// </summary>
        public void SetupSprites ()
        {
            Battle battle = module.GetBattle ();
            BattleParametersInfo parameters = battle.parameters;

            BattleParametersInfo.Units _battleParameters = parameters.units;

            unitSize = _battleParameters.unitSize;
            flySize = _battleParameters.flyUnitSize;
            weaponSize = _battleParameters.weaponSize;
            flyHeight = _battleParameters.flyHeight;
            takeOffCurve = _battleParameters.takeOffCurve;
            takeOffDistance = _battleParameters.takeOffDistance;

            if (route != null)
                routeLength = route.GetLength ();

            // Reloads the sprite tables for whichever player owns the group now.
            ChangeOwnerTo (owner);

            // Re-resolves halo rects for slots already filled, for example after a copied Values
            // is passed to Init.
            RestoreHalo ();
        }

        public int GetGroupId () { return group.uniqueId; }

        /// <summary>
        /// Mirrors the travelled distance so the unit stays in place while heading back: with
        /// routeLength 100 and currentDistance 30, it becomes 70 in the opposite direction.
        /// </summary>
        public void Reverse ()
        {
            currentDistance = routeLength - currentDistance;
            direction = !direction;
        }

        /// <summary>
        /// Does nothing for a null argument. Otherwise it reloads the body, downgrading, shadow and
        /// flight tables from the group owner's UnitInfo and rebuilds the weapon sprites.
        /// </summary>
        public void ChangeOwnerTo(Player newOwner)
        {
            if (newOwner == null)
                return;

            info = owner.GetUnitInfo ();

            // Skeleton groups always use skeleton rects; otherwise disarmed units get the chicken
            // rects for body, downgrading and shadow, and everyone else gets the normal tables.
            unitSprites = group.isSkeleton ? info.GetSkeletonRects() : (isDisarmed ? info.GetChickenRects() : info.GetSpriteRects() );
            unitSpritesDowngrading = isDisarmed ? info.GetChickenRects() : info.GetSpriteRectsDowngrading ();
            unitShadows = isDisarmed ? info.GetChickenshadowRects() : info.GetShadowRects ();

            fly1Sprites = info.GetFly1Rects ();
            fly2Sprites = info.GetFly2Rects ();

            UpdateWeapon ();
        }

        /// <summary>
        /// Flying units alternate frames by tick parity. With spawnTick 10 at tick 13, the
        /// difference is 3, frame is 1, and fly2Sprites at flySize are returned. If either flight
        /// table is missing, the ground table with unitSize and frame 0 is used. Ground units show
        /// downgrading sprites only while downgradeTimer is positive and they are not frozen.
        /// </summary>
        Sprite.Rect[] GetUnitSprites(out float size, out int frame)
        {
            size = unitSize;
            frame = 0;

            if(route.isFlying)
            {
                if (fly1Sprites == null || fly2Sprites == null)
                    return unitSprites;

                Battle battle = Battle.current;
                long currentTick = battle.GetTick();

                long diffTick = currentTick - spawnTick;

                frame = (int)diffTick % 2;
                size = flySize;

                return (frame != 0) ? fly2Sprites : fly1Sprites;
            }

            return (downgradeTimer <= 0 || freezeTimer > 0) ? unitSprites : unitSpritesDowngrading;
        }

        Sprite.Rect[] GetShadowSprites()
        {
            return unitShadows;
        }

        /// <summary>
        /// Sets all three weapon arrays to null when the owner has no weapon info, the info has no
        /// items, or the unit is disarmed; Move checks for null before indexing them by
        /// orientation.
        /// </summary>
        public void UpdateWeapon ()
        {
            WeaponInfo weaponInfo = owner.GetWeaponInfo ();
            if (weaponInfo == null || weaponInfo.items.Length == 0 || isDisarmed)
            {
                unitWeapons = null;
                unitWeaponsOrder = null;
                unitWeaponsOffset = null;
                return;
            }

            WeaponInfo.Item[] weaponInfoItems = weaponInfo.items;

            unitWeapons = new Sprite.Rect[weaponInfoItems.Length];
            unitWeaponsOrder = new float[weaponInfoItems.Length];
            unitWeaponsOffset = new Vector2[weaponInfoItems.Length];

            for (int index = 0; index < weaponInfoItems.Length; index++)
            {
                Sprite.Rect Rect = unitWeapons[index] = weaponInfo.GetRect (index);
                Vector2 offset = unitWeaponsOffset[index] = weaponInfoItems[index].offset;
                unitWeaponsOrder [index] = weaponInfoItems[index].backward ? +0.01f : -0.01f;
            }
        }

        /// <summary>
        /// Runs AddHalo for each slot. AddHalo writes the effect into the slot given by the owner's
        /// SkillEffectInfo item, so an effect can move to the slot the current owner configures.
        /// </summary>
        public void RestoreHalo ()
        {
            for (int i = 0; i < skillEffect.Length; i++)
                AddHalo (skillEffect [i]);
        }

        /// <summary>
        /// Ignores None. For each effect item of the owner matching effectType, it stores the
        /// effect in that item's offset slot and fills the ground and both flight rect tables for
        /// every orientation, reallocating them only when their length differs. If no item matches,
        /// no slot is set.
        /// </summary>
        public void AddHalo (SkillEffectInfo.EffectType effectType)
        {
            if (effectType == SkillEffectInfo.EffectType.None)
                return;

            SkillEffectInfo info = owner.GetSkillEffectInfo ();

            for (int index = 0; index < info.skillItems.Length; index++)
            {
                SkillEffectInfo.SkillItem skillItem = info.skillItems [index];
                if (skillItem.effectType != effectType)
                    continue;
                
                int offset = (int)skillItem.offset;

                skillEffect [offset] = effectType;

                if (skillEffectRects [offset] == null || skillEffectRects [offset].Length != skillItem.items.Length)
                    skillEffectRects [offset] = new Sprite.Rect[skillItem.items.Length];

                if (skillFlyEffectRects1 [offset] == null || skillFlyEffectRects1 [offset].Length != skillItem.items.Length)
                    skillFlyEffectRects1 [offset] = new Sprite.Rect[skillItem.items.Length];

                if (skillFlyEffectRects2 [offset] == null || skillFlyEffectRects2 [offset].Length != skillItem.items.Length)
                    skillFlyEffectRects2 [offset] = new Sprite.Rect[skillItem.items.Length];
                    
                for (int orientation = 0; orientation < skillItem.items.Length; orientation++)
                {
                    // Disarmed units use the chicken variant for the ground halo; the flight halo
                    // rects have no such variant.
                    skillEffectRects [offset] [orientation] = isDisarmed ? info.GetchickenRect(index, orientation) : info.GetRect(index, orientation);
                    skillFlyEffectRects1 [offset] [orientation] = info.GetFlyRect1(index, orientation);
                    skillFlyEffectRects2 [offset] [orientation] = info.GetFlyRect2(index, orientation);
                }
            }
        }

        /// <summary>
        /// Clears every slot holding effectType and leaves the rect tables as they are; Move
        /// decides what to draw by the slots alone.
        /// </summary>
        public void RemoveHalo(SkillEffectInfo.EffectType effectType)
        {
            for (int i = 0; i < skillEffect.Length; i++)
            {
                if (skillEffect[i] != effectType)
                    continue;

                skillEffect[i] = SkillEffectInfo.EffectType.None;
            }
        }

        /// <summary>
        /// Clears every slot except those whose effect is in exclude. With exclude holding Freeze,
        /// a Freeze slot survives and all others become None.
        /// </summary>
        public void ResetAllHalo(List<SkillEffectInfo.EffectType> exclude = null)
        {
            for (int i = 0; i < skillEffect.Length; i++)
            {
                if (exclude != null && exclude.Contains(skillEffect[i]))
                    continue;

                skillEffect[i] = SkillEffectInfo.EffectType.None;
            }
        }

        void LoadFreezeEffect()
        {
        }

        /// <summary>
        /// True only when the unit is invisible, belongs to a team other than the local player's,
        /// and no enemy tower detected it this tick; units on the local player's team never count
        /// as fully invisible.
        /// </summary>
        public bool isFullyInvisible
        {
            get
            {
                if (!invisible)
                    return false;

                var battle = Battle.current;

                if (battle.players.me.team == owner.team)
                    return false;

                return !isDetectedByEnemyTower;
            }
        }
        #endregion

        #region Virtual
        /// <summary>
        /// Predicts the position after time seconds without changing any state. With freezeTimer 1
        /// and time 3, the unit travels for 2 seconds; if the freeze outlasts time, the current
        /// position is returned with true. It returns false with the current position when the
        /// predicted spline progress falls outside the open range (0, 1).
        /// </summary>
        public bool GetPositionInTime(float time, out Vector2 position, out BRINOLIO.Database.Map.ZoneType zone)
        {
            //Проверяем, не заморожен ли юнит и можем ли мы ожидать достаточно - если меньше то возвращаем текущую позицию

            zone = this.zone;
            if (freezeTimer > 0)
            {
                time -= freezeTimer;
                if (time <= 0)
                {
                    position = this.position;
                    return true;
                }                
            }

            //Получаем периоды замедлений, общая скорость, среднюю скорость юнитов
            float speed = speedCoefficient / skillSlowdownCoefficient / zoneSlowdownCoefficient * blindSpotSpeedCoefficient * group.groupSpeedCoefficient;

            // The parameter receives isDisarmed, since comparing with true is the same as
            // isDisarmed.
            float averageSpeed = speed * owner.GetUnitsSpeed(isDisarmed == true);

            // With averageSpeed 40 and time 2, the predicted distance is the current distance plus
            // 80.
            float speedTime = averageSpeed * time;
            float predictedDistance = currentDistance + speedTime;

            //Получаем возможный еще прогресс на текущем сплайне
            float splineProgressShift = route.spline.GetProgress(0, predictedDistance, direction);

            //Проверяем на невалидность
            if (splineProgressShift <= 0 || splineProgressShift >= 1)
            {
                position = this.position;
                return false;
            }

            int chunkIndex;
            float segmentSplineDistance;
            float splineDistance;

            // The spline point is scaled by the gameplay scale, and flying routes add the full
            // flyHeight with no take-off curve.
            float battleScale = module.GetBattle().GetRoot().GetGameplayScale();
            position = route.spline.InterpolateByDistance(predictedDistance, splineProgressShift, (int)splineIndex, direction, out segmentSplineDistance, out chunkIndex, out zone, out splineDistance) * battleScale;
            if (route.isFlying)
                position.y += flyHeight;

            return true;
        }

        /// <summary>
        /// Uses the distance to the nearer route end, so take-off and landing mirror each other.
        /// With routeLength 100, takeOffDistance 20 and currentDistance 10 or 90, overflow is 10,
        /// progress is 0.5 and the height is takeOffCurve(0.5) times flyHeight. From 20 to 80 the
        /// height is the full flyHeight.
        /// </summary>
        float CalcHeight ()
        {
            float middleDistance = routeLength * 0.5f;
            float overflow = Mathf.Abs (middleDistance - currentDistance);

            overflow = middleDistance - overflow; //Анимация начинается с начала маршрута, а не с его середины, поэтому отнимаем

            if (overflow >= takeOffDistance)
                return flyHeight;

            float progress = overflow / takeOffDistance;
            float height = takeOffCurve.Evaluate (progress);
            height *= flyHeight;

            return height;
        }

        /// <summary>
        /// Returns true once the attached magnet completes; Move then returns true immediately, so
        /// the unit neither moves nor draws that tick.
        /// </summary>
        public bool UpdateMagnet(float deltaTime)
        {
            if (magnetInfo == null)
                return false;

            magnetInfo.AdvanceTick(deltaTime);

            return magnetInfo.isComplete;
        }

        /// <summary>
        /// Clears invisibility, plague, freeze and speed modifiers and sets the given attack
        /// coefficient. After ResetAllHalo, ChangeOwnerTo reloads the chicken sprite tables and
        /// UpdateWeapon removes the weapon, because isDisarmed is already true.
        /// </summary>
        public void Disarm(float newAttackCoefficient=1f)
        {
            invisibleTimer = 0;
            invisibilitySkill = null;
            isDisarmed = true;
            plagueSkillItem = null;
            attackCoefficient = newAttackCoefficient;
            areaSpeedCoefficient = 1;
            speedCoefficient = 1;
            freezeTimer = 0;
            invisibleTimer = 0;

            ResetAllHalo ();
            ChangeOwnerTo (owner);
        }

        /// <summary>
        /// Runs one tick. It returns true when the unit reaches the end of its route or its magnet
        /// completes, and false otherwise, including when it is pushed behind the start or is fully
        /// invisible. The steps run in order: invisibility timer, magnet, skills, freeze or
        /// movement, position and zone, tower detection, alpha, drawing.
        /// </summary>
        public bool Move(float deltaTime, float distanceDelta, float unitSpeed)
        {
            // When the timer runs out, the invisibility skill is dropped, which ends both the
            // invisible flag and the alpha handling in DetectInvisibility.
            if (invisibleTimer > 0)
            {
                invisibleTimer -= deltaTime;
                if (invisibleTimer <= 0)
                    invisibilitySkill = null;
            }   

            // Magnet adjusts position silently
            if (UpdateMagnet(deltaTime))
                return true;

            // apply skills
            skills.AdvanceTick(this, deltaTime);

            // The area coefficient is used for this tick only and reset to 1 at once, so whatever
            // sets it has to do so again every tick.
            float targetSpeedCoefficient = speedCoefficient * areaSpeedCoefficient;
            areaSpeedCoefficient = 1f;
            
            //Если заморожен - пропускаем, иначе используем
            if (freezeTimer > 0)
            {
                freezeTimer -= deltaTime;
                if (freezeTimer <= 0) // if freezing is gone
                {
                    --negativeSkillsCount;
                    RemoveHalo(SkillEffectInfo.EffectType.Freeze);
                }

                // A zero coefficient also stops the ground animation, since ApplyAnimation gets
                // deltaTime times this, and it leaves this unit out of the group's time-to-target
                // figures.
                targetSpeedCoefficient = 0;
            }
            else if (magnetInfo == null)
            {
                //Получаем периоды замедлений, общая скорость, среднюю скорость юнитов и прогресс вдоль пути
                float oldDistance = currentDistance;

                // With a target coefficient of 1, skill slowdown 2 and zone, blind spot and group
                // factors at 1, speed is 0.5.
                float speed = targetSpeedCoefficient / skillSlowdownCoefficient / zoneSlowdownCoefficient * blindSpotSpeedCoefficient * group.groupSpeedCoefficient;

                // A disarmed unit's speed is divided by the owner's speedPercent; a speedPercent
                // of 0.5 doubles it.
                if (isDisarmed && owner.speedPercent > 0)
                    speed /= owner.speedPercent;

                // Throw-back reverses the speed and scales it by timeBack/duration: speed 0.5,
                // timeBack 1 and duration 2 give -0.25. Wind from the environment is added only
                // when no throw-back is active.
                if(throwBackSkill != null)
                {
                    speed = -speed*(throwBackSkill.timeBack / throwBackSkill.duration);
                    throwBackTimer -= deltaTime;

                    if (throwBackTimer <= 0)
                        throwBackSkill = null;
                } else
                    currentDistance += Battle.current.environment.GetWindMultiplier(this.position - prevPosition) * deltaTime;

                // distanceDelta is the caller's base distance for this tick, scaled by the
                // combined speed factor.
                currentDistance += distanceDelta * speed;

                // Only a crossing during this tick triggers the jump. With routeLength 100 and
                // shortWay.distance 30, passing 30 moves the unit to 70; the short way is then
                // cleared and the group is notified.
                if(shortWay != null && oldDistance < shortWay.distance && currentDistance >= shortWay.distance)
                {
                    currentDistance = routeLength - shortWay.distance;
                    shortWay = null;
                    group.OnShortWayUsed();
                }

                // A unit pushed behind the start returns here before the slowdown resets, position
                // update and drawing.
                if (currentDistance < 0)
                    return false;

                // These factors last one tick; skills and blind spots have to apply them again for
                // the next.
                skillSlowdownCoefficient = 1;
                blindSpotSpeedCoefficient = 1;

                // Charge shooting is updated only on ticks when the unit is actually moving, not
                // while it is frozen or magnetized.
                UpdateShootTimer(deltaTime);

                //как только дошел до башни а не перешел порог
                // as soon as arrived to tower and not gone through a threshold
                if (currentDistance >= routeLength)
                {
                    // An arriving unit releases its boss and returns true before any position
                    // update or drawing.
                    if(boss != null) {
                        boss.DiscardTarget(this);
                    }

                    return true;
                }

                //Получаем время до сдвига башни. ФВЧ
                if (direction == group.direction && targetSpeedCoefficient > 0)
                {
                    // Only units moving in the group's direction at a positive coefficient report
                    // timing. With 60 left, unitSpeed 30 and speed 0.5, they report 4 seconds,
                    // which widens the group's min/max time and min distance.
                    float distanceLeft = routeLength - currentDistance;
                    float timeToUseSpeed = distanceLeft / (unitSpeed * speed);

                    group.minTimeToTarget = Mathf.Min(timeToUseSpeed, group.minTimeToTarget);
                    group.maxTimeToTarget = Mathf.Max(timeToUseSpeed, group.maxTimeToTarget);
                    group.minDistanceToTarget = Mathf.Min(distanceLeft, group.minDistanceToTarget);
                }
            }

            // Reset for this tick, then recomputed below from the map zone for ground units.
            zoneSlowdownCoefficient = 1;

            //Получаем прогресс вдоль сплайна
            progress = route.spline.GetProgress (0, currentDistance, direction);

            float battleScale = module.GetBattle().GetRoot().GetGameplayScale();
            //Получаем позицию
            float segmentSplineDistance, splineDistance;
            int chunkIndex;
            Database.Map.ZoneType posZone;
            // chunkIndex returned here selects the orientation in every sprite, weapon and halo
            // table used below.
            Vector2 groundPosition = route.spline.InterpolateByDistance(currentDistance, progress, splineIndex, direction, out segmentSplineDistance, out chunkIndex, out posZone, out splineDistance) * battleScale;
            // While magnetized, the magnet's position replaces the spline position.
            if (magnetInfo != null)
                groundPosition = magnetInfo.GetPosition();

            Vector2 visiblePosition = groundPosition;

            bool isFlying = route.isFlying;
            float height = isFlying ? CalcHeight() : 0;

            visiblePosition.y += height;

            // Only ground units get zone slowdown; for them the map zone lookup also supplies the
            // zone stored below.
            if(!isFlying)
                zoneSlowdownCoefficient = Battle.current.map.zones.GetSlowdownCoefficient(visiblePosition, out posZone);
            else
                zoneSlowdownCoefficient = 1;

            zone = posZone;

            // The shadow stays on the ground. The body's depth is its ground y minus the height:
            // ground y 100 and height 20 give a visible y of 120 and a z of 80.
            Vector3 shadowPosition = new Vector3(groundPosition.x, groundPosition.y, groundPosition.y);
            Vector3 position = new Vector3(visiblePosition.x, visiblePosition.y, visiblePosition.y - 2 * height);

            // prevPosition takes the old position first; wind and the soul's motion in Kill both
            // use the difference.
            prevPosition = this.position;
            this.position = new Vector2(position.x, position.y);

            CheckEnemyTowerDetection();

            // Alpha starts from the spline's segment value and is then adjusted in a fixed order.
            // The magnet check comes first so it forces 1, and the invisibility, throw-back and
            // short-way factors still apply on top of it.
            var alpha = segmentSplineDistance;

            alpha = DetectMagnet(alpha);
            alpha = DetectInvisibility(alpha);
            alpha = DetectRollBack(alpha);
            alpha = DetectShortWay(alpha);

            // Units hidden from the local player are not drawn at all.
            if (isFullyInvisible)
                return false;

            // The group's fake multiplier applies to groups that are not the local player's enemy
            // and to detected units.
            if (!group.isMyEnemy || isDetectedByEnemyTower)
                alpha *= group.fakeAlphaMultiplier;

            float weaponOrder = 0;
            Vector2 weaponOffset = Vector2.zero;
            Sprite.Rect weaponSprite = new Sprite.Rect();

            float angle = 0;

            float size = 0;
            int frame = 0;

            Sprite.Rect moveSprite = GetUnitSprites(out size, out frame)[chunkIndex];
            Sprite.Rect shadowSprite = GetShadowSprites()[chunkIndex];

            // Missing weapon tables fall back to an empty rect, order 0 and zero offset.
            weaponSprite = unitWeapons != null && !isDisarmed ? unitWeapons[chunkIndex] : Sprite.Rect.Empty;
            weaponOrder = unitWeaponsOrder != null ? unitWeaponsOrder[chunkIndex] : weaponOrder;
            weaponOffset = unitWeaponsOffset != null ? unitWeaponsOffset[chunkIndex] : weaponOffset;

            // The aura is drawn from slot 2 when the Top slot is filled, otherwise from slot 1.
            int mainOffsetIndex = skillEffect[(int)SkillEffectInfo.Offset.Top] != SkillEffectInfo.EffectType.None ? 2 : 1;

            float unitOffsetX = 0;

            float unitOffsetY = 0;
            float weaponOffsetY = 0;
            float weaponAngle = 0;

            float shadowSize = 0;
            float shadowOffsetX = 0;
            float shadowOffsetY = 0;

            // Flying units only take a shadow size from the animations. Ground units run the full
            // animation, which also supplies offsets, angles and the shadow offset.
            if (isFlying)
            {
                shadowSize = GetShadowSize(chunkIndex);
            }
            else
            {
                ApplyAnimation(deltaTime * targetSpeedCoefficient, chunkIndex, out angle, out unitOffsetX, out unitOffsetY, out weaponOffsetY, out weaponAngle, out shadowSize, out shadowOffsetX, out shadowOffsetY);
            }

            float upDownAngle = angle;

            const float MaxUpDownAngle = 15.0f;
            const float UpDownByFreezetimer = 200.0f;

            // During the last second of a freeze, the body shakes with a growing amplitude.
            // PingPong minus 0.005 stays within ±0.005, and times 200 that is ±1, so with
            // freezeTimer at 0.5 the tilt reaches about ±7.5 degrees, and ±15 as the freeze ends.
            if (freezeTimer > 0 && freezeTimer <= 1)
            {
                float freezeTimer1 = 1.0f - freezeTimer;
                upDownAngle += (freezeTimer1 * Mathf.Deg2Rad * MaxUpDownAngle) * (Mathf.PingPong(freezeTimer1 + 0.005f, 0.01f) - 0.005f) * UpDownByFreezetimer;
            }

            // Base
            Draw_INTERNAL ((uint)SpriteShifts.Unit, position.x + unitOffsetX, position.y + unitOffsetY, position.z, moveSprite, upDownAngle, size, size, alpha, 1);

            // The weapon is skipped for disarmed units and drawn at zero alpha while frozen.
            if (!isDisarmed)
            {
                float weaponAlpha = freezeTimer > 0 ? 0 : alpha;

                // Weapon
                Draw_INTERNAL ((uint)SpriteShifts.Weapon, position.x + unitOffsetX + weaponOffset.x, position.y + unitOffsetY + weaponOffsetY + weaponOffset.y, position.z + weaponOrder, weaponSprite, weaponAngle, weaponSize, weaponSize, weaponAlpha, 1);
            }

            // down effect
            if((byte)skillEffect[(int)SkillEffectInfo.Offset.Bottom] != 0)
            {
                Vector2 effectOffset = Vector2.zero;

                // Flying units use the flight halo rect matching the current body frame; ground
                // units use the ground rect. It is drawn slightly deeper than the body.
                Sprite.Rect effectSprite = isFlying ? (frame != 0 ? skillFlyEffectRects2[(int)SkillEffectInfo.Offset.Bottom][chunkIndex] : skillFlyEffectRects1[(int)SkillEffectInfo.Offset.Bottom][chunkIndex]) : skillEffectRects [(int)SkillEffectInfo.Offset.Bottom] [chunkIndex];
                Draw_INTERNAL ((uint)SpriteShifts.BottomEffect, position.x + effectOffset.x + unitOffsetX, position.y + effectOffset.y + unitOffsetY, position.z + 0.01f, effectSprite, angle, unitSize, unitSize, alpha, 1);
            }

            {
                // shadow calculation
                float shadowAngle = (module.GetBattle().shadows.GetLightAngle () - 180 + 5) * Mathf.Deg2Rad;

                // The shadow's width is the animation's shadow size times unitSize, and its length
                // is scaled by the battle's shadow size. It is shifted down by half the unit, half
                // its length less a fixed 30 units, rotated around the unit's foot by the
                // light-based angle, and then offset by the animation.
                shadowSize *= unitSize;

                float shadowHalfSize = unitSize * 0.5f;
                float shadowLength = shadowSize * module.GetBattle().shadows.GetShadowSize ();

                float shadowLengthHalf = shadowLength * 0.5f;

                Vector3 shadowTransformedPivot = position;
                shadowTransformedPivot.y -= shadowHalfSize;

                shadowPosition.y -= shadowHalfSize + shadowLengthHalf - 30;
                shadowPosition = Vector3Ext.RotateAround (shadowPosition , shadowTransformedPivot, shadowAngle, Vector3.forward);
                shadowPosition.x += shadowOffsetX;
                shadowPosition.y += shadowOffsetY;

                // Shadow
                Draw_INTERNAL ((uint)SpriteShifts.Shadow, shadowPosition.x, shadowPosition.y, shadowPosition.z + 0.02f, shadowSprite, shadowAngle, shadowSize, shadowLength, alpha, 0);
            }

            // aura
            SkillEffectInfo.EffectType auraEffeceType = skillEffect[mainOffsetIndex];
            // The aura fades during the last 0.3 s of a freeze: at freezeTimer 0.15 its alpha is
            // halved.
            if ((byte)auraEffeceType != 0)
            {
                Vector2 effectOffset = Vector2.zero;

                Sprite.Rect effectSprite = isFlying ? (frame != 0 ? skillFlyEffectRects2[mainOffsetIndex][chunkIndex] : skillFlyEffectRects1[mainOffsetIndex][chunkIndex]) : skillEffectRects [mainOffsetIndex] [chunkIndex];

                float fAlpha = alpha;

                const float freezeStartTimer = 0.3f;

                if (freezeTimer > 0 && freezeTimer <= freezeStartTimer)
                {
                    fAlpha *= Mathf.Lerp(0f, 1f, freezeTimer / freezeStartTimer);
                }
                Draw_INTERNAL((uint)SpriteShifts.TopEffect, position.x + effectOffset.x + unitOffsetX, position.y + effectOffset.y + unitOffsetY, position.z - 0.01f, effectSprite, upDownAngle, unitSize, unitSize, fAlpha, 1);
            }

            UpdateDrawer();

            // Drawn and still on the route, so the caller keeps the unit.
            return false;
        }

        /// <summary>
        /// Clears detection, then checks only units that are invisible or belong to a fake group.
        /// The first non-allied tower whose range contains the position marks the unit as detected.
        /// </summary>
        void CheckEnemyTowerDetection()
        {
            isDetectedByEnemyTower = false;
            if (!invisible && !group.isFake)
                return;

            var battle = Battle.current;

            var towers = battle.gameplay.GetTowers();

            for (int i = 0, count = towers.Count; i < count; ++i)
            {
                PointInfo tower = towers[i];
                if (battle.players.InAlliance(owner, tower.GetOwner()))
                    continue;

                if (!tower.towerModule.IsPointInRange(position))
                    continue;

                isDetectedByEnemyTower = true;
                return;
            }
        }
        #endregion

        /// <summary>
        /// Fades the unit out before the jump and in after it. With a route length of 100,
        /// shortWay.distance 30 and disappearDistance 10, alpha is scaled by 0.5 at distance 25 and
        /// again at 75, just after the jump lands at 70.
        /// </summary>
        float DetectShortWay(float alpha)
        {
            if(shortWay == null)
                return alpha;

            float length = group.route.GetLength();

            float currentDistance = this.currentDistance;
            float disappearPoint = shortWay.distance - shortWay.disappearDistance;

            if(currentDistance >= disappearPoint && currentDistance <= shortWay.distance)
            {
                currentDistance -= disappearPoint;
                currentDistance /= shortWay.disappearDistance;
                return alpha * (1 - currentDistance);
            }

            disappearPoint = length - shortWay.distance;
            if(currentDistance >= disappearPoint && currentDistance <= disappearPoint + shortWay.disappearDistance)
            {
                currentDistance -= disappearPoint;
                currentDistance /= shortWay.disappearDistance;
                return alpha * currentDistance;
            }

            return alpha;
        }

        /// <summary>
        /// A magnetized unit is drawn fully opaque, whatever alpha it had before.
        /// </summary>
        float DetectMagnet(float alpha)
        {
            if(magnetInfo == null)
                return alpha;

            return 1;
        }

        /// <summary>
        /// An active throw-back scales alpha by the skill's unitAlpha.
        /// </summary>
        float DetectRollBack(float alpha)
        {
            if (throwBackSkill == null)
                return alpha;

            return alpha * throwBackSkill.unitAlpha;
        }

        /// <summary>
        /// Units on the local player's side, and units in replays, are drawn at the skill's
        /// alphaValue; everyone else gets 0. Early in the effect, for example invisibilityDuration
        /// 5, fadeoutDuration 1 and timer 4.5, alpha blends halfway from the original to that
        /// value. Near the end it blends toward fadeinSteps: with fadeinDuration 1, four steps and
        /// timer 0.6, step 2 is used with a factor of 0.4.
        /// </summary>
        float DetectInvisibility(float alpha)
        {
            if (invisibilitySkill == null)
                return alpha;

            float originalAlpha = alpha;

            Battle battle = Battle.current;
            bool isMyTeam = battle.players.InAlliance(owner, battle.players.me);

            if (isMyTeam || Battle.current.HasMode(Battle.Mode.Replay))
                alpha *= invisibilitySkill.alphaValue;
            else
                alpha = 0;
            

            if (invisibilitySkill.fadeoutDuration > 0 && invisibleTimer + invisibilitySkill.fadeoutDuration > invisibilitySkill.invisibilityDuration)
            {
                float lerpFactor = (invisibilitySkill.invisibilityDuration - invisibleTimer) / invisibilitySkill.fadeoutDuration;
                alpha = Mathf.Lerp(originalAlpha, alpha, lerpFactor);
            }
            else if (invisibleTimer <= invisibilitySkill.fadeinDuration && invisibilitySkill.fadeinSteps.Length > 0)
            {
                int stepsCount = invisibilitySkill.fadeinSteps.Length;
                float stepSize = invisibilitySkill.fadeinDuration / stepsCount;

                int step = stepsCount - ((int)(invisibleTimer / stepSize));
                step = Mathf.Clamp(step, 0, stepsCount - 1);

                float lerpFactor = Mathf.PingPong(invisibleTimer, stepSize) / stepSize;
                float stepAlpha = invisibilitySkill.fadeinSteps[step];

                alpha = Mathf.Lerp(alpha, stepAlpha, lerpFactor);
            }
            return alpha;
        }

        #region Helpers

        /// <summary>
        /// Ignored when the weapon is already current or the same downgrade is pending. It sets
        /// downgradeTimer from the owner's UnitInfo, so GetUnitSprites shows the downgrading
        /// sprites, and cancels any pending upgrade.
        /// </summary>
        public void Downgrade (int weapon)
        {
            if (weapon == this.weapon)
                return;

            if (needDowngrade && weapon == newWeapon)
                return;

            newWeapon = weapon;
            upgrading = false;

            needDowngrade = true;
            needUpgrade = false;
            downgradeTimer = info.holdDowngradeSpriteDuration;
            animationTimer = 0;
        }

        /// <summary>
        /// Same guards as Downgrade. It marks an upgrade as pending, cancels a pending downgrade
        /// and clears downgradeTimer so the normal sprites show.
        /// </summary>
        public void Upgrade (int weapon)
        {
            if (weapon == this.weapon)
                return;

            if (needUpgrade && weapon == newWeapon)
                return;

            newWeapon = weapon;
            upgrading = false;

            needUpgrade = true;
            needDowngrade = false;
            downgradeTimer = 0;
            animationTimer = 0;
        }

        /// <summary>
        /// Passes everything to the owner's unit animations, which supply the body, weapon and
        /// shadow offsets for the given orientation.
        /// </summary>
        void ApplyAnimation (float deltaTime, int orientation, out float angle, out float offsetX, out float offsetY, out float weaponOffsetY, out float weaponAngle, out float shadowSize, out float shadowOffsetX, out float shadowOffsetY)
        {
            info.animations.Apply (deltaTime, this, orientation, out angle, out offsetX, out offsetY, out weaponOffsetY, out weaponAngle, out shadowSize, out shadowOffsetX, out shadowOffsetY);
        }

        float GetShadowSize (int orientation)
        {
            return info.animations.GetShadowSize (this, orientation);
        }

        /// <summary>
        /// Zero while frozen. Otherwise the owner's unit speed times speedCoefficient and the area
        /// factor, divided by zone slowdown. Move resets the area factor to 1 after reading it, so
        /// calls between ticks normally see 1.
        /// </summary>
        public float GetSpeed ()
        {
            return freezeTimer > 0 ? 0 : owner.GetUnitsSpeed ((isDisarmed != false ? true : false)) * speedCoefficient * areaSpeedCoefficient / zoneSlowdownCoefficient;
        }

        /// <summary>
        /// Projects along the spline and clamps to the route, reusing the progress saved by the
        /// last Move.
        /// </summary>
        Vector2 GetPosition(float timeOffset)
        {
            float speedTime = GetSpeed() * timeOffset;
            float clampedDistance = Mathf.Clamp(currentDistance + speedTime, 0, routeLength);
            return route.spline.InterpolateByDistance(clampedDistance, progress, (int)splineIndex, direction);
        }

        /// <summary>
        /// True when a projectile reaches the unit at least 0.5 s before the unit finishes its
        /// route. A distance of 100 at 50 takes 2 s; 120 left at speed 40 takes 3 s, and 2 &lt; 2.5
        /// gives true.
        /// </summary>
        public bool IsValidAfterTime(Vector2 startPosition, float metersPerSecond)
        {
            float startDistance = Vector2.Distance (startPosition, position);
            float routeDistance = routeLength - currentDistance;

            float timeToBullet = startDistance / metersPerSecond;
            float timeToTarget = routeDistance / GetSpeed ();

            return timeToBullet < timeToTarget - 0.5f;
        }

        /// <summary>
        /// Finds an intercept point by fixed-point iteration: the unit's position is predicted at
        /// distance/metersPerSecond, and the new distance is averaged with the old one, 50 times.
        /// startTimeOffset holds a distance in units, not a time.
        /// </summary>
        public Vector2 GetPositionWithTime(Vector2 startPosition, float metersPerSecond)
        {
            float startTimeOffset = Vector2.Distance(startPosition, GetPosition(0));
            Vector2 endPosition = Vector2.zero;

            for(int i = 0; i < 50; i++)
            {
                endPosition = GetPosition(startTimeOffset / metersPerSecond);
                float endTimeOffset = Vector2.Distance(startPosition, endPosition);
                startTimeOffset = Mathf.Lerp(endTimeOffset, startTimeOffset, 0.5f);
            }

            return endPosition;
        }

        public void TeleportTo(PointInfo point)
        {
        }

        /// <summary>
        /// Releases the boss, then registers a soul unless noSoul is set. The graveyard is tried
        /// first and the battle's deaths are the fallback; noPuff chooses the building-soul path.
        /// Audio always plays. Statistics and unit counts are skipped for noDecrease or neutral
        /// owners, and deathKey None skips only stats.Add.
        /// </summary>
        public void Kill(PlayerStatistic.Key deathKey, bool noSoul=false, bool noDecrease=false, bool noPuff = false, UnitSoulDrawer.EffectType effectType=UnitSoulDrawer.EffectType.None)
        {
            if (boss != null)
                boss.DiscardTarget(this);
            
            if (!noSoul)
            {
                PointInfo graveyardInfo = Battle.current.gameplay.graveyard;
                if (!noPuff)
                {
                    if (graveyardInfo == null || !graveyardInfo.graveyardModule.RegisterSpaceAreaSoul(position, owner, position - prevPosition, effectType))
                    {
                        module.GetBattle().deaths.RegisterSpaceAreaSoul(position, owner, position - prevPosition, effectType);
                    }
                }
                else
                {
                    if(graveyardInfo == null || !graveyardInfo.graveyardModule.RegisterBuildingSoul(position, owner, owner))
                        module.GetBattle().deaths.RegisterBuildingSoul(position, owner, position - prevPosition);
                }
            }

            targeted = false;

            // The group is told before audio and statistics run; those steps still read the owner
            // through the group.
            group.OnKill(this);

            if (deathKey == PlayerStatistic.Key.UnitsDeadByTower)
            {
                AudioManager.Play (AudioManager.StateKey.UnitKilledByTower);
                AudioManager.Play (owner.race.audioUnitDeath);
            }
            else
            {
                AudioManager.Play (AudioManager.StateKey.UnitKilledByOther);
                AudioManager.Play (owner.race.audioUnitDeath);
            }

            if (noDecrease || owner == module.GetBattle().players.neutral)
                return;

            if (deathKey != PlayerStatistic.Key.None)
                owner.stats.Add (deathKey, 1);

            owner.OnUnitLost (1, deathKey, true);
            owner.SubtractUnits (1);
        }

        public void SetAsTarget()
        {
            targeted = true;
        }

        /// <summary>
        /// Assigns the unit's id and clears the stored targeted flag; targeted still reads true
        /// while a magnet is attached.
        /// </summary>
        public void Spawn (int uniqueId)
        {
            targeted = false;
            this.uniqueId = uniqueId;
        }
        #endregion

        #region Draw


        /// <summary>
        /// Draws nothing when either size is zero or negative, for example a zero shadow size. Both
        /// sizes are multiplied by scaleFactor, and colour is always white with the given alpha.
        /// </summary>
        void Draw_INTERNAL (uint indexShift, float x, float y, float z, Sprite.Rect sprite, float angle, float sizeX, float sizeY, float alpha, ushort layer = 0)
        {
            if (sizeX <= 0 || sizeY <= 0)
                return;
            
            module.render.AddData (
                sprite.sprite,
                x,
                y,
                z,
                1, 1, 1, alpha,
                sizeX * scaleFactor, sizeY * scaleFactor,
                sprite.x,
                sprite.y,
                sprite.width,
                sprite.height,
                angle,
                layer
            );
        }

        /// <summary>
        /// Reports false for a unit fully invisible to the local player, and true otherwise.
        /// </summary>
        bool UpdateDrawer ()
        {
            if (isFullyInvisible)
                return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Move counts the timer down, and DetectInvisibility uses this skill's durations and steps
        /// for fading.
        /// </summary>
        public void SetInvisible(float duration, EnergySkills.Modificators.UnitsInvisibility invisibilitySkill)
        {
            this.invisibilitySkill = invisibilitySkill;
            invisibleTimer = duration;
        }

        /// <summary>
        /// Drops invisibility at once, with no fade.
        /// </summary>
        public void DisableInvisible()
        {
            invisibilitySkill = null;
            invisibleTimer = 0;
        }

        public UnityEngine.Vector2 GetEffectOffset(AISkillAssistant.SkillType skillType)
        {
            return Vector2.zero;
        }

        #region IModifiable

        /// <summary>
        /// Applies only modifiers whose info is a SkillUnitsModificatorInfoBase. It adds that
        /// info's aura halo and, when useScale is set, evaluates the scale from the current
        /// scaleFactor.
        /// </summary>
        public void AddModificator(ModificatorBase modificator)
        {
            var baseInfo = modificator.infoBase as SkillUnitsModificatorInfoBase;
            if (baseInfo == null)
                return;

            AddHalo(baseInfo.auraType);

            if (baseInfo.useScale)
                scaleFactor = baseInfo.scale.Eval(scaleFactor);
        }

        public void RemoveModificator(ModificatorBase modificator)
        {
            // there was no appliance for it
        }

        public T GetFirstOrDefaultModificator<T>(Func<T, bool> predicate = null) where T : ModificatorBase
        {
            return default(T);
        }

#pragma warning disable
        public bool HasAnyModificator<T>(Func<T, bool> predicate = null) where T : ModificatorBase
        {
            return false;
        }
#pragma warning restore

#pragma warning disable
        public void GetModificators<T>(List<T> target, Func<T, bool> predicate = null) where T : ModificatorBase
        {
        }
#pragma warning restore

        public bool ContainsModificator<T>() where T : ModificatorBase
        {
            return false;
        }

        public void OnAfterRestore()
        {

        }
        #endregion

        /// <summary>
        /// Stores the charge; UpdateShootTimer then runs it on every tick the unit actually moves.
        /// </summary>
        public void Charge (UnitsCharge chargeInfo)
        {
            this.chargeInfo = chargeInfo;
        }

        /// <summary>
        /// Counts the shoot timer down while it is positive and calls TryShoot on every moving
        /// tick; the timer is not clamped at zero.
        /// </summary>
        void UpdateShootTimer (float deltaTime)
        {
            if (chargeInfo == null)
                return;

            if (shootTimer > 0)
                shootTimer -= deltaTime;

            chargeInfo.TryShoot (this);
        }

        /// <summary>
        /// A throw-back already running is not replaced. Move counts the timer down from the
        /// skill's duration and clears the skill when it runs out.
        /// </summary>
        public void ThrowBack(EnergySkills.Modificators.UnitsThrowBack skill)
        {
            if (throwBackSkill != null)
                return;

            throwBackSkill = skill;
            throwBackTimer = skill.duration;
        }
    }
}
