/*
 * Saves and loads the player's game state. Save copies the live game and farm models into a
 * SaveModel, serializes it to JSON, uploads it through CallSaveData when online, and always writes
 * it to a local .bytes file. Loading works in three ways: from the local file, from CallLoadData,
 * or through a coroutine that downloads from a storage URL built from the user id. Each successful
 * load keeps the result in lastSaveModel. Pausing, quitting or pressing Left Shift+S triggers a
 * save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
using zaltanix.json;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.idlecats
{
	public class SaveSystem : MonoBehaviour
    {
        [Inject] private DiContainer _zenject;

        [Inject] private ServerTimeController _serverTimeController;
		[Inject] private JsonSystem _jsonSystem;
		[Inject] private CoreServerSettings _serverSettings;

		[Inject(Id = "localplayer")] private UserModel _userModel;

		[Inject] private GameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")]
        private GameDynamicModel _gameDynamicModel;

		public SaveModel lastSaveModel;

		[HideInInspector]
		public GameController gameController;
		public FarmSystem farmSystem;

		public const string JSON_ERROR = "JSON";

		public const string SAVE_DATA_NAME = "Save";
		/// <summary>
		/// Placeholders: base URL, the first 1, 2, 3 and 4 characters of the key, the full user id,
		/// and the data name.
		/// </summary>
		private const string LOAD_TEST_URL_FORMAT = "{0}idle3/test_user_data/{1}/{2}/{3}/{4}/{5}/{6}";
		private const string LOAD_URL_FORMAT = "{0}idle3/user_data/{1}/{2}/{3}/{4}/{5}/{6}";

		public delegate void OnLoadSuccess(SaveModel saveModel);
		public delegate void OnServerLoadError(int errorCode);
		public delegate void OnLoadError(string error);

		/// <summary>
		/// Example: GetPath("Save") gives persistentDataPath + "/Save/Save.bytes".
		/// </summary>
		public static string GetPath(string fileName)
		{
			var path = Application.persistentDataPath + "/" + SAVE_DATA_NAME + "/" + fileName + ".bytes";
			return path;
		}
		
        public void Save()
		{
			// Does nothing until both gameController and farmSystem are set.
			if (gameController == null || farmSystem == null)
			{
				return;
			}

			var saveModel = new SaveModel();

			GameModel gameModel = gameController.model;
			// The server timestamp is also written back into the live game model, not only into
			// the save.
			gameModel.timestamp = _serverTimeController.GetServerTimestamp();

			// Save general data.
			saveModel.money = gameModel.currentMoney;
			saveModel.silos = gameModel.silos.silos;
			saveModel.infinitySeeds = gameModel.infinitySeeds;
			saveModel.totalMoneyEarned = gameModel.totalMoneyEarned;
			saveModel.finishVideoPowerUpTimestamp = gameModel.finishVideoPowerUpTimestamp;
			saveModel.timestamp = gameModel.timestamp;
			saveModel.tutorialProgress = gameModel.tutorialProgress;
			saveModel.currentQuest = gameModel.currentLocalQuest;
			saveModel.boosterEndTimestamps = gameModel.boosterEndTimestamps;
			saveModel.currentLocalChallenges = gameModel.currentLocalChallenges;

			// Save each one of the farms.
			List<FarmModel> farmModels = farmSystem.modelManager.models;
			saveModel.farms = new SaveFarmModel[farmModels.Count];
			for (int farmModelIndex = 0; farmModelIndex < farmModels.Count; farmModelIndex++)
			{
				var farmModel = farmModels[farmModelIndex];

				// Save farm crops.
				var saveFarmModel = new SaveFarmModel();
				saveModel.farms[farmModelIndex] = saveFarmModel;
				
				var farmDynamicModel = farmModel.dynamicModel;
				saveFarmModel.level = farmDynamicModel.level;
				saveFarmModel.plants = farmDynamicModel.plants;
				saveFarmModel.cropLevels = farmDynamicModel.cropLevels.ToArray();
				saveFarmModel.vehicleLevels = farmDynamicModel.vehicleLevels.ToArray();

				// Save farm researches.
				saveFarmModel.researchLevels = new Dictionary<string, int>();
				for (int researchIndex = 0; researchIndex < farmModel.researches.Count; researchIndex++)
				{
					ResearchModel researchModel = farmModel.researches[researchIndex];
					// Researches at level 0 are left out, so a missing key means level 0. Two
					// researches sharing a templateId would make Add throw.
					if (researchModel.level > 0)
					{
						saveFarmModel.researchLevels.Add(researchModel.templateId, researchModel.level);
					}
				}
				saveFarmModel.fruitLevelDiscovered = farmModel.fruitLevelDiscovered;
			}

			Save(saveModel);
		}

		/// <summary>
		/// The upload runs only when online, but the local file is written every time, without
		/// waiting for the server result.
		/// </summary>
		public void Save(SaveModel saveModel)
		{
			lastSaveModel = saveModel;
			string json = _jsonSystem.SerializeObject(saveModel);

			if (_userModel.isOffline == false)
			{
				int dataTime = _serverTimeController.GetServerTimestamp();
				var call = _zenject.Resolve<CallSaveData>();
				call.dataTime = dataTime;
				call.dataName = SAVE_DATA_NAME;
				call.body = json;
				call.Call
				(
					(CallBase callObject) =>
					{
						// data_saved_time only moves forward: a reply for an older save that
						// arrives after a newer one leaves it unchanged.
						if (dataTime > _userModel.data_saved_time)
						{
							_userModel.data_saved_time = dataTime;
						}
					},
					(CallBase callObject) =>
					{
						Debug.LogError("ERROR SAVING errorCode: " + callObject.errorCode);
					}
				);
			}

			string filePath = GetPath(SAVE_DATA_NAME);
			IOUtil.SaveToFile(filePath, json);
		}

        public bool IsLocalSaveAvailable()
        {
            string filePath = GetPath(SAVE_DATA_NAME);
            return IOUtil.ExistsFile(filePath);
        }

        /// <summary>
        /// Returns null when the file content is null or empty; deserialization exceptions are not
        /// caught here.
        /// </summary>
        public SaveModel LoadLocalSave()
        {
            string filePath = GetPath(SAVE_DATA_NAME);
            string jsonStr = IOUtil.LoadStringFromFile(filePath);
            if (String.IsNullOrEmpty(jsonStr))
            {
                return null;
            }
            SaveModel saveModel = _jsonSystem.DeserializeObject<SaveModel>(jsonStr);
            return saveModel;
        }

		/// <summary>
		/// A reply that fails to deserialize is reported as ErrorDownloadingGameData, and a failed
		/// call passes the call's own errorCode.
		/// </summary>
		public void ServerLoad(OnLoadSuccess successCallback, OnServerLoadError errorCallback)
		{
			var call = _zenject.Resolve<CallLoadData>();
			call.dataName = SAVE_DATA_NAME;
			call.Call
			(
				(CallBase callObject) =>
				{
					string jsonStr = call.body;
					try
					{
						SaveModel saveModel = _jsonSystem.DeserializeObject<SaveModel>(jsonStr);
						lastSaveModel = saveModel;
						
						if (successCallback != null)
						{
							successCallback(saveModel);
						}
					}
					catch (Exception)
					{
						if (errorCallback != null)
						{
							errorCallback(ErrorCodes.ErrorDownloadingGameData);
						}
					}
				},
				(CallBase callObject) =>
				{
					if (errorCallback != null)
					{
						errorCallback(callObject.errorCode);
					}
				}
			);
		}

		Coroutine _loadCoroutine;
		/// <summary>
		/// Any earlier download coroutine is stopped first, so only one runs at a time. When
		/// offline, the error callback gets "OFFLINE" synchronously.
		/// </summary>
		public void Load(OnLoadSuccess successCallback, OnLoadError errorCallback)
		{
			StopLoad();

			if (_userModel.isOffline)
			{
				if (errorCallback != null)
				{
					errorCallback("OFFLINE");
				}

				return;
			}

			_loadCoroutine = StartCoroutine(DoLoad(successCallback, errorCallback));
		}

		public void StopLoad()
		{
			if (_loadCoroutine != null)
			{
				StopCoroutine(_loadCoroutine);
				_loadCoroutine = null;
			}
		}

		public string GetLoadUrl()
		{
            string userId = _userModel.Id;
            // The Id needs at least 12 characters: 8 are skipped and 4 are used for prefixes.
            // Example: for "abcdefgh1234xyz" the key is "1234xyz" and the prefixes are "1", "12",
            // "123" and "1234".
            string keyFilename = userId.Substring(8);
            string urlFormat;
            // Editor and debug builds read from the test_user_data path.
            if(Application.isEditor || Debug.isDebugBuild)
            {
                urlFormat = LOAD_TEST_URL_FORMAT;
            }else
            {
                urlFormat = LOAD_URL_FORMAT;
            }
            string url = string.Format(urlFormat, _serverSettings.S3URL, keyFilename.Substring(0, 1), keyFilename.Substring(0, 2), keyFilename.Substring(0, 3), keyFilename.Substring(0, 4), userId, SAVE_DATA_NAME);

			return url;
		}

		IEnumerator DoLoad(OnLoadSuccess successCallback, OnLoadError errorCallback)
		{
			string url = GetLoadUrl();
			var www = UnityWebRequest.Get(url);
			yield return www.Send();

			// A non-null error string means failure, and its text goes to the callback as is.
			if (www.error != null)
			{
				if (errorCallback != null)
				{
					errorCallback(www.error);
				}
			}
			else
			{
				string jsonStr = www.downloadHandler.text;
				try
				{
					SaveModel saveModel = _jsonSystem.DeserializeObject<SaveModel>(jsonStr);
					lastSaveModel = saveModel;

					if (successCallback != null)
					{
						successCallback(saveModel);
					}
				}
				catch (Exception)
				{
					if (errorCallback != null)
					{
						// Content that was downloaded but cannot be parsed is reported as "JSON".
						errorCallback(JSON_ERROR);
					}
				}
			}

			www.Dispose();
			www = null;
		}

        private void ApplicationPauseSave()
        {
            // A data_saved_time of 0 or less is raised to 1 before saving.
            if (_userModel.data_saved_time <= 0)
            {
                _userModel.data_saved_time = 1;
            }
            Save();
        }

        private void Update()
        {
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S))
            {
                ApplicationPauseSave();
            }
        }

        private void OnApplicationPause(bool paused)
		{
            // Saves only when the app is paused, not when it resumes.
            if (paused) 
			{
                ApplicationPauseSave();
            }
		}

        private void OnApplicationQuit()
        {
            ApplicationPauseSave();
        }
    }
}
