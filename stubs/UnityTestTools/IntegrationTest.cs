// Replacement for Unity Test Tools (IntegrationTest: DynamicTest and Timeout attributes, Assert, Pass): a failed assert throws, Pass logs.
using System;
using UnityEngine;

public static class IntegrationTest
{
    public static void Assert(bool condition, string message)
    {
        if (!condition) throw new Exception("IntegrationTest failed: " + message);
    }

    public static void Pass() => Debug.Log("IntegrationTest passed");

    [AttributeUsage(AttributeTargets.Class)]
    public class DynamicTestAttribute : Attribute { public DynamicTestAttribute(string sceneName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TimeoutAttribute : Attribute { public TimeoutAttribute(int seconds) { } }
}
