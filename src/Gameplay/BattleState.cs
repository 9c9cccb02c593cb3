/*
 * Holds a copyable snapshot of battle simulation data. It keeps the tick, random, mod, environment
 * and effect values, players, skills, destructible objects, points with caves, unit groups, souls
 * and bullets, each in a nested container class around the matching module's Values type. CopyFrom
 * fills this snapshot from another one section by section, reusing arrays and pooled entries where
 * sizes allow. RestoreState then pushes the snapshot into the live modules of a Battle in a fixed
 * order. Clear drops the data so that the next CopyFrom rebuilds it, and ToString prints MD5
 * digests of reflected field values, so sections that differ show differing digests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Modules.Environment;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using UnityEngine;

namespace BRINOLIO.Gameplay
{
    public class BattleState
    {
        /// <summary>
        /// Simulation tick the snapshot belongs to; CopyFrom copies it first and ToString prints it
        /// on the first line.
        /// </summary>
        public long tick;
        /// <summary>
        /// Every section starts allocated, so a fresh state can take CopyFrom at once; Clear later
        /// nulls inner values or lists, and the Copy methods recreate what is null.
        /// </summary>
        public Random random = new Random();
        public GameMod gameMod = new GameMod();
        public Environment environment = new Environment();
        public VisualEffects visualEffects = new VisualEffects();
        public Players players = new Players();
        public Skills skills = new Skills();
        public DestructibleObjects destructibleObjects = new DestructibleObjects();
        public Points points = new Points();
        public Groups groups = new Groups();
        public Souls souls = new Souls();
        public Bullets bullets = new Bullets();

        public BattleState()
        {
            ME.WeakReferenceInfo.Register<BattleState>(this);
        }

        /// <summary>
        /// Builds a multi-line debug dump in which each line starts with the network's tmpTab
        /// indent, so Battle.current must be set. Skills show only a digest, while players, points
        /// and bullets also append their own ToString text after the digest.
        /// </summary>
        public override string ToString()
        {
            string allStrs = string.Empty;
            allStrs += Battle.current.network.tmpTab + "Tick: " + this.tick.ToString() + "\n";
            allStrs += Battle.current.network.tmpTab + "Players: " + GetHash<Players>(this.players) + " :: " + this.players.ToString() + "\n";
            allStrs += Battle.current.network.tmpTab + "Skills: " + GetHash<Skills>(this.skills) + "\n";
            allStrs += Battle.current.network.tmpTab + "Points: " + GetHash<Points>(this.points) + "::" + points.ToString() + "\n";
            allStrs += Battle.current.network.tmpTab + "Bullets: " + GetHash<Bullets>(this.bullets) + " :: " + bullets.ToString() + "\n";
            
            return allStrs;
        }
        
        /// <summary>
        /// Flattens the entity's public field values into a list, turns each value into its
        /// GetHashCode as four bytes, and concatenates them in collection order. Example: collected
        /// values 1 and 2 give the four bytes of 1 followed by the four bytes of 2, eight bytes in
        /// the machine's byte order. Returns null when nothing is collected, which includes a null
        /// entity.
        /// </summary>
        public static byte[] Hash<T>(T entity)
        {
            // One visited set serves the whole walk, which stops cycles and means an object
            // reached twice counts only at its first visit.
            var seen = new HashSet<object>();
            var props = GetAllSimpleProperties(entity, seen);
            if (props == null || props.Count == 0)
                return null;
            return props.Select(p => BitConverter.GetBytes(p.GetHashCode()).AsEnumerable()).Aggregate(Enumerable.Concat).ToArray();
        }

        /// <summary>
        /// Reflects over the public fields of the entity's runtime type depth first. Plain values
        /// are appended, some reference types are reduced to an identifying number, and other
        /// objects are walked recursively into the same list.
        /// </summary>
        private static List<object> GetAllSimpleProperties<T>(T entity, HashSet<object> seen)
        {
            var hashes = new List<object>();
            if (entity == null)
                return hashes;
            var fields = entity.GetType().GetFields();
            foreach (var field in fields)
            {
                var val = field.GetValue(entity);
                // Null fields add nothing, not even a placeholder, so every later value moves up
                // one position in the byte stream.
                if (val == null) {
                    continue;
                }
                // Routes, Gameplay players and point infos count only by their index, so their
                // inner state never reaches the hash and they are not walked.
                if (val is Modules.Routes.Module.Route) {
                    hashes.Add((val as Modules.Routes.Module.Route).index);
                } else if (val is Player) {
                    hashes.Add((val as Player).index);
                } else if (val is PointInfo) {
                    hashes.Add((val as PointInfo).index);
                } else if (val is Vector2) {
                    hashes.Add(val);
                } else if (val is Vector3) {
                    hashes.Add(val);
                } else if (val is PlayerStatistic) {
                    continue;
                } else if (val is DatabaseItemBase) {
                    hashes.Add((val as DatabaseItemBase).id);
                } else if (val is DatabaseMonoItemBase) {
                    hashes.Add((val as DatabaseMonoItemBase).id);
                } else if (IsSimpleObject(val))  {
                    hashes.Add(val);
                } else if (val is IEnumerable) {
                    var enm = val as IEnumerable;
                    foreach (var item in enm)
                    {
                        if (seen.Contains(item))
                            continue;
                        seen.Add(item);
                        hashes.AddRange(GetAllSimpleProperties(item, seen));
                    }
                } else {
                    // Any other object is walked once; a later reference to the same object adds
                    // nothing.
                    if (seen.Contains(val))
                        continue;
                    seen.Add(val);
                    hashes.AddRange(GetAllSimpleProperties(val, seen));
                }
            }

            return hashes;
        }

        /// <summary>
        /// Only value types count as simple; a string is a reference type and so reaches the
        /// collection branch instead.
        /// </summary>
        private static bool IsSimpleObject(object obj)
        {
            var type = obj.GetType();
            return type.IsValueType;
        }

        /// <summary>
        /// Hashes Hash's bytes with MD5 and formats the 16-byte digest as 32 lower-case hex
        /// characters: BitConverter gives pairs joined by dashes such as "0A-FF", and the dashes
        /// are removed and the case lowered. When Hash collects nothing, the text "null" is
        /// returned instead.
        /// </summary>
        private static string GetHash<T>(T obj)
        {
            var arr = Hash(obj);
            if (arr == null)
                return "null";
            byte[] hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5"))
                    .ComputeHash(arr);

            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }

        /// <summary>
        /// Applies this snapshot to the live battle in a fixed order: skills, groups, souls,
        /// destructible objects, points, players, bullets, environment, then visual effects. Points
        /// and destructible objects get no data from this snapshot, because their live objects are
        /// only asked to restore and refresh. Moving a step changes which sections are already
        /// restored when the later steps run.
        /// </summary>
        public void RestoreState(Battle battle)
        {
            RestoreSkills(battle);

            RestoreGroups(battle);
            RestoreSouls(battle);
            RestoreDestructibleObjects(battle);
            RestorePoints(battle);
            RestorePlayers(battle);
            RestoreBullets(battle);
            RestoreEnvironment(battle);
            ResoreVisualEffects(battle);
        }

        /// <summary>
        /// Walks the battle's live point list, not this snapshot's points: each point's base module
        /// runs its after-restore hook, and then the point updates its visual.
        /// </summary>
        private void RestorePoints(Battle battle)
        {
            var points = battle.gameplay.points;
            for (int i = 0; i < points.Count; i++)
            {
                var info = points[i];
                info.baseModule.OnAfterRestore();
                info.UpdateVisual();
            }
        }

        /// <summary>
        /// Calls RestoreState on each live destructible object without passing any snapshot data.
        /// </summary>
        private void RestoreDestructibleObjects(Battle battle)
        {
            var objects = battle.gameplay.destructibleObjects;
            for (int i = 0; i < objects.Count; i++)
            {
                objects[i].RestoreState();
            }
        }

        /// <summary>
        /// Passes this snapshot's own group list object to the units module.
        /// </summary>
        private void RestoreGroups(Battle battle)
        {
            battle.units.RestoreGroups(this.groups.groups);
        }

        private void RestoreSouls(Battle battle)
        {
            battle.units.RestoreSouls(this.souls.souls);
        }

        private void RestoreBullets(Battle battle)
        {
            battle.towers.RestoreBullets(this.bullets.bullets);
        }

        private void RestoreEnvironment(Battle battle)
        {
            battle.environment.RestoreState(this.environment);
        }
        
        private void RestoreSkills(Battle battle)
        {
            battle.skills.RestoreState(this.skills);
        }
        
        private void RestorePlayers(Battle battle)
        {
            battle.players.RestoreState(this.players);
        }
        
        private void ResoreVisualEffects(Battle battle)
        {
            battle.visualEffects.RestoreState(this.visualEffects);
        }
        
        /// <summary>
        /// Copies each section's values into containers owned by this snapshot. Arrays whose length
        /// already matches are reused, and anything that Clear left null is rebuilt before copying.
        /// </summary>
        public void CopyFrom(BattleState battleState)
        {
            // In editor mode the call returns at once, and the whole state, tick included, stays
            // as it was.
            if (Battle.current.HasMode(Battle.Mode.Editor)) {
                return;
            }
            this.tick = battleState.tick;
            this.CopyUnitsState(battleState.groups);
            this.CopyPointsState(battleState.points);
            this.CopyDestructibleObjectsState(battleState.destructibleObjects);
            this.CopySoulsState(battleState.souls);
            this.CopyBulletsState(battleState.bullets);
            this.CopySkillsState(battleState.skills);
            this.CopyPlayersState(battleState.players);
            this.CopyGameMod(battleState.gameMod);
            this.CopyRandom(battleState.random);
            this.CopyEnvironment(battleState.environment);
            this.CopyVisualEffects(battleState.visualEffects);
        }

        /// <summary>
        /// Empties every section. Wrapper values, lists and arrays become null, while souls and
        /// bullets are first handed back through their modules' deallocate calls, so Battle.current
        /// must be set. A later CopyFrom recreates whatever is null.
        /// </summary>
        public void Clear()
        {
            groups.Clear();
            points.Clear();
            destructibleObjects.Clear();
            souls.Clear();
            bullets.Clear();
            skills.Clear();
            players.Clear();
            gameMod.Clear();
            random.Clear();
            environment.Clear();
            visualEffects.Clear();
        }

        /// <summary>
        /// Builds a new wrapper when Clear has nulled its values, then copies the source values in;
        /// game mod, environment and visual effects follow the same pattern below.
        /// </summary>
        private void CopyRandom(Random other)
        {
            if (this.random == null || this.random.values == null) {
                this.random = new Random();
            }
            this.random.values.CopyFrom(other.values);
        }

        private void CopyEnvironment(Environment other)
        {
            if (this.environment == null || this.environment.values == null) {
                this.environment = new Environment();
            }
            this.environment.values.CopyFrom(other.values);
        }

        private void CopyVisualEffects(VisualEffects other)
        {
            if (this.visualEffects == null || this.visualEffects.values == null) {
                this.visualEffects = new VisualEffects();
            }
            this.visualEffects.values.CopyFrom(other.values);
        }

        private void CopyGameMod(GameMod otherGameMod)
        {
            if (this.gameMod == null || this.gameMod.values == null) {
                this.gameMod = new GameMod();
            }
            this.gameMod.values.CopyFrom(otherGameMod.values);
        }

        /// <summary>
        /// Reallocates the array only when the player count differs or the list is null. Example: 4
        /// source players into a 3-slot array give a new 4-slot array whose null slots each get a
        /// new Player, while with matching counts the existing player objects are reused.
        /// </summary>
        private void CopyPlayersState(Players playersState)
        {
            if (this.players.list == null || this.players.list.Length != playersState.list.Length) {
                this.players.list = new Players.Player[playersState.list.Length];
            }
            for (int i = 0; i < playersState.list.Length; ++i) {
                var ownState = this.players.list[i];
                if (ownState == null) {
                    ownState = new Players.Player();
                }
                ownState.values.CopyFrom(playersState.list[i].values);
                this.players.list[i] = ownState;
            }
        }

        /// <summary>
        /// Copies both unique-id counters, then replaces every group. The old groups' unit values
        /// are deallocated first, then the groups themselves, and one newly allocated group is
        /// appended per source group in source order.
        /// </summary>
        private void CopyUnitsState(Groups groupsState)
        {
            this.groups.lastGroupUniqueId = groupsState.lastGroupUniqueId;
            this.groups.lastUnitUniqueId = groupsState.lastUnitUniqueId;
            // Clear sets the list to null, so a new one is made before it is walked or appended
            // to.
            if (this.groups.groups == null) {
                this.groups.groups = new IntrusiveList<Groups.Group>();
            }
            if (this.groups.groups != null && this.groups.groups.IsEmpty == false) {
                // Each group's unit values go back to the units module while the chain can still
                // be walked from first to next; the groups follow in a single call afterwards.
                var group = this.groups.groups.first;
                while (group != null) {
                    Battle.current.units.DeallocateUnitValues(group.values.unitValues);
                    group = group.next;
                }
                Battle.current.units.DeallocateGroupValues(this.groups.groups);
            }
            var withStateGroup = groupsState.groups.first;
            while (withStateGroup != null) {
                var newGroup = Battle.current.units.AllocateGroupValue();
                newGroup.values.CopyFrom(withStateGroup.values);
                this.groups.groups.AddLast(newGroup);
                withStateGroup = withStateGroup.next;
            }
        }

        /// <summary>
        /// Rebuilds the point array only when it is null or its length differs; otherwise the
        /// existing points are reused and all six value sets of each point are copied over.
        /// Example: 6 source points into an own array of 6 reuse all six objects. Caves follow the
        /// same rule through AllocateCaves.
        /// </summary>
        private void CopyPointsState(Points pointsState)
        {
            if (this.points.list == null || this.points.list.Length != pointsState.list.Length)
            {
                this.points.list = new Points.Point[pointsState.list.Length];
                for (int i = 0; i < pointsState.list.Length; ++i)
                {
                    var ownPoint = new Points.Point();
                    this.points.list[i] = ownPoint;
                }
            }
            for (int i = 0; i < pointsState.list.Length; ++i)
            {
                var pointState = pointsState.list[i];
                var ownPoint = this.points.list[i];
                ownPoint.baseValues.CopyFrom(pointState.baseValues);
                ownPoint.houseValues.CopyFrom(pointState.houseValues);
                ownPoint.smithyValues.CopyFrom(pointState.smithyValues);
                ownPoint.towerValues.CopyFrom(pointState.towerValues);
                ownPoint.graveyardValues.CopyFrom(pointState.graveyardValues);
                ownPoint.values.CopyFrom(pointState.values);
            }

            if (this.points.caves == null || this.points.caves.Length != pointsState.caves.Length) {
                this.points.AllocateCaves(pointsState.caves.Length);
            }
            for (int i = 0; i < pointsState.caves.Length; ++i) {
                var caveState = pointsState.caves[i];
                var ownCave = this.points.caves[i];
                ownCave.values.CopyFrom(caveState.values);
            }
        }

        /// <summary>
        /// Same reuse rule as points: Allocate creates fresh objects only when the array is null or
        /// the count differs.
        /// </summary>
        private void CopyDestructibleObjectsState(DestructibleObjects destructibleObjects)
        {
            if (this.destructibleObjects.list == null || this.destructibleObjects.list.Length != destructibleObjects.list.Length) {
                this.destructibleObjects.Allocate(destructibleObjects.list.Length);
            }
            for (int i = 0; i < destructibleObjects.list.Length; ++i)
            {
                var destructibleObjectState = destructibleObjects.list[i];
                var ownDestructibleObject = this.destructibleObjects.list[i];
                ownDestructibleObject.values.CopyFrom(destructibleObjectState.values);
            }
        }

        /// <summary>
        /// Hands every soul this snapshot held back to the units module, then allocates one new
        /// soul per copied source soul. Souls flagged needToDestroy are not copied, so the copy can
        /// be shorter than the source and positions need not match: source souls A, B flagged, C
        /// become A, C.
        /// </summary>
        private void CopySoulsState(Souls soulStates)
        {
            if (this.souls == null) {
                this.souls = new Souls();
            } else {
                this.souls.Clear();
            }
            var unitsModule = Battle.current.units;
            for (int i = 0; i < soulStates.souls.Count; i++) {
                var soulState = soulStates.souls[i];
                if (soulState.values.needToDestroy)
                {
                    continue;
                }
                var soul = unitsModule.AllocateSoulState();
                soul.values.CopyFrom(soulState.values);
                this.souls.souls.Add(soul);
            }
        }

        /// <summary>
        /// Works like souls: own bullets go back to the towers module, and the source bullets are
        /// copied into newly allocated entries. Any bullet whose unitId is -1 is left out, so later
        /// bullets move up.
        /// </summary>
        private void CopyBulletsState(Bullets bulletsState)
        {
            if (this.bullets == null) {
                this.bullets = new Bullets();
            } else {
                this.bullets.Clear();
            }
            var towers = Battle.current.towers;
            for (int i = 0; i < bulletsState.bullets.Count; i++) {
                var bullet = bulletsState.bullets[i];
                if (bullet.values.unitId == -1)
                {
                    continue;
                }
                var newBullet = towers.AllocalteBulletState();
                newBullet.values.CopyFrom(bullet.values);
                this.bullets.bullets.Add(newBullet);
            }
        }

        /// <summary>
        /// Replaces the skills section with new objects on every call instead of reusing them. The
        /// shared values are copied first, then one new Skill per source skill gets its energy
        /// values copied, in source order.
        /// </summary>
        private void CopySkillsState(Skills skillsState)
        {
            this.skills = new Skills();
            this.skills.values.CopyFrom(skillsState.values);

            this.skills.list = new List<Skills.Skill>();
            for (int i = 0; i < skillsState.list.Count; i++)
            {
                var skill = new Skills.Skill();
                var skillValues = skillsState.list[i].energyValues;
                skill.energyValues.CopyFrom(skillValues);
                this.skills.list.Add(skill);
            }
        }


        /// <summary>
        /// Contract shared by every section: Clear drops that section's data.
        /// </summary>
        public interface IValues
        {
            void Clear();
        }

        /// <summary>
        /// Inside BattleState this nested Random hides System.Random. Clear nulls its values, and
        /// CopyRandom then builds a new wrapper.
        /// </summary>
        public class Random : IValues
        {
            public RandomModule.Values values = new RandomModule.Values();

            public void Clear()
            {
                values = null;
            }
        }
        public class GameMod : IValues
        {
            public Modules.Mods.Module.Values values = new Modules.Mods.Module.Values();

            public void Clear()
            {
                values = null;
            }
        }
        /// <summary>
        /// Inside BattleState this nested Environment hides System.Environment; it follows the same
        /// null-on-Clear pattern as Random.
        /// </summary>
        public class Environment : IValues
        {
            public Modules.Environment.Module.Values values = new Modules.Environment.Module.Values();

            public void Clear()
            {
                values = null;
            }
        }
        public class VisualEffects : IValues
        {
            public VisualEffectsModule.Values values = new VisualEffectsModule.Values();

            public void Clear()
            {
                values = null;
            }
        }
        /// <summary>
        /// One entry per player slot; the array is null after Clear until Allocate or
        /// CopyPlayersState fills it.
        /// </summary>
        public class Players : IValues
        {
            public Player[] list;

            /// <summary>
            /// No range check: a bad index throws IndexOutOfRangeException.
            /// </summary>
            public Player Get(int index) {
                return this.list[index];
            }

            /// <summary>
            /// Replaces the array with count new players, dropping any earlier ones, and returns
            /// the new array.
            /// </summary>
            public Player[] Allocate(int count) {
                this.list = new Player[count];
                for (int i = 0; i < count; ++i)
                {
                    this.list[i] = new Player();
                }
                return this.list;
            }

            public class Player
            {
                public Gameplay.Player.Values values = new Gameplay.Player.Values();

                public Player()
                {
                    ME.WeakReferenceInfo.Register<Player>(this);
                }

                public override string ToString()
                {
                    return values.ToString();
                }
            }

            /// <summary>
            /// Joins each player's values text with the separator "!!!!! ", so the list must be
            /// allocated.
            /// </summary>
            public override string ToString()
            {
                var allStrs = new List<string>();
                foreach (var info in this.list)
                {
                    allStrs.Add(info.ToString());
                }
                return string.Join("!!!!! ", allStrs.ToArray());
            }
            public void Clear()
            {
                list = null;
            }
        }
        /// <summary>
        /// Per-skill entries in a list, plus values shared by the whole skills section.
        /// </summary>
        public class Skills : IValues
        {
            public List<Skill> list;
            public SkillsModule.Values values = new SkillsModule.Values();

            public Skill Get(int index) {
                return this.list[index];
            }

            public void Allocate(int count) {
                this.list = new List<Skill>();
                for (int i = 0; i < count; ++i)
                {
                    this.list.Add(new Skill());
                }
            }

            /// <summary>
            /// Appends a new skill and returns its index: with 3 skills the new one gets index 3
            /// and Count becomes 4.
            /// </summary>
            public int AllocateOneMore()
            {
                this.list.Add(new Skill());
                return this.list.Count - 1;
            }

            /// <summary>
            /// True only for 0 through Count - 1: with 3 skills, 3 and -1 are rejected.
            /// </summary>
            public bool HasIndex(int index)
            {
                return index >= 0 && index < list.Count;
            }

            public class Skill
            {
                public BRINOLIO.Database.Skills.SkillItem.Values values = new BRINOLIO.Database.Skills.SkillItem.Values();
                public BRINOLIO.Database.EnergySkills.SkillItem.Values energyValues = new BRINOLIO.Database.EnergySkills.SkillItem.Values();

                public Skill()
                {
                    ME.WeakReferenceInfo.Register<Skill>(this);
                }
            }
            
            public void Clear()
            {
                list = null;
            }
        }
        public class DestructibleObjects : IValues
        {
            public DestructibleObject[] list;

            /// <summary>
            /// An out-of-range index is logged together with the array length, and then the access
            /// still throws IndexOutOfRangeException.
            /// </summary>
            public DestructibleObject Get(int index) {
                if (index < 0 || index >= this.list.Length) {
                    UnityEngine.Debug.LogError("Index out of range: index = " + index + ", Count = " + this.list.Length);
                }
                return this.list[index];
            }

            /// <summary>
            /// Replaces the array with count new objects; the earlier objects are not reused.
            /// </summary>
            public void Allocate(int count) {
                this.list = new DestructibleObject[count];
                for (int i = 0; i < count; ++i)
                {
                    this.list[i] = new DestructibleObject();
                }
            }

            public class DestructibleObject
            {
                public DestructibleObjectInfo.Values values = new DestructibleObjectInfo.Values();
            }

            public void Clear()
            {
                list = null;
            }
        }
        /// <summary>
        /// Points and caves are two separate arrays, allocated independently and both nulled by
        /// Clear.
        /// </summary>
        public class Points : IValues
        {
            public Point[] list;
            public Cave[] caves;

            public Point Get(int index)
            {
                if (index < 0 || index >= this.list.Length) {
                    UnityEngine.Debug.LogError("Index out of range: index = " + index + ", Count = " + this.list.Length);
                }
                return this.list[index];
            }

            public Cave GetCave(int index)
            {
                if (index < 0 || index >= this.caves.Length) {
                    UnityEngine.Debug.LogError("Cave index out of range: index = " + index + ", Count = " + this.caves.Length);
                }
                return this.caves[index];
            }

            public void Allocate(int count) {
                this.list = new Point[count];
                for (int i = 0; i < count; ++i)
                {
                    this.list[i] = new Point();
                }
            }

            public void AllocateCaves(int count)
            {
                this.caves = new Cave[count];
                for (int i = 0; i < count; i++)
                {
                    this.caves[i] = new Cave();
                }
            }

            /// <summary>
            /// One snapshot entry per map point, holding its own values plus one values set per
            /// module kind; CopyPointsState copies all six.
            /// </summary>
            public class Point
            {
                public PointInfo.Values values = new PointInfo.Values();
                public BaseModule.Values baseValues = new BaseModule.Values();
                public HouseModule.Values houseValues = new HouseModule.Values();
                public TowerModule.Values towerValues = new TowerModule.Values();
                public SmithyModule.Values smithyValues = new SmithyModule.Values();
                public GraveyardModule.Values graveyardValues = new GraveyardModule.Values();

                public Point()
                {
                    ME.WeakReferenceInfo.Register<Point>(this);
                }

                /// <summary>
                /// Shows only the base module values, which is what the Points dump prints for each
                /// point.
                /// </summary>
                public override string ToString()
                {
                    return this.baseValues.ToString();
                }
            }

            public class Cave
            {
                public CaveGroup.Values values = new CaveGroup.Values();

                public Cave()
                {
                    ME.WeakReferenceInfo.Register<Cave>(this);
                }
            }

            public override string ToString()
            {
                var allStrs = new List<string>();
                foreach (var info in this.list)
                {
                    allStrs.Add(info.ToString());
                }
                return string.Join("!!!!! ", allStrs.ToArray());
            }

            public void Clear()
            {
                list = null;
                caves = null;
            }
        }
        /// <summary>
        /// Unit groups kept in an intrusive linked list, plus the counters for the last group and
        /// unit unique ids.
        /// </summary>
        public class Groups : IValues
        {
            public int lastGroupUniqueId;
            public int lastUnitUniqueId;
            public IntrusiveList<Group> groups = new IntrusiveList<Group>();

            /// <summary>
            /// Takes a group from the units module, resets its values to a blank template so
            /// nothing from an earlier use carries over, and appends it to the list.
            /// </summary>
            public Group AllocateGroup() {
                var group = Battle.current.units.AllocateGroupValue();
                this.ResetGroup(group);
                groups.AddLast(group);
                return group;
            }

            /// <summary>
            /// Default values used only as a copy source; resets stay blank only while this
            /// template is never changed.
            /// </summary>
            readonly UnitGroup.Values emptyValues = new UnitGroup.Values();
            void ResetGroup(Group group) {
                group.values.CopyFrom(emptyValues);
            }
            /// <summary>
            /// Scans linearly from the first group and returns null when no group has the id.
            /// </summary>
            public Group GetByUniqueId(int uniqueId) {
                for (var group = this.groups.first; group != null; group = group.next) {
                    if (group.values.uniqueId == uniqueId) {
                        return group;
                    }
                }
                return null;
            }

            /// <summary>
            /// Unlinks the group before handing it back to the units module.
            /// </summary>
            public void DeallocateGroup(Group group) {
                this.groups.Remove(group);
                Battle.current.units.DeallocateGroupValue(group);
            }

            /// <summary>
            /// Drops the list and resets both id counters to 0; CopyUnitsState recreates the list
            /// when it next runs.
            /// </summary>
            public void Clear()
            {
                groups = null;
                lastGroupUniqueId = 0;
                lastUnitUniqueId = 0;
            }

            public class Group : IntrusiveList<Group>.Item
            {
                public UnitGroup.Values values = new UnitGroup.Values();

                public Group()
                {
                    ME.WeakReferenceInfo.Register<Group>(this);
                }
            }
        }
        /// <summary>
        /// Souls in a plain List; each one comes from, and goes back to, the units module.
        /// </summary>
        public class Souls : IValues
        {
            public readonly List<Soul> souls = new List<Soul>();

            public Soul Spawn() {
                var soul = Battle.current.units.AllocateSoulState();
                this.souls.Add(soul);
                return soul;
            }

            /// <summary>
            /// List.Remove takes out only the first matching entry before the soul is handed back.
            /// </summary>
            public void Remove(Soul soul) {
                this.souls.Remove(soul);
                Battle.current.units.DeallocateSoulState(soul);
            }

            /// <summary>
            /// Hands every soul back before emptying the list; the list object itself stays, since
            /// the field is readonly.
            /// </summary>
            public void Clear()
            {
                var unitsModule = Battle.current.units;
                for (int i = 0; i < souls.Count; i++) {
                    unitsModule.DeallocateSoulState(souls[i]);
                }
                souls.Clear();
            }

            public class Soul : IntrusiveList<Soul>.Item
            {
                public UnitSoulInfo.Values values = new UnitSoulInfo.Values();

                public Soul()
                {
                    ME.WeakReferenceInfo.Register<Soul>(this);
                }
            }
        }
        /// <summary>
        /// Bullets in a plain List, each allocated from and returned to the towers module.
        /// </summary>
        public class Bullets : IValues
        {
            public readonly List<Bullet> bullets = new List<Bullet>();
            
            public Bullet Spawn() {
                var bullet = Battle.current.towers.AllocalteBulletState();
                this.bullets.Add(bullet);
                return bullet;
            }

            public void Remove(Bullet bullet) {
                this.bullets.Remove(bullet);
                Battle.current.towers.DeallocateBulletState(bullet);
            }

            public class Bullet : IntrusiveList<Bullet>.Item
            {
                public BulletInfo.Values values = new BulletInfo.Values();

                public Bullet()
                {
                    ME.WeakReferenceInfo.Register<Bullet>(this);
                }

                public override string ToString()
                {
                    return this.values.ToString();
                }
            }

            public override string ToString()
            {
                var allStrs = new List<string>();
                foreach (var bullet in this.bullets)
                {
                    allStrs.Add(bullet.ToString());
                }
                return string.Join(", ", allStrs.ToArray());
            }
            
            /// <summary>
            /// Hands every bullet back to the towers module before emptying the list, which is kept
            /// because the field is readonly.
            /// </summary>
            public void Clear()
            {
                var towers = Battle.current.towers;
                for (int i = 0; i < bullets.Count; i++) {
                    towers.DeallocateBulletState(bullets[i]);
                }
                bullets.Clear();
            }
        }
    }
}
