/*
 * Runs the bot AI for a battle. Register queues players with their algorithms, and Init, called at
 * the start of loading, turns each pair into an AIBase instance through Add. Each tick goes to
 * every created AI and then to an optional trigger object built from the map's bot trigger data.
 * Ticks run only after Init has run and while bots are not globally disabled. A restart resets
 * each AI and rebuilds the triggers, and unloading notifies each AI before the base module
 * finishes.
 */
using System.Collections.Generic;
using System.Reflection;
using BRINOLIO.Gameplay.Modules.AI.Impl;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;
using BRINOLIO.UI.Gameplay.Gameplay;
using ME.Events;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    using BRINOLIO.Database.AI;
    using System;

    [Serializable]
    public class Module : ModuleBase
    {
        /// <summary>
        /// Raised by ShowNextTutorialPanel through the onShowNextTutorialPanel instance below.
        /// </summary>
        public class OnShowNextTutorialPanel : SimpleEvent {}
        
        [System.NonSerialized]
        public float maxDistance;

        [System.NonSerialized]
        public List<Player> bots = new List<Player>();
        [System.NonSerialized]
        private bool inited = false;
        [System.NonSerialized]
        public List<Algorithm> algorithms = new List<Algorithm>();
        
        [System.NonSerialized]
        public List<AIBase> list = new List<AIBase>();
        
        /// <summary>
        /// Stays null when the map has no bot trigger info, and AdvanceTick checks for that.
        /// </summary>
        private TriggerItem triggers;

        public BRINOLIO.Gameplay.Modules.AI.Skills.AIHeatmap unitsHeatmap = new Skills.AIHeatmap();
        public readonly OnShowNextTutorialPanel onShowNextTutorialPanel = new OnShowNextTutorialPanel();

        public Module(Battle battle, GameplayComponent root) : base(battle, root)
        {
            this.inited = false;
        }

        public override void OnLoadBegin(System.Action callback)
        {
            // Init runs before the base call, so the AI instances for players registered so far
            // exist before base.OnLoadBegin receives the callback.
            this.Init();
            base.OnLoadBegin(callback);
        }

        public override void OnLoadEnd()
        {
            base.OnLoadEnd();
        }

        public override BRINOLIO.Gameplay.Modules.ModuleBase.ModuleGroup group
        {
            get
            {
                return ModuleGroup.Gameplay;
            }
        }

        public void Init()
        {
            // Clears the debut points kept on DebutPlayer before any AI is created for this load.
            DebutPlayer.ClearDebutePoints();
            
            this.maxDistance = this.battle.gameplay.GetMaxDistanceBetweenPoints();
            // algorithms must hold at least as many entries as bots; Register keeps the two lists
            // the same length.
            for (int i = 0; i < this.bots.Count; ++i)
            {
                var player = this.bots[i];
                var algo = this.algorithms[i];
                
                // A null result from Add, for an unimplemented algorithm, is ignored and that
                // player simply gets no AI.
                this.Add(player, algo);
            }

            this.inited = true;
            
            // Triggers are built after inited is set, but nothing ticks in between, so the order
            // does not change the first tick.
            this.InitTriggers();
        }

        private void InitTriggers()
        {
            var trigger = this.battle.map.bot.triggerInfo;
            this.triggers = trigger == null || trigger == null ? null : new TriggerItem(trigger);
        }

        public MonoBehaviour GetRoot()
        {
            return this.root;
        }
        
        /// <summary>
        /// Maps the algorithm to its implementation (JS to Ashley, Bishop to AIBishop, ChaseyLain
        /// to AI6); None or any other value logs an error, adds nothing and returns null.
        /// </summary>
        public AIBase Add(Player toPlayer, Algorithm algorithm)
        {
            AIBase obj = null;
            
            switch (algorithm)
            {
                case Algorithm.None:
                    break;
                
                case Algorithm.JS:
                    obj = new Impl.Ashley(this, battle, toPlayer);
                    Debug.Log("Ash");
                    break;
                    
                case Algorithm.Bishop:
                    obj = new Impl.AIBishop(this, battle, toPlayer);
                    Debug.Log("Bish");
                    break;
                    
                case Algorithm.ChaseyLain:
                    obj = new Impl.AI6.AI6(this, battle, toPlayer);
                    Debug.Log("AI6");
                    break;
            }

            if (obj == null)
            {
                Debug.LogError($"[ AI ] Algorithm `{algorithm.ToString()}` not implemented.");
                return null;
            }

            this.list.Add(obj);

            return obj;
        }
        
        /// <summary>
        /// Only records the pair; no AI is created until Init runs, so entries registered after
        /// Init get no instance until the next load.
        /// </summary>
        public virtual void Register(Player toPlayer, Algorithm algorithm)
        {
            this.bots.Add(toPlayer);
            this.algorithms.Add(algorithm);
        }

        public override void AdvanceTick(float deltaTime)
        {
            if (this.inited == false) return;

            // Static flag on AIBase that stops all bots and the triggers together.
            if (AIBase.isAllBotsDisabled == true) return;

            for (int i = 0; i < this.list.Count; ++i)
            {
                this.list[i].AdvanceTick(deltaTime);
            }

            if (this.triggers != null)
                this.triggers.AdvanceTick(deltaTime);
        }

        public override void OnRestart()
        {
            base.OnRestart();

            for (int i = 0; i < this.list.Count; ++i)
            {
                // Existing AI instances are reset in place rather than recreated, while
                // InitTriggers builds a new TriggerItem and drops the old one's progress.
                this.list[i].Reset();
            }
            this.InitTriggers();
        }

        public void ShowNextTutorialPanel()
        {
            this.onShowNextTutorialPanel.Invoke();
        }

        public override void OnUnload(System.Action callback)
        {
            for (int i = 0; i < this.list.Count; ++i)
            {
                // Every AI gets OnUnload before the base module receives the callback.
                this.list[i].OnUnload();
            }
            
            base.OnUnload(callback);
        }

    }

}
