using UnityEngine;

namespace zaltanix.idlecats
{
    public class MapController : MonoBehaviour
    {
        public CameraMovementController cameraMovementController;
        public Transform[] farmTransforms;
        public Transform silosTransform;
        public MapFarmModel[] farms;
        public MapSilosModel silos;

        public ParticleSystem targetCropFx;
    }
}
