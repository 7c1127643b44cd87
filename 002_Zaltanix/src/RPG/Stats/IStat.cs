using System;

namespace Zaltanix.RPG.Stats
{
    public interface IStat
    {
        StatType Type { get; }
        void AddModifier(StatModifier modifier);
        void DeleteModifier(StatModifier modifier);
        void ClearModifiers();
        float GetBaseValue();
        float GetCurrentValue();
        float GetValue(EStatValueType valueType);
        IObservable<float> OnValueDecreased();
        IObservable<float> SubscribeOnValueChange();
        IObservable<float> Where(Func<float, bool> predicate);
    }
}
