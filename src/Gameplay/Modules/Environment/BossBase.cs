/*
 * Abstract base for environment bosses. It keeps the owning module and the gameplay root, and
 * offers empty virtual hooks for per-tick updates, visualiser setup and unload. Nested value
 * objects clone through a factory and then copy state.
 */
namespace BRINOLIO.Gameplay.Modules.Environment
{
    using UI.Gameplay.Gameplay;
    using UnityEngine;

    public abstract class BossBase
    {
        public BossValueBase values;

        public readonly Module module;
        
        protected GameplayComponent root;

        public BossBase(Module module, GameplayComponent root)
        {
            this.module = module;
            this.root = root;
        }
        
        public virtual void AdvanceTick(float deltaTime)
        {
        }
        
        public virtual void InitVisualizer()
        {
        }
        
        public virtual void OnUnload()
        {
        }
        
        public abstract class BossValueBase {
            /// <summary>
            /// Clone creates the right subclass through CreateInstance, then fills it with
            /// CopyFrom; the base CopyFrom copies nothing, so subclasses must override it to carry
            /// their fields.
            /// </summary>
            public BossValueBase Clone()
            {
                var newItem = this.CreateInstance();
                newItem.CopyFrom(this);
                return newItem;
            }

            public virtual void CopyFrom(BossBase.BossValueBase value)
            {
            }
            
            public abstract BossBase.BossValueBase CreateInstance();
        }
    }
}
