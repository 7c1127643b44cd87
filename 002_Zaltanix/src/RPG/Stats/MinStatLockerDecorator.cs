/*
 * Wraps another IStat and keeps its current value from dropping below a floor fixed at
 * construction. An add or multiply that would land under the floor is replaced by an
 * AddStatModifier that moves the value exactly onto it. Substitutes are recorded per original so
 * that deleting the original removes them. There is no upper bound, and reads, events and clearing
 * are forwarded to the wrapped stat.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UniRx;
using System;

namespace Zaltanix.RPG.Stats
{
    public class MinStatLockerDecorator : IStat
    {
        IStat statBase;
        Dictionary<StatModifier, List<StatModifier>> modifiers = new Dictionary<StatModifier, List<StatModifier>>();
        /// <summary>
        /// The floor is set once in the constructor and is never changed afterwards.
        /// </summary>
        float minValue;

        public MinStatLockerDecorator(IStat statToDecorate, float minValue)
        {
            statBase = statToDecorate;
            this.minValue = minValue;
        }

        public StatType Type
        {
            get
            {
                return statBase.Type;
            }
        }

        public void AddModifier(StatModifier modifier)
        {
            if(modifier.IsNull())
            {
                statBase.AddModifier(modifier);
                return;
            }
				
            StatModifier modifierToAdd = modifier;
            // This is the distance from the current value down to the floor, measured before the
            // modifier is applied. Negating it gives the add that lands on the floor.
            float value = this.statBase.GetCurrentValue() - this.minValue;
            if(modifier is AddStatModifier)
            {
                // Example: current 30, floor 5, add -40 gives -10, below 5, so an add of -25 is
                // used and the value lands on 5.
                if(statBase.GetCurrentValue() + modifier.GetValue() < this.minValue)
                {                  
                    // If current is already under the floor, the result is positive. For example,
                    // current 3 with floor 5 gives value -2, so the substitute adds 2 and raises
                    // the value to the floor.
                    modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -value, modifier.IsPermanent, EStatValueType.Modified);
                    if(modifiers.ContainsKey(modifier))
                    {
                        modifiers[modifier].Add(modifierToAdd);
                    }
                    else
                    {
                        modifiers.Add(modifier, new List<StatModifier>{ modifierToAdd });
                    }
                }
            }
            else if(modifier is MultiplyStatModifier)
            {
                var currentValue = statBase.GetCurrentValue() + (statBase.GetCurrentValue() * modifier.GetValue());
                // Example: current 20, factor -0.9 projects to 2, below a floor of 5, so an add of
                // -15 is used.
                if(currentValue < this.minValue)
                {
                    modifierToAdd = new AddStatModifier(modifier.type, modifier.ID, -value, modifier.IsPermanent, EStatValueType.Modified);
                    if(modifiers.ContainsKey(modifier))
                    {
                        modifiers[modifier].Add(modifierToAdd);
                    }
                    else
                    {
                        modifiers.Add(modifier, new List<StatModifier>{ modifierToAdd });
                    }
                }
            }

            // The wrapped stat receives either the original or its floor-clamped substitute.
            statBase.AddModifier(modifierToAdd);
        }
	
        public void ClearModifiers()
        {
            statBase.ClearModifiers();
            modifiers.Clear();
        }

        public void DeleteModifier(StatModifier modifier)
        {
            List<StatModifier> mod;
            // A recorded original is removed by deleting each of its substitutes and dropping the
            // entry. Unrecorded modifiers are deleted directly.
            if(modifiers.TryGetValue(modifier, out mod))
            {
                for(int i = 0; i < mod.Count; i++)
                {
                    statBase.DeleteModifier(mod[i]);
                }
                modifiers.Remove(modifier);
            }
            else
            {
                statBase.DeleteModifier(modifier);
            }
        }

        /// <summary>
        /// The decorator stores no value of its own; reads and observables come from the wrapped
        /// stat.
        /// </summary>
        public float GetValue(EStatValueType valueType)
        {
            return this.statBase.GetValue(valueType);
        }

        public float GetBaseValue()
        {
            return statBase.GetBaseValue();
        }

        public float GetCurrentValue()
        {
            return statBase.GetCurrentValue();
        }

        public IObservable<float> OnValueDecreased()
        {
            return statBase.OnValueDecreased();
        }

        public IObservable<float> SubscribeOnValueChange()
        {
            return statBase.SubscribeOnValueChange();
        }

        public IObservable<float> Where(Func<float, bool> predicate)
        {
            return statBase.Where(predicate);
        }
    }
}
