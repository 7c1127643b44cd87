/*
 * Inspector-filled anchor Transforms for one farm on the map: crop plots, warning markers,
 * laboratory, character spots, roads and vehicle slots. MapSystem indexes crops and
 * vehicleTransforms by crop and vehicle number.
 */
using System;
using UnityEngine;

namespace zaltanix.idlecats
{
    [Serializable]
    public class MapFarmModel
    {
        public MapCropModel[] crops;
        public Transform fullCropWarningTransform;
        public Transform laboratoryTransform;
        public Transform buildFarmWarningTransform;
        public Transform[] mayorSpotTransforms;
        public Transform scientistSpotTransform;
        public Transform mechanicSpotTransform;
        public Transform[] roadTransforms;
        public Transform vehicleLineTransform;
        public Transform fullVehicleWarningTransform;
        public Transform[] vehicleTransforms;
    }
}
