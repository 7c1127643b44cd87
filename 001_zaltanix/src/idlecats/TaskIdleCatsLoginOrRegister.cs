/*
 * Task that signs in the local player. On the first launch it deletes the three persisted model
 * files, remembered through a PlayerPrefs flag, then injects dependencies into the dynamic model.
 * It then requests geo-IP data and, whether or not that succeeds, registers when there is no local
 * user id and no forced id, and logs in otherwise. On success it marks the user online, shows the
 * user model, posts LoginOkEvent and completes. On failure it posts LoginErrorEvent and stays
 * incomplete, except that a failed forced login with ForceRegister set falls back to registration.
 * Helpers save the three models as JSON files and reload them offline.
 */
using System;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.json;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats {
    public class TaskIdleCatsLoginOrRegister : Task {
        [Inject]                       private IGameStaticModel _gameData;
        [Inject]                       private zaltanix.coreserver.controllers.ICallUserController _callUserController;
        [Inject]                       private IMessageBusGlobalSubscriber _messageBus;
        [Inject(Id = "localplayer")]   private IGameDynamicModel _dynamicModel;
        [Inject]                       private GameSettings          _gameSettings;
        [Inject]                       private DiContainer _zenject;
        [Inject]                       private CoreServerSettings    _serverSettings;
        [Inject]                       private ICallGeoIp            _callGeoIp;
        [Inject]                       private zaltanix.corebase.user.UserController       _userController;
        [Inject]                       private IJsonSystem  _jsonSystem;
        [Inject(Id = "localplayer")]   private UserModel    _userModel;
        [Inject]                       private ServerTimeController _serverTimeController;
        
        public const string USER_MODEL_FILE_NAME = "UserModel";
        public const string GAME_STATIC_MODEL_FILE_NAME = "GameStaticModel";
        public const string GAME_DYNAMIC_MODEL_FILE_NAME = "GameDynamicModel";

        public const string KEY_OFFLINE_DATA_REMOVED = "OfflineDataRemove";
        
        /// <summary>
        /// Backed by PlayerPrefsX, so it persists across launches; it reads false until set.
        /// </summary>
        public bool offlineDataRemoved
        {
            get
            {
                return PlayerPrefsX.GetBool(KEY_OFFLINE_DATA_REMOVED);
            }
            set
            {
                PlayerPrefsX.SetBool(KEY_OFFLINE_DATA_REMOVED, value);
            }
        }
        
        /// <summary>
        /// For example, "UserModel" gives persistentDataPath + "/Data/UserModel.bytes".
        /// </summary>
        public static string GetPersistentPath(string fileName)
        {
            string result = Application.persistentDataPath + "/Data/" + fileName + ".bytes";
            return result;
        }

        /// <summary>
        /// Builds a path under Application.dataPath in Resources/Data, the folder that
        /// GetResourcesLoadPath reads through Resources.Load.
        /// </summary>
        public static string GetResourcesSavePath(string fileName)
        {
            string result = Application.dataPath + "/Resources/Data/" + fileName + ".bytes";
            return result;
        }
        
        /// <summary>
        /// Resources.Load paths are relative to a Resources folder and have no extension, so
        /// "Data/UserModel" loads Resources/Data/UserModel.bytes as a TextAsset.
        /// </summary>
        public static string GetResourcesLoadPath(string fileName)
        {
            string result = "Data/" + fileName;
            return result;
        }
        
        protected override void DoStart()
        {
            //APP DATA JUST STARTED
            if (!offlineDataRemoved)
            {
	            // The flag is set before deleting, so removal is attempted only once even if a
	            // file cannot be removed.
	            offlineDataRemoved = true;
	            RemoveOfflineData();
            }

            // The dynamic model gets its dependencies before any login callback can use it.
            _zenject.Inject(_dynamicModel);

            // The failure callback passes null, so sign-in continues without geo data.
            _callGeoIp.Localize(AfterGeoIp, () => AfterGeoIp(null));
        }

        private void AfterGeoIp(GeoIpResult result)
        {
	        // ForceUserId skips registration even when the local id is empty, so login is tried
	        // with the forced id.
	        if (_gameData.LocalUserId == string.Empty && !_serverSettings.ForceUserId)
	            DoRegister();
            else
                DoLogin();
        }

        /// <summary>
        /// The error callback does not complete the task; recovery is left to LoginErrorEvent
        /// subscribers.
        /// </summary>
        protected void DoRegister()
		{
			_callUserController.Register(() =>
			{
				_userModel.isOffline = false;
				_userController.Show(_userModel);
				_messageBus.Notify(new LoginOkEvent());
				Complete();
			}, (result, errorCode) =>
			{
				LoginErrorEvent errorEvent = new LoginErrorEvent(result, errorCode);
				_messageBus.Notify(errorEvent);
			}, _callGeoIp.geoData);
        }

        protected void DoLogin()
		{
			_callUserController.Login(() =>
			{
				_userModel.isOffline = false;
				_userController.Show(_userModel);
				_messageBus.Notify(new LoginOkEvent());
				Complete();
			}, (result, errorCode) =>
			{
				// A failed login falls back to registration only when both settings are set.
				if (_serverSettings.ForceUserId && _serverSettings.ForceRegister)
				{
					DoRegister();
				}
				else
				{
					LoginErrorEvent errorEvent = new LoginErrorEvent(result, errorCode);
					_messageBus.Notify(errorEvent);
				}
			}, _callGeoIp.geoData);
        }

       
        /// <summary>
        /// Serializes each model with the same JSON system into its own file under the persistent
        /// Data folder.
        /// </summary>
        public static void SaveLoginData(IJsonSystem jsonSystem, UserModel userModel, GameStaticModel gameStaticModel, GameDynamicModel gameDynamicModel)
        {
            string textJson = jsonSystem.SerializeObject(userModel);
            string fileName = GetPersistentPath(USER_MODEL_FILE_NAME);
            IOUtil.SaveToFile(fileName, textJson);
            
            textJson = jsonSystem.SerializeObject(gameStaticModel);
            fileName = GetPersistentPath(GAME_STATIC_MODEL_FILE_NAME);
            IOUtil.SaveToFile(fileName, textJson);
            
            textJson = jsonSystem.SerializeObject(gameDynamicModel);
            fileName = GetPersistentPath(GAME_DYNAMIC_MODEL_FILE_NAME);
            IOUtil.SaveToFile(fileName, textJson);
        }

        /// <summary>
        /// Reads the three persisted files back into the injected models in place, then switches
        /// the user to offline mode and shows it.
        /// </summary>
        private void LoadLoginData()
        {
            string fileName = GetPersistentPath(USER_MODEL_FILE_NAME);
            string textJson = IOUtil.LoadStringFromFile(fileName);
            _jsonSystem.PopulateObject(textJson, _userModel);
            
            fileName = GetPersistentPath(GAME_STATIC_MODEL_FILE_NAME);
            textJson = IOUtil.LoadStringFromFile(fileName);
            _jsonSystem.PopulateObject(textJson, _gameData);
            
            fileName = GetPersistentPath(GAME_DYNAMIC_MODEL_FILE_NAME);
            textJson = IOUtil.LoadStringFromFile(fileName);
            _jsonSystem.PopulateObject(textJson, _dynamicModel);
            
            InitOfflineData();
            
            _userController.Show(_userModel);
        }

        /// <summary>
        /// Like LoadLoginData, but reads the bundled default models from Resources.
        /// </summary>
        private void LoadRegisterData()
        {
            string resourcesPath = GetResourcesLoadPath(USER_MODEL_FILE_NAME);
            string textJson = Resources.Load<TextAsset>(resourcesPath).text;
            _jsonSystem.PopulateObject(textJson, _userModel);

            resourcesPath = GetResourcesLoadPath(GAME_STATIC_MODEL_FILE_NAME);
            textJson = Resources.Load<TextAsset>(resourcesPath).text;
            _jsonSystem.PopulateObject(textJson, _gameData);
            
            resourcesPath = GetResourcesLoadPath(GAME_DYNAMIC_MODEL_FILE_NAME);
            textJson = Resources.Load<TextAsset>(resourcesPath).text;
            _jsonSystem.PopulateObject(textJson, _dynamicModel);
            
            InitOfflineData();
            
            _userController.Show(_userModel);
        }

        /// <summary>
        /// Resets the per-session flags, marks the user offline, and takes the server reference
        /// time from the device's UTC clock.
        /// </summary>
        private void InitOfflineData()
        {
            _userModel.wasMainTutorialShownThisSession = false;
            _userModel.wasSaleShownThisSession = false;
            _userModel.isOffline = true;
		    _serverTimeController.ServerReferenceTime = DateTime.UtcNow.ToTimestamp();
        }

        /// <summary>
        /// Each removal has its own try block, so a failure on one file still lets the others be
        /// removed; failures are only logged.
        /// </summary>
        private void RemoveOfflineData()
        {
            try
            {
                string fileName = GetPersistentPath(USER_MODEL_FILE_NAME);
                IOUtil.RemoveFile(fileName);
            }
            catch (Exception)
            {
                Debug.Log("CAN'T REMOVE UserModel");
            }
            
            try
            {
                string fileName = GetPersistentPath(GAME_STATIC_MODEL_FILE_NAME);
                IOUtil.RemoveFile(fileName);
            }
            catch (Exception)
            {
                Debug.Log("CAN'T REMOVE GameStaticModel");
            }
            
            try {
                string fileName = GetPersistentPath(GAME_DYNAMIC_MODEL_FILE_NAME);
                IOUtil.RemoveFile(fileName);
            }
            catch (Exception)
            {
                Debug.Log("CAN'T REMOVE GameDynamicModel");
            }
        }
    }
}
