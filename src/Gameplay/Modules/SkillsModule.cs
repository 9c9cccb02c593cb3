/*
 * Keeps one skill container per player, plus custom skills, registered skill items, skill elements
 * and modificators, and passes simulation ticks, frame updates and pointer input on to them. The
 * last-used and last-affected values and the used-skill log live in a Values object inside the
 * current battle state, so they follow state copies and restores. OnLoadBegin must run first: it
 * reserves state slots for every hero skill and builds the containers. RestoreState rebuilds
 * module-side data after a state restore. Update compares the state's used-skill log with what was
 * already reported and tells MultiplayerManager about used and reverted skills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.UI.Gameplay;
using ME;
using BRINOLIO.Extensions;


namespace BRINOLIO.Gameplay.Modules {

    [System.Serializable]
    public class SkillsModule : ModuleBase {

        /// <summary>
        /// Per-battle-state copy of the module's values. CopyFrom builds new lists for
        /// lastAffectedBuildings and usedSkills, so editing one copy's lists leaves the source
        /// untouched. UsedSkillData is a struct, so ToList also copies its entries.
        /// lastUsedSkillData and lastUsedSkillOwner are plain references and end up shared.
        /// </summary>
        public new class Values : BRINOLIO.Extensions.ValuesBase {

            /// <summary>
            /// -1 means no index handed out yet, so the first increment gives 0.
            /// </summary>
            public int allocatedIndex = -1;
            public int lastRegisteredIntemId;
            public List<int> lastAffectedBuildings = new List<int>();
            public int lastAffectedUnitsCount;
            public AISkillAssistant.SkillType lastUsedSkill;
            public int lastUsedSkillUniqueId;
            public AISkillAssistant.SkillType lastDeacivaterSkill;
            public SkillData lastUsedSkillData;
            public int lastUsedSkillIndex;
            public Player lastUsedSkillOwner;

            public List<SkillsModule.UsedSkillData> usedSkills = new List<SkillsModule.UsedSkillData>();

            public void CopyFrom(SkillsModule.Values values) {

                this.allocatedIndex = values.allocatedIndex;
                this.lastRegisteredIntemId = values.lastRegisteredIntemId;
                this.lastAffectedUnitsCount = values.lastAffectedUnitsCount;
                this.lastUsedSkill = values.lastUsedSkill;
                this.lastUsedSkillUniqueId = values.lastUsedSkillUniqueId;
                this.lastDeacivaterSkill = values.lastDeacivaterSkill;
                this.lastUsedSkillData = values.lastUsedSkillData;
                this.lastUsedSkillIndex = values.lastUsedSkillIndex;
                this.lastUsedSkillOwner = values.lastUsedSkillOwner;

                this.lastAffectedBuildings = new List<int>(values.lastAffectedBuildings);
                this.usedSkills = values.usedSkills.ToList();
            }

        }

        /// <summary>
        /// Resolves through Battle.current rather than this.battle, so every property below reads
        /// and writes whichever state is current at call time.
        /// </summary>
        public Values values => Battle.current.currentState.skills.values;

        int allocatedIndex {
            get { return values.allocatedIndex; }
            set { values.allocatedIndex = value; }
        }

        public int lastRegisteredIntemId {
            get {
                return values.lastRegisteredIntemId;
            }
            private set {
                values.lastRegisteredIntemId = value;
            }
        }

        /// <summary>
        /// A used-skill record. Contains and Remove on lists of it rely on the default value-type
        /// equality, which compares owner, tick and slotIndex.
        /// </summary>
        public struct UsedSkillData {
            
            public Player owner;
            public long tick;
            public int slotIndex;

            public static readonly long tickTimeout = 330;

            /// <summary>
            /// With tick 1000 the record is not old at tick 1329 (329 &lt; 330) and is old from
            /// tick 1330 onward.
            /// </summary>
            public bool IsOld(long currentTick) {
                return (currentTick - this.tick) >= tickTimeout;
            }

        }
        
        /// <summary>
        /// Records already reported through OnSkillUsed. This list is held by the module and not by
        /// Values, so it survives a state rollback, and the difference from the state log reveals
        /// reverted skills.
        /// </summary>
        public List<UsedSkillData> registeredUsedSkills = new List<UsedSkillData>();
        /// <summary>
        /// Scratch buffer that collects entries to remove after the loop, since removing from the
        /// list while iterating it would skip items.
        /// </summary>
        readonly List<UsedSkillData> tmpUsedSkillData = new List<UsedSkillData>();

        public SimpleDictionary<Player, SkillItem> items = new SimpleDictionary<Player, SkillItem>();
        readonly List<ModificatorBase> modificators = new List<ModificatorBase>();
        /// <summary>
        /// Skill items keyed by the id from RegisterSkillItem.
        /// </summary>
        readonly SimpleDictionary<int, BRINOLIO.Database.EnergySkills.SkillItem> skills = new SimpleDictionary<int, BRINOLIO.Database.EnergySkills.SkillItem>();
        readonly SimpleDictionary<int, SkillElement> skillElements = new SimpleDictionary<int, SkillElement>();

        /// <summary>
        /// Scratch buffer that StopModificators refills on each call.
        /// </summary>
        readonly List<PointsModificatorBase> modificatorsToStop = new List<PointsModificatorBase>();

        public override ModuleGroup group => ModuleGroup.Gameplay;

        List<int> lastAffectedBuildings => this.values.lastAffectedBuildings;
        public int lastAffectedUnitsCount {
            get {
                return values.lastAffectedUnitsCount;
            }
            private set {
                values.lastAffectedUnitsCount = value;
            }
        }

        public AISkillAssistant.SkillType lastUsedSkill {
            get {
                return values.lastUsedSkill;
            }
            private set {
                values.lastUsedSkill = value;
            }
        }

        public int lastUsedSkillUniqueId {
            get {
                return values.lastUsedSkillUniqueId;
            }
            private set {
                values.lastUsedSkillUniqueId = value;
            }
        }

        public AISkillAssistant.SkillType lastDeacivaterSkill {
            get {
                return values.lastDeacivaterSkill;
            }
            private set {
                values.lastDeacivaterSkill = value;
            }
        }

        public SkillData lastUsedSkillData {
            get {
                return values.lastUsedSkillData;
            }
            private set {
                values.lastUsedSkillData = value;
            }
        }

        public Player lastUsedSkillOwner {
            get {
                return values.lastUsedSkillOwner;
            }
            private set {
                values.lastUsedSkillOwner = value;
            }
        }

        public int lastUsedSkillIndex {
            get {
                return values.lastUsedSkillIndex;
            }
            private set {
                values.lastUsedSkillIndex = value;
            }
        }

        public SkillsModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) { }

        /// <summary>
        /// First sums the skill counts of every player's hero and reserves that many state slots in
        /// one call. Then it builds each player's container, whose constructor hands out indices by
        /// incrementing allocatedIndex. Index order therefore follows player order, then skill
        /// order. For example, players with 3 and 2 skills and allocatedIndex at -1 get indices 0–2
        /// and 3–4.
        /// </summary>
        public override void OnLoadBegin(Action callback) {

            this.items.Clear();

            var players = this.battle.players.players;
            
            int count = 0;
            for (int i = 0; i < players.Length; ++i) {
                
                var player = players[i];
                count += player.heroInfo.skills.Length;

            }

            this.battle.currentState.skills.Allocate(count);

            for (int i = 0; i < players.Length; ++i) {

                var player = players[i];
                var item = new SkillItem(player, player.heroInfo.skills);
                this.items.Add(player, item);

            }

            // Caches every SkillData for GetInfo, which would fail on a null array if called
            // before this point.
            skillInfoItems = DatabaseManager.GetFilteredMono<SkillData>(null);
            
            base.OnLoadBegin(callback);

        }

        SkillData[] skillInfoItems;

        /// <summary>
        /// A negative allocIndex reserves a new state slot. A non-negative one reuses that index.
        /// allocatedIndex is updated even when Create returns null, and in that case nothing is
        /// stored. Custom skills are seen by GetItem, AdvanceTick and Update, but not by the
        /// per-player lookups, CancelAll or cooldown methods.
        /// </summary>
        public BRINOLIO.Database.EnergySkills.SkillItem AddCustomSkill(Player player, SkillData skillData, int allocIndex = -1) {

            this.allocatedIndex = (allocIndex < 0 ? this.battle.currentState.skills.AllocateOneMore() : allocIndex);
            var instance = skillData.Create(this, player, this.allocatedIndex, -1);
            if (instance == null) return null;
            this.customSkills.Add(instance);
            return instance;

        }

        readonly List<BRINOLIO.Database.EnergySkills.SkillItem> customSkills = new List<BRINOLIO.Database.EnergySkills.SkillItem>();

        /// <summary>
        /// Only bumps the counter and returns the new value. Unlike AllocateOneMore, it does not
        /// reserve a slot in the battle state.
        /// </summary>
        public int AllocateIndex() {
            
            return this.allocatedIndex += 1;
            
        }

        /// <summary>
        /// Queries the database on every call instead of using the cached skillInfoItems, and
        /// returns the first SkillData whose object has a component of type T.
        /// </summary>
        public SkillData Find<T>() {

            return DatabaseManager.GetFilteredMonoFirst<SkillData>((item) => item.GetComponent<T>() != null);
            
        }

        /// <summary>
        /// Matches on clientId, not on id.
        /// </summary>
        public SkillData GetInfo(long id) {

            return this.skillInfoItems.FirstOrDefault(item => item.clientId == id);

        }

        /// <summary>
        /// Searches player containers first, then custom skills, and returns the first item with
        /// that index, or null.
        /// </summary>
        public BRINOLIO.Database.EnergySkills.SkillItem GetItem(int index) {

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                for (int k = 0; k < groupDict.skillItems.Count; ++k) {

                    var item = groupDict.skillItems[k];
                    if (item.index == index) {

                        return item;

                    }

                }


            }

            for(int i = 0; i < this.customSkills.Count; ++i) {

                var item = this.customSkills[i];
                if (item.index == index) return item;

            }

            return null;

        }

        /// <summary>
        /// Searches only player containers; custom skills are not found here.
        /// </summary>
        public BRINOLIO.Database.EnergySkills.SkillItem FindItemByUniquieId(int uniqueId) {

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                for (int k = 0; k < groupDict.skillItems.Count; ++k) {

                    var item = groupDict.skillItems[k];
                    if (item.uniqueId == uniqueId) {

                        return item;

                    }

                }


            }

            return null;

        }

        /// <summary>
        /// Returns the first match across all players. When several players hold the same skill,
        /// the container that comes first in the dictionary wins.
        /// </summary>
        public BRINOLIO.Database.EnergySkills.SkillItem FindItem(long databaseId) {

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                for (int k = 0; k < groupDict.skillItems.Count; ++k) {

                    var item = groupDict.skillItems[k];
                    if (item.skillData.id == databaseId) {

                        return item;

                    }

                }


            }

            return null;

        }

        /// <summary>
        /// Returns null when the player has no container.
        /// </summary>
        public SkillItem FingSkillItemContainer(Player forPlayer) {

            SkillItem result = null;
            this.items.TryGetValue(forPlayer, out result);
            return result;

        }

        public BRINOLIO.Database.EnergySkills.SkillItem FindItem(Player forPlayer, long databaseId) {

            if (!this.items.ContainsKey(forPlayer)) return null;

            var groupDict = this.items[forPlayer];
            for (int k = 0; k < groupDict.skillItems.Count; ++k) {

                BRINOLIO.Database.EnergySkills.SkillItem item = groupDict.skillItems[k];
                if (item.skillData.id == databaseId) {

                    return item;

                }

            }

            return null;

        }

        /// <summary>
        /// For hero skills, slotIndex is the position in the hero's skill array. For skills added
        /// later, it is the container's item count at the moment they were added.
        /// </summary>
        public BRINOLIO.Database.EnergySkills.SkillItem FindItemBySlotIndex(Player forPlayer, int slotIndex) {

            if (!this.items.ContainsKey(forPlayer)) return null;

            var groupDict = this.items[forPlayer];
            for (int k = 0; k < groupDict.skillItems.Count; ++k) {

                var item = groupDict.skillItems[k];
                if (item.slotIndex == slotIndex) {

                    return item;

                }

            }

            return null;

        }

        /// <summary>
        /// Returns false when the player has no container or the container is null.
        /// </summary>
        public bool HasAwaitingSkill(Player forPlayer) {

            SkillItem result;
            if (this.items.TryGetValue(forPlayer, out result) == false || result == null) return false;
            return result.HasAwaitingSkill();

        }

        public int GetIndex(BRINOLIO.Database.Skills.SkillItem item) {

            return item.index;

        }

        /// <summary>
        /// Clears target, then adds each registered modificator of type T, keeping registration
        /// order.
        /// </summary>
        public void GetAllModificators<T>(List<T> target) where T : ModificatorBase {

            target.Clear();
            for (var i = 0; i < this.modificators.Count; ++i) {

                if (!(this.modificators[i] is T modificator)) continue;
                target.Add(modificator);

            }

        }

        /// <summary>
        /// Fills the shared buffer with every points modificator and deactivates only those flagged
        /// canBeDestroyedByPoint.
        /// </summary>
        public void StopModificators(PointInfo point) {

            this.GetAllModificators(this.modificatorsToStop);
            for (var i = 0; i < this.modificatorsToStop.Count; ++i) {

                var modificator = this.modificatorsToStop[i];
                if (modificator.canBeDestroyedByPoint == false) continue;

                modificator.DeactivateByPoint(point);

            }

        }

        /// <summary>
        /// Ids come from lastRegisteredIntemId, one counter shared with skill elements and
        /// modificators. Because the counter lives in Values, it rolls back with the state. An
        /// existing entry under the same id is overwritten.
        /// </summary>
        public int RegisterSkillItem(BRINOLIO.Database.EnergySkills.SkillItem skillItem) {

            var id = this.lastRegisteredIntemId += 1;
            this.skills[id] = skillItem;
            return id;

        }

        public BRINOLIO.Database.EnergySkills.SkillItem GetSkillItem(int skillItemId) {

            BRINOLIO.Database.EnergySkills.SkillItem result = null;
            if (!this.skills.TryGetValue(skillItemId, out result)) return null;

            return result;

        }

        public ModificatorBase GetModificator(int modificatorId) {

            for (int i = 0; i < this.modificators.Count; ++i) {
                var mod = this.modificators[i];

                if (mod.uniqueId == modificatorId) {

                    return mod;

                }

            }

            return null;

        }

        /// <summary>
        /// A negative uniqueId draws a new id from the shared counter. Otherwise the element's own
        /// id is used and replaces any element already under it. The id is returned but not written
        /// back to the element.
        /// </summary>
        public int RegisterSkillElement(SkillElement skillElement) {

            var skillElementId = (skillElement.uniqueId < 0 ? this.lastRegisteredIntemId += 1 : skillElement.uniqueId);
            this.skillElements[skillElementId] = skillElement;
            return skillElementId;

        }

        public SkillElement GetSkillElement(int skillElementId) {

            SkillElement result = null;
            if (this.skillElements.TryGetValue(skillElementId, out result) == false) return null;
            return result;

        }

        /// <summary>
        /// Unknown ids are ignored. The element's modificators are removed by their uniqueId before
        /// the element itself.
        /// </summary>
        public void UnregisterSkillElement(int skillElementId) {

            var skillElement = this.GetSkillElement(skillElementId);
            if (skillElement == null) return;

            for (var i = 0; i < skillElement.modificators.Count; ++i) {

                this.UnregisterModificator(skillElement.modificators[i].uniqueId);

            }

            this.skillElements.Remove(skillElementId);

        }

        /// <summary>
        /// The list is not keyed by the returned id. GetModificator and UnregisterModificator match
        /// on modificator.uniqueId. Registering the same instance twice lists it twice.
        /// </summary>
        public int RegisterModificator(ModificatorBase modificator) {

            var modificatorId = (modificator.uniqueId < 0 ? this.lastRegisteredIntemId += 1 : modificator.uniqueId);
            this.modificators.Add(modificator);
            return modificatorId;

        }

        /// <summary>
        /// Notifies every other registered modificator; the used one is skipped by reference.
        /// </summary>
        public void OnModificatorUsed(ModificatorBase modificator) {

            for (var i = 0; i < this.modificators.Count; ++i) {

                var mod = this.modificators[i];
                if (mod == modificator) continue;

                mod.OnAnotherModificatorUsed(modificator);

            }

        }

        /// <summary>
        /// Removes every modificator with that uniqueId, including duplicates.
        /// </summary>
        public void UnregisterModificator(int modificatorId) {

            this.modificators.RemoveAll((x) => x.uniqueId == modificatorId);

        }

        /// <summary>
        /// Clears modificators and skill elements. Each saved entry then restores the item with the
        /// same index, and entries with no matching item are skipped. Finally, each container drops
        /// items whose index the state no longer holds. The registered skill-item dictionary is
        /// left as it is.
        /// </summary>
        public void RestoreState(BattleState.Skills skills) {

            this.modificators.Clear();
            this.skillElements.Clear();

            for (int i = 0; i < skills.list.Count; ++i) {

                var skillData = skills.list[i];
                var skillItem = this.GetItem(skillData.energyValues.index);
                if (skillItem == null) continue;
                skillItem.RestoreState(skillData.energyValues);

            }

            for(int i = 0; i < this.items.Count; ++i) {

                this.items.GetValueAt(i).Restore(this);

            }

        }

        /// <summary>
        /// Simulation step: containers first, then custom skills, each in list order.
        /// </summary>
        public override void AdvanceTick(float deltaTime) {

            base.AdvanceTick(deltaTime);

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                groupDict.AdvanceTick(deltaTime);

            }

            for(int i = 0; i < this.customSkills.Count; ++i) {

                this.customSkills[i].AdvanceTick(deltaTime);

            }

        }

        /// <summary>
        /// Per-frame update. It also runs the used-skill check, because that check depends on the
        /// state after any rollback.
        /// </summary>
        public override void Update(float deltaTime) {
            base.Update(deltaTime);

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                groupDict.Update(deltaTime);

            }

            for(int i = 0; i < this.customSkills.Count; ++i) {

                this.customSkills[i].Update(deltaTime);

            }

            this.CheckRegisteredUsedSkills();

        }

        /// <summary>
        /// Runs only in real matches. It works in three passes. First, reported records that are
        /// still fresh but gone from the state log, for example removed by a rollback, are
        /// announced as reverted and dropped. Second, fresh log records not yet reported are added
        /// and announced as used. Third, old records are pruned from both lists. For example, a
        /// record from tick 100 that disappears at tick 150 is reverted, while one still present at
        /// tick 430 just expires.
        /// </summary>
        private void CheckRegisteredUsedSkills() {
            if (!this.battle.matchingParameters.real) return;
            var currentTick = this.battle.GetTick();
            List<UsedSkillData> usedSkills = values.usedSkills;

            tmpUsedSkillData.Clear();
            for (int i = 0; i < this.registeredUsedSkills.Count; ++i) {
                var reg = this.registeredUsedSkills[i];

                // Expired records are never announced as reverted; they are pruned at the end.
                if (reg.IsOld(currentTick)) continue;
                if (usedSkills.Contains(reg)) continue;

                MultiplayerManager.OnSkillReverted(reg.owner, reg.tick, reg.slotIndex);

                tmpUsedSkillData.Add(reg);
            }

            for(int i = 0; i < tmpUsedSkillData.Count; ++i) {

                var reg = tmpUsedSkillData[i];
                this.registeredUsedSkills.Remove(reg);

            }

            // Only resets the buffer; the second pass does not use it.
            tmpUsedSkillData.Clear();
            for(int i = 0; i < usedSkills.Count; ++i) {

                var used = usedSkills[i];
                if (used.IsOld(currentTick)) continue;
                if (this.registeredUsedSkills.Contains(used)) continue;

                this.registeredUsedSkills.Add(used);
                MultiplayerManager.OnSkillUsed(used.owner, used.tick, used.slotIndex);

            }

            this.registeredUsedSkills.RemoveAll(x => x.IsOld(currentTick) == true);
            values.usedSkills.RemoveAll(x => x.IsOld(currentTick) == true);

        }

        public void OnMouseMove(Vector2 position) {

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                groupDict.OnMouseMove(position);

            }

        }

        public void OnDragEnd() {

            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                groupDict.OnDragEnd();

            }

        }

        /// <summary>
        /// Uses |= rather than ||, so every container receives the press even after one has handled
        /// it. The result is true if any container handled it.
        /// </summary>
        public bool OnPointerDown(Vector2 position, UnityEngine.EventSystems.PointerEventData.InputButton button) {

            var result = false;
            for (var i = 0; i < this.items.Count; ++i) {

                var groupDict = this.items.GetValueAt(i);
                result |= groupDict.OnPointerDown(position, button);

            }

            return result;

        }

        /// <summary>
        /// Returns false when the player has no container. Otherwise it cancels every item except
        /// exceptSkill and reports whether any cancel returned true.
        /// </summary>
        public bool CancelAll(Player player, BRINOLIO.Database.EnergySkills.SkillItem exceptSkill = null) {

            if (!this.items.ContainsKey(player)) return false;
            var groupDict = this.items[player];
            return groupDict.CancelAll(player, exceptSkill);

        }

        /// <summary>
        /// Unloads registered skill items, modificators and the stop buffer, then empties those
        /// collections and clears the pooled skill visual effects. The per-player containers are
        /// rebuilt by the next OnLoadBegin.
        /// </summary>
        public override void OnUnload(Action callback) {

            for (var i = 0; i < this.skills.Count; ++i) {

                this.skills.GetValueAt(i).OnUnload();

            }

            for (var i = 0; i < this.modificators.Count; ++i) {

                this.modificators[i].OnUnload();

            }

            for (var i = 0; i < this.modificatorsToStop.Count; ++i) {

                this.modificatorsToStop[i].OnUnload();

            }

            this.modificatorsToStop.Clear();
            this.skills.Clear();
            this.modificators.Clear();
            this.skillElements.Clear();

            UnityEngine.Extensions.ObjectPool.ClearPoolByType<BRINOLIO.Database.Skills.SkillVisualEffect>();

            base.OnUnload(callback);

        }

        /// <summary>
        /// A player's skill list. maxEnergy is the highest energy among the skills given to the
        /// constructor. isDefault is false for containers created on demand by StartSkillForPlayer.
        /// </summary>
        public class SkillItem {

            private readonly Player owner;
            public readonly bool isDefault;
            public readonly int defaultSkillsCount;
            public readonly List<BRINOLIO.Database.EnergySkills.SkillItem> skillItems;

            public float maxEnergy { get; private set; }

            /// <summary>
            /// Reads Battle.current.skills, so it must run while the current battle's skill module
            /// is the one being loaded. Indices come from incrementing allocatedIndex, whose state
            /// slots OnLoadBegin has already reserved. A null skills array leaves an empty
            /// container with defaultSkillsCount 0 and maxEnergy 0.
            /// </summary>
            public SkillItem(Player owner, HeroSlotSkillInfo[] skills, bool isDefault = true) {

                WeakReferenceInfo.Register(this);

                this.owner = owner;
                this.isDefault = isDefault;
                
                this.skillItems = new List<BRINOLIO.Database.EnergySkills.SkillItem>();
                if (skills == null) return;
                var skillsModule = Battle.current.skills;

                for (var j = 0; j < skills.Length; ++j) {

                    var skillData = skills[j].GetSkill();
                    var skillItem = skillData.Create(skillsModule, owner, skillsModule.allocatedIndex += 1, j);
                    this.skillItems.Add(skillItem);
                    this.maxEnergy = Mathf.Max(this.maxEnergy, skillItem.skillData.energy);

                }

                this.defaultSkillsCount = skills.Length;

            }

            /// <summary>
            /// Compares SkillData by reference and returns the existing item if found. Otherwise it
            /// reserves a state slot, uses the current count as the slot index, and appends.
            /// maxEnergy and defaultSkillsCount are not updated.
            /// </summary>
            public BRINOLIO.Database.EnergySkills.SkillItem AddSkillDataIfNotExists(SkillData skillData) {

                for (int i = 0; i < this.skillItems.Count; ++i) {

                    var item = this.skillItems[i];
                    if (item.skillData == skillData) return item;

                }

                var skillsModule = Battle.current.skills;
                skillsModule.allocatedIndex = skillsModule.battle.currentState.skills.AllocateOneMore();

                var skillItem = skillData.Create(skillsModule, owner, skillsModule.allocatedIndex, this.skillItems.Count);
                this.skillItems.Add(skillItem);

                return skillItem;

            }

            public void AdvanceTick(float deltaTime) {

                // Skips the tick when no battle is current.
                if (Battle.current == null) return;

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    this.skillItems[i].AdvanceTick(deltaTime);

                }

            }

            public void Update(float deltaTime) {

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    this.skillItems[i].Update(deltaTime);

                }

            }

            public void OnMouseMove(Vector2 position) {

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    this.skillItems[i].OnMouseMove(position);

                }

            }

            public bool OnPointerDown(Vector2 position, UnityEngine.EventSystems.PointerEventData.InputButton button) {

                var result = false;
                for (var i = 0; i < this.skillItems.Count; ++i) {

                    result |= skillItems[i].OnMouseDown(position, button);

                }

                return result;

            }

            public bool CancelAll(Player player, BRINOLIO.Database.EnergySkills.SkillItem exceptSkill = null) {

                var result = false;
                for (var i = 0; i < this.skillItems.Count; ++i) {

                    var skillItem = this.skillItems[i];
                    if (skillItem == exceptSkill) continue;
                    result |= skillItem.Cancel();

                }

                return result;

            }

            public bool HasAwaitingSkill() {

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    if (this.skillItems[i].isAwaitingForActivation == true) {

                        return true;

                    }

                }

                return false;

            }

            /// <summary>
            /// Activates only the first item holding that SkillData. Returns false if the container
            /// has none.
            /// </summary>
            public bool UseSkillAtPosition(Vector2 position, SkillData skillData, List<SkillElement> activatedElements = null) {

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    var skillItem = this.skillItems[i];
                    if (skillItem.skillData != skillData) continue;

                    return skillItem.ActivateEnergySpendElements(position, activatedElements);

                }

                return false;

            }

            public void OnDragEnd() {

                for (var i = 0; i < this.skillItems.Count; ++i) {

                    this.skillItems[i].OnDragEnd();

                }

            }
            
            /// <summary>
            /// Drops items whose index the current state no longer holds, such as skills added
            /// after the restored snapshot was taken.
            /// </summary>
            public void Restore(SkillsModule module) {

                var skillState = Battle.current.currentState.skills;
                this.skillItems.RemoveAll((x) => !skillState.HasIndex(x.index));

            }

        }

        public void ClearAffectedCount() {

            this.lastAffectedBuildings.Clear();
            this.lastAffectedUnitsCount = 0;

        }

        /// <summary>
        /// Duplicates are kept.
        /// </summary>
        public void AddAffectedBuilding(int buildingId) {

            this.lastAffectedBuildings.Add(buildingId);

        }

        public void SetLastUsedSkill(AISkillAssistant.SkillType skillType, int uniqueId) {

            this.lastUsedSkill = skillType;
            this.lastUsedSkillUniqueId = uniqueId;
            
        }

        public void SetLastDeactivatedSkill(AISkillAssistant.SkillType skillType) {

            this.lastDeacivaterSkill = skillType;

        }

        public void AddAffectedUnitsCount(int count) {

            this.lastAffectedUnitsCount += count;

        }

        /// <summary>
        /// Returns the live list stored in state, not a copy, so a later ClearAffectedCount empties
        /// it for any caller still holding it.
        /// </summary>
        public List<int> GetLastAffectedBuildings() {

            return lastAffectedBuildings;

        }

        /// <summary>
        /// Deactivates every modificator but keeps it registered. It then restarts every registered
        /// skill item and removes those owned by the neutral player. Last-used type and id are
        /// reset to None and -1. lastUsedSkillData, owner, index and the used-skill log are
        /// untouched.
        /// </summary>
        public override void OnPreRestart() {
            
            base.OnPreRestart();

            for (int i = 0; i < this.modificators.Count; ++i) {

                var modificator = this.modificators[i];
                modificator.OnDeactivate();

            }

            var neutralPlayer = Battle.current.players.neutral;

            for (var i = 0; i < this.skills.Count; ++i) {

                var skill = this.skills.GetValueAt(i);
                skill.OnRestart();

            }

            // Remove all skills with owner Neutral
            this.skills.RemoveAll((x) => x.Value.owner == neutralPlayer);

            this.lastAffectedBuildings.Clear();
            this.lastAffectedUnitsCount = 0;
            this.lastUsedSkill = AISkillAssistant.SkillType.None;
            this.lastUsedSkillUniqueId = -1;
            this.lastDeacivaterSkill = AISkillAssistant.SkillType.None;

        }

        public void RegisterLastUsedSkill(Player player, SkillData skillData, int index) {

            this.lastUsedSkillData = skillData;
            this.lastUsedSkillOwner = player;
            this.lastUsedSkillIndex = index;

        }

        /// <summary>
        /// Returns positive infinity when the player has no container or no item with that data, so
        /// a "cooldown &lt;= 0" check fails for a missing skill.
        /// </summary>
        public float GetCooldown(Player player, SkillData skillData) {

            SkillItem skillItemContainer;
            if (this.items.TryGetValue(player, out skillItemContainer) == false) return float.PositiveInfinity;

            BRINOLIO.Database.EnergySkills.SkillItem item = null;
            for (int i = 0; i < skillItemContainer.skillItems.Count; ++i) {

                var skillItem = skillItemContainer.skillItems[i];
                if (skillItem.skillData == skillData) {

                    item = skillItem;
                    break;

                }

            }

            if (item == null) return float.PositiveInfinity;
            return item.cooldown;

        }

        public void ResetCooldown(Player player) {

            this.ModifyCooldown(player, cooldown => {

                return 0f;
            });

        }

        /// <summary>
        /// The function receives each item's current cooldown and returns the new value. For
        /// example, c =&gt; c * 0.5f turns 4 into 2. The result is not clamped.
        /// </summary>
        public void ModifyCooldown(Player player, Func<float, float> modificator) {

            SkillItem skillItemContainer;
            if (this.items.TryGetValue(player, out skillItemContainer) == false) return;

            for (int i = 0; i < skillItemContainer.skillItems.Count; ++i) {

                var skillItem = skillItemContainer.skillItems[i];
                skillItem.cooldown = modificator.Invoke(skillItem.cooldown);

            }

        }

        /// <summary>
        /// Only appends to the state log. The next Update reports the record to MultiplayerManager.
        /// </summary>
        public void AddUsedSkillData(UsedSkillData usedSkillData) {

            this.values.usedSkills.Add(usedSkillData);

        }

        /// <summary>
        /// Creates an empty non-default container for a player that has none, and adds the skill if
        /// missing, which reserves a new state slot. It then returns the result of activating that
        /// skill at the position.
        /// </summary>
        public bool StartSkillForPlayer(Player player, Vector2 position, SkillData skillData, List<SkillElement> activatedElements = null) {

            SkillItem skillItemContainer = null;
            if (this.items.TryGetValue(player, out skillItemContainer) == false) {
                
                skillItemContainer = new SkillItem(player, null, isDefault: false);
                this.items[player] = skillItemContainer;

            }

            skillItemContainer.AddSkillDataIfNotExists(skillData);
            return skillItemContainer.UseSkillAtPosition(position, skillData, activatedElements);


        }

    }

}
