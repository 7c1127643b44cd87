/*
 * Turns taps and held touches on Gameplay-layer objects into game actions. Enable caches the
 * camera and layer mask and subscribes to EasyTouch events, and Disable unsubscribes. A simple tap
 * is raycast into the world when no popup is open and the pointer is not over UI. The hit
 * SelectController is checked against the current filter, then routed by its type to a crop action
 * or a popup. Holding a finger on a crop repeats the crop action at a rate set by the model's
 * holdPlants, tracked per finger. A single crop tap freezes camera movement and zoom briefly, and
 * UpdateSystem must run each frame to count that down and restore them.
 */
using System;
using System.Collections.Generic;
using zaltanix.corebase.user;
using zaltanix.ui;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using Zenject;

namespace zaltanix.idlecats {
    public class SelectSystem {
        [Inject] private GameController    _gameController;
        [Inject] private MenuController    _menuController;
        [Inject] private MenuProvider      _menuProvider;
        [Inject] private FarmSystem        _farmSystem;
        [Inject] private MusicSystem       _musicSystem;
        [Inject(Id = "localplayer")] private UserModel _userModel;

        /// <summary>
        /// Minimum delay in seconds before a held finger fires its first crop action. It is also
        /// the minimum gap between two tap particle effects on the same controller.
        /// </summary>
        private const float HOLD_TIME = 0.1f;
        /// <summary>
        /// Sentinel farm type index meaning the filter accepts any farm type index of the filtered
        /// type.
        /// </summary>
        private const int ALL_VALID_FARM_TYPE_INDEX = -1;

        /// <summary>
        /// Keyed by EasyTouch finger index. Holds the controller the finger first pressed, or null
        /// once the finger slid off it or onto another object. Entries are removed on touch up.
        /// </summary>
        private Dictionary<int, SelectController> _selectedControllers = new Dictionary<int, SelectController>();
        /// <summary>
        /// Seconds left until that finger's next hold action. Entries are added and removed
        /// together with _selectedControllers.
        /// </summary>
        private Dictionary<int, float> _selectedControllersTimeLeft = new Dictionary<int, float>();
        private const float DISABLED_CAMERA_DURATION = 0.3f;
        /// <summary>
        /// Set by DisableCamera and counted down in UpdateSystem. Camera controls come back when it
        /// reaches zero.
        /// </summary>
        private float _disabledCameraTimeLeft;

        private LayerMask _layerMask;
        private Camera _gameCamera;

        private bool _listeningToEvents;

        private SelectController.eType _filterType = SelectController.eType.NONE;
        public SelectController.eType filterType { get { return _filterType; } set { _filterType = value; } }

        /// <summary>
        /// Read only when filterType is neither NONE nor INVALID.
        /// </summary>
        public int filterFarmTypeIndex { get; private set; }

        private Vector3 defaultVector = Vector3.zero;

        public void Enable() {
            // Bit mask for the Gameplay layer, so world raycasts ignore colliders on every other
            // layer.
            _layerMask = 1 << LayerMask.NameToLayer("Gameplay");
            // Cached once per Enable, so raycasts use whichever camera was current at that moment.
            _gameCamera = _gameController.mapController.cameraMovementController.CurrentCamera;

            // Clears hold state left from an earlier session, so a finger index cannot resume an
            // old timer.
            _selectedControllers.Clear();
            _selectedControllersTimeLeft.Clear();
            _disabledCameraTimeLeft = 0;

            SubscribeToEvents();
        }

        public void Disable() {
            _gameCamera = null;
            UnsubscribeToEvents();
        }

        /// <summary>
        /// Must be called every frame. Only the frame where the timer crosses from positive to zero
        /// re-enables the camera, so this happens once per DisableCamera. While the tutorial runs,
        /// the controls are left as they are.
        /// </summary>
        public void UpdateSystem(float deltaTime) {
            float oldDisabledCameraTimeLeft = _disabledCameraTimeLeft;
            _disabledCameraTimeLeft = Mathf.Max(_disabledCameraTimeLeft - deltaTime, 0);
            if (oldDisabledCameraTimeLeft > 0 && _disabledCameraTimeLeft <= 0) {
                CameraMovementController cameraMovementController =
                    _gameController.mapController.cameraMovementController;
                if (!_userModel.isTutorialRunning) {
                    cameraMovementController.OnEnable();
                    cameraMovementController.cameraZoom.OnEnable();
                }
            }
        }

        /// <summary>
        /// With the default of -1, every farm type index of the given type passes. For example,
        /// Filter(CROP, 2) admits only crops whose farmTypeIndex is 2.
        /// </summary>
        public void Filter(SelectController.eType newType, int newFarmTypeIndex = ALL_VALID_FARM_TYPE_INDEX) {
            filterType = newType;
            filterFarmTypeIndex = newFarmTypeIndex;
        }

