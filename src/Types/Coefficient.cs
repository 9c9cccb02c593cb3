/*
 * Stores a fraction as whole hundredths in an sbyte; SetValue clamps to 0..1 and truncates, so
 * 0.257 reads back 0.25.
 */
namespace BRINOLIO.Types
{
    [System.Serializable]
    public struct Coefficient
    {
        public sbyte value;

        public float GetValue()
        {
            return this.value * 0.01f;
        }

        public void SetValue(float value)
        {
            value = UnityEngine.Mathf.Clamp01(value);
            this.value = (sbyte)(value * 100f);
        }
    }
}
