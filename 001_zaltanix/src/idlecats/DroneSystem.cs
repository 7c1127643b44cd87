/*
 * Spawns, times and removes the drones. Enable loads the drone and booster static data, then
 * UpdateSystem is called each frame with the elapsed time and counts down two separate timers, one
 * for black drones and one for gold drones. Spawned drones come from the shared object pool and
 * are placed where the camera's forward ray meets the ground plane. They stay in activeDrones
 * until their life runs out and they are no longer processing a prize. PauseDrones halts timers
 * and clearing until ResumeDrones or Enable runs.
 */
using UnityEngine;
using zaltanix.video;
using Zaltanix.Frameworks.MVC;
using zaltanix.coreserver.controllers;
using Zenject;
using zaltanix.core;
using System.Collections.Generic;
using zaltanix.ui;
using zaltanix.corebase.user;
using Zaltanix.Core.Analytics;


namespace zaltanix.idlecats
{
    public class DroneSystem
    {
        public const float MOVE_ANIMATION_DURATION = 30;
        public const float DIE_ANIMATION_DURATION = 2.0f;
        /// <summary>
        /// Pool keys for the black and gold drone prefabs.
        /// </summary>
        private const string DRONE_NAME = "Bird_black";
        private const string PRO_DRONE_NAME = "Bird_gold";

        [Inject]
        private GameController _gameController;
        [Inject]
        private GameStaticModel _gameStaticModel;
        [Inject]
        private ServerTimeController _serverTimeController;
        [Inject]
        private CharacterSystem _characterSystem;
        [Inject]
        private FarmSystem _farmSystem;
        [Inject]
        private MenuProvider _menuProvider;
        [Inject]
        private UserController _userController;
        [Inject]
        private VideoAdSystem _videoSystem;
        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        private GameConfigStaticModel _gameConfig;

        private Plane _plane;

        private Transform _mainCameraTransform;

        private BoosterStaticModel _boosterModel;
        private DroneStaticModel _goldDroneModel;
        private DroneStaticModel _blackDroneModel;

        private bool _pause = false;

        private List<DroneController> activeDrones = new List<DroneController>();

        /// <summary>
        /// Defaults that apply only until Enable overwrites them from static data.
        /// </summary>
        private float timeUntilNextDrone = 20f;
        private float timeUntilNextProDrone = 50f;

        public void PauseDrones()
        {
            _pause = true;
        }

        public void ResumeDrones()
        {
            _pause = false;
        }

        /// <summary>
        /// Must run before UpdateSystem, which reads the models, plane and camera set here. A
        /// non-zero start_time fixes the first spawn delay; zero means a random delay between
        /// min_wait_time and max_wait_time.
        /// </summary>
        public void Enable()
        {
            _pause = false;

            //converted to a plane just for convenience
            _plane = new Plane(Vector3.up, Vector3.zero);

            //bird will spawn around the center of the screen if using the farm
            _mainCameraTransform = _gameController.mapController.cameraMovementController.transform;

            _blackDroneModel = _gameStaticModel.GetDrone(DroneController.eType.BLACK.ToString());
            if (_blackDroneModel.start_time != 0f)
            {
                timeUntilNextDrone = _blackDroneModel.start_time;
            }
            else 
            {
                timeUntilNextDrone = Random.Range(_blackDroneModel.min_wait_time, _blackDroneModel.max_wait_time);
            }
            
            _goldDroneModel = _gameStaticModel.GetDrone(DroneController.eType.GOLD.ToString());
            if (_goldDroneModel.start_time != 0f)
            {
                timeUntilNextProDrone = _goldDroneModel.start_time;
            }
            else
            {
                timeUntilNextProDrone = Random.Range(_goldDroneModel.min_wait_time, _goldDroneModel.max_wait_time);
            }
            
            
            _boosterModel = _gameStaticModel.GetBooster(BoosterStaticModel.eBoosterId.MANY_BIRD.ToString());
        }

        public void UpdateSystem(float deltaTime)
        {
            if (_pause) return;

            int serverTimestamp = _serverTimeController.GetServerTimestamp();
            int manyBirdExipryDate =_gameController.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.MANY_BIRD);

