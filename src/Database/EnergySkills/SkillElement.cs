/*
 * Runs one live element of a skill. It builds its own activation and deactivation condition
 * objects from a SkillDataElement and waits for them to report readiness. It then activates: it
 * spends energy, records statistics and creates modificators for the targets its filter selects.
 * It deactivates when the deactivation conditions are met, when every modificator has finished, or
 * on cancel. All mutable state sits in the nested Values object, so a snapshot can be copied with
 * CopyFrom and reattached with Init(Values). The expected call order is the constructor, then Init
 * or InitAt, then AdvanceTick and Update each step, and finally Unregister and OnUnload.
 */
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using ModificatorBase = BRINOLIO.Database.EnergySkills.Modificators.ModificatorBase;
using BRINOLIO.Database.Skills;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Extensions;

namespace BRINOLIO.Database.EnergySkills
{
    /// <summary>
    /// Acts as its own visual-effect owner, so the battle's effect module can start, find and stop
    /// every effect belonging to this element by passing this instance.
    /// </summary>
    public class SkillElement : IVisualEffectOwner
    {
        /// <summary>
        /// Holds every persisted field; the properties below are thin wrappers over it.
        /// Init(Values) replaces it wholesale, and OnUnload sets it to null, so the instance must
        /// not be used after unloading.
        /// </summary>
        public Values values = new Values();
        /// <summary>
        /// Cached lookup of the skill item; it is not stored in Values and is revalidated against
        /// values.skillItemId on each access.
        /// </summary>
        private SkillItem _skillItem;
        /// <summary>
        /// Set by Init(Values); the next AdvanceTick that runs while activated and outside
        /// restoring rebuilds the cursor and highlight effects once, then clears it.
        /// </summary>
        private bool hasBeenRestored;

        /// <summary>
        /// Set when the local owner's activated element gets a change from a map-click condition.
        /// It makes Deactivate go through owner.DeactivateSkillElement even under Local
        /// deactivation control, and is cleared at the end of OnConditionChanged.
        /// </summary>
        private bool useRemoteDeactivation;
        /// <summary>
        /// Holder of the cursor-following effect. It is not part of Values, so after a restore
        /// RestoreMouseEffect finds it again through the effect module.
        /// </summary>
        private VisualEffectHolder mouseEffect;

        #region properties

        public SkillDataElement element
        {
            get { return values.element; }
            private set { values.element = value; }
        }

        /// <summary>
        /// Resolves the item lazily by id. With id 7 and an empty cache, it looks up item 7; if the
        /// lookup fails, the id drops to -1, so later reads return null without another lookup.
        /// </summary>
        public SkillItem skillItem
        {
            get
            {
                if (values.skillItemId < 0)
                {
                    return null;
                }

                if (_skillItem == null || _skillItem.uniqueId != values.skillItemId)
                {
                    _skillItem = Battle.current.skills.GetSkillItem(values.skillItemId);
                    if (_skillItem == null)
                    {
                        values.skillItemId = -1;
                    }
                }

                return _skillItem;
            }
            // Keeps the stored id in step with the reference; null stores -1.
            private set
            {
                _skillItem = value;
                values.skillItemId = value != null ? value.uniqueId : -1;
            }
        }

        public SkillModifyCondition[] activateConditions
        {
            get { return values.activateConditions; }
            private set { values.activateConditions = value; }
        }

        public SkillModifyCondition[] deactivateConditions
        {
            get { return values.deactivateConditions; }
            private set { values.deactivateConditions = value; }
        }

        public List<ModificatorBase> modificators
        {
            get { return values.modificators; }
            private set { values.modificators = value; }
        }

        public Vector2 mousePosition
        {
            get { return values.mousePosition; }
            private set { values.mousePosition = value; }
        }

        /// <summary>
        /// Reads through skillItem, so it needs the item to resolve; Init or InitAt sets it before
        /// the other members use it.
        /// </summary>
        public Player owner
        {
            get { return skillItem.owner; }
        }

        public bool isActivated
        {
            get { return values.isActivated; }
            private set { values.isActivated = value; }
        }

        public bool isComplete
        {
            get { return values.isComplete; }
            private set { values.isComplete = value; }
        }

        public bool isCancelled
        {
            get { return values.isCancelled; }
            private set { values.isCancelled = value; }
        }

        public float time
        {
            get { return values.time; }
            private set { values.time = value; }
        }

        public float prevTime
        {
            get { return values.prevTime; }
            private set { values.prevTime = value; }
        }

        public int uniqueId
        {
            get { return values.uniqueId; }
            private set { values.uniqueId = value; }
        }

        public int index
        {
            get { return values.index; }
            private set { values.index = value; }
        }

        /// <summary>
        /// Set by CalcMaxDurationTime; it stays infinite unless every deactivation condition is a
        /// timeout.
        /// </summary>
        public float maxDuration
        {
            get { return values.maxDutarion; }
            private set { values.maxDutarion = value; }
        }

