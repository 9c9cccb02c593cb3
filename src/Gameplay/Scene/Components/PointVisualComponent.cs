/*
 * Keeps the scene view of one map point in step with its gameplay state. Init stores the
 * PointInfo, spawns the upgrade particles and builds the first PointView. After that, callers post
 * a wanted type, level and owner through SetType, SetLevel and SetOwner. LateUpdate commits any
 * difference from the last applied values and calls Change, which either rebuilds the view through
 * ChangeView (despawn, RemoveView, AddView) or updates level, owner and bottom on the existing
 * one. Most other members forward effects, selection, fire, halo and glow to the current view, and
 * Unload recycles the view and particles.
 */
using System;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Scene.Components
{
    public class PointVisualComponent : WindowComponent
    {
        public enum ChangeType : byte
        {
            Default,
            Slide
        }
        
        [Header("Links")]
        public Transform hudPoint;

        public Transform dominationPoint;

        public Transform kingOfTheHillPoint;

        [Header("Common Effects")]
        public ParticleSystemCached upgradeParticles;

        /// <summary>
        /// Instance spawned from the upgradeParticles prefab in Init; StartUpgrade and StopUpgrade
        /// play and stop it and Unload recycles it, so those calls need Init first.
        /// </summary>
        private ParticleSystemCached upgradeParticlesTemp;

        private PointView currentView;

        /// <summary>
        /// Set by CheckOwner and read in Change, where a level 1 building whose owner just changed
        /// always gets a new view; cleared at the end of Change and in OnRestart.
        /// </summary>
        private bool isOwnerJustChanged;

        /// <summary>
        /// The last* fields hold what the view shows and the target* fields what was last
        /// requested; LateUpdate compares each pair and copies target into last when they differ.
        /// </summary>
        private Player lastOwner;

        private int lastLevel;

        private PointInfo.Type lastType;

        private Player targetOwner;

        private int targetLevel;

        private PointInfo.Type targetType;

        /// <summary>
        /// Building info the view was built for, set by RefreshData; Change compares it with the
        /// base module's current info to detect upgrades, downgrades and type changes.
        /// </summary>
        private BuildingInfo lastInfo;

        private bool inited;
        private DespawnVisualEffects despawnVisualEffects;

        public PointInfo currentPoint { get; private set; }

        /// <summary>
        /// Set by whichever Set* call ran last and cleared at the end of LateUpdate. Example:
        /// SetType(t, true) followed by SetLevel(2) leaves it false.
        /// </summary>
        private bool immediately;

        /// <summary>
        /// Reads and writes through the current view, giving null and ignoring writes while no view
        /// exists.
        /// </summary>
        public BuildingInfo currenBuildingInfo
        {
            get => currentView != null ? currentView.buildingInfo : null;
            set
            {
                if (currentView == null)
                    return;
                
                currentView.buildingInfo = value;
            }
        }

        /// <summary>
        /// Setup has to run first, because both the particle parenting and LateInit read
        /// currentPoint.
        /// </summary>
        public void Init(PointInfo point)
        {
            WeakReferenceInfo.Register(this);

            this.Setup(point);

            // The prefab reference is kept so the instance's transform can be copied from the
            // prefab once it has been reparented under the point's view controller.
            var upgradeParticlePrefab = this.upgradeParticles;
            this.upgradeParticlesTemp = this.upgradeParticles.Spawn();
            this.upgradeParticlesTemp.SetParent(this.currentPoint.viewController, false, false);
            this.upgradeParticlesTemp.SetTransformAs(upgradeParticlePrefab);
            
            this.LateInit();
            this.inited = true;
        }

        /// <summary>
        /// Takes the current building info as the baseline and builds the view at once, with no
        /// despawn animation; setting inited here lets LateUpdate start committing changes.
        /// </summary>
        public void LateInit()
        {
            this.RefreshData();
            this.ChangeView(true);
            
            this.currentPoint.viewController.hud.SetDebugIndex(this.currentPoint.index);
            inited = true;
        }

        public void Setup(PointInfo point)
        {
            this.currentPoint = point;
        }

        /// <summary>
        /// This, OnAttack, OnSelect, OnDeselect and SetCustomAnimation use currentView without a
        /// null check, so a view must exist when they are called.
        /// </summary>
        public void OnTowerAttack(Vector2 position, Vector2 target)
        {
            this.currentView.OnTowerAttack(position, target);
        }

        public void OnAttack()
        {
            this.currentView.OnAttack();
        }

        public void PlayFire(float percent)
        {
            if (this.currentView != null)
            {
                this.currentView.PlayFire(percent);
            }
        }

        public void StopFire()
        {
            if (this.currentView != null)
            {
                this.currentView.StopFire();
            }
        }

        public void AdvanceTick(float deltaTime)
        {
            if (this.currentView == null)
            {
                return;
            }
            
            this.currentView.AdvanceTick(deltaTime);
        }

        public void UpdateTick(float deltaTime)
        {
            if (this.currentView == null)
            {
                return;
            }

            this.currentView.UpdateTick(deltaTime, this);
        }

        /// <summary>
        /// The halo level is set before the state is added; the state is keyed by itemId, and
        /// DeactivateSkillElement removes it with the same id.
        /// </summary>
        public void ActivateSkillItem(int itemId, Color color, int level)
        {
            if (this.currentView == null || this.currentView.halo == null)
            {
                return;
            }
            
            this.currentView.halo.SetLevel(level);
            this.currentView.halo.AddState(itemId, color);
        }

        public void DeactivateSkillElement(int itemId)
        {
            if (this.currentView == null || this.currentView.halo == null)
            {
                return;
            }
            
            this.currentView.halo.RemoveState(itemId);
        }

        /// <summary>
        /// Glow uses the base module's level and the fixed state key 0, the same key StopGlowEffect
        /// removes.
        /// </summary>
        public void StartGlowEffect()
        {
            if (this.currentView == null || this.currentView.glow == null)
            {
                return;
            }

            var currentLevel = this.currentPoint.baseModule.level;

            this.currentView.glow.SetLevel(currentLevel);
            this.currentView.glow.AddState(0, Color.white);
        }

        public void StopGlowEffect()
        {
            if (this.currentView == null || this.currentView.glow == null)
            {
                return;
            }
            
            this.currentView.glow.RemoveState(0);
        }

        public void StopAllSkillHalo()
        {
            if (this.currentView == null || this.currentView.halo == null)
            {
                return;
            }
            
            this.currentView.halo.StopAll();
        }

        public void OnSelect()
        {
            this.currentView.SetSelectedState(true);
        }

        public void OnDeselect()
        {
            this.currentView.SetSelectedState(false);
        }

        public void StartUpgrade()
        {
            this.upgradeParticlesTemp.Play(true);
        }

        /// <summary>
        /// With immediatly true the particles stop with a duration of 0, as OnRestart requests;
        /// otherwise the battle's pointUpgradeStopTime is used.
        /// </summary>
        public void StopUpgrade(bool immediatly = false)
        {
            var duration = immediatly ? 0f : this.currentPoint.GetBattle().parameters.effects.pointUpgradeStopTime;
            this.upgradeParticlesTemp.Stop(true, duration);
        }

        /// <summary>
        /// Only records the request, which LateUpdate applies. While lastType is still None the
        /// first call seeds it, so the initial type is not a change: SetType(Cave) gives last =
        /// target = Cave and CheckType returns false.
        /// </summary>
        public void SetType(PointInfo.Type type, bool immediately = false)
        {
            if (this.lastType == PointInfo.Type.None)
            {
                this.lastType = type;
            }

            this.targetType = type;
            this.immediately = immediately;
        }

        /// <summary>
        /// A lastLevel of 0 is the unset state, seeded the same way as the type above.
        /// </summary>
        public void SetLevel(int level, bool immediately = false)
        {
            if (this.lastLevel == 0)
            {
                this.lastLevel = level;
            }

            this.targetLevel = level;
            this.immediately = immediately;
        }

        /// <summary>
        /// A null lastOwner is the unset state, so the first owner set does not count as a change.
        /// </summary>
        public void SetOwner(Player newOwner, bool immediately = false)
        {
            if (this.lastOwner == null)
            {
                this.lastOwner = newOwner;
            }

            this.targetOwner = newOwner;
            this.immediately = immediately;
        }

        private bool CheckType()
        {
            if (this.lastType == this.targetType) return false;
            
            lastType = targetType;

            return true;
        }

        /// <summary>
        /// Pushes the new level to halo and glow before the view is changed, skipping any that
        /// are missing.
        /// </summary>
        private bool CheckLevel()
        {
            if (this.lastLevel == this.targetLevel) return false;
            
            lastLevel = targetLevel;
            if (currentView != null && currentView.halo != null) currentView.halo.SetLevel(lastLevel);
            if (currentView != null && currentView.glow != null) currentView.glow.SetLevel(lastLevel);
            
            return true;
        }
        
        /// <summary>
        /// Besides committing the owner, raises isOwnerJustChanged, which stays set until Change
        /// consumes it.
        /// </summary>
        private bool CheckOwner()
        {
            if (this.lastOwner == this.targetOwner) return false;

            this.lastOwner = this.targetOwner;
            isOwnerJustChanged = true;
            return true;
        }

        public void SetCustomAnimation(string name, int value)
        {
            currentView.SetCustomAnimation(name, value);
        }
        public void SetCustomAnimationBooleanValue(string name, bool value)
        {
            currentView.SetCustomBoolValue(name, value);
        }

        /// <summary>
        /// Does nothing until a battle has started outside editor mode and Init or LateInit has
        /// run.
        /// </summary>
        public void LateUpdate()
        {
            if (Battle.current == null || Battle.current.status != Battle.Status.Started)
            {
                return;
            }
            
            if (Battle.current.HasMode(Battle.Mode.Editor))
            {
                return;
            }
            
            if (this.inited == false) return;

            // The bool |= operator does not short-circuit, so CheckLevel and CheckOwner run every
            // frame and commit their targets even when an earlier check already found a change.
            var isDirty = this.CheckType();
            isDirty |= this.CheckLevel();
            var isOwnerChanged = this.CheckOwner();
            isDirty |= isOwnerChanged;

            if (isDirty)
            {
                var effects = Battle.current.parameters.effects;
                float duration = effects != null ? effects.pointChangeTime : 0;
                
                this.Change(duration, isOwnerChanged, immediately);
            }
            else
            {
                // With nothing requested and the view idle, the view prefab that the building
                // parameters now give for the owner's hero and skinBuildingIndex is compared with
                // the one the view was spawned from; a mismatch rebuilds the view at once and
                // hides the point's value.
                if (this.currentView != null && this.currentView.isSpawning == false && this.currentView.isDespawning == false)
                {
                    var owner = currentPoint.baseModule.GetOwner();
                    if (currentView.sourceView != currentPoint.baseModule.buildingInfo.parameters.GetView(owner.heroInfo, owner.skinBuildingIndex))
                    {
                        ChangeView(true);
                        currentPoint.ShowHideValue(false);
                    }
                    
                }
            }
            
            immediately = false;
        }

        /// <summary>
        /// Takes the current building info as the new baseline, so the next Change compares against
        /// the restarted building; fire, the despawn effect and the upgrade particles are stopped
        /// at once.
        /// </summary>
        public void OnRestart()
        {
            currentView.ResetToDefault();
            lastInfo = currentPoint.baseModule.buildingInfo;
            isOwnerJustChanged = false;
            StopFire();
            StopDespawnEffect();
            StopUpgrade(true);
        }

        /// <summary>
        /// Works out what differs between the shown building and owner and the current ones, plays
        /// the despawn effect where needed, then rebuilds or updates the view; the final
        /// RefreshData makes the current info the baseline for the next call.
        /// </summary>
        private void Change(float duration, bool isVisualOwnerChanged, bool immediately = false)
        {
            // With no baseline yet, the current info becomes the baseline, so only an owner
            // difference can trigger a change below.
            if (lastInfo == null)
            {
                this.RefreshData();
            }

            var oldInfo = lastInfo;
            var newInfo = currentPoint.baseModule.buildingInfo;

            var newOwner = currentPoint.baseModule.GetOwner();
            // When the owner did not change visually the new owner stands in for the old one, so
            // only a building info difference can make needChange true.
            var oldOwner = !isVisualOwnerChanged ? newOwner : currentPoint.baseModule.GetOldOwner();

            var needChange = oldOwner != newOwner || (oldInfo != newInfo);
            // Type or level requests that leave both building info and owner unchanged end here
            // without touching the view.
            if (needChange == false)
                return;

            if (currentView != null)
            {
                currentView.ResetToDefault();
            }

            // Example: oldInfo level 3 and newInfo level 2 start the effect; level 2 to level 3
            // with the same type and owner does not.
            if (oldInfo.parameters.level > newInfo.parameters.level ||
                oldInfo.parameters.type != newInfo.parameters.type || isVisualOwnerChanged)
            {
                this.StartDespawnEffect(oldInfo.parameters.level);
            }

            // A rebuild is needed when there was no old owner, or when the view prefab for the old
            // building and owner differs from the one for the new ones.
            var needFullChange = oldOwner == null;
            if (needFullChange == false && (newOwner != null && (oldInfo != null && newInfo != null)))
            {
                var oldView =oldInfo.parameters.GetView(oldOwner.heroInfo, oldOwner.skinBuildingIndex);
                var newView = newInfo.parameters.GetView(newOwner.heroInfo, newOwner.skinBuildingIndex);
                needFullChange = oldView != newView;
            }
            
            // && binds before ||, so a level 1 building whose owner just changed is rebuilt even
            // when the prefab is the same.
            if (needFullChange || oldInfo.parameters.level == 1 && this.isOwnerJustChanged)
            {
                this.ChangeView(immediately);
            }
            else
            {
                // In-place path: the view object stays, and whether SetLevel returns true decides
                // the second argument given to SetOwner.
                var needAnim = this.currentView.SetLevel(newInfo.parameters.level, false);
                this.currentView.SetOwner(this.currentPoint.GetOwner(), !needAnim);

                this.currentView.UpdateBottom(newInfo, this.currentPoint.bottomIndex, this.currentPoint.bottomColor);
            }

            this.isOwnerJustChanged = false;
            
            
            this.RefreshData();
        }

        /// <summary>
        /// Same bottom refresh as the in-place path of Change, but with a color given by the caller
        /// instead of the point's bottomColor; needs a current view.
        /// </summary>
        public void UpdateBottom(Color color)
        {
            var newInfo = currentPoint.baseModule.buildingInfo;
            this.currentView.UpdateBottom(newInfo, this.currentPoint.bottomIndex, color);

        }

        private void StartDespawnEffect(int level)
        {
            currentView.StartDespawnEffect();
        }

        public void StopDespawnEffect()
        {
            if (despawnVisualEffects == null)
            {
                return;
            }

            despawnVisualEffects.Stop();
        }

        public void RefreshData()
        {
            this.lastInfo = currentPoint.baseModule.buildingInfo;
        }

        /// <summary>
        /// Returns zero until a baseline building info exists, and again after Unload.
        /// </summary>
        public Vector2 GetEffectOffset(AISkillAssistant.SkillType skillType)
        {
            if (this.lastInfo == null)
                return Vector2.zero;

            return lastInfo.GetVisualEffectOffset(skillType);
        }

        public void CheckColor()
        {
            currentView.CheckColor(true);
        }

        /// <summary>
        /// Clearing the field lets ChangeView's AddView spawn a fresh view; does nothing while
        /// there is no view.
        /// </summary>
        private void RemoveView()
        {
            if (this.currentView == null || this.currentView.gameObject == null) return;

            this.currentView.gameObject.SetActive(false);
            this.currentView.Unload();
            this.currentView.Recycle();
            this.currentView = null;
        }

        /// <summary>
        /// Spawns the view prefab for the current building and the owner's hero, records it as
        /// sourceView so LateUpdate can spot later mismatches, and parents it under this component.
        /// </summary>
        private void AddView(bool immediatly)
        {
            var newOwner = currentPoint.GetOwner();
            var newInfo = currentPoint.baseModule.buildingInfo;
            
            // This uses skinBuildingIndex, the index the building views are loaded with.
            var sourceView = newInfo.parameters.GetView(newOwner.heroInfo, newOwner.skinBuildingIndex);
            
            this.currentView = sourceView.Spawn(sourceView.transform.position);
            WeakReferenceInfo.Register(currentView);
            currentView.sourceView = sourceView;
            
            this.currentView.SetParent(transform, true, true);
            this.currentView.SetTransformAs(sourceView);

            // The as cast yields null on a plain Transform, so the view prefab needs a
            // RectTransform; zeroing size delta and anchored position makes its placement follow
            // its anchors.
            var rect = currentView.transform as RectTransform;
            rect.sizeDelta = Vector3.zero;
            rect.anchoredPosition = Vector3.zero;
            // fastRestart reaches the view before Init and is cleared on both point and view
            // afterwards, so only this one spawn uses it.
            currentView.fastRestart = currentPoint.fastRestart;
            
            this.currentView.Init(currentPoint.GetBattle().map, this.currentPoint.baseModule.level, this.currentPoint.GetOwner(), newInfo, true);
            
            this.currentView.SetSurrender(newOwner.surrenderTimer > 0);
            
            currentPoint.fastRestart = false;
            currentView.fastRestart = currentPoint.fastRestart;

            this.currentView.UpdateBottom(currentPoint.baseModule.buildingInfo, this.currentPoint.bottomIndex, this.currentPoint.bottomColor);
            // The callback given to Spawn hides the point's value, refreshes its modificator
            // animations and gives the view newInfo as its building info.
            this.currentView.Spawn(() =>
            {
                this.currentPoint.ShowHideValue(false);
                this.currentPoint.RefreshModificatorAnimations();
                this.currentView.buildingInfo = newInfo;
            });
            
            for (int i = 0; i < currentView.levelGameObjects.Length; i++)
            {
                currentView.levelGameObjects[i].SetActive(false);
            }
            currentPoint.RefreshHalo();
            
            currentView.SetParticlesToWorldspace();
        }

        /// <summary>
        /// Cave points keep their view object and only get the owner applied. Otherwise, an
        /// immediate request or a missing view swaps the view at once; any other case plays the
        /// owner race's fire-start sound and runs the despawn animation, swapping in its callback.
        /// </summary>
        private void ChangeView(bool immediately = false)
        {
            if (currentPoint.baseModule.type == PointInfo.Type.Cave && currentView != null)
            {
                SetOwner(currentPoint.GetOwner());
                currentView.SetOwner(lastOwner, true);
                return;
            }
            
            if (this.currentView != null)
            {
                this.currentView.ResetToDefault();
            }

            if (immediately || this.currentView == null)
            {
                this.RemoveView();
                this.AddView(immediately);
            }
            else
            {
                AudioManager.Play(currentPoint.GetOwner().race.audioPointFireStart);
                this.currentView.Despawn(() =>
                {
                    this.RemoveView();
                    this.AddView(false);
                });
            }
        }

        /// <summary>
        /// Clears the point, owner and building references along with the view and particles, so
        /// Init has to run again before the component is used.
        /// </summary>
        public void Unload()
        {
            this.upgradeParticlesTemp.Recycle();
            this.upgradeParticlesTemp = null;

            if (this.currentView != null)
            {
                this.currentView.Unload();
                this.currentView.Recycle();
            }

            this.currentView = null;

            this.lastInfo = null;
            this.currentPoint = null;
            this.lastOwner = null;
            despawnVisualEffects = null;
        }

        public void SetGraveProgress(float progress, float readyProgress)
        {
            if (currentView == null)
            {
                return;
            }
            
            currentView.SetGraveProgress(progress, readyProgress);
        }

        public void SetSurrender(bool value)
        {
            currentView.SetSurrender(value);
        }
    }
}
