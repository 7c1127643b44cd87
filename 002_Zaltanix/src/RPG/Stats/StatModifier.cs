namespace Zaltanix.RPG.Stats
{
    public abstract class StatModifier
    {
        public static readonly StatModifier NullModifier = new Zaltanix.RPG.Stats.NullModifier();

        public readonly StatType type;
        public readonly float value;
        public readonly EStatValueType valueType;

        protected StatModifier(StatType type, string id, float value, bool permanent, EStatValueType valueType)
        {
            this.type = type;
            ID = id;
            this.value = value;
            IsPermanent = permanent;
            this.valueType = valueType;
        }

        public string ID { get; private set; }

        /// <summary>
        /// A permanent modifier stays applied: it is not kept to be deleted or cleared.
        /// </summary>
        public bool IsPermanent { get; private set; }

        public float GetValue()
        {
            return value;
        }

        public abstract void ApplyTo(Stat stat);
        public abstract void UnApplyFrom(Stat stat);
    }
}