        public long creationTick
        {
            get { return values.creationTick; }
            private set { values.creationTick = value; }
        }

        public int effectOwnerId
        {
            get { return values.effectOwnerId; }
            set { values.effectOwnerId = value; }
        }


        public Player player
        {
            get { return owner; }
        }

        /// <summary>
        /// Set to true in OnConditionChanged just before Activate is called.
        /// </summary>
        public bool areActivationConditionsReady
        {
            get { return values.areActivationConditionsReady; }
            private set { values.areActivationConditionsReady = value; }
        }

        public bool isActivatedByTouch
        {
            get { return values.isActivatedByTouch; }
            set { values.isActivatedByTouch = value; }
        }

        /// <summary>
        /// When true, UpdateConditions stops advancing conditions. Update still calls
        /// condition.Update.
        /// </summary>
        public bool ignoreConditions
        {
            get { return values.ignoreConditions; }
            set { values.ignoreConditions = value; }
        }
        
        /// <summary>
        /// Duration passed to every visual effect started here; it comes from the data element, not
        /// from the computed maxDuration.
        /// </summary>
        public float maxDurationByDeactivation
        {
            get { return element.maxDurationByDeactivation;  }
        }

        private SkillVisualEffect mouseCursorEffect
        {
            get { return values.mouseCursorEffect; }
            set { values.mouseCursorEffect = value; }
        }

        private SkillVisualEffect onHilightEveryObjectEffect
        {
            get { return values.onHilightEveryObjectEffect; }
            set { values.onHilightEveryObjectEffect = value; }
        }

        #endregion

        #region mono

        /// <summary>
        /// Creates fresh condition instances from each info entry, so every element keeps its own
        /// condition state. It does not register with the skills module; Init or InitAt must
        /// follow.
        /// </summary>
        public SkillElement(SkillDataElement element)
        {
            WeakReferenceInfo.Register(this);
            // -1 means no effect owner id has been assigned yet.
            effectOwnerId = -1;
            if (Battle.current != null && Battle.current.input != null)
            {
                // The pointer position is copied only when a battle with input exists; otherwise
                // it keeps its default.
                mousePosition = Battle.current.input.mouseMovePosition;
            }

            this.element = element;

            activateConditions = new SkillModifyCondition[this.element.activateConditionsInfo.Length];

            for (var i = 0; i < this.element.activateConditionsInfo.Length; i++)
            {
                activateConditions[i] = this.element.activateConditionsInfo[i].Create();
            }

            deactivateConditions = new SkillModifyCondition[this.element.deactivateConditionsInfo.Length];

            for (var i = 0; i < this.element.deactivateConditionsInfo.Length; i++)
            {
                deactivateConditions[i] = this.element.deactivateConditionsInfo[i].Create();
            }

            // Unlike the input lookup above, this step needs Battle.current to exist.
            creationTick = Battle.current.GetTick();
            // Must run after deactivateConditions is filled, because it reads them.
            CalcMaxDurationTime();
        }

        /// <summary>
        /// Picks the first visual-effect entry whose showEffectFor relation holds between the
        /// viewer and the owner. In replay the viewer is the owner, so the owner's own view is
        /// chosen. If nothing matches, both effect fields stay as they were.
        /// </summary>
        private void InitElementEffects()
        {
            var b = Battle.current;
            var playersModule = b.players;
            var me = b.HasMode(Battle.Mode.Replay) ? owner : playersModule.me;
            var effectVisual = element.visualEffects
                .FirstOrDefault(x =>
                {
                    var bb = true;
                    return playersModule.CompareMyRelations(me, owner, x.showEffectFor) == bb;
                });

            if (effectVisual == null)
            {
                return;
            }

            mouseCursorEffect = effectVisual.GetMouseCursorEffectView();
            onHilightEveryObjectEffect = effectVisual.GetOnHilightEveryObjectEffectView();
        }

        /// <summary>
        /// Computes a finite duration only when every deactivation condition is a timeout. For
        /// timeouts of 2 and 5, All gives 5 and Any gives 2. With no deactivation conditions the
        /// loop never runs: All gives 0 and Any keeps infinity, because minTime starts there.
        /// </summary>
        private void CalcMaxDurationTime()
        {
            // Reset first so that an early return below leaves the duration infinite.
            maxDuration = float.PositiveInfinity;

            var maxTime = 0f;
            var minTime = float.PositiveInfinity;

            for (var i = 0; i < deactivateConditions.Length; i++)
            {
                var timeoutCondition = deactivateConditions[i].conditionInfo as SkillModificatorConditionTimeout;

                if (timeoutCondition == null)
                {
                    // One non-timeout condition means the duration cannot be bounded, so the
                    // infinite value stands.
                    return;
                }

                maxTime = Mathf.Max(maxTime, timeoutCondition.time);
                minTime = Mathf.Min(minTime, timeoutCondition.time);
            }

            switch (element.deactivateIf)
            {
                case SkillDataElement.ConditionType.All:
                    maxDuration = maxTime;
                    break;
                case SkillDataElement.ConditionType.Any:
                    maxDuration = minTime;
                    break;
            }
        }

