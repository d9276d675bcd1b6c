using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace ZenraNia {

	/// <summary>
	/// Thin wrapper over Unity Analytics so callers post named events without touching the
	/// Analytics API.
	/// </summary>
	public class AnalyticsKit : MonoBehaviour {
		
		/// <summary>
		/// Posts an event with no data.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		public void Post(string eventName) {
			// An empty dictionary is sent so the event carries no parameters.
			Analytics.CustomEvent (eventName, new Dictionary<string, object> () {});
		}

		/// <summary>
		/// Posts an event with data.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="eventData">Event data.</param>
		public void Post(string eventName, Dictionary<string, object> eventData) {
			Analytics.CustomEvent (eventName, eventData);
		}

		public void PostTransaction(string productId, decimal price) {
			// The currency is always sent as "USD", whatever the price's locale.
			Analytics.Transaction (productId, price, "USD", null, null);
		}

	}

}