        /// <summary>
        /// Leaves filterFarmTypeIndex unchanged; it is ignored while the type is NONE.
        /// </summary>
        public void Unfilter() {
            filterType = SelectController.eType.NONE;
        }

        /// <summary>
        /// Returns true when any UI raycaster of the current EventSystem hits something at the tap
        /// position, so taps on UI do not reach the world.
        /// </summary>
        private bool IsPointerOverUiObject(Vector2 tapPosition) {
            UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition =
                new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                    position = new Vector2(tapPosition.x, tapPosition.y)
                };
            List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        private void SubscribeToEvents() {
            // The guard stops the handlers being added twice when Enable runs again without a
            // Disable.
            if (!_listeningToEvents) {
                EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
                EasyTouch.On_TouchDown += HandleOn_TouchDown;
                EasyTouch.On_TouchUp += HandleOn_TouchUp;
                _listeningToEvents = true;
            }
        }

        private bool IsValidSelectController(SelectController selectController) {
            // NONE lets everything through and INVALID blocks everything. Otherwise the type must
            // match, and the farm type index must match unless the filter uses -1. For example, a
            // CROP/-1 filter admits a CROP with index 3 but not a SILO.
            bool isValidSelectController = filterType == SelectController.eType.NONE ||
                                           (filterType != SelectController.eType.INVALID &&
                                            selectController.type == filterType &&
                                            (selectController.farmTypeIndex == filterFarmTypeIndex ||
                                             filterFarmTypeIndex == ALL_VALID_FARM_TYPE_INDEX));
            return isValidSelectController;
        }

        private void UnsubscribeToEvents() {
            // Runs without checking the flag; removing a handler that was never added leaves a C#
            // event unchanged.
            EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
            EasyTouch.On_TouchDown -= HandleOn_TouchDown;
            EasyTouch.On_TouchUp -= HandleOn_TouchUp;
            _listeningToEvents = false;
        }

        /// <summary>
        /// Fires repeatedly while a finger is down. The first call records the hit controller and a
        /// start delay. Later calls on the same controller subtract the frame time and fire one
        /// crop action each time the timer passes zero, then add holdTimeByPlant back. For example,
        /// holdPlants 4 gives 0.25 s per action, starting after max(0.1, 0.25) = 0.25 s.
        /// </summary>
        private void HandleOn_TouchDown(Gesture gesture) {
            // No hold actions while any popup is on top.
            if (_menuController.PeekTopPopup() != null) {
                return;
            }

            int holdPlants = _gameController.model.holdPlants;

            // A value of zero or below turns hold-to-plant off, and keeps 1f / holdPlants below
            // from dividing by zero.
            if (holdPlants <= 0) {
                return;
            }

            int fingerIndex = gesture.fingerIndex;
            Ray ray = _gameCamera.ScreenPointToRay(gesture.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.MaxValue, _layerMask)) {
                float holdTimeByPlant = 1f / _gameController.model.holdPlants;
                SelectController selectController = hit.collider.GetComponent<SelectController>();
                if (_selectedControllers.ContainsKey(fingerIndex)) {
                    SelectController oldSelectController = _selectedControllers[fingerIndex];
                    if (oldSelectController == selectController) {
                        // Subtracts Time.deltaTime, the frame time, rather than a duration taken
                        // from the gesture.
                        _selectedControllersTimeLeft[fingerIndex] -= Time.deltaTime;

                        // The loop lets one long frame fire several actions. For example, with
                        // 0.25 s per plant and the timer at -0.6, it fires three times and ends at
                        // 0.15.
                        while (_selectedControllersTimeLeft[fingerIndex] <= 0) {
                            if (selectController.type == SelectController.eType.CROP &&
                                IsValidSelectController(selectController)) {
                                // Passing false for isSingleTap leaves the camera free during
                                // holds. Non-crop controllers only advance the timer.
                                OnCropClick(selectController, false, hit.point);
                            }

                            _selectedControllersTimeLeft[fingerIndex] += holdTimeByPlant;
                        }
                    }
                    else {
                        _selectedControllers[fingerIndex] = null; //reseteamos porque viene con object distintos
                    }
                }
                else {
                    // First contact for this finger. The timer starts at no less than HOLD_TIME,
                    // so the first hold action waits at least that long.
                    _selectedControllers.Add(fingerIndex, selectController);
                    _selectedControllersTimeLeft.Add(fingerIndex, Mathf.Max(HOLD_TIME, holdTimeByPlant));
                }
            }
            else {
                _selectedControllers[fingerIndex] = null; //reseteamos porque se ha salido del objeto
            }

        }