        /// <summary>
        /// Restore path. It unregisters the current modificators, adopts the snapshot and registers
        /// the element again, ignoring the returned id because uniqueId comes from the snapshot. It
        /// then registers the restored modificators. Effect views come from the snapshot rather
        /// than InitElementEffects.
        /// </summary>
        public void Init(Values values)
        {
            if (modificators != null)
            {
                for (var i = 0; i < modificators.Count; i++)
                {
                    modificators[i].Unregister();
                }
            }

            this.values = values;

            Battle.current.skills.RegisterSkillElement(this);

            if (modificators != null)
            {
                for (var i = 0; i < modificators.Count; i++)
                {
                    modificators[i].Register();
                }
            }


            // Defers the visual rebuild to AdvanceTick, which waits until
            // Battle.current.isRestoring is false.
            hasBeenRestored = true;
        }

        /// <summary>
        /// Creates an element already bound to one target. It registers, initialises conditions and
        /// effects, then activates at once on the given object through ActivateAt, skipping energy
        /// spending and the filter.
        /// </summary>
        public void InitAt(SkillItem skillItem, int idx, IModifiable modifiable)
        {
            this.skillItem = skillItem;
            uniqueId = Battle.current.skills.RegisterSkillElement(this);
            index = idx;
            InitConditions();
            InitElementEffects();
            ActivateAt(modifiable);
        }

        /// <summary>
        /// Normal setup path. It registers, picks effect views, pre-creates a pool of five
        /// highlight effects under the game window and initialises conditions. The element stays
        /// inactive until its activation conditions are met.
        /// </summary>
        public void Init(SkillItem skillItem, int idx)
        {
            this.skillItem = skillItem;
            uniqueId = Battle.current.skills.RegisterSkillElement(this);
            index = idx;
            InitElementEffects();
            if (onHilightEveryObjectEffect != null)
            {
                onHilightEveryObjectEffect.CreatePool(5, Battle.current.GetRoot().GetWindow().transform);
            }

            InitConditions();
        }

        /// <summary>
        /// Gives each condition a reference back to this element, which is how conditions later
        /// reach OnConditionChanged.
        /// </summary>
        private void InitConditions()
        {
            for (var i = 0; i < activateConditions.Length; i++)
            {
                activateConditions[i].Init(this);
            }

            for (var i = 0; i < deactivateConditions.Length; i++)
            {
                deactivateConditions[i].Init(this);
            }
        }


        #endregion

        /// <summary>
        /// Simulation step. Completed or cancelled elements are frozen. Conditions of the current
        /// phase and all modificators advance even before activation, but time only accumulates
        /// once activated. For example, with time at 1.0 and deltaTime 0.1, prevTime becomes 1.0
        /// and time becomes 1.1.
        /// </summary>
        public void AdvanceTick(float deltaTime)
        {
            if (isComplete || isCancelled)
            {
                return;
            }

            UpdateConditions(deltaTime);
            UpdateModificators(deltaTime);

            if (!isActivated)
            {
                return;
            }

            // Runs once after a restore, and only when not restoring and the item still resolves.
            if (Battle.current.isRestoring == false && hasBeenRestored && skillItem != null)
            {
                // Clearing the reference makes CreateCursorEffect look up the restored holder
                // through RestoreMouseEffect instead of keeping an old one.
                mouseEffect = null;
                CreateCursorEffect();
                HilightObjects();
                hasBeenRestored = false;
            }

            prevTime = time;
            time += deltaTime;
        }

        /// <summary>
        /// Per-frame counterpart of UpdateConditions. It calls Update on the current phase's
        /// conditions. Only cancellation stops it; ignoreConditions and completion do not.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (isCancelled)
            {
                return;
            }

            // The phase picks the list: activation conditions while inactive, deactivation
            // conditions while active.
            var conditions = isActivated ? deactivateConditions : activateConditions;

            // The arrays are null after OnUnload.
            if (conditions == null)
            {
                return;
            }

            for (var i = 0; i < conditions.Length; i++)
            {
                var condition = conditions[i];
                condition.Update(deltaTime);
            }
        }

