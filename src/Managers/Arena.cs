/*
 * Applies server-chosen arena rules to matchmaking and battles. GetData fetches the active
 * conditions as a bit set and picks the database infos whose key shares a bit with it. It then
 * turns each info into a condition object by finding, through reflection, the class whose
 * ArenaCondition attribute carries the same key. The manager's static hooks forward matching and
 * battle lifecycle events to the current Arena only while SetActive(true) is in force. The Arena
 * passes each event on to every condition object in order, and each condition class changes battle
 * flags, parameters or the matching mode.
 */
using System;
using System.Linq;
using BRINOLIO.Database.Arena;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers
{
    using System.Linq.Expressions;
    using Database;
    using Database.Managers;

    public class ArenaManager : BaseManager<ArenaManager> {

        private Arena current;
        private bool isActive = false;

        /// <summary>
        /// Every hook below does nothing while inactive. When active, current and its
        /// unwrapedConditions must already be set by a successful GetData.
        /// </summary>
        public static void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {

            if (IsActive()) instance.current.OnMatching(parameters);

        }

        public static void OnBattleCreate(Battle battle) {

            if (IsActive()) instance.current.OnBattleCreate(battle);

        }

        public static void OnBattleBegin(Battle battle) {

            if (IsActive()) instance.current.OnBattleBegin(battle);

        }

        public static void OnBattleUpdate(Battle battle) {

            if (IsActive()) instance.current.OnBattleUpdate(battle);

        }

        public static void OnBattleEnd(Battle battle) {

            if (IsActive()) instance.current.OnBattleEnd(battle);

        }

        /// <summary>
        /// Reads the conditions last stored by GetData as their raw integer bit set.
        /// </summary>
        public static int GetConditions() {

            return (int)instance.current.conditions;

        }

        public static bool IsActive()
        {

            return instance.isActive;

        }

        public static void SetActive(bool state)
        {

            instance.isActive = state;

        }
        /// <summary>
        /// The Arena object is created once and reused, so earlier callers holding it see updates.
        /// The callback runs even on error; then only response changes, while conditions, infos and
        /// unwrapedConditions keep their previous values.
        /// </summary>
        public static void GetData(Action<Arena> callback) {

            if (instance.current == null) {
                
                instance.current = new Arena();
                
            }
			// Captured in a local so the response handler writes to this exact object.
			var cur = instance.current;
			NetworkManager.GetArenaInfo(delegate(ResponseData<ArenaTO> data) {

                cur.response = data;
				if (!data.WithError()) {

                    cur.conditions = (ArenaConditions)data.data.conditions;
				    // Keeps every info whose key shares at least one bit with the received set.
				    cur.infos = DatabaseManager.GetFiltered<ArenaConditionInfo>(x => x.IsValid(cur.conditions));
				    cur.unwrapedConditions = Unwrap(cur);

                }
				callback(cur);
			});
        }
        
        
        /// <summary>
        /// Holds one fetched arena state and fans each lifecycle event out to its condition objects
        /// in array order, which is the order of infos.
        /// </summary>
        [Serializable]
        public class Arena : IArenaConditionController, IArenaCondition {
            
            public ResponseData<ArenaTO> response;
            public ArenaConditions conditions;
            public ArenaConditionInfo[] infos;
            public IArenaCondition[] unwrapedConditions;


            public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
            {
                for (int i = 0; i < this.unwrapedConditions.Length; i++)
                {
                    this.unwrapedConditions[i].OnMatching(parameters);
                }
            }

            public void OnBattleCreate(Battle battle) {
            
                for (int i = 0; i < this.unwrapedConditions.Length; i++) {
                    this.unwrapedConditions[i].OnBattleCreate(battle);
                }
            
            }

            public void OnBattleBegin(Battle battle) {
                for (int i = 0; i < this.unwrapedConditions.Length; i++) {
                    this.unwrapedConditions[i].OnBattleBegin(battle);
                }

            }

            public void OnBattleUpdate(Battle battle) {
                for (int i = 0; i < this.unwrapedConditions.Length; i++) {
                    this.unwrapedConditions[i].OnBattleUpdate(battle);
                }
                
            }

            public void OnBattleEnd(Battle battle) {
                for (int i = 0; i < this.unwrapedConditions.Length; i++) {
                    this.unwrapedConditions[i].OnBattleEnd(battle);
                }
                    
            }

        }

        /// <summary>
        /// The result has the same length and order as infos; a slot stays null when no condition
        /// class carries that info's key.
        /// </summary>
        public static IArenaCondition[] Unwrap(Arena arena) {

            var arr = new IArenaCondition[arena.infos.Length];
            for (var i = 0; i < arena.infos.Length; ++i) {

                arr[i] = Unwrap(arena.infos[i]);

            }
            return arr;

        }
        /// <summary>
        /// Scans every top-level class in the conditions namespace of this assembly. Each such
        /// class must carry ArenaConditionAttribute, because the first attribute is read without a
        /// check. The match is exact equality, so an info whose key combines several bits matches
        /// no class. The first matching class is built through its public parameterless constructor
        /// and returned; if none matches, the result is null.
        /// </summary>
        public static IArenaCondition Unwrap(ArenaConditionInfo info) {

            IArenaCondition condition = null;

            var @namespace = "BRINOLIO.Database.Arena.Conditions";
            // Names are lowercased here and resolved back with case-insensitive GetType and
            // CreateInstance, so the lookup still finds the class.
            var className = System.Reflection.Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => t.IsClass && !t.IsNested && t.Namespace == @namespace).Select(t => t.Name.ToLower());
        
        
            foreach (var c in className) {

                var classFullName = string.Format("{0}.{1}", @namespace, c);

                var type = Type.GetType(classFullName, false, true);
                var attr = type.GetCustomAttributes(typeof(ArenaConditionAttribute), true)[0] as ArenaConditionAttribute;

                if (info.conditionKey == attr.condition) {

                    // A null assembly name makes CreateInstance search the executing assembly; the
                    // returned handle is unwrapped to get the object.
                    var cond =
                        Activator.CreateInstance(null, classFullName, true, System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, null, null, null);
                    if (cond != null) {
                        condition = cond.Unwrap() as IArenaCondition;
                        break;
                    }

                }

            }

            return condition;

        }

    }

}

