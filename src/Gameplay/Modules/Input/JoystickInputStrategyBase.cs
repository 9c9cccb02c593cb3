using BRINOLIO.Database.Input;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// Base class for custom joystick position input handling strategies
    /// </summary>
    public abstract class JoystickInputStrategyBase
    {
        /// <summary>
        /// Shared by every strategy; set once in the constructor and never replaced afterwards.
        /// </summary>
        protected readonly Module module;
        
        /// <summary>
        /// Processes the current input event and updates internal state
        /// </summary>
        /// <param name="eventData">Joystick event data</param>
        public abstract void HandleJoystickInput(JoystickEventData eventData);

        /// <summary>
        /// Gets the current position of the virtual cursor.
        /// </summary>
        public abstract UnityEngine.Vector2 CurrentPosition { get; }

        /// <summary>
        /// Creates a new input strategy instance
        /// </summary>
        /// <param name="module">Module reference</param>
        protected JoystickInputStrategyBase(Module module)
        {
            this.module = module;
        }
        
        /// <summary>
        /// Advances the strategy by one tick
        /// </summary>
        /// <param name="deltaTime">Time delta</param>
        public virtual void AdvanceTick(float deltaTime) {}

        /// <summary>
        /// Hook for per-frame work; the base does nothing, so a strategy only overrides the hooks
        /// it needs.
        /// </summary>
        public virtual void Update(float deltaTime) { }
        
        /// <summary>
        /// Called when a skill is successfully used.
        /// </summary>
        public virtual void OnSkillUsed() { }

        /// <summary>
        /// Notifies strategy that point ownership changed
        /// </summary>
        /// <param name="point">Affected point</param>
        /// <param name="oldOwner">Previous owning player</param>
        /// <param name="newOwner">New owning player</param>
        public virtual void OnOwnerChanged(BRINOLIO.Gameplay.Modules.Gameplay.PointInfo point, Player oldOwner, Player newOwner) 
        {
        }

        /// <summary>
        /// Refreshes the active points zone
        /// </summary>
        public virtual void RefreshActivePointsZone() 
        { 
        }
        
        /// <summary>
        /// Called when origin points change; no-op unless a strategy keeps state tied to them.
        /// </summary>
        public virtual void OnOriginPointsChanged(SceneObjectInfo info) {}

        /// <summary>
        /// Hook for releasing game state when a game unloads; the base holds nothing beyond the
        /// module reference.
        /// </summary>
        public virtual void OnGameUnloaded()
        {
        }

        /// <summary>
        /// Called when the active skill element changes.
        /// </summary>
        /// <param name="element">New skill element</param>
        public virtual void SetSkillElement(BRINOLIO.Database.EnergySkills.SkillElement element) { }
        
        /// <summary>
        /// Called when the point skill is deactivated.
        /// </summary>
        public virtual void OnPointSkillDeactivated() { }
        /// <summary>
        /// Hook for setting a new origin point; the base ignores it.
        /// </summary>
        public virtual void SetOrigin(BRINOLIO.Gameplay.Modules.Gameplay.PointInfo pointInfo)
        {
            
        }
        /// <summary>
        /// Hook for resetting strategy state on restart; the base has none to reset.
        /// </summary>
        public virtual void OnRestart() { }
    }
}
