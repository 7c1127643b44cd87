/*
 * Runs the chest opening flow against the server. Each public action looks the chest up, then
 * checks its state, the server time and the premium balance locally, and only then sends one
 * server call made by CallFactory. Lookup tries the player's free chests first and then the chest
 * warehouse, and remembers which source matched so the same store is cleaned up after success.
 * Local removal happens only inside success handlers of the opening calls. Failures reach the
 * caller as an integer error code through an optional callback; local ones arrive before the
 * method returns.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chests;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.resources;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using Zenject;
using System;

namespace zaltanix.chests
{
	public class ChestSystem
	{
		//==================================================
		// PUBLIC
		//==================================================
		public delegate void OnChestError(int errorCode);

		public delegate void OnChestStartOpenSuccess();

		public delegate void OnChestSuccess(GachaPrizesModel[] prizes);

		//==================================================
		// PROTECTED
		//==================================================
		[Inject(Id = "localplayer")]
		IGameDynamicModel _gameDynamicModel;

		[Inject]
		ServerTimeController _serverTime;

		[Inject]
		BuildingsController _buildingsController;

		[Inject]
		CallFactory _callFactory;

		/// <summary>
		/// Chests registered by id; GetChest reads their data, and RemoveChest unregisters them
		/// once a chest is consumed.
		/// </summary>
		[Inject]
		IWarehouse<ChestModel> _chestWarehouse;

		//==================================================
		// PUBLIC
		//==================================================

		public void StartOpen(
			string              chestId,
			OnChestStartOpenSuccess successCallback,
			OnChestError        errorCallback
		)
		{
			bool isFreeChest;
			// isFreeChest is captured by the success lambda so that the later removal targets the
			// list the chest was found in.
			ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);
			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			// A chest whose timer is already running cannot be started again.
			if (chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			// The server timestamp, not the device clock, is what the call sends as Time.
			int time = _serverTime.GetServerTimestamp();

			CallStartOpen call = _callFactory.Create<CallStartOpen>();
			call.Id = chestId;
			call.Time = time;
			// This success handler neither removes the chest nor changes isOpening or the open
			// times.
			call.Call(
				(CallBase callObject) => {
					var call2 = (CallStartOpen)callObject;
					if (successCallback != null)
					{
						successCallback();
					}
				},
				(CallBase callObject) => {
					// Every server-side failure maps to ResultCallError; the server's own reason
					// is not forwarded.
					CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
				}
			);
		}

		/// <summary>
		/// Opens a chest that has not started its timer, for premium; ValidateResources must find a
		/// balance at least equal to the computed price.
		/// </summary>
		public void OpenInstantly(
			string              chestId,
			string              chestInventoryIndex,
			OnChestSuccess      successCallback,
			OnChestError        errorCallback
		)
		{
			bool isFreeChest;
			ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);
			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			bool isValid = ValidateResources(chestModel);
			if (isValid == false)
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}

			int time = _serverTime.GetServerTimestamp();

			CallOpenInstantly call = _callFactory.Create<CallOpenInstantly>();
			call.Id = chestId;
			call.Time = time;
			call.Call(
				(CallBase callObject) => {
					// The chest is removed locally before the caller gets the prizes, so the
					// success callback already sees it gone.
					RemoveChest(chestId, chestInventoryIndex, isFreeChest);

					var call2 = (CallOpenInstantly)callObject;
					if (successCallback != null)
					{
						successCallback(call2.prizes);
					}
				},
				(CallBase callObject) => {
					CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
				}
			);
		}

		/// <summary>
		/// Claims a chest whose timer has run out: isOpening must be true and the server time must
		/// have reached finishOpenTime.
		/// </summary>
		public void FinishOpen(
			string              chestId,
			string              chestInventoryIndex,
			OnChestSuccess      successCallback,
			OnChestError        errorCallback
		)
		{
			bool isFreeChest;
			ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);
			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening == false)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			DateTime currentServerTime = _serverTime.GetServerTime();
			// Example: finishOpenTime 12:00:00 with server time 11:59:59 gives ChestsInvalidTime;
			// at exactly 12:00:00 the call goes ahead.
			if (currentServerTime < chestModel.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}

			int time = _serverTime.GetServerTimestamp();

			CallFinishOpen call = _callFactory.Create<CallFinishOpen>();
			call.Id = chestId;
			call.Time = time;
			call.Call(
				(CallBase callObject) => {
					RemoveChest(chestId, chestInventoryIndex, isFreeChest);

					var call2 = (CallFinishOpen)callObject;
					if (successCallback != null)
					{
						successCallback(call2.prizes);
					}
				},
				(CallBase callObject) => {
					CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
				}
			);
		}

		/// <summary>
		/// Free-chest counterpart of FinishOpen with the same checks but no inventory index
		/// parameter.
		/// </summary>
		public void FinishOpenFree(
			string              chestId,
			OnChestSuccess      successCallback,
			OnChestError        errorCallback
		)
		{
			bool isFreeChest;
			ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);
			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening == false)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			DateTime currentServerTime = _serverTime.GetServerTime();
			if (currentServerTime < chestModel.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}

			int time = _serverTime.GetServerTimestamp();

			CallFinishOpenFree call = _callFactory.Create<CallFinishOpenFree>();
			call.Id = chestId;
			call.Time = time;
			call.Call(
				(CallBase callObject) => {
					// With no separate index here, the chest id also serves as the inventory index
					// for removal.
					RemoveChest(chestId, chestId, isFreeChest);

					var call2 = (CallFinishOpenFree)callObject;
					if (successCallback != null)
					{
						successCallback(call2.prizes);
					}
				},
				(CallBase callObject) => {
					CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
				}
			);
		}

		public void FinishOpenInstantly(
			string              chestId,
			string              chestInventoryIndex,
			OnChestSuccess      successCallback,
			OnChestError        errorCallback
		)
		{
			bool isFreeChest;
			ChestDynamicModel chestModel = GetChest(chestId, out isFreeChest);
			if (chestModel == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}

			if (chestModel.isOpening == false)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}

			DateTime currentServerTime = _serverTime.GetServerTime();
			// The accepted window is startOpenTime <= now < finishOpenTime; from finishOpenTime on
			// this method refuses and FinishOpen applies instead.
			if (currentServerTime < chestModel.startOpenTime || currentServerTime >= chestModel.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}

			bool isValidByResources = ValidateResources(chestModel);
			if (isValidByResources == false)
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}

			int time = _serverTime.GetServerTimestamp();

			CallFinishOpenInstantly call = _callFactory.Create<CallFinishOpenInstantly>();
			call.Id = chestId;
			call.Time = time;
			call.Call(
				(CallBase callObject) => {
					RemoveChest(chestId, chestInventoryIndex, isFreeChest);

					var call2 = (CallFinishOpenInstantly)callObject;
					if (successCallback != null)
					{
						successCallback(call2.prizes);
					}
				},
				(CallBase callObject) => {
					CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
				}
			);
		}

		/// <summary>
		/// Raw difference, negative once finishOpenTime has passed. Example: finish 12:00:30 and
		/// now 12:00:00 give 30 seconds.
		/// </summary>
		public TimeSpan GetOpenTimeLeft(ChestDynamicModel chestModel)
		{
			DateTime currentServerTime = _serverTime.GetServerTime();
			TimeSpan timeLeft = chestModel.finishOpenTime - currentServerTime;

			return timeLeft;
		}

		/// <summary>
		/// A chest that is not yet opening reports its full template duration rather than a
		/// countdown.
		/// </summary>
		public TimeSpan GetOpenTimeLeft(ChestModel chestModel)
		{
			TimeSpan timeLeft;
			if (chestModel.data.isOpening)
			{
				timeLeft = GetOpenTimeLeft(chestModel.data);
			}
			else
			{
				// TimeSpan(hours, minutes, seconds): a time_to_open of 3600 gives one hour.
				timeLeft = new TimeSpan(0, 0, chestModel.template.time_to_open);
			}

			return timeLeft;
		}

		/// <summary>
		/// The price and the returned timeLeft come from a single server time reading, so a shown
		/// countdown matches the quoted price.
		/// </summary>
		public int GetOpenInstantlyPriceQuantity(ChestDynamicModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);
			int quantity = GetOpenInstantlyPriceQuantity(timeLeft);

			return quantity;
		}

		public int GetOpenInstantlyPriceQuantity(ChestModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);
			int quantity = GetOpenInstantlyPriceQuantity(timeLeft);

			return quantity;
		}

		/// <summary>
		/// Prices whole remaining seconds of the "time" resource in premium through the resources
		/// warehouse.
		/// </summary>
		int GetOpenInstantlyPriceQuantity(TimeSpan timeLeft)
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			// Floor drops fractional seconds, so 90.7 becomes 90, and a negative span such as -0.4
			// becomes -1.
			int secondsLeft = (int)Math.Floor(timeLeft.TotalSeconds);
			int quantity = resources.CalculateConversionToPremium("time", secondsLeft);

			return quantity;
		}

		/// <summary>
		/// Id of the premium resource, used to label the amount from GetOpenInstantlyPriceQuantity.
		/// </summary>
		public string GetOpenInstantlyPriceResource()
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			return resources.GetPremiumId();
		}

		//==================================================
		// PROTECTED
		//==================================================
		bool ValidateResources(ChestDynamicModel chestModel)
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			
			int quantity = resources.GetPremium();

			TimeSpan timeLeft;
			int price = GetOpenInstantlyPriceQuantity(chestModel, out timeLeft);

			// An equal balance passes: 50 premium against a price of 50 returns true.
			if (quantity < price)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Null-safe, so a caller that passes no error callback gets silent failures.
		/// </summary>
		void CallChestErrorCallback(int errorCode, OnChestError errorCallback)
		{
			if (errorCallback != null)
			{
				errorCallback(errorCode);
			}
		}

		/// <summary>
		/// Free chests win when both stores hold the same id; when neither has it, the result is
		/// null and isFreeChest is false.
		/// </summary>
		ChestDynamicModel GetChest(string chestId, out bool isFreeChest)
		{
			ChestDynamicModel chestModel = _gameDynamicModel.GetFreeChest(chestId);
			if (chestModel != null)
			{
				isFreeChest = true;
				return chestModel;
			}

			isFreeChest = false;

			ChestModel model = _chestWarehouse.Find(chestId);
			if (model != null)
			{
				chestModel = model.data;
			}

			return chestModel;
		}

		/// <summary>
		/// The inventory index selects the entry in the free or player list, while chestId
		/// unregisters the warehouse entry; both steps run for free chests too.
		/// </summary>
		void RemoveChest(string chestId, string chestInventoryIndex, bool isFreeChest)
		{
			if (isFreeChest)
			{
				_gameDynamicModel.RemoveFreeChest(chestInventoryIndex);
			}
			else
			{
				_gameDynamicModel.RemovePlayerChest(chestInventoryIndex);
			}

			_chestWarehouse.Unregister(chestId);
		}
	}
}