namespace BRINOLIO.Database.Arena {
    public class ArenaConditionInfo : DatabaseItem<ArenaConditionInfo> {

        public BRINOLIO.Managers.ArenaConditions conditionKey;
		public Sprite icon;
		public LocalizationKey text;

        /// <summary>
        /// True when any bit is shared, e.g. received bits 0b101 and key 0b100 give 0b100, which is
        /// not zero.
        /// </summary>
        public bool IsValid(BRINOLIO.Managers.ArenaConditions conditions) {

		    return (conditions & this.conditionKey) != 0;

        }

	}

}
namespace BRINOLIO.Database.Arena.Conditions
{

    using BRINOLIO.Managers;
    using BRINOLIO.Managers.Multiplayer;

    using UnityEngine;

    /// <summary>
    /// At battle creation this sets flags that block conversion into houses, smithies and towers
    /// and block upgrades.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition1)]
    public class Condition1 : IArenaCondition {

        public void OnMatching(MultiplayerManager.Matching.Parameters parameters) {
            
        }

        public void OnBattleCreate(Battle battle) {

            battle.AddFlags(BattleFlags.NoConvertToHouse);
            battle.AddFlags(BattleFlags.NoConvertToSmithy);
            battle.AddFlags(BattleFlags.NoConvertToTower);
            battle.AddFlags(BattleFlags.NoUpgrade);

        }

        public void OnBattleBegin(Battle battle) {}

        public void OnBattleUpdate(Battle battle) {}

        public void OnBattleEnd(Battle battle) {}

    }

    /// <summary>
    /// Sets the NoSkills flag on the battle at creation.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition2)]
    public class Condition2 : IArenaCondition
    {
        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
        }


        public void OnBattleCreate(Battle battle) {

            battle.AddFlags(BattleFlags.NoSkills);

        }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }

    /// <summary>
    /// Affects only matchmaking, forcing the cooperative map mode in the matching parameters.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition3)]
    public class Condition3 : IArenaCondition {

        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
            parameters.SetMode(BRINOLIO.Database.Map.Mode.COOP);
        }
        public void OnBattleCreate(Battle battle) { }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }

    /// <summary>
    /// Unit speed becomes twice the default. Because it is computed from defaultSpeed, running it
    /// again gives the same value rather than quadrupling.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition4)]
    public class Condition4 : IArenaCondition {
        
        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
        }

        public void OnBattleCreate(Battle battle) {

            battle.parameters.units.speed = battle.parameters.units.defaultSpeed*2f;

        }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }

    /// <summary>
    /// Doubles building production speed from its default at creation.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition5)]
    public class Condition5 : IArenaCondition
    {
        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
        }

        public void OnBattleCreate(Battle battle) {

            battle.parameters.buildings.productionSpeedMultiplier = battle.parameters.buildings.defaultProductionSpeedMultiplier*2f;

        }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }

    /// <summary>
    /// Doubles the building production limit from its default.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition6)]
    public class Condition6 : IArenaCondition {
        
        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
        }

        public void OnBattleCreate(Battle battle) {

            battle.parameters.buildings.productionLimitMultiplier = battle.parameters.buildings.defaultProductionLimitMultiplier*2f;

        }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }

    /// <summary>
    /// Doubles both the morale increase and decrease multipliers from their defaults.
    /// </summary>
    [ArenaCondition(ArenaConditions.Condition7)]
    public class Condition7 : IArenaCondition
    {

        public void OnMatching(MultiplayerManager.Matching.Parameters parameters)
        {
        }

        public void OnBattleCreate(Battle battle) {

            battle.parameters.morale.pointsIncreaseMultiplier = battle.parameters.morale.defaultPointsIncreaseMultiplier*2f;
            battle.parameters.morale.pointsDecreaseMultiplier = battle.parameters.morale.defaultPointsDecreaseMultiplier*2f;

        }

        public void OnBattleBegin(Battle battle) { }

        public void OnBattleUpdate(Battle battle) { }

        public void OnBattleEnd(Battle battle) { }

    }
}

namespace BRINOLIO.Managers {

    using System;

    /// <summary>
    /// Tags a condition class with the key that Unwrap compares against
    /// ArenaConditionInfo.conditionKey.
    /// </summary>
    public class ArenaConditionAttribute : Attribute {

        public ArenaConditions condition;

        public ArenaConditionAttribute(ArenaConditions condition) {

            this.condition = condition;

        }

    }

}
