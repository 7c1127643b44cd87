/*
 * Keeps the 3D map in step with farm and silo state. It places pooled prefabs under the anchor
 * Transforms held by the GameController's MapController and returns them to the GameObjectPool
 * when clearing. RefreshMap rebuilds everything: owned farms through RefreshMapFarm, unowned farm
 * slots as placeholders, and then the silos. The single-item Refresh methods update one crop, silo
 * or depot. Crop and laboratory meshes are named from a base name, the farm's mesh infix and level
 * + 1, and only the mesh one level below is removed. Map farm slots are indexed by the farm's
 * type_index.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class MapSystem
    {
        [Inject]
        private CharacterSystem _characterSystem;
        
        [Inject]
        private GameController _gameController;

        [Inject]
        private GameStaticModel _gameStaticModel;
        
        [Inject]
        private FarmSystem _farmSystem;

        /// <summary>
        /// Empties every farm slot and its road anchors, then hides the silo meshes of all slots
        /// except the first. Objects go back to the pool instead of being destroyed.
        /// </summary>
        public void ClearMap()
        {
            var map = _gameController.mapController;

            for(int i = 0; i < map.farms.Length; i++)
            {
                ClearMapFarm(i);
                
                var mapFarmModel = map.farms[i];

                for (int j = 0; j < mapFarmModel.roadTransforms.Length; j++)
                {
                    var roadTransform = mapFarmModel.roadTransforms[j];
                    UnloadAllChildren(roadTransform);
                }
            }

            var mapSiloModel = map.silos;
            //Don't Delete base silo
            for (int i = 1; i < mapSiloModel.siloTransforms.Length; i++)
            {
                // Silos are hidden rather than unloaded, and only where a child named "ob_silo"
                // exists.
                var siloTransform = mapSiloModel.siloTransforms[i].Find("ob_silo");
                if (siloTransform != null)
                {
                    siloTransform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides silos the same way as ClearMap does, without touching the farms.
        /// </summary>
        public void ClearMapSilos()
        {
            var map = _gameController.mapController;
            var mapSiloModel = map.silos;
            //Don't Delete base silo
            for (int i = 1; i < mapSiloModel.siloTransforms.Length; i++)
            {
                var siloTransform = mapSiloModel.siloTransforms[i].Find("ob_silo");
                if (siloTransform != null)
                {
                    siloTransform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Maps the farm model to its map slot through its static type_index.
        /// </summary>
        public void ClearMapFarm(FarmModel farmModel)
        {
            ClearMapFarm(farmModel.staticModel.type_index);
        }

        public void ClearMapFarm(int farmTypeIndex)
        {
            var map = _gameController.mapController;

            var mapFarmModel = map.farms[farmTypeIndex];

            for(int i = 0; i < mapFarmModel.crops.Length; i++)
            {
                var cropModel = mapFarmModel.crops[i];
                var cropTransform = cropModel.cropTransform;
                // Children 0 to 4 of a crop Transform stay in place; only the pooled crop mesh and
                // anything after it are unloaded. For example, 7 children means indices 6 and 5
                // are unloaded.
                UnloadAllChildren(cropTransform, 5);

                //DELETE Plants
                for (int j = 0; j < cropModel.plantTransforms.Length; j++)
                {
                    var plantTransform = cropModel.plantTransforms[j];
                    UnloadAllChildren(plantTransform);
                }
            }

            //Default
            if (mapFarmModel.buildFarmWarningTransform != null)
            {
                // The build warning anchor is optional per slot, which is why it is null-checked
                // here and everywhere else it is used.
                mapFarmModel.buildFarmWarningTransform.gameObject.SetActive(false);
            }
            var laboratoryTransform = mapFarmModel.laboratoryTransform;
            UnloadAllChildren(laboratoryTransform);

            for (int i = 0; i < mapFarmModel.vehicleTransforms.Length; i++)
            {
                var vehicleTransform = mapFarmModel.vehicleTransforms[i];
                UnloadAllChildren(vehicleTransform);
            }
        }

        /// <summary>
        /// Walks from the last child down to minIndex, so that if unloading detaches a child, the
        /// lower indices still refer to children not yet visited.
        /// </summary>
        private void UnloadAllChildren(Transform parentTransform, int minIndex = 0)
        {
            var childCount = parentTransform.childCount;
            for (int i = childCount-1; i >= minIndex; i--)
            {
                var childTransform = parentTransform.GetChild(i);
                GameObjectPool.instance.unloadObject(childTransform.gameObject);
            }
        }

        /// <summary>
        /// Assumes the first models.Count farm models have type indices 0 to count-1. The road
        /// setup here uses position i, RefreshMapFarm uses type_index, and the cleanup loop treats
        /// i as a type index.
        /// </summary>
        public void RefreshMap()
        {
            var map = _gameController.mapController;

            int count = _farmSystem.modelManager.models.Count;
            for(int i = 0; i < count; i++)
            {
                var farmModel = _farmSystem.modelManager.models[i];
                var mapFarmModel = map.farms[i];

                RefreshMapFarm(farmModel);

                SetMapRoad(mapFarmModel.roadTransforms[0], "ob_carretera_tramo_1", true);
                SetMapRoad(mapFarmModel.roadTransforms[1], "ob_carretera_tramo_2", true);
                SetMapRoad(mapFarmModel.roadTransforms[2], "ob_carreteras_tramo_almacenes", true);
            }

            //Clean Farms we dont have
            for (int i = count; i < map.farms.Length; i++)
            {
                // Slots from count onward are unowned farms. Their crops are hidden, the
                // laboratory gets its level -1 placeholder mesh, and the warnings, vehicle line
                // and depots are hidden.
                var mapFarmModel = map.farms[i];
                // GetFarmByTypeIndex returns null for an index with no static farm, so every map
                // slot needs a matching farm entry before mesh_infix is read.
                var farmStaticModel = _gameStaticModel.GetFarmByTypeIndex(i);

                for (int j = 0; j < mapFarmModel.crops.Length; j++)
                {
                    var mapCropModel = mapFarmModel.crops[j];
                    mapCropModel.cropTransform.gameObject.SetActive(false);
                }

                var laboratoryTransform = mapFarmModel.laboratoryTransform;
                SetMapLaboratory(-1, farmStaticModel.mesh_infix, laboratoryTransform);
                mapFarmModel.fullCropWarningTransform.gameObject.SetActive(false);
                mapFarmModel.fullVehicleWarningTransform.gameObject.SetActive(false);
                mapFarmModel.vehicleLineTransform.gameObject.SetActive(false);
                // Only the first unowned slot shows the build warning. For example, with 2 farms
                // and 4 slots, slot 2 shows it and slot 3 hides it.
                if (i == _farmSystem.modelManager.models.Count)
                {
                    if (mapFarmModel.buildFarmWarningTransform != null)
                    {
                        mapFarmModel.buildFarmWarningTransform.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (mapFarmModel.buildFarmWarningTransform != null)
                    {
                        mapFarmModel.buildFarmWarningTransform.gameObject.SetActive(false);
                    }
                }
                for (int j = 0; j < mapFarmModel.vehicleTransforms.Length; j++)
                {
                    var vehicleTransform = mapFarmModel.vehicleTransforms[j];
                    vehicleTransform.gameObject.SetActive(false);
                }

                SetMapRoad(mapFarmModel.roadTransforms[0], "ob_carretera_tramo_1", false);
                SetMapRoad(mapFarmModel.roadTransforms[1], "ob_carretera_tramo_2", false);
                SetMapRoad(mapFarmModel.roadTransforms[2], "ob_carreteras_tramo_almacenes", false);
            }


            var mapSiloModel = map.silos; 
            // The silo count must not exceed siloTransforms.Length, or the indexing below throws.
            var silos = _gameController.model.silos.silos;
            for (int i = 0; i < silos; i++)
            {
                // Owned silo slots are activated and given a pooled silo mesh; the remaining slots
                // have their "ob_silo" child hidden in the next loop.
                var siloTransform = mapSiloModel.siloTransforms[i];
                siloTransform.gameObject.SetActive(true);
                SetMapSilo(siloTransform);
            }

            for (int i = silos; i < mapSiloModel.siloTransforms.Length; i++)
            {
                var siloTransform = mapSiloModel.siloTransforms[i].Find("ob_silo");
                if (siloTransform != null)
                {
                    siloTransform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds one owned farm. Crops up to cropLevels.Count get their level mesh, the remaining
        /// plots get the level -1 placeholder, the laboratory gets the farm level's mesh, and
        /// depots are shown or hidden by vehicle level. cropLevels and vehicleLevels must not be
        /// longer than the slot's crops and vehicleTransforms arrays.
        /// </summary>
        public void RefreshMapFarm(FarmModel farmModel)
        {
            var map = _gameController.mapController;
            var mapFarmModel = map.farms[farmModel.staticModel.type_index];

            var cropCount = farmModel.dynamicModel.cropLevels.Count;
            for(int i = 0; i < cropCount; i++)
            {
                var cropLevel = farmModel.dynamicModel.cropLevels[i];
                var cropModel = mapFarmModel.crops[i];

                var cropTransform = cropModel.cropTransform;
                cropTransform.gameObject.SetActive(true);

                SetMapCrop(cropLevel, farmModel.staticModel.mesh_infix, cropTransform);

                // Characters are created only for crops at level 0 or above.
                if(cropLevel >= 0)
                {
                    _characterSystem.CreateCropCharacters(farmModel, i);
                }
            }
            //Clean Crops we don't have yet
            for (int i = cropCount; i < mapFarmModel.crops.Length; i++)
            {
                var cropModel = mapFarmModel.crops[i];
                var cropTransform = cropModel.cropTransform;
                cropTransform.gameObject.SetActive(true);
                SetMapCrop(-1, farmModel.staticModel.mesh_infix, cropTransform);
            }
            //Default
            if (mapFarmModel.buildFarmWarningTransform != null)
            {
                mapFarmModel.buildFarmWarningTransform.gameObject.SetActive(false);
            }
            var laboratoryTransform = mapFarmModel.laboratoryTransform;
            SetMapLaboratory(farmModel.dynamicModel.level, farmModel.staticModel.mesh_infix, laboratoryTransform);
            mapFarmModel.fullCropWarningTransform.gameObject.SetActive(false);
            mapFarmModel.fullVehicleWarningTransform.gameObject.SetActive(false);

            var shippingDepotCount = farmModel.dynamicModel.vehicleLevels.Count;
            for(int i = 0; i < shippingDepotCount; i++)
            {
                var shippingDepotLevel = farmModel.dynamicModel.vehicleLevels[i];
                var shippingDepotTransform = mapFarmModel.vehicleTransforms[i];
                
                // A negative vehicle level hides the depot slot; any other level shows it and adds
                // a depot mesh.
                if (shippingDepotLevel >= 0)
                {
                    shippingDepotTransform.gameObject.SetActive(true);
                    SetMapShippingDepot(shippingDepotTransform);
                }
                else
                {
                    shippingDepotTransform.gameObject.SetActive(false);
                }
            }
            
            // Runs after crops and depots are placed, for every farm that is refreshed.
            _characterSystem.CreateLaboratoryCharacters(farmModel);
        }

        public void ShowBuildFarmWarning(int farmTypeIndex)
        {
            var map = _gameController.mapController;
            var mapFarmModel = map.farms[farmTypeIndex];
            if (mapFarmModel.buildFarmWarningTransform != null)
            {
                mapFarmModel.buildFarmWarningTransform.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Empties every road anchor of the farm before the road pieces are set again.
        /// </summary>
        public void RefreshMapRoads(FarmModel farmModel)
        {
            var map = _gameController.mapController;
            var mapFarmModel = map.farms[farmModel.staticModel.type_index];

            for (int i = 0; i < mapFarmModel.roadTransforms.Length; i++)
            {
                UnloadAllChildren(mapFarmModel.roadTransforms[i]);
            }

            SetMapRoad(mapFarmModel.roadTransforms[0], "ob_carretera_tramo_1", true);
            SetMapRoad(mapFarmModel.roadTransforms[1], "ob_carretera_tramo_2", true);
            SetMapRoad(mapFarmModel.roadTransforms[2], "ob_carreteras_tramo_almacenes", true);
        }

        public void RefreshMapCrop(FarmModel farmModel, int cropIndex)
        {
            var map = _gameController.mapController;
            var mapFarmModel = map.farms[farmModel.staticModel.type_index];

            var cropLevel = farmModel.dynamicModel.cropLevels[cropIndex];

            var cropModel = mapFarmModel.crops[cropIndex];

            var cropTransform = cropModel.cropTransform;
            // Index 5 is the first child past the five that ClearMapFarm keeps, so this unloads
            // the current crop mesh before the new level's mesh is placed.
            if (cropTransform.childCount > 5)
            {
                var child = cropTransform.GetChild(5).gameObject;
                GameObjectPool.instance.unloadObject(child, true);
            }
            
            cropTransform.gameObject.SetActive(true);
            SetMapCrop(cropLevel, farmModel.staticModel.mesh_infix, cropTransform);
        }

        public void RefreshMapSilo(int siloIndex)
        {
            var map = _gameController.mapController;
            var siloTransform = map.silos.siloTransforms[siloIndex];
            siloTransform.gameObject.SetActive(true);
            SetMapSilo(siloTransform);
        }

        public void RefreshMapShippingDepot(FarmModel farmModel, int shippingDepotIndex)
        {
            var map = _gameController.mapController;
            var mapFarmModel = map.farms[farmModel.staticModel.type_index];

            var shippingDepotLevel = farmModel.dynamicModel.vehicleLevels[shippingDepotIndex];

            var shippingDepotTransform = mapFarmModel.vehicleTransforms[shippingDepotIndex];
            shippingDepotTransform.gameObject.SetActive(true);

            // Only level 0 adds the depot mesh; at higher levels the slot is just activated.
            if (shippingDepotLevel == 0)
            {
                SetMapShippingDepot(shippingDepotTransform);
            }
        }

        /// <summary>
        /// Adds the mesh for level + 1 and unloads a child named for level, if one exists. For
        /// example, level 2 with infix "x" loads ob_cultivo_x_3 and unloads ob_cultivo_x_2. Level
        /// -1 loads the _0 placeholder mesh.
        /// </summary>
        private void SetMapCrop(int level, string meshInfix, Transform parentTransform)
        {
            SetMapObject("ob_cultivo_" + meshInfix + "_" + (level + 1), parentTransform);
            var levelDownTransform = parentTransform.Find("ob_cultivo_" + meshInfix + "_" + level);
            if (levelDownTransform != null)
            {
                GameObjectPool.instance.unloadObject(levelDownTransform.gameObject, true);
            }
        }

        /// <summary>
        /// Uses the same level naming as SetMapCrop. Level -1 gives the _0 mesh, which RefreshMap
        /// uses for unowned farms.
        /// </summary>
        private void SetMapLaboratory(int level, string meshInfix, Transform parentTransform)
        {
            SetMapObject("ob_laboratorio_" + meshInfix + "_" + (level + 1), parentTransform);
            var levelDownTransform = parentTransform.Find("ob_laboratorio_" + meshInfix + "_" + level);
            if (levelDownTransform != null)
            {
                GameObjectPool.instance.unloadObject(levelDownTransform.gameObject, true);
            }
        }

        private void SetMapShippingDepot(Transform parentTransform)
        {
            SetMapObject("ob_almacen", parentTransform);
        }

        private void SetMapSilo(Transform parentTransform)
        {
            SetMapObject("ob_silo", parentTransform);
        }

        private Transform SetMapVehicle(int level, Transform parentTransform)
        {
            return SetMapObject("vehiculo_" + (level + 1), parentTransform);
        }

        private void SetMapRoad(Transform parentTransform, string prefabName, bool isBuilt)
        {
        }

        /// <summary>
        /// Takes a pooled instance by prefab name and parents it under the anchor. It then resets
        /// local scale, position and rotation, so the object sits exactly on the anchor whatever
        /// its previous placement.
        /// </summary>
        private Transform SetMapObject(string prefabName, Transform parentTransform)
        {
            Transform dummyTransform = GameObjectPool.instance.getObject(prefabName).GetComponent<Transform>();
            dummyTransform.SetParent(parentTransform);
            dummyTransform.localScale = Vector3.one;
            dummyTransform.localPosition = Vector3.zero;
            dummyTransform.localRotation = Quaternion.identity;
            return dummyTransform;
        }
    }
}
