/*
 * Defines serializable numeric modifiers that either replace an input value or add to it,
 * depending on a Sign, with an optional random amount, an optional percent mode, and EvalReverse
 * to undo the change.
 */
namespace BRINOLIO.Database.Values
{
    using UnityEngine;

    [System.Serializable]
    public class BaseValue
    {
        [SerializeField]
        protected Sign sign;

        public Sign GetSign()
        {
            return this.sign;
        }
    }

    [System.Serializable]
    public class FloatValue : BaseValue
    {
        [SerializeField]
        private Type valueType;

        [SerializeField]
        public float value;

        [SerializeField]
        public float fromValue;

        [SerializeField]
        public float toValue;

        /// <summary>
        /// Random mode rolls a new number on each call, so Eval and a later EvalReverse generally
        /// use different amounts.
        /// </summary>
        public float GetValue()
        {
            if (this.valueType == Type.RandomBetweenTwoConstants) return Random.Range(fromValue, toValue);
            return value;
        }

        public virtual float Eval(float value)
        {
            // Any sign other than Set adds the amount and EvalReverse subtracts it; for Set both
            // simply return the amount.
            if (this.sign == Sign.Set) return this.GetValue();
            return value + this.GetValue();
        }

        public virtual float EvalReverse(float value)
        {
            if (this.sign == Sign.Set) return this.GetValue();
            return value - this.GetValue();
        }
        
        public enum Type : byte
        {
            Constant,
            RandomBetweenTwoConstants,
        }
    }

    [System.Serializable]
    public class FloatWithPercentValue : FloatValue
    {
        [global::UnityEngine.Tooltip("Value range -1..1")]
        [SerializeField]
        protected bool valueAsPercent;

        /// <summary>
        /// In percent mode the amount is in hundredths: with input 200 and amount 50, Set gives 100
        /// and any other sign gives 300.
        /// </summary>
        public override float Eval(float value)
        {
            if (this.valueAsPercent == true)
            {
                var finalValue = this.GetValue();
                if (this.sign == Sign.Set) return value * finalValue * 0.01f;
                return value + value * finalValue * 0.01f;
            }

            return base.Eval(value);
        }

        /// <summary>
        /// Inverts the percent math: under Set, 100 with amount 50 becomes 200 again, and an amount
        /// of 0 returns the input unchanged instead of dividing by zero. Other signs divide 300 by
        /// 1.5 to get 200.
        /// </summary>
        public override float EvalReverse(float value)
        {
            if (this.valueAsPercent == true)
            {
                var finalValue = this.GetValue();
                if (this.sign == Sign.Set)
                {
                    if (Mathf.Abs(finalValue) <= 0f) return value;
                    return value / finalValue / 0.01f;
                }
                
                return value / (1f + finalValue * 0.01f);
            }

            return base.EvalReverse(value);
        }
    }
}
