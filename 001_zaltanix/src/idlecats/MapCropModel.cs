/*
 * Inspector-filled anchor Transforms for one crop plot: the plot itself, worker spots, scarecrow
 * and plant positions.
 */
using System;
using UnityEngine;

namespace zaltanix.idlecats
{
    [Serializable]
    public class MapCropModel
    {
        public Transform cropTransform;
        public Transform[] managerSpotTransforms;
        public Transform scarecrowTransform;
        public Transform[] farmerSpotTransforms;
        public Transform[] plantTransforms;
    }
}
