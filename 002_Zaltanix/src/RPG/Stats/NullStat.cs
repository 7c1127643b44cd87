using System;
using UniRx;
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class NullStat : IStat
    {
        public StatType Type
        {
            get
            {
                return StatType.NONE;
            }
        }

        internal NullStat()
        {
        }

        public float GetValue(EStatValueType valueType)
        {
            return 0f;
        }

        public float GetBaseValue()
        {
            return 0f;
        }

        public float GetCurrentValue()
        {
            return 0f;
        }

        public void AddModifier(StatModifier modifier)
        {
        }

        public void DeleteModifier(StatModifier modifier)
        {
        }

        public void ClearModifiers()
        {
        }

        public IObservable<float> OnValueDecreased()
        {
            // Observable.Empty completes immediately, so subscribers get OnCompleted and no
            // values.
            return Observable.Empty<float>();
        }

        public IObservable<float> SubscribeOnValueChange()
        {
            return Observable.Empty<float>();
        }

        public IObservable<float> Where(Func<float, bool> predicate)
        {
            return Observable.Empty<float>();
        }
    }

    class NullModifier : StatModifier
    {
        /// <summary>
        /// Built with Modified as the slot, false for permanence, and zero as the value, so any
        /// code reading it sees a neutral modifier.
        /// </summary>
        internal NullModifier() : base(StatType.NONE, "null modifier", 0f, false, EStatValueType.Modified)
        {
        }

        public override void ApplyTo(Stat stat)
        {
        }

        public override void UnApplyFrom(Stat stat)
        {
        }
    }
}  
