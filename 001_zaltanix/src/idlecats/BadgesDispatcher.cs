/*
 * Sends achievement unlocks and step increments to the signed-in player's Google Play Games
 * account, translating each game name through the injected IBadges first.
 */
using Zaltanix.Messaging;
using GooglePlayGames;
using UnityEngine;
using Zenject;
namespace zaltanix.idlecats
{
	public class BadgesDispatcher
	{
		private IMessageBus bus;
		private IBadges badges;
		[Inject]
		public BadgesDispatcher(IBadges badges, IMessageBus bus){
			this.badges = badges;
			this.bus = bus;

		}

		public void UnlockAchievement(string gameBadgeID)
		{
			// Nothing is sent or queued while the local user is signed out; the call just returns.
			if (!Social.localUser.authenticated)
				return;
			
			var badgeId = badges.GetBadgeId(gameBadgeID);
			if (string.IsNullOrEmpty(badgeId))
				return;
			
			// Progress of 100.0 reports the achievement as complete; the callback only logs the
			// outcome.
			Social.ReportProgress(badgeId, 100.0f, (bool success) => {
				this.Log(success, $"{gameBadgeID}");
			});
		}

		public void IncrementAchievement(string gameBadgeID, int badgeSteps, int requiredBadgeSteps = 1)
		{
			if (!Social.localUser.authenticated)
				return;
			
			var badgeId = badges.GetBadgeId(gameBadgeID);
			if (string.IsNullOrEmpty(badgeId))
				return;
			
			PlayGamesPlatform.Instance.IncrementAchievement(badgeId, badgeSteps, (bool success) => {
				this.Log(success, $"{gameBadgeID}");
			});
		}

		private void Log(bool success, string badgeName)
		{
			Debug.Log($"#Test# Badge" + badgeName + " " + success.ToString());
		}		
	}
}
