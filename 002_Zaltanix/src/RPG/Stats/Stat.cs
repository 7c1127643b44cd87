using System;
using System.Collections.Generic;

namespace Zaltanix.RPG.Stats
{
    public class Stat : IStat
    {
        readonly float[] values = new float[Enum.GetValues(typeof(EStatValueType)).Length];
        readonly List<StatModifier> modifiers = new List<StatModifier>();
        readonly List<Subscription> subscriptions = new List<Subscription>();

        public Stat(StatType type, float baseValue)
        {
            Type = type;
            for (int i = 0; i < values.Length; i++)
                values[i] = baseValue;
        }

        public StatType Type { get; private set; }

        public float GetValue(EStatValueType valueType)
        {
            return values[(int)valueType];
        }

        public float GetBaseValue()
        {
            return values[0];
        }

        public float GetCurrentValue()
        {
            return values[values.Length - 1];
        }

        /// <summary>
        /// Sets the value of a layer; the layers above it move by the same amount.
        /// </summary>
        public void InternalSetValue(EStatValueType valueType, float value)
        {
            float previous = GetCurrentValue();
            float delta = value - values[(int)valueType];
            for (int i = (int)valueType; i < values.Length; i++)
                values[i] += delta;

            float current = GetCurrentValue();
            if (current != previous)
                foreach (Subscription subscription in subscriptions.ToArray())
                    if (subscription.filter(previous, current))
                        subscription.observer.OnNext(current);
        }

        public void AddModifier(StatModifier modifier)
        {
            if (modifier == null)
                return;

            if (!modifier.IsPermanent)
                modifiers.Add(modifier);
            modifier.ApplyTo(this);
        }

        public void DeleteModifier(StatModifier modifier)
        {
            if (modifiers.Remove(modifier))
                modifier.UnApplyFrom(this);
        }

        public void ClearModifiers()
        {
            for (int i = modifiers.Count - 1; i >= 0; i--)
                DeleteModifier(modifiers[i]);
        }

        public IObservable<float> OnValueDecreased()
        {
            return new StatObservable(this, (previous, current) => current < previous);
        }

        public IObservable<float> SubscribeOnValueChange()
        {
            return new StatObservable(this, (previous, current) => true);
        }

        public IObservable<float> Where(Func<float, bool> predicate)
        {
            return new StatObservable(this, (previous, current) => predicate(current));
        }

        class StatObservable : IObservable<float>
        {
            readonly Stat stat;
            readonly Func<float, float, bool> filter;

            public StatObservable(Stat stat, Func<float, float, bool> filter)
            {
                this.stat = stat;
                this.filter = filter;
            }

            public IDisposable Subscribe(IObserver<float> observer)
            {
                var subscription = new Subscription { stat = stat, filter = filter, observer = observer };
                stat.subscriptions.Add(subscription);
                return subscription;
            }
        }

        class Subscription : IDisposable
        {
            public Stat stat;
            public Func<float, float, bool> filter;
            public IObserver<float> observer;

            public void Dispose()
            {
                stat.subscriptions.Remove(this);
            }
        }
    }
}
