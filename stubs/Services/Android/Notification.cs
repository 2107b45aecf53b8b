/*
 * Stands in for Android local notifications (Cross.Android.Notification): a scheduled notice is
 * kept (one per id, a new one replacing the old) until it is cancelled; nothing is shown.
 */
using System;
using System.Collections.Generic;

namespace Cross.Android
{
	public static class Notification
	{
		[Serializable]
		public class Parameter
		{
			public int id;
			public string ticker;
			public string title;
			public string text;
			/// <summary>Milliseconds from now until the notice.</summary>
			public long when;
			/// <summary>Milliseconds between repeats (0: once).</summary>
			public long time;

			public Parameter(int id, string ticker, string title, string text, long when)
			{
				this.id = id;
				this.ticker = ticker;
				this.title = title;
				this.text = text;
				this.when = when;
			}
		}

		private class State
		{
			public readonly List<Parameter> scheduled = new List<Parameter>();
		}

		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long when)
		{
			SetNotificationSchedule(id, ticker, title, text, when, 0);
		}

		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long when, long time)
		{
			CancelNotificationSchedule(id);
			Parameter notice = new Parameter(id, ticker, title, text, when);
			notice.time = time;
			Device.Get<State>().scheduled.Add(notice);
		}

		public static void CancelNotificationSchedule(int id)
		{
			Device.Get<State>().scheduled.RemoveAll(notice => notice.id == id);
		}

		public static void CancelNotificationAll()
		{
			Device.Get<State>().scheduled.Clear();
		}
	}
}
