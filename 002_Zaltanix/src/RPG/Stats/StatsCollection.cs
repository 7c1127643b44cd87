using System.Collections.Generic;

namespace Zaltanix.RPG.Stats
{
    public class StatsCollection
    {
        readonly Dictionary<StatType, IStat> stats = new Dictionary<StatType, IStat>();
        readonly IStat nullStat = new NullStat();

        public StatsCollection(params IStat[] stats)
        {
            foreach (IStat stat in stats)
                this.stats[stat.Type] = stat;
        }

        public IStat GetStat(StatType type)
        {
            IStat stat;
            return stats.TryGetValue(type, out stat) ? stat : nullStat;
        }

        public void AddModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach (StatModifier modifier in modifiers)
                GetStat(modifier.type).AddModifier(modifier);
        }

        public void RemoveModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach (StatModifier modifier in modifiers)
                GetStat(modifier.type).DeleteModifier(modifier);
        }
    }
}
