namespace Zaltanix.RPG.Stats.Linking
{
    /// <summary>
    /// Links a stat to another: applies to the other stat a value computed from the linked one.
    /// </summary>
    public abstract class StatLinker
    {
        public readonly EStatValueType valueType;

        protected StatLinker(IStat stat, EStatValueType valueType)
        {
            Stat = stat;
            this.valueType = valueType;
        }

        public IStat Stat { get; private set; }

        public abstract void ApplyTo(Stat statToApply);
        public abstract void UnApplyFrom(Stat statToApply);
    }
}
