using System.Collections;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zenject;

namespace zaltanix.idlecats {
	/// <summary>
	/// Shows the welcome back popup
	/// </summary>
	public class TaskShowWelcomeBackPopup : Task {
		[Inject]
		private FarmSystem _farmSystem;

		[Inject]
		private GameController _gameController;

		[Inject]
		private MenuProvider _menuProvider;

		[Inject]
		private ServerTimeController _serverTimeController;

		[Inject(Id = "localplayer")]
		private UserModel _userModel;

		/// <summary>
		/// Minimum gap between the old and new timestamps needed before the popup is shown.
		/// </summary>
		private const int MIN_TIME = 120;

		#region protected

		/// <inheritdoc/>
		protected override void DoStart() {
			int oldTimestamp = this._gameController.model.timestamp;
			// A negative stored timestamp means no earnings are calculated and nothing is shown.
			if (oldTimestamp < 0) {
				Complete();
				return;
			}
			int newTimestamp = this._serverTimeController.GetServerTimestamp();

			double moneyEarned = this._farmSystem.CalculateSilosMoneyEarned(oldTimestamp, newTimestamp);
			// Money before crediting, which the popup displays as the old amount.
			double startMoney = this._gameController.model.currentMoney;
			// Earnings are credited before any skip check. A gap of 60 is below MIN_TIME, so the
			// money is still added and only the popup is skipped.
			this._gameController.model.AddMoney(moneyEarned);

			int timeLapsed = newTimestamp - oldTimestamp; 
			if (timeLapsed < MIN_TIME || moneyEarned == 0 || this._userModel.isTutorialRunning) {
				Complete();
				return;
			}
			// The tutorial is checked again after one frame, and on every frame while the popup is
			// open.
			StartCoroutine(WaitAndShowWelcomeBackPopup(startMoney, timeLapsed, moneyEarned));
		}

		private IEnumerator WaitAndShowWelcomeBackPopup(double oldMoney, int timeLapsed, double moneyEarned) {
			yield return null;

			// We have to check isTutorialRunning because welcome back popup can show up in the middle of the tutorial (mainly from HUB)
			// and we don't want it to
			if (this._userModel.isTutorialRunning) {
				Complete();
				yield break;
			}

			WelcomeBackPopup welcomeBackPopup = this._menuProvider.GetMenuNow<WelcomeBackPopup>("WelcomeBackPopup");
			welcomeBackPopup.SetOldMoney(oldMoney);
			welcomeBackPopup.SetTimeLapsed(timeLapsed);
			welcomeBackPopup.SetMoneyEarned(moneyEarned);
			welcomeBackPopup.Show();

			while (welcomeBackPopup.isVisible) {
				// We have to check isTutorialRunning because welcome back popup can show up in the middle of the tutorial (mainly from HUB)
				// and we don't want it to
				if (this._userModel.isTutorialRunning) {
					welcomeBackPopup.OnContinueButtonClick();

					Complete();
					yield break;
				}
				yield return null;
			}

			Complete();
		}
		#endregion
	}
}
