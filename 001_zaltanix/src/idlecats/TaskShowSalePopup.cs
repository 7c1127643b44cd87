/*
 * Startup task that waits for the main menu to become visible, plus one more frame. At most once
 * per session, and only outside tutorials while online, it shows the first sale whose time window
 * contains the current server timestamp. It completes after the popup closes, or at once when the
 * conditions fail.
 */
using System.Collections;
using System.Collections.Generic;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Model.Sales;
using zaltanix.coreserver.controllers;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zenject;

namespace zaltanix.idlecats {
	/// <summary>
	/// Shows the sale popup
	/// </summary>
	public class TaskShowSalePopup : Task {
		[Inject(Id = "localplayer")]
		private UserModel _userModel;

		[Inject]
		private MenuProvider _menuProvider;

		[Inject]
		private ServerTimeController _serverTimeController;

		[Inject(Id = "localplayer")]
		private GameDynamicModel _gameDynamicModel;

		#region protected

		/// <inheritdoc/>
		protected override void DoStart() {
			StartCoroutine("ShowSaleAndWait");
		}

		private IEnumerator ShowSaleAndWait() {
			MainMenu mainMenu = this._menuProvider.GetMenuNow<MainMenu>("MainMenu");
			// Polled each frame; the sale check never starts while the main menu is hidden.
			while (!mainMenu.isVisible) {
				yield return null;
			}

			// we need to wait an extra frame here, so that the task manager isn't stopped due to tutorial starting...
			yield return null;

			if (!this._userModel.isTutorialRunning && 
				!this._userModel.wasMainTutorialShownThisSession &&
				!this._userModel.isOffline &&
				!this._userModel.wasSaleShownThisSession) {

				// Set before any sale is searched for, so the session counts as shown even when no
				// sale is active.
				_userModel.wasSaleShownThisSession = true;

				SalePopup salePopup = this._menuProvider.GetMenuNow<SalePopup>("SalePopup");

				int serverTimestamp = this._serverTimeController.GetServerTimestamp();
				List<SaleDynamicModel> saleDynamicModels = new List<SaleDynamicModel>();
				foreach (string saleModelID in this._gameDynamicModel.Sales) {
					SaleDynamicModel saleDynamicModel = this._gameDynamicModel.GetSale(saleModelID);
					// The window is half-open: start inclusive, end exclusive; e.g. start 100 and
					// end 200 match timestamps 100 through 199.
					if (serverTimestamp >= saleDynamicModel.start_time && 
						serverTimestamp < saleDynamicModel.end_time) {
						saleDynamicModels.Add(saleDynamicModel);
					}
				}

				if (saleDynamicModels.Count > 0) {
					// The pick is always index 0, the first active sale in the order of Sales.
					int randomIndex = 0;
					SaleDynamicModel saleDynamicModel = saleDynamicModels[randomIndex];
					// A sale whose id is "-" is skipped, and no popup is shown.
					if (saleDynamicModel.id != "-") { 
						salePopup.SetSaleDynamicModel(saleDynamicModel);
						salePopup.Show();
					}
				}

				// Waits while the popup reports visible, whether or not it was shown in this run.
				while (salePopup.isVisible) {
					yield return null;
				}
				Complete();
			}
			else {
				Complete();
			}
		}
		#endregion
	}
}
