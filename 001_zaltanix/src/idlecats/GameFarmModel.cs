/*
 * Holds the scene Transforms that mark where characters stand on a farm, grouped per crop and by
 * role. GetMayorSpotIndex maps one Transform back to its place in the mayor spot array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    [Serializable]
    public class GameCropModel
    {
        public List<Transform> freeFarmerSpotTransforms;
        public List<Transform> allFarmerSpotTransforms;
        public Transform[] managerSpotTransforms;
    }

    [Serializable]
    public class GameFarmModel
    {
        public GameCropModel[] crops;
        public Transform[] mayorSpotTransforms;
        public Transform scientistSpotTransform;
        public Transform mechanicSpotTransform;

        /// <summary>
        /// Walks the array in order and returns the first match, or -1 if none matches, using
        /// Unity's == on Objects, which also counts a destroyed object as null.
        /// </summary>
        public int GetMayorSpotIndex(Transform mayorSpot)
        {
            for (var i = 0; i < mayorSpotTransforms.Length; i++)
            {
                var spotTransform = mayorSpotTransforms[i];
                if (spotTransform == mayorSpot)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
