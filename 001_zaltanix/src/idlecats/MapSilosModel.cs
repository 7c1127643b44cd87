/*
 * Inspector-filled anchor Transforms, one per silo slot.
 */
using System;
using UnityEngine;

namespace zaltanix.idlecats
{
    [Serializable]
    public class MapSilosModel
    {
        public Transform[] siloTransforms;
    }
}
