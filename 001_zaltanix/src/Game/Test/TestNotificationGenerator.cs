/*
 * Builds two fixed test notifications, logging before it starts.
 */
namespace zaltanix.game.Test
{
	using zaltanix.localpushnotification;
	using UnityEngine;

	public class TestNotificationGenerator : LocalPushNotificationGenerator
	{
		public override PendingNotification[] GenerateNotifications()
		{
			Debug.Log("#LocalPush# Generating test notifications.");
			PendingNotification[] notifications = new PendingNotification[2];

			for(int i = 0; i < notifications.Length; i++)
			{
				// Texts carry the index, and the fifth argument grows with it: 5 for the first
				// notification and 10 for the second.
				PendingNotification notification = new PendingNotification(
					"TITLE_" + i, 
					"SUBTITLE_" + i,
					"DESCRIPTION_" + i, 
					"TEST_" + i,
					5 * (i + 1),
					-1,
					false);
				notifications[i] = notification;
			}

			return notifications;
		}
	}
}
