/*
 * Builds the local push notifications to schedule, reading live state from the scene's
 * GameController and timing each alert against the server clock. Once the preconditions pass, a
 * daily reward alert is always produced. Silo, video-multiplier, full-crop and full-vehicle alerts
 * follow only when the farm system exists and their conditions hold. Crop and vehicle timings are
 * compared across all farms, and only the soonest of each kind is scheduled. Each notification's
 * text comes from localized keys derived from one key string.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.localpushnotification;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Date = System.DateTime;
using Debug = UnityEngine.Debug;
using zaltanix.corebase;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class IdleCatsLocalNotificationGenerator : LocalPushNotificationGenerator
    {
        /// <summary>
        /// Injected through Zenject; when it is missing, GenerateNotifications returns null.
        /// </summary>
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private GameSettings _gameSettings;
        [Inject] private ServerTimeController _serverTimeController;

        bool isDebug = false;

        /// <summary>
        /// Returns null, not an empty array, when the controller, static data, game config or
        /// player model is unavailable.
        /// </summary>
        public override PendingNotification[] GenerateNotifications()
        {
            var gameController = GameObject.FindObjectOfType<GameController>();
            if (gameController == null || _gameStaticModel == null || _gameStaticModel.GetGameConfig() == null || gameController.model == null)
                return null;

            var notifications = new List<PendingNotification>();
            var currentTimestamp = _serverTimeController.GetServerTimestamp();
            
            //Daily reward notif
            var currentDate = Date.UtcNow.Date;
            // Targets one minute after the next UTC midnight. For example, at 22:30 UTC with the
            // server clock in step, the duration is 5460 seconds (1 h 31 min).
            var dateTomorrow = currentDate.AddDays(1);
            dateTomorrow = dateTomorrow.AddMinutes(1);
            var resetTimestamp = dateTomorrow.ToTimestamp();
            var dailyRewardDuration = resetTimestamp - currentTimestamp;
            var dailyRewardNotification = CreateNotification("DAILY_REWARD", dailyRewardDuration, "DAILY_REWARD");
            notifications.Add(dailyRewardNotification);

            //Crops notifs conditions
            var farmSystem = gameController.farmSystem;
            if (farmSystem == null)
            {
                // Without a farm system, only the daily reward alert is returned.
                return notifications.ToArray();
            }
            
            //Silos notif
            var silosDuration = gameController.GetTotalSilosDuration();
            var silosNotification = CreateNotification("SILOS", silosDuration, "SILOS");
            notifications.Add(silosNotification);
            
            //Video multiplier
            var videoMultDuration = gameController.model.finishVideoPowerUpTimestamp - currentTimestamp;
            // Scheduled only while the power-up end time is still in the future.
            if (videoMultDuration > 0)
            {
                var videoMultNotification = CreateNotification("VIDEO_MULTIPLIER", videoMultDuration, "VIDEO_MULTIPLIER");
                notifications.Add(videoMultNotification);
            }
            
            //Crops completled and vehicles loaded notifs
            var modelCount = farmSystem.modelManager.models.Count;
            var cropFullEnabled = false;
            // Starting at double.MaxValue makes the first candidate always win the minimum
            // comparison.
            var cropFullDuration = double.MaxValue;
            var fullVehiclesEnabled = false;
            var fullVehiclesDuration = double.MaxValue;
            
            for (int i = 0; i < modelCount; i++)
            {
                var model = farmSystem.modelManager.models[i];
                // Partial plants are dropped, so a farm at 40.7 plants counts as 40.
                double currentPlants = System.Math.Floor(model.dynamicModel.plants);
                var maxPlants = model.maxPlants;
                var plantsIncPerSec = model.GetPlantsIncreasePerSec();
                var remainingPlants = maxPlants - currentPlants;

                // A farm that is already full or not growing yields neither a crop alert nor a
                // vehicle alert. This check also keeps the divisions by plantsIncPerSec off zero.
                if (remainingPlants > 0 && plantsIncPerSec > 0)
                {
                    // For example, maxPlants 100 with 40 plants growing at 2 per second gives 60 /
                    // 2 = 30 seconds.
                    var remainingDuration = remainingPlants / plantsIncPerSec;
                    if (remainingDuration < cropFullDuration)
                    {
                        cropFullEnabled = true;
                        cropFullDuration = remainingDuration;
                    }
                    
                    var totalFruitMultiplier = model.GetTotalFruitsMultiplier();
                    var fruitsInFarm = currentPlants * totalFruitMultiplier;
                    
                    // Converts vehicle capacity into the plant count needed to fill a vehicle. For
                    // example, capacity 300 with multiplier 5 needs 60 plants; with 40 plants
                    // growing at 2 per second, the alert fires in (60 - 40) / 2 = 10 seconds.
                    var remainingFruits = model.vehicleCapacity / totalFruitMultiplier;
                    var remainingFruitPlants = remainingFruits - currentPlants;
                    
                    // Skipped when enough plants are already present, or when the farm could never
                    // hold enough plants to fill a vehicle.
                    if (remainingFruitPlants > 0 && remainingFruits <= maxPlants)
                    {
                        var remainingFruitsDuration = remainingFruitPlants / plantsIncPerSec;
                        if (remainingFruitsDuration < fullVehiclesDuration)
                        {
                            fullVehiclesEnabled = true;
                            fullVehiclesDuration = remainingFruitsDuration;
                        }
                    }
                }
            }

            // At most one crop alert and one vehicle alert are added, each for the farm that
            // reaches that state first.
            if (cropFullEnabled)
            {
                var cropNotification = CreateNotification("FULL_CROPS", cropFullDuration, "FULL_CROPS");
                notifications.Add(cropNotification);
            }

            if (fullVehiclesEnabled)
            {
                var vehicleNotification = CreateNotification("FULL_VEHICLES", fullVehiclesDuration, "FULL_VEHICLES");
                notifications.Add(vehicleNotification);
            }
            
            return notifications.ToArray();
        }
        
        /// <summary>
        /// Uses the app name as the title and looks up key + "_TITLE" and key + "_TICKER" with the
        /// "NATIVE" argument, so each key needs both entries. The duration is in seconds, as the
        /// debug log's use of TimeSpan.FromSeconds shows.
        /// </summary>
        private PendingNotification CreateNotification(string key, double duration, string trackingType)
        {
            var title = _gameSettings.APP_NAME;
            var subtitle = Language.Get(key + "_TITLE", "NATIVE");
            var ticker = Language.Get(key + "_TICKER", "NATIVE");
            
            if(isDebug) Debug.LogError("NOTIFICATION: " +
                                       " TITLE: " +title+
                                       " SUBTITLE: " +subtitle+
                                       " DURATION: "  +System.TimeSpan.FromSeconds(duration).Hours + " : " +
                                       System.TimeSpan.FromSeconds(duration).Minutes +" : "  +
                                       System.TimeSpan.FromSeconds(duration).Seconds);
            
            return new PendingNotification(title, subtitle, ticker, trackingType, duration, -1, false);
        }
    }
}
