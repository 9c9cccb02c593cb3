/*
 * Base class for battle modules: it supplies empty lifecycle hooks for loading, ticking, updating,
 * rendering, restarting, pausing and pooling, and subclasses override only the hooks they need. It
 * also tracks loading progress by registering an iteration count and completing iterations one by
 * one. Init stores the root and resets progress, which also drops any progress callback, so
 * LoadingRegisterCallback has to be called after Init.
 */
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using System;

namespace BRINOLIO.Gameplay.Modules {

    [System.Serializable]
    public abstract class ModuleBase : IModule, ME.IObjectPoolItem {

        public enum ModuleGroup : byte {
            Common,
            Gameplay
        }

        [NonSerialized]
        [HideInInspector]
        protected GameplayComponent root;

        /// <summary>
        /// Progress is loadingIteration / loadingIterations, recomputed each time an iteration
        /// completes.
        /// </summary>
        float loadingProgress;
        float loadingIterations;
        int loadingIteration;
        Action onProgressChanged;

        /// <summary>
        /// Leaves the module without a root until Init is called.
        /// </summary>
        protected ModuleBase() {
        }

        public ModuleBase(Battle battle, GameplayComponent root) {
            ME.WeakReferenceInfo.Register<ModuleBase>(this);
            this.Init(battle, root);
        }

        /// <summary>
        /// Always returns Battle.current, because the battle passed to Init is not stored.
        /// </summary>
        protected Battle battle {
            get { return Battle.current; }
        }

        public virtual ModuleGroup group => ModuleGroup.Common;

        public virtual ModuleBase Init(Battle battle, GameplayComponent root) {
            this.root = root;

            this.LoadingReset();

            return this;
        }
        
        public virtual void OnPoolGet() {

        }

        public virtual void OnPoolRelease() {

        }

        /// <summary>
        /// The default load counts as one iteration, so progress reaches 1 before the callback
        /// runs.
        /// </summary>
        public virtual void OnLoadBegin(Action callback) {
            this.LoadingRegisterIterations(1);
            this.LoadingCompleteIteration();
            callback();
        }

        public virtual void OnLoadEnd() {
        }

        public virtual void OnBattleStarted() {
        }

        /// <summary>
        /// Unloading resets progress and drops the progress callback before calling back.
        /// </summary>
        public virtual void OnUnload(Action callback) {
            this.LoadingReset();
            callback();
        }
        
        public virtual void AdvanceTick(float deltaTime) {
            
        }

        public virtual void Update(float deltaTime) {
        }

        public virtual void OnPreRender() {
        }

        public virtual void OnPreRestart() {
        }

        public virtual void OnRestart() {
        }

        public virtual void SetPause(bool paused) {
        }

        public virtual int GetLoadingFrames() {

            return 0;

        }

        public void LoadingRegisterCallback(Action onProgressChanged) {

            this.onProgressChanged = onProgressChanged;

        }

        public void LoadingReset() {
            
            this.loadingProgress = 0f;
            this.loadingIterations = 0f;
            this.loadingIteration = 0;
            this.onProgressChanged = null;

        }

        public void LoadingRegisterIterations(int count) {

            this.loadingIterations = count;

        }

        /// <summary>
        /// Example: with 4 iterations registered, the third completion gives 3 / 4 = 0.75 and fires
        /// the callback if one is set.
        /// </summary>
        public void LoadingCompleteIteration() {

            this.loadingProgress = (++this.loadingIteration) / this.loadingIterations;

            if (this.onProgressChanged != null) {
                this.onProgressChanged();
            }

        }

        public float GetLoadingProgress() {

            return this.loadingProgress;

        }

    }

}
