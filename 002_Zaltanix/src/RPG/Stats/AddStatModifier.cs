/*
 * Shifts one value slot of a stat by a fixed amount, adding it on apply and subtracting the same
 * amount on removal, so the two calls cancel.
 */
namespace Zaltanix.RPG.Stats
{
    public class AddStatModifier : StatModifier
    {
        internal AddStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base (type, id, value, permanent, valueType)
        {
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + value);
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - value);
        }
    }
}
