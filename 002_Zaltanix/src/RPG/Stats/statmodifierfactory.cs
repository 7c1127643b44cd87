/*
 * Builds stat modifiers either from explicit arguments or by parsing short text. In the text, a
 * leading "%" makes a percentage, "*" makes a multiplier, and anything else makes an addition.
 */
namespace Zaltanix.RPG.Stats
{
    public class StatModifierFactory
    {
        public StatModifierFactory()
        {
        }

        public StatModifier CreateAddModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            return new AddStatModifier(type, id, value, permanent, valueType);
        }

        public StatModifier CreateMultModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            return new MultiplyStatModifier(type, id, value, permanent, valueType);
        }

        public StatModifier CreateSubModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            // Negates the value. For example, CreateSubModifier with 5 yields an add of -5.
            return new AddStatModifier(type, id, -value, permanent, valueType);
        }

        public StatModifier CreateSubMultModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            // A factor of 0.2 becomes -0.2, which subtracts 20% of the lower slot.
            return new MultiplyStatModifier(type, id, -value, permanent, valueType);
        }


        public StatModifier Parse(string v, StatType type, bool permanent, bool round = false, EStatValueType valueType = EStatValueType.Modified)
        {
            v = v.ToLower();
            var cleanValue = string.Empty;
            var modType = string.Empty;

            // Only the first character is checked. For example, "%*5" leaves "*5" for parsing,
            // which fails.
            if (v.StartsWith("%"))
            {
                modType = "%";
                cleanValue = v.Substring(1);
            }
            else if (v.StartsWith("*"))
            {
                modType = "*";
                cleanValue = v.Substring(1);
            }
            else
            {
                cleanValue = v;
            }

            float clV;
            // float.TryParse uses the current culture's number format.
            if (float.TryParse(cleanValue, out clV))
            {
                // Both percentage branches always use the Modified slot and ignore the valueType
                // argument. Every parsed modifier gets an empty id.
                if (modType.Equals ("%") && !round) {
                    return new PercentageStatModifier (type, string.Empty, clV, permanent, EStatValueType.Modified);
                }

                if (modType.Equals ("%") && round) {
                    return new RoundedPercentageStatModifier (type, string.Empty, clV, permanent, EStatValueType.Modified);
                }

                // Example: "*0.5" gives a multiplier of 0.5 on the requested slot.
                if (modType.Equals ("*")) {
                    return new MultiplyStatModifier (type, string.Empty, clV, permanent, valueType);
                }

                // Example: "-3" gives an add of -3. A "+" or "-" sign is read as part of the
                // number.
                return new AddStatModifier (type, string.Empty, clV, permanent, valueType);
            }

            // Text that does not parse, such as "%abc" or "", returns the shared null modifier
            // instead of throwing.
            return StatModifier.NullModifier;
            
        }
    }
}
