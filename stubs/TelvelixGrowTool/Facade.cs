// Plain stand-in for the game maker's service SDK (TelvelixGrowTool.Facade): news overlay, analytics, intro movie; records and prints each call.
using System.Collections.Generic;
using UnityEngine;

namespace TelvelixGrowTool
{
	public static class Facade
	{
		public static readonly List<string> Calls = new List<string>();

		internal static void Record(string call)
		{
			Calls.Add(call);
			Debug.Log(call);
		}

		public static void OnApplicationStart() { Record("Facade.OnApplicationStart()"); }

		/// The movie is not played: it has ended when this returns.
		public static void PlayIntroMovie(string clipName) { Record("Facade.PlayIntroMovie(" + clipName + ")"); }

		public static void ShowGUI(bool animated, bool forced) { Record("Facade.ShowGUI(" + animated + ", " + forced + ")"); }
		public static void HideGUI(bool animated) { Record("Facade.HideGUI(" + animated + ")"); }

		public static void TrackEvent(string eventName, Dictionary<string, object> parameters, bool timed)
		{
			List<string> items = new List<string>();
			if (parameters != null)
				foreach (KeyValuePair<string, object> p in parameters)
					items.Add(p.Key + ": " + p.Value);
			Record("Facade.TrackEvent(" + eventName + ", {" + string.Join(", ", items) + "}, " + timed + ")");
		}
	}
}