        /// <summary>
        /// The optional predicate limits which conditions advance. OnMouseDown passes a zero delta
        /// and a predicate that keeps only instant conditions.
        /// </summary>
        private void UpdateConditions(float deltaTime, System.Func<SkillModifyCondition, bool> predicate = null)
        {
            if (ignoreConditions)
            {
                return;
            }

            if (isCancelled)
            {
                return;
            }

            var conditions = isActivated ? deactivateConditions : activateConditions;

            if (conditions == null)
            {
                return;
            }

            for (var i = 0; i < conditions.Length; i++)
            {
                var condition = conditions[i];

                if (predicate != null && !predicate(condition))
                {
                    continue;
                }

                condition.AdvanceTick(deltaTime);
            }
        }

        private void UpdateModificators(float deltaTime)
        {
            for (var i = 0; i < modificators.Count; i++)
            {
                modificators[i].AdvanceTick(deltaTime);
            }
        }

        /// <summary>
        /// Forwards the move to the current phase's conditions. While inactive, the tracked
        /// position always follows the item's pointer; while active, it follows only if
        /// element.updateMousePosition is set. It then moves or creates the cursor effect and
        /// refreshes highlights.
        /// </summary>
        public void OnMouseMove()
        {
            var conditions = isActivated ? deactivateConditions : activateConditions;

            foreach (var condition in conditions)
            {
                condition.OnMouseMove();
            }

            if (element.updateMousePosition || !isActivated)
            {
                mousePosition = skillItem.mousePosition;
            }


            MoveCursorEffect();
            HilightObjects();
        }

        /// <summary>
        /// Compares the highlight effects with the objects under mousePosition. An object within
        /// distance 1 (squared magnitude at most 1) of an existing holder's start position keeps
        /// that holder. The other objects get new effects. Holders farther than 1 from every object
        /// are stopped. The cursor effect is excluded throughout.
        /// </summary>
        private void HilightObjects()
        {
            if (onHilightEveryObjectEffect == null)
            {
                return;
            }

            if (element.filter == null)
            {
                return;
            }

            var extensions = Battle.current.visualEffects;
            var objects = GetObjects(mousePosition);

            // A null result clears every non-cursor highlight.
            if (objects == null)
            {
                extensions.StopVisualEffects(this, h => !h.effect.isMouseEffect);
                return;
            }

            var oldHolders = extensions.GetHolders(this, h => !h.effect.isMouseEffect);
            // Example: an old holder at (0,0) and objects at (0.5,0.5) and (3,0). The first object
            // is 0.5 away in squared terms, so it keeps the holder; (3,0) gets a new effect; the
            // holder is not stopped.
            var existingObjects = objects.Where(x => oldHolders.Any(y => (y.startPosition - x.position).sqrMagnitude <= 1f));
            var objectsToCreate = objects.Where(x => !existingObjects.Contains(x));
            var positions = objectsToCreate.Select(x => x.position).ToList();
            // Stopping compares against each holder's current position, while matching above uses
            // its start position.
            var stopHolders = oldHolders.Where(x => objects.All(y => ((y.position - x.position).sqrMagnitude > 1f))).ToList();

            extensions.StopVisualEffects(stopHolders);
            extensions.StartVisualEffects(this, positions, onHilightEveryObjectEffect, maxDurationByDeactivation, true);
        }

        /// <summary>
        /// Returns false once complete. While inactive, it first advances only instant activation
        /// conditions with zero delta, so they can turn ready before the click is routed. If that
        /// activates the element, the click then goes to the deactivation conditions.
        /// </summary>
        public bool OnMouseDown(PointerEventData.InputButton button)
        {
            if (isComplete)
            {
                return false;
            }

            if (!isActivated)
            {
                UpdateConditions(0f, condition => condition is SkillModificatorConditionInstant.Condition);
            }

            var conditions = isActivated ? deactivateConditions : activateConditions;
            var result = false;

            for (var i = 0; i < conditions.Length; i++)
            {
                // |= hands the click to every condition without short-circuiting; the result is
                // true if any of them handled it.
                result |= conditions[i].OnMouseDown(button);
            }

            return result;
        }

        /// <summary>
        /// Central decision point called by conditions. On another player's element, a phase under
        /// Remote control ignores local changes. On the local owner's active element, a map-click
        /// change marks the deactivation as remote. If the current phase's conditions are satisfied
        /// under its All or Any rule, the element activates or deactivates.
        /// </summary>
        public void OnConditionChanged(SkillModifyCondition skillModifyCondition)
        {
            if (isComplete || isCancelled)
            {
                return;
            }

            if (owner != Battle.current.players.me)
            {
                var control = isActivated ? element.deactivationControl : element.activationControl;

                if (control == SkillDataElement.ControlType.Remote)
                {
                    return;
                }
            }
            else if (isActivated && skillModifyCondition is SkillModificatorConditionMapClick.Condition)
            {
                useRemoteDeactivation = true;
            }

            var conditions = isActivated ? deactivateConditions : activateConditions;

            // An empty list never triggers. Such a phase only ends through other paths, such as
            // Deactivate(modificator) or Cancel.
            if (conditions == null || conditions.Length == 0)
            {
                return;
            }

            // Example: readiness [true, false] stops here under All but proceeds under Any.
            switch (isActivated ? element.deactivateIf : element.activateIf)
            {
                case SkillDataElement.ConditionType.All:
                    if (!conditions.All(x =>
                    {
                        var b = true;
                        return x.isReady == b;
                    }))
                    {
                        return;
                    }

                    break;
                case SkillDataElement.ConditionType.Any:
                    if (!conditions.Any(x =>
                    {
                        var b = true;
                        return x.isReady == b;
                    }))
                    {
                        return;
                    }

                    break;
            }

            if (!isActivated)
            {
                areActivationConditionsReady = true;
                Activate();
            }
            else
            {
                Deactivate();
            }

            // Cleared after the transition, so the flag affects only this one call.
            useRemoteDeactivation = false;
        }

