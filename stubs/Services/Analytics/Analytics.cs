/*
 * Stands in for the analytics plug-in (Cross.Android.Analytics: AnalyticsManager, AnalyticsPageView,
 * AnalyticsButton): the events and page views sent are kept in order, nothing leaves the machine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android.Analytics
{
	public static class AnalyticsManager
	{
		private class State
		{
			public readonly List<string> sent = new List<string>();
		}

		public static void SendEvent(string category, string action, string label)
		{
			Device.Get<State>().sent.Add(category + "/" + action + "/" + label);
		}

		internal static void SendPageView(string page)
		{
			Device.Get<State>().sent.Add(page);
		}
	}

	/// <summary>Sends a view of its page when it starts.</summary>
	public class AnalyticsPageView : MonoBehaviour
	{
		public string page = string.Empty;

		private void Start()
		{
			AnalyticsManager.SendPageView(page);
		}
	}

	/// <summary>Sends its event when it is clicked.</summary>
	public class AnalyticsButton : MonoBehaviour
	{
		public string category = string.Empty;
		public string action = string.Empty;
		public string label = string.Empty;

		private void OnClick()
		{
			AnalyticsManager.SendEvent(category, action, label);
		}
	}
}
