/*
 * Describes local push notifications and the components that produce them. A PendingNotification
 * holds the texts, a tracking type, a dictionary id and a due time, given either as seconds from
 * now or as a date. Any due time outside 08:00–22:59 moves into the 08:00 hour. Generator
 * subclasses register with the injected LocalPushNotificationApi when Zenject injects them, and
 * they supply notifications through GenerateNotifications.
 */
using System;

using UnityEngine;

using Zenject;


namespace zaltanix.localpushnotification
{
    public class PendingNotification
    {
        public string title;
        public string subTitle;
        public string tickerText;
        public string trackingType;
        public DateTime date;
        public int dictionaryId;
        public bool isInDictionary;

        public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, double _seconds, int _dictionaryId, bool _isInDictionary)
        {
            title = _title;
            subTitle = _subTitle;
            tickerText = _tickerText;
            trackingType = _trackingType;
            date = DateTime.Now.AddSeconds(_seconds);
            dictionaryId = _dictionaryId;
            isInDictionary = _isInDictionary;

            //Fixear hora para no molestar a los jugadores fuera de horario (cambio dia) en otra zona horaria
            if (date.Hour < 8)
            {
                // Only the hour moves and the minutes stay, so 05:30 becomes 08:30 on the same
                // day.
                date = date.AddHours(8 - date.Hour);
            }
            else if (date.Hour > 22)
            {
                // The only hour that reaches this branch is 23, and adding 9 hours gives the 08:00
                // hour of the next day, so 23:15 becomes 08:15.
                date = date.AddHours(9);
            }
        }

        public PendingNotification(string _title, string _subTitle, string _tickerText, string _trackingType, DateTime _date, int _dictionaryId, bool _isInDictionary)
        {
            title = _title;
            subTitle = _subTitle;
            tickerText = _tickerText;
            trackingType = _trackingType;
            date = _date;
            dictionaryId = _dictionaryId;
            isInDictionary = _isInDictionary;

            //Fixear hora para no molestar a los jugadores fuera de horario (cambio dia) en otra zona horaria
            if (date.Hour < 8)
            {
                // This is the same adjustment as in the seconds-based constructor, applied here to
                // the given date.
                date = date.AddHours(8 - date.Hour);
            }
            else if (date.Hour > 22)
            {
                date = date.AddHours(9);
            }
        }

        public override string ToString()
        {
            // trackingType and isInDictionary are left out, and the date uses the current
            // culture's default format.
            return "{" + "\"title\":\"" + title + "\",\"subTitle\":\"" + subTitle + "\",\"tickerText\":\"" + tickerText + "\",\"date\":\"" + date.ToString() + "\",\"dictionaryId\":\"" + dictionaryId + "\"}";
        }
    }

    public abstract class LocalPushNotificationGenerator : MonoBehaviour
    {
        protected LocalPushNotificationApi LocalPushSystem { get; private set; }

        [Inject]
        public void InjectDependencies(LocalPushNotificationApi localPushSystem)
        {
            LocalPushSystem = localPushSystem;
            // The generator is tied to the API as soon as injection runs.
            localPushSystem.SubscribeNotificationGenerator(this);
        }

        public abstract PendingNotification[] GenerateNotifications();
    }
}