        public void OnDragEnd()
        {
            HideCursorIcon();
        }

        /// <summary>
        /// Needs a started battle. The cursor icon is hidden unless activation came by touch.
        /// Repeat calls after activation or completion stop before doing anything else. Local
        /// control applies OnActivate at once; Remote control forwards to
        /// owner.ActivateSkillElement only on the owner's own side.
        /// </summary>
        private void Activate()
        {
            if (Battle.current == null || Battle.current.status != Battle.Status.Started)
            {
                return;
            }

            mouseEffect = null;

            if (!isActivatedByTouch)
            {
                HideCursorIcon();
            }

            if (isActivated || isComplete)
            {
                return;
            }

            // Captures the current pointer position as the activation target.
            mousePosition = Battle.current.input.mouseMovePosition;

            switch (element.activationControl)
            {
                case SkillDataElement.ControlType.Local:
                    OnActivate(mousePosition);
                    HilightObjects();
                    break;
                case SkillDataElement.ControlType.Remote:
                    if (owner != Battle.current.players.me)
                    {
                        break;
                    }

                    owner.ActivateSkillElement(this, mousePosition);
                    break;
            }
        }

        /// <summary>
        /// Adds the skill's skillData.energy back to the owner's pool.
        /// </summary>
        public void RestoreBackEnergy()
        {
            owner.skillEnergy += skillItem.skillData.energy;
        }

        /// <summary>
        /// Applies activation at the given position. For energy-spending elements it records use
        /// (only in real, non-replay matches by a local human), charges energy, counts the slot
        /// statistic, plays the sound when the relation filter matches, and resets the cooldown. It
        /// then creates modificators for the filtered targets. onSkillUsed fires only if no early
        /// return was taken.
        /// </summary>
        public void OnActivate(Vector2 position)
        {
            var battle = Battle.current;

            if (element.isSpendsEnergy)
            {
                if (owner.isLocal && !owner.isBot && battle.matchingParameters.real &&
                    !battle.HasMode(Battle.Mode.Replay))
                {
                    var data = new SkillsModule.UsedSkillData
                    {
                        owner = owner,
                        slotIndex = skillItem.slotIndex,
                        tick = battle.GetTick()
                    };
                    battle.skills.AddUsedSkillData(data);
                }

                // Example: a normal skill with energy 3 subtracts 3. A special skill with
                // customEnergySpending 2 subtracts 2. A special skill with 0 subtracts nothing.
                if (!skillItem.skillData.isSpecial)
                {
                    owner.skillEnergy -= skillItem.skillData.energy;
                }
                else if (element.customEnergySpending > 0)
                {
                    owner.skillEnergy -= element.customEnergySpending;
                }

                battle.skills.SetLastUsedSkill(skillItem.skillData.botSkill, uniqueId);
                // Slot indices 0 to 3 map to the SkillSlot1 to SkillSlot4 statistics; any other
                // index records nothing.
                switch (skillItem.slotIndex)
                {
                    case 0:
                        owner.stats.Add(PlayerStatistic.Key.SkillSlot1, 1);
                        break;
                    case 1:
                        owner.stats.Add(PlayerStatistic.Key.SkillSlot2, 1);
                        break;
                    case 2:
                        owner.stats.Add(PlayerStatistic.Key.SkillSlot3, 1);
                        break;
                    case 3:
                        owner.stats.Add(PlayerStatistic.Key.SkillSlot4, 1);
                        break;
                }

                var players = battle.players;
                var filter = skillItem.skillData.sfxPlayersFilter;

                if (players.CompareMyRelations(players.me, owner, filter))
                {
                    AudioManager.Play(skillItem.skillData.sfxOnUse);
                }

                skillItem.ResetCooldown();
            }

            // Forces every activation condition ready, not only the one that triggered.
            for (var i = 0; i < activateConditions.Length; i++)
            {
                activateConditions[i].SetReadyInstant();
            }

            isActivated = true;
            mousePosition = position;


            // Input is bound to this element only when CreateCursorEffect reports success.
            if (CreateCursorEffect())
            {
                battle.input.SetSkillElement(this);
            }

            // Without a filter there are no targets, so no modificators are created and
            // onSkillUsed is not raised.
            if (element.filter == null)
            {
                return;
            }

            ShowPointsGlow();

            // Null means no targets; this also skips modificator creation and onSkillUsed.
            var objects = element.filter.GetObjects(this);

            if (objects == null)
            {
                return;
            }

            for (var i = 0; i < element.modificators.Length; i++)
            {
                var modificatorInfo = element.modificators[i];

                if (modificatorInfo == null)
                {
                    continue;
                }

                var modificator = modificatorInfo.Create();
                modificator.Init(this);

                // Only modificators whose OnActivate returns true are kept; the others are
                // dropped.
                if (modificator.OnActivate(objects))
                {
                    modificators.Add(modificator);
                }
            }

            if (element.isSpendsEnergy)
            {
                owner.onSkillUsed.Invoke(owner, skillItem);
            }
        }

