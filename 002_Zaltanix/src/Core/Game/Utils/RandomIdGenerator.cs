/*
 * Builds an id string from "ID", the current UTC time through the ToTimestamp extension, a dash
 * and a random integer from 100000 up.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.Core.Game.Utils
{
    public class RandomIdGenerator : MonoBehaviour
    {
        public static string GenerateNewId()
        {
            return "ID" + DateTime.UtcNow.ToTimestamp() + "-" + UnityEngine.Random.Range(100000, Int32.MaxValue);
        }
    }
}
