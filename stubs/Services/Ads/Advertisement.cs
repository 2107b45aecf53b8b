/*
 * Stands in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult):
 * once initialized a video is always ready, and a video shown plays to the end and reports
 * Finished on a later frame.
 */
using System;
using Cross.Android;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished,
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private class State
		{
			public bool initialized;
			public bool showing;
		}

		private static State Current
		{
			get { return Device.Get<State>(); }
		}

		public static bool isInitialized
		{
			get { return Current.initialized; }
		}

		public static bool isShowing
		{
			get { return Current.showing; }
		}

		public static void Initialize(string appId, bool testMode = false)
		{
			Current.initialized = true;
		}

		public static bool isReady(string zoneId = null)
		{
			return Current.initialized && !Current.showing;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Current.showing = true;
			Device.Later(() =>
			{
				Current.showing = false;
				if (options != null && options.resultCallback != null)
					options.resultCallback(ShowResult.Finished);
			});
		}
	}
}
