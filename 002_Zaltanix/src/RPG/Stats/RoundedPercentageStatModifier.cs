/*
 * Adds a rounded percentage of the lower slot to a stat and stores the amount it added. Removal
 * then subtracts exactly that stored amount instead of recomputing it.
 */
using System;
namespace Zaltanix.RPG.Stats
{
    public class RoundedPercentageStatModifier : StatModifier
    {
        private float percentageValue = 0;
        /// <summary>
        /// Holds only the amount from the latest ApplyTo, so one instance tracks a single
        /// application.
        /// </summary>
        private float appliedValue;
        internal RoundedPercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base(type, id, value, permanent, valueType)
        {
            percentageValue = value/ 100f;
        }

        EStatValueType previousValueType {
            get {
                return (EStatValueType)UnityEngine.Mathf.Max((int)this.valueType - 1, 0);
            }
        }

        public override void ApplyTo(Stat stat)
        {
            // Math.Round with no mode rounds halves to even. For example, 45 at 10% gives 4.5,
            // which rounds to 4, while 5.5 would round to 6.
            this.appliedValue = (float)Math.Round(stat.GetValue(previousValueType) * percentageValue);
            stat.InternalSetValue(this.valueType, stat.GetValue(valueType) + this.appliedValue);
        }

        public override void UnApplyFrom(Stat stat)
        {            
            // Uses the stored amount, so the result stays exact even if the lower slot changed
            // after apply.
            stat.InternalSetValue(this.valueType, stat.GetValue(valueType) - this.appliedValue);
        }
    }
}
