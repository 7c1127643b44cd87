// Replacement for PlayMaker (HutongGames.PlayMaker Fsm variables FsmString/FsmInt/FsmFloat/FsmVector3, and its Tooltip attribute): a value, set from a plain value.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmString
    {
        public string Value;
        public static implicit operator FsmString(string value) => new FsmString { Value = value };
    }

    public class FsmInt
    {
        public int Value;
        public static implicit operator FsmInt(int value) => new FsmInt { Value = value };
    }

    public class FsmFloat
    {
        public float Value;
        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }

    public class FsmVector3
    {
        public Vector3 Value;
        public static implicit operator FsmVector3(Vector3 value) => new FsmVector3 { Value = value };
    }
}

// PlayMaker's Tooltip, also standing in for UnityEngine's. Declared in the global namespace: a namespace member is found before the
// imported names, so `[Tooltip]` binds here both in the actions (which import UnityEngine and HutongGames.PlayMaker) and in Unity scripts.
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
