/*
 * Startup task that shows the daily reward popup only under four conditions: no tutorial is
 * running, the main tutorial was not shown this session, the user is online, and the first quest
 * of the DAILY_QUEST group is completed but unclaimed. When the popup is shown, the task completes
 * only after it closes; otherwise it completes at once.
 */
using System.Collections;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zenject;

namespace zaltanix.idlecats {
	/// <summary>
	/// Shows the daily reward popup
	/// </summary>
	public class TaskShowDailyRewardPopup : Task {
		[Inject(Id = "localplayer")]
		private zaltanix.corebase.user.UserModel _userModel;

		[Inject]
		private MenuProvider _menuProvider;

		[Inject]
		private QuestsGroupsWarehouse _questsGroupsWarehouse;

		#region protected

		/// <inheritdoc/>
		protected override void DoStart() {
			if (!this._userModel.isTutorialRunning && 
				!this._userModel.wasMainTutorialShownThisSession &&
				!this._userModel.isOffline) {
				Zaltanix.Core.Game.Base.Model.Quests.QuestGroup questGroup = this._questsGroupsWarehouse.Find("DAILY_QUEST");
				// Only the first quest ID listed in the group is checked; a missing or empty list
				// skips the popup.
				if (questGroup != null && questGroup.Data.quests != null && questGroup.Data.quests.Length > 0) {
					string questID = questGroup.Data.quests[0];
					Zaltanix.Core.Game.Base.Model.Quests.Quest quest = questGroup.Quests[questID];
					if (quest != null && quest.IsCompleted && !quest.IsClaimed) {
						// The coroutine is started by name, so this string must match the method
						// name exactly.
						StartCoroutine("ShowDailyRewardAndWait");
						return;
					}
				}
			}

			Complete();
		}

		private IEnumerator ShowDailyRewardAndWait() {
			DailyRewardPopup dailyRewardPopup = this._menuProvider.GetMenuNow<DailyRewardPopup>("DailyRewardPopup");
			dailyRewardPopup.Show();
			// Polled once per frame, so Complete waits until the popup is no longer visible.
			while(dailyRewardPopup.isVisible) {
				yield return null;
			}

			Complete();
		}
		#endregion
	}
}
