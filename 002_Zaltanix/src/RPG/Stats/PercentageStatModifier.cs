/*
 * Adds to a stat's slot a percentage of the slot below it. The constructor converts the percentage
 * to a fraction, and apply and unapply each recompute the amount from the lower slot.
 */
namespace Zaltanix.RPG.Stats
{
    public class PercentageStatModifier : StatModifier
    {
        private float percentageValue = 0;
        internal PercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base(type, id, value, permanent, valueType)
        {
            // Example: a value of 15 is stored as 0.15.
            percentageValue = value/ 100f;
        }

        EStatValueType previousValueType {
            get {
                return (EStatValueType)UnityEngine.Mathf.Max((int)this.valueType - 1, 0);
            }
        }

        float GetDeltaValue(Stat stat)
        {
            // Example: lower slot 200 with 0.15 gives 30. At the lowest slot, the previous slot is
            // the same slot.
            return stat.GetValue(previousValueType) * percentageValue;
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(this.valueType, stat.GetValue(valueType) + GetDeltaValue(stat));
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(this.valueType, stat.GetValue(valueType) - GetDeltaValue(stat));
        }
    }
}