        /// <summary>
        /// Drops this finger's hold state, so its next press starts with a fresh timer.
        /// </summary>
        private void HandleOn_TouchUp(Gesture gesture) {
            int fingerIndex = gesture.fingerIndex;
            if (_selectedControllers.ContainsKey(fingerIndex)) {
                _selectedControllers.Remove(fingerIndex);
                _selectedControllersTimeLeft.Remove(fingerIndex);
            }
        }

        /// <summary>
        /// Ignored while a popup is open or when the tap lands on UI.
        /// </summary>
        private void HandleOn_SimpleTap(Gesture gesture) {
            if (_menuController.PeekTopPopup() != null) {
                return;
            }

            Vector3 clickPosition = gesture.position;
            if (IsPointerOverUiObject(clickPosition)) {
                return;
            }

            DoClick(clickPosition);
        }

        /// <summary>
        /// Stores the Time.time of each crop controller's last tap effect, so effects on one
        /// controller are spaced at least HOLD_TIME apart.
        /// </summary>
        private Dictionary<SelectController, float> lastFXTapTomatoes = new Dictionary<SelectController, float>();

        /// <summary>
        /// Only the first Gameplay collider along the ray is considered. A hit that fails the
        /// filter does nothing.
        /// </summary>
        private void DoClick(Vector3 clickPosition) {
            Ray ray = _gameCamera.ScreenPointToRay(clickPosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.MaxValue, _layerMask)) {
                SelectController selectController = hit.collider.GetComponent<SelectController>();
                if (IsValidSelectController(selectController)) {
                    ClickSelectController(selectController, hit.point);
                }
            }
        }

        /// <summary>
        /// Dispatches on the controller type; types without a case do nothing. Only crop clicks
        /// receive the position, which places the tap effect.
        /// </summary>
        private void ClickSelectController(SelectController selectController, Vector3? clickPosition = null) {
            if (selectController == null) {
                return;
            }

            switch (selectController.type) {
                case SelectController.eType.CROP:
                    OnCropClick(selectController, true, clickPosition);
                    break;
                case SelectController.eType.LABORATORY:
                    OnLaboratoryClick(selectController);
                    break;
                case SelectController.eType.SILO:
                    OnSiloClick(selectController);
                    break;
                case SelectController.eType.SHIPPING_DEPOT:
                    OnShippingDepotClick(selectController);
                    break;
                case SelectController.eType.CROP_HUT:
                    OnCropHutClick(selectController);
                    break;
                case SelectController.eType.BIRD:
                    OnBirdClick(selectController);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Plants on the tapped farm, or on every farm when multiFarmTap is set, and plays the fail
        /// sound if planting was refused. On success it plays the tap sound, sends a new client to
        /// a random planted crop, and may spawn a tap effect. A crop level below zero counts as
        /// unavailable, so the method returns early.
        /// </summary>
        private void OnCropClick(SelectController selectController, bool isSingleTap, Vector3? position) {
            FarmModel farmModel = _farmSystem.GetModel(selectController.farmTypeIndex);
            if (farmModel == null || farmModel.GetCropLevel(selectController.elementIndex) < 0) {
                return;
            }

            if (_gameController.model.multiFarmTap) {
                bool couldAdd = false;
                foreach (FarmModel farm in _farmSystem.modelManager.models) {
                    couldAdd = _farmSystem.AddPlants(farm);
                }
                if (!couldAdd) {
                    _musicSystem.PlayCropFail();
                    return;
                }
            } else {
                bool couldAdd = _farmSystem.AddPlants(farmModel);
                if (!couldAdd) {
                    _musicSystem.PlayCropFail();
                    return;
                }
            }

            if (isSingleTap) {
                // Only single taps freeze the camera; hold actions leave it moving.
                DisableCamera();
            }
            _musicSystem.PlayCropTap();

            // randomize cats in fields
            MapController map = _gameController.mapController;
            MapFarmModel farm1 = map.farms[0];
            int numCrops = farmModel.dynamicModel.cropLevels.Count;
            List<int> plantsIndexes = new List<int>();
            // Builds a weighted list in which each crop index with level L ≥ 0 appears L+1 times,
            // so higher levels are picked more often. For example, levels [0, 2, -1] give [0, 1,
            // 1, 1], so index 1 is picked 3 times in 4.
            for (int i = 0; i < numCrops; i++) {
                if (farmModel.dynamicModel.cropLevels[i] > -1) {
                    for (int j = 0; j <= farmModel.dynamicModel.cropLevels[i]; j++) {
                        plantsIndexes.Add(i);
                    }
                }
            }
            // The int overload of Random.Range excludes the upper bound, so every list entry can
            // be picked.
            int plantIndex = plantsIndexes[UnityEngine.Random.Range(0, plantsIndexes.Count)];
            // The chosen index is looked up in the crops of the first map farm.
            Transform crop = farm1.crops[plantIndex].cropTransform;

            NewClientsController.instance.AddNewClient(crop);

            // A controller's first tap seeds time 0, so its effect can play at once.
            if (!lastFXTapTomatoes.ContainsKey(selectController)) {
                lastFXTapTomatoes.Add(selectController, 0f);
            }

            // Hold actions also pass the hit point, so both taps and holds spawn the effect,
            // throttled per controller.
            if (position.HasValue &&
                Time.time > lastFXTapTomatoes[selectController] + HOLD_TIME) {
                GameObject fxTapTomatoes = GameObjectPool.instance.getObject("FX_TapTomatos", true);
                if (fxTapTomatoes != null) {
                    lastFXTapTomatoes[selectController] = Time.time;
                    fxTapTomatoes.transform.position = position.Value;
                    fxTapTomatoes.GetComponent<ParticleSystem>().Play();
                    GameObjectPool.instance.unloadObject(fxTapTomatoes, true, 2f);
                }
            }
        }

        private int activeClients = 0;
        private Dictionary<NewClientView, int> clientsToSend = new Dictionary<NewClientView, int>();

        private Dictionary<int, int> cars = new Dictionary<int, int>();
        
        private float lastActiveClient = 0;
        private void ClientToPool() {
            activeClients--;
        }

        /// <summary>
        /// Sets the countdown and turns off camera movement and zoom. UpdateSystem turns them back
        /// on when the countdown ends.
        /// </summary>
        private void DisableCamera() {
            _disabledCameraTimeLeft = DISABLED_CAMERA_DURATION;
            CameraMovementController cameraMovementController =
                _gameController.mapController.cameraMovementController;
            cameraMovementController.OnDisable();
            cameraMovementController.cameraZoom.DisableZoom();
        }

        /// <summary>
        /// Opens CropPopup for the tapped farm; does nothing when that farm has no model.
        /// </summary>
        private void OnCropHutClick(SelectController selectController) {
            FarmModel farmModel = _farmSystem.GetModel(selectController.farmTypeIndex);
            if (farmModel == null) {
                return;
            }

            CropPopup cropPopup = _menuProvider.GetMenuNow<CropPopup>("CropPopup");
            cropPopup.SetFarmModel(farmModel);
            cropPopup.Show();

        }

        private void OnBirdClick(SelectController selectController) {
            // The DroneController is found on the hit object or one of its parents.
            var droneController = selectController.GetComponentInParent<DroneController>();
            droneController.OnDroneClick();
        }

        private void OnLaboratoryClick(SelectController selectController) {
            FarmModel farmModel = _farmSystem.GetModel(selectController.farmTypeIndex);

            if (farmModel == null) {
                // Handles an index equal to the model count, which is the first index past the
                // existing farms, by opening the buy popup. Any higher index does nothing. For
                // example, with 3 farms, index 3 opens BuyFarmPopup and index 4 does nothing.
                if (selectController.farmTypeIndex == _farmSystem.modelManager.models.Count) {
                    BuyFarmPopup buyFarmPopup = _menuProvider.GetMenuNow<BuyFarmPopup>("BuyFarmPopup");
                    buyFarmPopup.SetFarmTypeIndex(selectController.farmTypeIndex);
                    buyFarmPopup.Show();
                }
                return;
            }

            ResearchPopup researchPopup = _menuProvider.GetMenuNow<ResearchPopup>("ResearchPopup");
            researchPopup.SetFarmModel(farmModel);
            researchPopup.Show();
        }

        private void OnSiloClick(SelectController selectController) {
            // Opens the same silo popup whatever farm the controller belongs to.
            SilosPopup silosPopup = _menuProvider.GetMenuNow<SilosPopup>("SilosPopup");
            silosPopup.Show();
        }

        private void OnShippingDepotClick(SelectController selectController) {
            // Does nothing when the controller's farm has no model.
            FarmModel farmModel = _farmSystem.GetModel(selectController.farmTypeIndex);

            if (farmModel == null) {
                return;
            }

            ShippingDepotPopup shippingDepotPopup =
                _menuProvider.GetMenuNow<ShippingDepotPopup>("ShippingDepotPopup");
            shippingDepotPopup.SetFarmModel(farmModel);
            shippingDepotPopup.Show();
        }
    }
}
