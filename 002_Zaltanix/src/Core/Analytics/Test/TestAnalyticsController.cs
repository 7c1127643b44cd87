using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace Zaltanix.Core.Analytics.Test
{
    /// <summary>
    /// UI Test for Analytics controller.
    /// </summary>
    public class TestAnalyticsController : MonoBehaviour
    {
        /// <summary>
        /// Gets the analytics controller.
        /// </summary>
        [Inject]
        public IAnalyticsProvider AnalyticsController { get; private set; }

        private void Start()
        {
            AnalyticsController.Initialize();
        }

        public void SendErrorEvent()
        {
            bool success = AnalyticsController.SendEvent(new ErrorEvent("INF_EVENT", ErrorEvent.ESeverity.Info, "This is an error example"));
            if (success)
            {
                Debug.Log("Error event sent");
            }
        }    

        public void SendResourceEvent()
        {
            bool success = AnalyticsController.SendEvent(new ResourceEvent(ResourceEvent.EType.Substraction, "Weapons", "Sword of Fire", 100, "gold"));
            if (success)
            {
                Debug.Log("Error event sent");
            }
        }     

        public void SendBusinessEvent()
        {
			bool success = AnalyticsController.SendEvent(new BusinessEvent("GEMS", "GEMS_PACK_100", 100.0f, "100", "gems", "RECEPIT_WHATEVER",null, null));
			if (success)
			{
                Debug.Log("Business event sent");
            }
        }

		public void SendDesignEvent()
        {
            var customFields = new Dictionary<string, string>
            {
                {"CATEGORY_A", "1"},
                {"CATEGORY_B", "2"}
            };

            var categories = new List<string>
            {
                "CATEGORY_A",
                "CATEGORY_B"
            };

			bool success = AnalyticsController.SendEvent(new DesignEvent("DESIGN", customFields, categories, 10.0f));
			if (success)
			{
				Debug.Log("Design event sent");
			}
		}
    }
}
