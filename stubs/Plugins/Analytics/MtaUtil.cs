// Stand-in for the MTA analytics plug-in (DORVARA.MtaUtil): each call is written to the log
// instead of being sent to the analytics service.
using UnityEngine;

namespace DORVARA {
	public static class MtaUtil {
		/// <summary>Starts the analytics session for the user.</summary>
		public static void InitMta(string userId) {
			Debug.Log("[MTA] init user=" + userId);
		}

		/// <summary>Reports an error text.</summary>
		public static void ReportError(string error) {
			Debug.Log("[MTA] error: " + error);
		}

		/// <summary>Reports a named event.</summary>
		public static void MtaSimpleTimerEventReport(string eventId) {
			Debug.Log("[MTA] event " + eventId);
		}
	}
}
