/*
 * Base component for objects that edit a SkillData in place through Apply. Subclasses combine a
 * stored value with the skill's current one by calling Operate.
 */
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills {
    public abstract class SkillDataModificatorBase : MonoBehaviour, ISkillDataModificator {

        public enum Operation {

            Add,
            Set,
            Multiply,

        }

        public enum ValueType {
            
            Single,
            Range,

        }

        public abstract void Apply(SkillData skill);

        /// <summary>
        /// Set ignores origin, Add sums and Multiply scales: with origin 4 and modificator 3 the
        /// results are 3, 7 and 12. Any unlisted enum value returns origin unchanged.
        /// </summary>
        protected static float Operate(float origin, float modificator, Operation operation) {
            switch (operation) {

                case Operation.Set: return modificator;
                case Operation.Add: return origin + modificator;
                case Operation.Multiply: return origin * modificator;

            }
            return origin;
        }

        protected static int Operate(int origin, int modificator, Operation operation) {
            switch (operation) {

                case Operation.Set: return modificator;
                case Operation.Add: return origin + modificator;
                case Operation.Multiply: return origin * modificator;

            }
            return origin;
        }

    }
}
