/*
 * Drives the ambient traffic around a farm. Coroutines started in Awake spawn pooled cars and
 * pedestrians on random timers. AddNewClient raises clientsComing and clientsWalking, and larger
 * counts shorten those timers; CarsAnimations clears all tap state once two seconds pass without a
 * tap. Routines started by RefreshUnderground and RefreshLandingAreasCars poll the farm model and
 * keep underground pedestrians and one airport car per vehicle slot in step with it.
 * farmModelReference and _gameController are set only through RefreshLandingAreasCars, and the
 * underground spawn, landing-area, terminal and plane lookups read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

namespace zaltanix.idlecats
{
    public class NewClientsController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake. NewClientView and NewPlaneController report back to the controller
        /// through this reference.
        /// </summary>
        public static NewClientsController instance;
        GameController _gameController;

        /// <summary>
        /// GetRandomLandingAreaTransform only considers the first ceil(numVehicles / 2) entries of
        /// this list.
        /// </summary>
        [SerializeField] List<Transform> landingAreaTransfrom = new List<Transform>();

        [SerializeField] Transform defaultDestination;

        [SerializeField] GameObject undergroundPlaceholder;

        [SerializeField] ParticleSystem fxTapArea;

        /// <summary>
        /// At most one tap car per destination. destinationsList mirrors these keys so that a
        /// random car can be picked by index.
        /// </summary>
        Dictionary<Transform, CarClientView> cars = new Dictionary<Transform, CarClientView>();

        List<Transform> destinationsList = new List<Transform>();
        /// <summary>
        /// Every tapped destination, with no duplicates. Pedestrians walk to one of these when no
        /// tap car exists.
        /// </summary>
        List<Transform> walkDestinationsList = new List<Transform>();

        /// <summary>
        /// Model suffixes 0 to 4 are used, because the integer Random.Range excludes 5.
        /// </summary>
        int carsModelsAmount = 5;

        /// <summary>
        /// Clients assigned to tap cars. This count shortens every spawn timer and is reset to 0
        /// after two seconds without a tap.
        /// </summary>
        int clientsComing = 0;
        /// <summary>
        /// Pedestrians still owed by taps. CivilsAnimations uses up one per spawn, and the count is
        /// clamped to 0..200.
        /// </summary>
        int clientsWalking = 0;

        List<NewClientView> undergroundClients = new List<NewClientView>();

        public float lastTap = 0;

        /// <summary>
        /// fxTapCount and lastFXTap throttle the tap effect to at least 0.2 s between emissions and
        /// at most 5 live at once.
        /// </summary>
        int fxTapCount = 0;
        float lastFXTap = 0;




        private void Awake()
        {
            instance = this;

            // Each of these loops runs for the object's lifetime and first polls every 0.2 s until
            // GameObjectPool.instance exists.
            StartCoroutine("CarsAnimations");
            StartCoroutine("CivilsAnimations");

            StartCoroutine("FastCarsAnimations");

            StartCoroutine("SlowCarsAnimationsUp");
            StartCoroutine("MidCarsAnimationsUp");
            StartCoroutine("FastCarsAnimationsUp");
        }

        FarmModel farmModelReference;

        /// <summary>
        /// Keyed by vehicle slot index, from 0 to 13.
        /// </summary>
        Dictionary<int, CarAirportView> carAirportDict = new Dictionary<int, CarAirportView>();

        List<Transform> usedLandingAreas = new List<Transform>();

        List<Transform> terminalsForTransports = new List<Transform>();

        #region CLEAR
        /// <summary>
        /// Disables every airport car and active plane and empties both collections. Tap cars and
        /// underground clients are left alone. Because the dictionary is emptied, the landing-cars
        /// routine respawns cars for the vehicles that remain on its next pass.
        /// </summary>
        public void ClearAll()
        {
            foreach(int k in carAirportDict.Keys)
            {
                carAirportDict[k].Disable();
            }
            carAirportDict = new Dictionary<int, CarAirportView>();

            usedLandingAreas = new List<Transform>();

            for (int i = 0; i < activePlanes.Count; i++)
            {
                activePlanes[i].Disable();
            }
            activePlanes = new List<NewPlaneController>();
        }
        #endregion

        #region WALKING CARS
        /// <summary>
        /// Each tap has roughly even odds of adding a walking client or a seat in a car. Either way
        /// it refreshes lastTap, which keeps CarsAnimations from resetting.
        /// </summary>
        public void AddNewClient(Transform destination)
        {
            lastTap = Time.time;

            if (!walkDestinationsList.Contains(destination))
            {
                walkDestinationsList.Add(destination);
            }

            if (Random.Range(0f, 1f) > 0.5f)
            {
                clientsWalking++;
            }
            else
            {
                // A new pooled car is created only when no car already heads to this destination;
                // otherwise the existing car takes one more client.
                if (!cars.ContainsKey(destination))
                {
                    GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                    if (go != null)
                    {
                        CarClientView c = go.GetComponent<CarClientView>();

                        c.Initialize(destination);
                        c.AddClient();

                        cars.Add(destination, c);
                        destinationsList.Add(destination);
                    }
                }
                else
                {
                    cars[destination].AddClient();
                }

                clientsComing++;
            }

            // Started on every tap; EmitAndDisableFX itself decides whether an effect is actually
            // emitted.
            StartCoroutine("EmitAndDisableFX");
        }

        IEnumerator EmitAndDisableFX()
        {
            // Example: taps at 0.0 s, 0.1 s and 0.3 s emit at 0.0 s and 0.3 s only. Each emission
            // holds a slot for 1 s, after which fxTapCount is decremented.
            if (fxTapCount < 5 && Time.time > lastFXTap + .2f)
            {
                lastFXTap = Time.time;
                fxTapCount++;

                GameObject fxTargetCrop = GameObjectPool.instance.getObject("FX_TargetCrop", true);
                fxTargetCrop.transform.position = fxTapArea.transform.position;
                fxTargetCrop.GetComponent<ParticleSystem>().Play();

                yield return new WaitForSeconds(1f);
                GameObjectPool.instance.unloadObject(fxTargetCrop, true);

                fxTapCount--;
            }
        }

        /// <summary>
        /// Acts only while the destination is still keyed; after the idle reset in CarsAnimations
        /// the call does nothing. The clients are subtracted from both counts, but only
        /// clientsWalking is clamped.
        /// </summary>
        public void RemoveCar(Transform destination, int clients)
        {
            if (cars.ContainsKey(destination))
            {
                clientsComing -= clients;

                cars.Remove(destination);
                destinationsList.Remove(destination);

                clientsWalking -= clients;
                clientsWalking = Mathf.Clamp(clientsWalking, 0, 200);
            }
        }

        /// <summary>
        /// Spawns a pedestrian whenever either count is positive. clientsWalking is clamped at 0,
        /// so pedestrians keep coming while tap cars still hold clients.
        /// </summary>
        IEnumerator CivilsAnimations()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                if (clientsComing > 0 || clientsWalking > 0)
                {
                    clientsWalking--;
                    clientsWalking = Mathf.Clamp(clientsWalking, 0, 200);

                    GameObject go = GameObjectPool.instance.getObject("NewClient1", true);
                    if (go != null)
                    {
                        NewClientView View = go.GetComponent<NewClientView>();
                        Transform walkDestination = walkDestinationsList[Random.Range(0, walkDestinationsList.Count)];

                        // When any tap car exists, pedestrians head to a car destination instead
                        // of a plain walk destination.
                        if (destinationsList.Count > 0)
                        {
                            walkDestination = destinationsList[Random.Range(0, destinationsList.Count)];
                        }

                        View.PlayAndDisable(walkDestination, null);
                    }

                    float randomTime = Random.Range(0.7f, 1.8f);

                    // Example: randomTime 1.2 with clientsComing 2 gives 1.2 - 1.0 = 0.2, which is
                    // clamped to 0.25. The wait is recomputed every frame, so new taps shorten a
                    // wait already under way, while randomTime stays fixed.
                    float waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.5f), 0.25f, 10f);
                    float timeAmount = 0;
                    while (timeAmount < waitTime)
                    {
                        timeAmount += Time.deltaTime;
                        waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.5f), 0.25f, 10f);
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        #endregion

        #region NORMAL CARS
        /// <summary>
        /// Each cycle first applies the idle reset, then either sends a random tap car on its trip
        /// again or spawns an ambient car toward defaultDestination.
        /// </summary>
        IEnumerator CarsAnimations()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                // While idle this runs on every cycle: every tap car goes back to the pool and all
                // counters and destination lists are emptied.
                if (Time.time > lastTap + 2f)
                {
                    foreach (Transform t in cars.Keys)
                    {
                        GameObjectPool.instance.unloadObject(cars[t].gameObject, true);
                    }

                    cars = new Dictionary<Transform, CarClientView>();

                    clientsComing = 0;
                    clientsWalking = 0;
                    walkDestinationsList = new List<Transform>();
                    destinationsList = new List<Transform>();
                }

                if (cars.Count > 0)
                {
                    Transform destination = destinationsList[Random.Range(0, destinationsList.Count)];

                    cars[destination].StartTravel();
                }
                else
                {
                    GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                    if (go != null)
                    {
                        CarClientView c = go.GetComponent<CarClientView>();
                        c.Initialize(defaultDestination);
                        c.StartTravel();
                    }
                }

                float randomTime = Random.Range(3.6f, 11.4f);

                // Example: randomTime 6.0 with clientsComing 3 gives 1.5 s; with clientsComing 4
                // it gives 0, which is clamped to 0.95 s.
                float waitTime = Mathf.Clamp(randomTime - (clientsComing * 1.5f), 0.95f, 10f);
                float timeAmount = 0;
                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (clientsComing * 1.5f), 0.95f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        #endregion

        #region FAST CARS
        /// <summary>
        /// This loop and the three ...Up loops have the same shape: an ambient car toward
        /// defaultDestination, started with its own travel call. They differ only in the random
        /// range, the per-client reduction and the minimum wait.
        /// </summary>
        IEnumerator FastCarsAnimations()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                if (go != null)
                {
                    CarClientView c = go.GetComponent<CarClientView>();
                    c.Initialize(defaultDestination);
                    c.StartTravelFast();
                }

                float randomTime = Random.Range(0.9f, 6.8f);

                // Example: randomTime 2.0 with clientsComing 2 gives 2.0 - 1.3 = 0.7 s.
                float waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.65f), 0.3f, 10f);
                float timeAmount = 0;
                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.65f), 0.3f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        IEnumerator FastCarsAnimationsUp()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                if (go != null)
                {
                    CarClientView c = go.GetComponent<CarClientView>();
                    c.Initialize(defaultDestination);
                    c.StartTravelUpFast();
                }

                float randomTime = Random.Range(0.6f, 8.2f);

                float waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.45f), 0.35f, 10f);
                float timeAmount = 0;
                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.45f), 0.35f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        IEnumerator MidCarsAnimationsUp()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                if (go != null)
                {
                    CarClientView c = go.GetComponent<CarClientView>();
                    c.Initialize(defaultDestination);
                    c.StartTravelUpMid();
                }

                float randomTime = Random.Range(4.6f, 9.4f);

                float waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.65f), 0.7f, 10f);
                float timeAmount = 0;
                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.65f), 0.7f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        IEnumerator SlowCarsAnimationsUp()
        {
            while (GameObjectPool.instance == null)
            {
                yield return new WaitForSeconds(0.2f);
            }

            while (true)
            {
                GameObject go = GameObjectPool.instance.getObject("NewCarClient" + Random.Range(0, carsModelsAmount), true);
                if (go != null)
                {
                    CarClientView c = go.GetComponent<CarClientView>();
                    c.Initialize(defaultDestination);
                    c.StartTravelUpSlow();
                }

                float randomTime = Random.Range(5.8f, 10.4f);

                float waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.95f), 0.9f, 10f);
                float timeAmount = 0;
                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (clientsComing * 0.95f), 0.9f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        #endregion

        #region UNDERGROUND CLIENTS

        /// <summary>
        /// Each call starts its own routine, which keeps running after the polling ends.
        /// </summary>
        public void RefreshUnderground(FarmSystem farmSystem)
        {
            StartCoroutine(RefreshUndergroundRoutine(farmSystem));
        }
        /// <summary>
        /// Waits until farm model 0 and its UNLOCK_MANAGER research exist, hides the placeholder
        /// until that research reaches level 1, then spawns underground clients in a loop.
        /// </summary>
        IEnumerator RefreshUndergroundRoutine(FarmSystem farmSystem)
        {
            FarmModel farmModel = farmSystem.GetModel(0);
            while (farmModel == null)
            {
                yield return new WaitForEndOfFrame();
                farmModel = farmSystem.GetModel(0);
            }

            ResearchModel underGround = farmModel.GetResearch("UNLOCK_MANAGER");
            while (underGround == null)
            {
                yield return new WaitForSeconds(0.1f);
                underGround = farmModel.GetResearch("UNLOCK_MANAGER");
            }
            undergroundPlaceholder.SetActive(false);

            while(underGround.dynamicModel.level <= 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            undergroundPlaceholder.SetActive(true);

            while (true)
            {
                // Whenever the research level drops to 0 or below, every tracked client is pooled
                // and the placeholder is hidden. StopAllCoroutines keeps their own WaitAndDisable
                // from unloading them again or calling back.
                while (underGround.dynamicModel.level <= 0)
                {
                    if (undergroundClients.Count > 0)
                    {
                        for (int i = 0; i < undergroundClients.Count; i++)
                        {
                            undergroundClients[i].StopAllCoroutines();
                            GameObjectPool.instance.unloadObject(undergroundClients[i].gameObject, true);
                        }
                        undergroundClients = new List<NewClientView>();
                    }

                    if (undergroundPlaceholder.activeSelf)
                    {
                        undergroundPlaceholder.SetActive(false);
                    }

                    yield return new WaitForSeconds(0.1f);
                }
                undergroundPlaceholder.SetActive(true);

                float randomTime = Random.Range(5.8f, 10.4f);

                float plantsIncrease = Mathf.Clamp((float)farmModel.GetPlantsIncreasePerSec(), 0, 100);

                // This first value only controls the loop's first check; the loop then recomputes
                // the wait with plantsIncrease / 15 and a 0.7 s minimum. Example: randomTime 8
                // with plantsIncrease 60 gives -1, clamped to 0.3, but the recomputed wait is 8 -
                // 4 = 4 s.
                float waitTime = Mathf.Clamp(randomTime - (plantsIncrease * 0.15f), 0.3f, 10f);
                float timeAmount = 0;

                // Clients spawn only while the farm is producing and a GameController has been
                // supplied through RefreshLandingAreasCars.
                if(plantsIncrease > 0 && _gameController != null)
                {
                    MapController map = _gameController.mapController;
                    MapFarmModel farm = map.farms[0];

                    int plantsAmount = farmModelReference.dynamicModel.cropLevels.Count;

                    List<int> plantIndexList = new List<int>();
                    // Candidate indices are the crops whose level is above -1. The chosen index
                    // selects the NewClientView walk clip.
                    for (int i = 0; i < plantsAmount; i++)
                    {
                        if (farmModelReference.dynamicModel.cropLevels[i] > -1)
                        {
                            plantIndexList.Add(i);
                        }
                    }
                    int plantIndex = plantIndexList[Random.Range(0, plantIndexList.Count)];

                    GameObject go = GameObjectPool.instance.getObject("NewClient1", true);
                    if(go != null)
                    {
                        NewClientView c = go.GetComponent<NewClientView>();
                        c.WalkFromUnderground(undergroundPlaceholder.transform, plantIndex);
                        undergroundClients.Add(c);
                    }
                }

                while (timeAmount < waitTime)
                {
                    timeAmount += Time.deltaTime;
                    waitTime = Mathf.Clamp(randomTime - (plantsIncrease / 15f), 0.7f, 10f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        /// <summary>
        /// Called by NewClientView when its underground walk ends, so the level-drop cleanup does
        /// not unload a client that has already been pooled.
        /// </summary>
        public void OnUndergroundClientArrive(NewClientView client)
        {
            if(undergroundClients.Contains(client))
            {
                undergroundClients.Remove(client);
            }
        }
        #endregion

        #region LANDING CARS FOR TRANSPORTS
        public void RefreshLandingAreasCars(FarmSystem farmSystem, GameController gameController)
        {
            // Stored here for the underground spawn and GetRandomTerminalTransform.
            _gameController = gameController;
            StartCoroutine(RefreshLandingAreasCarsRoutine(farmSystem));
        }

        /// <summary>
        /// Every 2 s, syncs one airport car per vehicle slot: it spawns missing cars, flags cars
        /// whose level has changed and removes cars for slots beyond the vehicle count.
        /// </summary>
        IEnumerator RefreshLandingAreasCarsRoutine(FarmSystem farmSystem)
        {
            FarmModel farmModel = farmSystem.GetModel(0);
            while (farmModel == null)
            {
                yield return new WaitForEndOfFrame();
                farmModel = farmSystem.GetModel(0);
            }
            farmModelReference = farmModel;

            int numVehicles = farmModel.GetNumVehicles();
            float startAnimationsTime = Time.time;
            while (true)
            {
                numVehicles = farmModel.GetNumVehicles();
                for (int i = 0; i < numVehicles; i ++)
                {
                    int vehicleLevel = farmModel.GetVehicleLevel(i);
                    if(vehicleLevel >= 0)
                    {
                        if(!carAirportDict.ContainsKey(i))
                        {
                            // The prefab follows the level: level 0 loads "vehiculo_1".
                            GameObject go = GameObjectPool.instance.getObject("vehiculo_" + (vehicleLevel + 1), true);
                            CarAirportView c = go.GetComponent<CarAirportView>();
                            
                            // Advances the shared start time by whole cycles so that initSec is
                            // the phase within the current cycle. Example: cycle 42 s, start 0,
                            // Time.time 100 → start moves to 84 and initSec is 16.
                            while(Time.time > startAnimationsTime + (c.totalCicleDuration()))
                            {
                                startAnimationsTime += c.totalCicleDuration();
                            }
                            
                            float initSec = Time.time - startAnimationsTime;

                            // The slot offset comes from the table. Slot 1 starts 8 * 3 = 24 s
                            // into its loop, plus the shared phase.
                            c.PlayLoop(vehiclesTimming[i] * timeBetweenVehicles + initSec);
                            carAirportDict.Add(i, c);
                        }
                        else
                        {
                            CarAirportView c = carAirportDict[i];
                            if(c.level != vehicleLevel)
                            {
                                // The entry stays in the dictionary until RenewCar removes it; the
                                // next pass then spawns a car at the new level.
                                c.SetToDisable(i);
                            }
                        }
                    }
                }

                // The upper bound of 14 matches the length of vehiclesTimming.
                for (int i = numVehicles; i < 14; i++)
                {
                    if (carAirportDict.ContainsKey(i))
                    {
                        carAirportDict[i].Disable();
                        carAirportDict.Remove(i);
                    }
                }


                yield return new WaitForSeconds(2f);
            }
        }

        /// <summary>
        /// The index must be present, because the Dictionary indexer throws KeyNotFoundException
        /// for a missing key.
        /// </summary>
        public void RenewCar(int index)
        {
            carAirportDict[index].Disable();
            carAirportDict.Remove(index);
        }

        /// <summary>
        /// Holds each value from 0 to 13 exactly once, so the 14 slots are spaced 3 s apart across
        /// a 42 s spread, in this order.
        /// </summary>
        List<int> vehiclesTimming = new List<int> { 0, 8, 4, 11, 2, 6, 12, 3, 9, 5, 13, 1, 10, 7 };
        float timeBetweenVehicles = 3f;

        /// <summary>
        /// Example: 5 vehicles gives uLimit 3, so only the first three areas are eligible. The
        /// chosen area counts as used until RemoveUsedLandingArea; when every eligible area is
        /// taken, the method returns null.
        /// </summary>
        public Transform GetRandomLandingAreaTransform()
        {
            int uLimit = Mathf.CeilToInt(farmModelReference.GetNumVehicles() / 2.0f);

            List<Transform> availableAreas = new List<Transform>();
            for (int i = 0; i < landingAreaTransfrom.Count && i < uLimit; i ++)
            {
                if (!usedLandingAreas.Contains(landingAreaTransfrom[i]))
                {
                    availableAreas.Add(landingAreaTransfrom[i]);
                }
            }

            if (availableAreas.Count > 0)
            {
                Transform chosenArea = availableAreas[Random.Range(0, availableAreas.Count)];

                usedLandingAreas.Add(chosenArea);
                return chosenArea;
            }
            return null;
        }

        public void RemoveUsedLandingArea(Transform landingArea)
        {
            usedLandingAreas.Remove(landingArea);
        }

        /// <summary>
        /// Caches each crop's "VehiclePosition" child on the first call. A crop at level L adds L+1
        /// entries, so levels [0, 2, -1] build [0, 1, 1, 1] and crop 1 is picked three times in
        /// four. cropLevels must line up with farm.crops.
        /// </summary>
        public Transform GetRandomTerminalTransform()
        {
            MapController map = _gameController.mapController;
            MapFarmModel farm = map.farms[0];

            if (terminalsForTransports.Count == 0)
            {
                for (int i = 0; i < farm.crops.Length; i++)
                {
                    terminalsForTransports.Add(farm.crops[i].cropTransform.Find("VehiclePosition"));
                }
            }

            int plantsAmount = farmModelReference.dynamicModel.cropLevels.Count;

            List<int> plantIndexList = new List<int>();
            for (int i = 0; i < plantsAmount; i++)
            {
                if (farmModelReference.dynamicModel.cropLevels[i] > -1)
                {
                    for (int j = 0; j <= farmModelReference.dynamicModel.cropLevels[i]; j++)
                    {
                        plantIndexList.Add(i);
                    }
                }
            }

            int v = plantIndexList[Random.Range(0, plantIndexList.Count)];

            return terminalsForTransports[v];
        }
        #endregion

        #region LANDING PLANES
        public void ShowPlaneAnimation(Transform planeParent)
        {
            // The plane prefab follows the farm level: level 0 loads "ob_plane_1".
            int level = farmModelReference.dynamicModel.level + 1;

            GameObject go = GameObjectPool.instance.getObject("ob_plane_" + level, true);
            if (go != null)
            {
                NewPlaneController c = go.GetComponent<NewPlaneController>();
                c.StartAnimation(planeParent);
                activePlanes.Add(c);
            }
        }

        /// <summary>
        /// Planes tracked here are disabled by ClearAll. Each plane removes itself through
        /// RemovePlane once its clip ends.
        /// </summary>
        List<NewPlaneController> activePlanes = new List<NewPlaneController>();

        public void RemovePlane(NewPlaneController plane)
        {
            activePlanes.Remove(plane);
        }
        #endregion
    }
}
