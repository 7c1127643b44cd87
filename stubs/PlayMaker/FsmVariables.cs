// Replacement for PlayMaker (HutongGames.PlayMaker Fsm variables FsmString/FsmInt/FsmFloat/FsmVector3, and its Tooltip attribute): a named value, set from a plain value.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable { public string Name; }

    public class FsmString : NamedVariable
    {
        public string Value;
        public static implicit operator FsmString(string value) => new FsmString { Value = value };
    }

    public class FsmInt : NamedVariable
    {
        public int Value;
        public static implicit operator FsmInt(int value) => new FsmInt { Value = value };
    }

    public class FsmFloat : NamedVariable
    {
        public float Value;
        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }

    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value;
        public static implicit operator FsmVector3(Vector3 value) => new FsmVector3 { Value = value };
    }
}

// PlayMaker's Tooltip. Declared in the global namespace: a namespace member is found before the imported names, so `[Tooltip]` in the
// actions that import both UnityEngine and HutongGames.PlayMaker (each with a TooltipAttribute) binds here instead of being ambiguous.
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