        /// <summary>
        /// Activates without conditions, energy or filter, using the single given object and its
        /// position as the target.
        /// </summary>
        private void ActivateAt(IModifiable modifiable)
        {
            isActivated = true;
            mousePosition = modifiable.position;

            CreateCursorEffect();
            SilentActivate(modifiable);
        }

        /// <summary>
        /// Moves the target position and lets each live modificator reposition its effects.
        /// </summary>
        public void MoveTo(Vector2 position)
        {
            mousePosition = position;
            for (var i = 0; i < modificators.Count; i++)
            {
                modificators[i].MoveEffects();
            }
        }

        /// <summary>
        /// Runs the same creation loop as OnActivate, but the only target is the given object. Kept
        /// modificators are appended to any existing ones.
        /// </summary>
        public void SilentActivate(IModifiable modifiable)
        {
            for (var i = 0; i < element.modificators.Length; i++)
            {
                var modificatorInfo = element.modificators[i];

                if (modificatorInfo == null)
                {
                    continue;
                }

                var modificator = modificatorInfo.Create();
                modificator.Init(this);

                if (modificator.OnActivate(new List<IModifiable> {modifiable}))
                {
                    modificators.Add(modificator);
                }
            }
        }

        /// <summary>
        /// With Local control and no remote flag, it finishes here via OnDeactivate. Otherwise only
        /// the owner's side forwards to owner.DeactivateSkillElement, passing the flag; other sides
        /// return.
        /// </summary>
        public void Deactivate()
        {
            if (!isActivated)
            {
                return;
            }

            if (element.deactivationControl == SkillDataElement.ControlType.Local && !useRemoteDeactivation)
            {
                OnDeactivate();
            }
            else if (owner != Battle.current.players.me)
            {
                return;
            }
            else
            {
                owner.DeactivateSkillElement(this, useRemoteDeactivation);
            }
        }

        /// <summary>
        /// The isActivated guard makes this run at most once. Setting isComplete also freezes
        /// AdvanceTick. Modificators are told to deactivate but stay in the list. All effects owned
        /// by this element are stopped, and the local owner's cursor icon is hidden when position
        /// tracking is on.
        /// </summary>
        public void OnDeactivate()
        {
            if (!isActivated)
            {
                return;
            }

            isActivated = false;
            isComplete = true;

            for (var i = 0; i < modificators.Count; i++)
            {
                modificators[i].OnDeactivate();
            }

            if (element.isSpendsEnergy)
            {
                Battle.current.skills.SetLastDeactivatedSkill(skillItem.skillData.botSkill);
            }

            RemoveEffects();

            if (owner == Battle.current.players.me && element.updateMousePosition)
            {
                OnHideCursorIcon();
            }
        }

