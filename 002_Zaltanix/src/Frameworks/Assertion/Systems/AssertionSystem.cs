using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Assertion.Systems
{
    /// <summary>
    /// When an assertion fails.
    /// </summary>
    public enum EErrorMode
    {
        OnFalse
    }

    public interface IAssertionSystem
    {
        bool IsTrue(bool condition, string message, EErrorMode mode);
    }

    [Serializable]
    public class AssertionSystemSettings
    {
        /// <summary>
        /// A failed assertion throws instead of logging an error.
        /// </summary>
        public bool throwOnFail;
    }

    public class AssertionSystem : IAssertionSystem
    {
        [Inject]
        AssertionSystemSettings _settings = null;

        public bool IsTrue(bool condition, string message, EErrorMode mode)
        {
            if (condition)
                return true;

            if (_settings.throwOnFail)
                throw new Exception("#Assertion# " + message);

            Debug.LogError("#Assertion# " + message);
            return false;
        }
    }
}
