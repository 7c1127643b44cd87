/*
 * Adds to a target stat a whole-number share of another stat's value in the same slot. Apply and
 * unapply each recompute that share from the linked stat's value at the time of the call.
 */
namespace Zaltanix.RPG.Stats.Linking
{
    public class RatioBasedLinker : StatLinker
    {
        float ratio;

        public RatioBasedLinker(IStat stat, float ratio, EStatValueType valueType = EStatValueType.Modified) : base(stat, valueType)
        {
            this.ratio = ratio;
        }

        int Value {
            get {
                // The product is cut toward zero by the int cast. For example, a linked value of
                // 7.9 with ratio 0.5 gives (int)3.95 = 3.
                return (int)(Stat.GetValue(valueType) * ratio);
            }
        }

        public override void ApplyTo(Stat statToApply)
        {
            statToApply.InternalSetValue(valueType, statToApply.GetValue(valueType) + Value);
        }

        public override void UnApplyFrom(Stat statToApply)
        {
            statToApply.InternalSetValue(valueType, statToApply.GetValue(valueType) - Value);
        }
    }
}