        /// <summary>
        /// Finished elements cannot be cancelled, and neither can an activated element that spends
        /// energy. Inactive elements and activated free ones can.
        /// </summary>
        public bool canBeCancelled
        {
            get
            {
                if (isComplete || isCancelled)
                {
                    return false;
                }

                if (element.isSpendsEnergy && isActivated)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Deactivate runs before the flags are set, so it still sees the real activation state.
        /// Afterwards the element is forced complete and cancelled either way, and any effects left
        /// behind are stopped.
        /// </summary>
        public bool Cancel()
        {
            if (!canBeCancelled)
            {
                return false;
            }

            owner.onSkillCanceled.Invoke(owner, skillItem);

            if (owner == Battle.current.players.me)
            {
                mouseEffect = null;
                HideCursorIcon();
            }

            Deactivate();
            isComplete = true;
            isCancelled = true;
            Battle.current.visualEffects.StopVisualEffects(this);
            return true;
        }

        /// <summary>
        /// Removes the element from the skills module by id, then unregisters each modificator.
        /// </summary>
        public void Unregister()
        {
            Battle.current.skills.UnregisterSkillElement(uniqueId);

            for (var i = 0; i < modificators.Count; i++)
            {
                modificators[i].Unregister();
            }
        }

        /// <summary>
        /// Both overloads need element.filter to be set; HilightObjects checks for it before
        /// calling.
        /// </summary>
        public List<IModifiable> GetObjects()
        {
            return element.filter.GetObjects(this);
        }

        public List<IModifiable> GetObjects(Vector2 position)
        {
            return element.filter.GetObjects(this, position);
        }

        /// <summary>
        /// Returns true with the cached holder, or after finding the holder flagged as the cursor
        /// effect among this element's effects. This is how the reference is recovered after a
        /// restore.
        /// </summary>
        public bool RestoreMouseEffect()
        {
            if (mouseEffect != null)
            {
                return true;
            }

            mouseEffect = Battle.current.visualEffects
                .GetHolders(this)
                .FirstOrDefault(x =>
                {
                    var b = true;
                    return x.effect.isMouseEffect == b;
                });

            return mouseEffect != null;
        }

        /// <summary>
        /// Works only for active, non-cancelled elements. An existing or recoverable cursor effect
        /// returns true without touching the icon. Otherwise it pools one effect under the game
        /// window or the HUD, depending on its location, and starts it. The return value then
        /// becomes the result of ShowCursorIcon.
        /// </summary>
        public bool CreateCursorEffect()
        {
            if (!isActivated || isCancelled)
            {
                return false;
            }

            if (RestoreMouseEffect())
            {
                return true;
            }

            var extensions = Battle.current.visualEffects;

            if (mouseEffect != null)
            {
                extensions.StopVisualEffect(mouseEffect);
            }

            if (mouseCursorEffect != null)
            {
                var effectGroup = mouseCursorEffect.effectLocation == SkillVisualEffect.EffectLocation.GameScene
                    ? Battle.current.GetRoot().GetWindow().transform
                    : Battle.current.GetRoot().hudScreen.transform;

                mouseCursorEffect.CreatePool(1, effectGroup);
                mouseEffect = extensions.StartVisualEffect(this, mouseCursorEffect, mousePosition,
                    maxDurationByDeactivation, true);
                // The flag keeps this effect out of the highlight comparison and lets
                // RestoreMouseEffect find it again.
                mouseEffect.effect.isMouseEffect = true;
                mouseEffect.effect.elementIndex = index;
            }

            return ShowCursorIcon();
        }

        /// <summary>
        /// Shows the icon only outside replay and only for the local owner, never for touch
        /// activation. Unless immediatly is set, some deactivation condition must also need the
        /// cursor.
        /// </summary>
        private bool ShowCursorIcon(bool immediatly = false)
        {
            if (Battle.current == null)
            {
                return false;
            }

            // HasNoMode(Replay) is false while a replay runs, so replays never show the icon.
            if (!Battle.current.HasNoMode(Battle.Mode.Replay))
            {
                return false;
            }

            if (Battle.current.players.me != owner)
            {
                return false;
            }

            if (!immediatly)
            {
                var should = false;

                for (int i = 0; i < deactivateConditions.Length; i++)
                {
                    var condition = deactivateConditions[i];

                    if (condition.needInCursor)
                    {
                        should = true;
                        break;
                    }
                }

                if (!should)
                {
                    return false;
                }
            }

            if (isActivatedByTouch)
            {
                return false;
            }

            var cursorIcon = Battle.current.GetRoot().skillCursorIcon;
            cursorIcon.SetInfo(skillItem.skillData);
            cursorIcon.Enable();

            return true;
        }

        /// <summary>
        /// Same replay and owner gate as ShowCursorIcon. It clears the point glow, unbinds input
        /// from this element and disables the icon.
        /// </summary>
        private void HideCursorIcon()
        {
            if (Battle.current == null)
            {
                return;
            }

            if (!Battle.current.HasNoMode(Battle.Mode.Replay))
            {
                return;
            }

            if (Battle.current.players.me != owner)
            {
                return;
            }

            HidePointsGlow();

            Battle.current.input.SetSkillElement(null);
            OnHideCursorIcon();
        }
        
        /// <summary>
        /// Glows points only for a points filter; any other filter clears the glow. A deactivation
        /// condition must also need the cursor.
        /// </summary>
        private void ShowPointsGlow()
        {
            if (Battle.current == null)
            {
                return;
            }

            if (!Battle.current.HasNoMode(Battle.Mode.Replay))
            {
                return;
            }

            if (Battle.current.players.me != owner)
            {
                return;
            }

            var filter = element.filter as SkillPointsFilter;
            if (filter == null)
            {
                HidePointsGlow();
                return;
            }
            
            var should = deactivateConditions.Any(condition =>
            {
                var t = true;
                return condition.needInCursor == t;
            });

            if (!should)
            {
                return;
            }
            
            owner.ApplyPointGlowFilter(filter);
        }
        
        private void HidePointsGlow()
        {
            owner.ApplyPointGlowFilter(null);
        }

        /// <summary>
        /// Static because it acts on the single shared HUD icon, whichever element calls it.
        /// </summary>
        public static void OnHideCursorIcon()
        {
            var cursorIcon = Battle.current.GetRoot().skillCursorIcon;
            cursorIcon.Disable();
        }

        /// <summary>
        /// Creates the cursor effect if it is missing, then moves it to mousePosition when one
        /// exists.
        /// </summary>
        private void MoveCursorEffect()
        {
            if (mouseEffect == null)
            {
                CreateCursorEffect();
            }

            if (mouseEffect != null)
            {
                mouseEffect.position = mousePosition;
            }
        }

        public void RemoveEffects()
        {
            Battle.current.visualEffects.StopVisualEffects(this);
        }

        /// <summary>
        /// Drops one finished modificator; unknown ones are ignored, so repeat calls do nothing.
        /// Example: with two modificators, the first call leaves one, and the second empties the
        /// list and triggers OnDeactivate.
        /// </summary>
        public void Deactivate(ModificatorBase modificator)
        {
            if (!modificators.Contains(modificator))
            {
                return;
            }

            modificators.Remove(modificator);
            modificator.OnDeactivate();

            if (modificators.Count == 0)
            {
                OnDeactivate();
            }
        }

        /// <summary>
        /// Final teardown. It unloads modificators, stops the cursor effect and drops all
        /// references, including values, so the instance cannot be used again.
        /// </summary>
        public void OnUnload()
        {
            if (modificators != null)
            {
                for (var i = 0; i < modificators.Count; i++)
                {
                    modificators[i].OnUnload();
                }
            }

            activateConditions = null;
            deactivateConditions = null;

            if (mouseEffect != null)
            {
                Battle.current.visualEffects.StopVisualEffect(mouseEffect);
            }

            mouseEffect = null;

            mouseCursorEffect = null;
            onHilightEveryObjectEffect = null;

            modificators = null;
            values = null;
        }

        /// <summary>
        /// Snapshot of all element state; a skillItemId or uniqueId of -1 means unset.
        /// </summary>
        public class Values : ValuesBase
        {
            public int skillItemId = -1;

            public List<ModificatorBase> modificators = new List<ModificatorBase>();
            public SkillModifyCondition[] activateConditions;
            public SkillModifyCondition[] deactivateConditions;
            public Vector2 mousePosition;

            public SkillDataElement element;

            public bool isActivated;
            public bool isComplete;
            public bool isCancelled;

            public float time;
            public float prevTime;
            public int uniqueId = -1;
            public float maxDutarion = float.PositiveInfinity;
            public long creationTick;
            public int index;
            public bool areActivationConditionsReady;

            public bool isActivatedByTouch;
            public int effectOwnerId;
            public SkillVisualEffect mouseCursorEffect;
            public SkillVisualEffect onHilightEveryObjectEffect;

            public bool ignoreConditions;

            /// <summary>
            /// Copies scalar fields, and shares the data element and effect views by reference.
            /// Each modificator and condition is cloned, so the copy's runtime state changes
            /// independently. Null condition arrays stay null.
            /// </summary>
            public void CopyFrom(Values values)
            {
                element = values.element;
                skillItemId = values.skillItemId;

                mousePosition = values.mousePosition;

                isActivated = values.isActivated;
                isComplete = values.isComplete;
                isCancelled = values.isCancelled;

                time = values.time;
                prevTime = values.prevTime;
                uniqueId = values.uniqueId;
                maxDutarion = values.maxDutarion;
                creationTick = values.creationTick;
                index = values.index;

                areActivationConditionsReady = values.areActivationConditionsReady;
                isActivatedByTouch = values.isActivatedByTouch;
                effectOwnerId = values.effectOwnerId;

                mouseCursorEffect = values.mouseCursorEffect;
                onHilightEveryObjectEffect = values.onHilightEveryObjectEffect;

                ignoreConditions = values.ignoreConditions;


                // Cleared first so that copying into the same instance again does not pile up
                // modificators.
                modificators.Clear();

                for (var i = 0; i < values.modificators.Count; i++)
                {
                    var modificator = values.modificators[i].Clone();
                    modificators.Add(modificator);
                }


                if (values.activateConditions == null)
                {
                    activateConditions = null;
                }
                else
                {
                    activateConditions = values.activateConditions.Select(x => x.Clone()).ToArray();
                }

                if (values.deactivateConditions == null)
                {
                    deactivateConditions = null;
                }
                else
                {
                    deactivateConditions = values.deactivateConditions.Select(x => x.Clone()).ToArray();
                }
            }
        }
    }
}
