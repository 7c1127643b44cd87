// The game scene's map as the scene file would hold it: "MapController" with a transform per farm, per crop field,
// worker spot, road, vehicle and silo (blank placeholders; as many as the static data lets a farm have), the tappable
// colliders (SelectController on the "Gameplay" layer) of each crop, laboratory, silo and shipping depot, laid out on the
// ground as the game's code reads it (the XZ plane, height on y) under the main camera, which looks down from CameraHeight.
using System.Linq;
using UnityEngine;
using zaltanix.idlecats;
using static Host.KernelScenes;

namespace Host
{
    public static class IdleCatsMap
    {
        public const float CameraHeight = 50; // the main camera's height over the ground

        public static MapController Build(GameStaticModel data, CameraMovementController camera)
        {
            var map = new GameObject("MapController").AddComponent<MapController>();
            if (map.cameraMovementController != null) Object.DestroyImmediate(map.cameraMovementController.gameObject);
            map.cameraMovementController = camera;
            var farms = data.farms.Values.OrderBy(f => f.type_index).ToArray();
            map.farmTransforms = farms.Select(f => Child(map.transform, "Farm" + f.type_index, new Vector3(-15 + 10 * f.type_index, 0, 0))).ToArray();
            map.farms = farms.Select(f => Farm(map.farmTransforms[f.type_index], f)).ToArray();
            map.silosTransform = Child(map.transform, "Silos", new Vector3(0, 0, -15));
            int silos = data.gameConfig.Values.SelectMany(c => c.max_silos).DefaultIfEmpty(1).Max();
            map.silos = new MapSilosModel { siloTransforms = Spots(map.silosTransform, "Silo", silos) };
            for (int i = 0; i < silos; i++)
            {
                map.silos.siloTransforms[i].localPosition = new Vector3(-15 + 3 * i, 0, 0);
                Child(map.silos.siloTransforms[i], "ob_silo");
                Tappable(map.silos.siloTransforms[i], SelectController.eType.SILO, 0, i);
            }
            return map;
        }

        static MapFarmModel Farm(Transform farm, FarmStaticModel data)
        {
            var model = new MapFarmModel
            {
                crops = Enumerable.Range(0, data.max_crops).Select(i => Crop(Child(farm, "Crop" + i, new Vector3(0, 0, 12 - 2.5f * i)), data, i)).ToArray(),
                fullCropWarningTransform = Child(farm, "FullCropWarning"),
                laboratoryTransform = Child(farm, "Laboratory", new Vector3(0, 0, -3)),
                buildFarmWarningTransform = Child(farm, "BuildFarmWarning"),
                mayorSpotTransforms = Spots(farm, "MayorSpot", 3),
                scientistSpotTransform = Child(farm, "ScientistSpot"),
                mechanicSpotTransform = Child(farm, "MechanicSpot"),
                roadTransforms = Spots(farm, "Road", 3),
                vehicleLineTransform = Child(farm, "VehicleLine"),
                fullVehicleWarningTransform = Child(farm, "FullVehicleWarning"),
                vehicleTransforms = Spots(Child(farm, "ShippingDepot", new Vector3(0, 0, -6)), "Vehicle", data.max_vehicles),
            };
            Tappable(model.laboratoryTransform, SelectController.eType.LABORATORY, data.type_index, 0);
            Tappable(Child(farm, "CropHut", new Vector3(3, 0, 12)), SelectController.eType.CROP_HUT, data.type_index, 0);
            Tappable(model.vehicleTransforms[0].parent, SelectController.eType.SHIPPING_DEPOT, data.type_index, 0);
            return model;
        }

        static MapCropModel Crop(Transform crop, FarmStaticModel data, int index)
        {
            Child(crop, "VehiclePosition");
            Tappable(crop, SelectController.eType.CROP, data.type_index, index);
            return new MapCropModel
            {
                cropTransform = crop,
                managerSpotTransforms = Spots(crop, "ManagerSpot", 3),
                scarecrowTransform = Child(crop, "Scarecrow"),
                farmerSpotTransforms = Spots(crop, "FarmerSpot", data.plants_per_farmer.Length),
                plantTransforms = Spots(crop, "Plants", FarmSystem.CROP_PLANT_MODE_DELTA + 10),
            };
        }

        static void Tappable(Transform transform, SelectController.eType type, int farm, int element)
        {
            transform.gameObject.layer = LayerMask.NameToLayer("Gameplay");
            transform.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            var select = transform.gameObject.AddComponent<SelectController>();
            select.type = type;
            select.farmTypeIndex = farm;
            select.elementIndex = element;
        }

        static Transform[] Spots(Transform parent, string name, int count) =>
            Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();
    }
}