            // While the MANY_BIRD booster is active, the black timer is capped at the booster's
            // bonus: with bonus 5 and 40 seconds left, the next drone comes in 5.
            if (manyBirdExipryDate > serverTimestamp)
            {
                timeUntilNextDrone = System.Math.Min(_boosterModel.bonus, timeUntilNextDrone);
            }
                
            //check if the animation plays and move
            timeUntilNextDrone -= deltaTime;
            if (timeUntilNextDrone < 0)
            {
                //play the animation
                CreateDrone(DRONE_NAME);

                //wait for the next drone to appear
                if (manyBirdExipryDate > serverTimestamp)
                {
                    timeUntilNextDrone = _boosterModel.bonus;
                }
                else
                {
                    timeUntilNextDrone = Random.Range(_blackDroneModel.min_wait_time, _blackDroneModel.max_wait_time);
                }
            }

            // Gold drones only count down while the user is online; the timer restarts even when
            // no video is available, so a skipped spawn waits a full new interval.
            if (!_userController.View.Model.isOffline)
            {
                timeUntilNextProDrone -= deltaTime;
                if (timeUntilNextProDrone < 0)
                {
                    timeUntilNextProDrone = Random.Range(_goldDroneModel.min_wait_time, _goldDroneModel.max_wait_time);

                    if (_videoSystem.IsVideoAvailable())
                    {
                        CreateDrone(PRO_DRONE_NAME);
                    }
                    else
                    {
                        Debug.LogError("No video available, No Golden bird is spawn");
                        _analyticsProvider.SendEvent(new VideoAdEvent(VideoAdEvent.VIDEO_AD_EVENT_ACTION.ERROR));
                    }
                }
            }

            // Runs after spawning, so a drone created this frame already loses this frame's
            // deltaTime.
            ClearDrones(deltaTime);
        }

        private void CreateDrone(string droneName)
        {
            DroneController mDrone = GameObjectPool.instance.getObject(droneName, true).GetComponent<DroneController>();
            // Lifetime starts at MOVE_ANIMATION_DURATION, 30 seconds; a tap cuts it to 2.
            mDrone.lifeTimeLeft = MOVE_ANIMATION_DURATION;
            mDrone.cachedTransform.position = SelectPoint();
            // The integer overload of Random.Range excludes 360, giving a yaw of 0 to 359 degrees.
            mDrone.cachedTransform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            mDrone.Show();
            mDrone.gameObject.SetActive(true);

            activeDrones.Add(mDrone);
        }

        /// <summary>
        /// Drones to remove are gathered into a separate list because activeDrones cannot change
        /// while the foreach walks it. A drone still processing a prize is kept past its timeout,
        /// and its lifeTimeLeft keeps falling below zero until the prize step ends.
        /// </summary>
        private void ClearDrones(float deltaTime)
        {
            List<DroneController> clearList = new List<DroneController>();

            foreach (DroneController drone in activeDrones)
            {
                drone.lifeTimeLeft -= deltaTime;

                if (drone.lifeTimeLeft <= 0 && drone.isProcessing == false)
                {
                    clearList.Add(drone);
                }
            }

            //lo mato
            foreach (DroneController d in clearList)
            {
                d.Hide();
                GameObjectPool.instance.unloadObject(d.gameObject, true, 0);
                activeDrones.Remove(d);
            }
        }

        /// <summary>
        /// If the camera's forward ray never meets the ground plane, for example when it points
        /// level or upward, the drone spawns at the world origin.
        /// </summary>
        public Vector3 SelectPoint()
        {
            //check for collision in plane
            float distanceMax;
            Ray ray = new Ray(_mainCameraTransform.position, _mainCameraTransform.forward);
            bool isHit = _plane.Raycast(ray, out distanceMax);

            if (isHit)
            {
                //calculates the hit
                Vector3 hitPoint = ray.GetPoint(distanceMax);
                hitPoint.y = 0;

                return hitPoint;
            }
            return Vector3.zero;
        }
    }
}
