/*
 * Scene component holding inspector-assigned references to the map's camera controller, farm and
 * silo anchor points, characters and crop effect.
 */
using UnityEngine;

namespace zaltanix.idlecats
{
    public class MapController : MonoBehaviour
    {
        public CameraMovementController cameraMovementController;
        public Transform[] farmTransforms;
        public Transform silosTransform;
        public GameObject characterContainer;
        public MapFarmModel[] farms;
        public MapSilosModel silos;

        public ParticleSystem targetCropFx;
    }
}
