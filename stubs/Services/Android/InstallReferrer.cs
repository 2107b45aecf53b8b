/*
 * Stands in for the Android install referrer (Cross.Android.InstallReferrer): the referrer type that
 * the install broadcast saves (-1 while none came). No store installs the app here: the broadcast
 * has come before start with the type that the environment setting GAME_REFERRER names, or not at
 * all, and none comes later.
 */
using System;

namespace Cross.Android
{
	public static class InstallReferrer
	{
		private class State
		{
			public int saved = int.TryParse(Environment.GetEnvironmentVariable("GAME_REFERRER"), out int referrer) ? referrer : -1;
			public int type = -1;
		}

		private static State Current
		{
			get { return Device.Get<State>(); }
		}

		/// <summary>No broadcast comes after start.</summary>
		public static event Action<int> SaveEvent
		{
			add { }
			remove { }
		}

		/// <summary>The type last loaded; it stays after ResetType.</summary>
		public static int ReferrerType
		{
			get { return Current.type; }
		}

		public static int LoadType()
		{
			if (Current.saved != -1)
				Current.type = Current.saved;
			return Current.saved;
		}

		/// <summary>Forgets the saved type, so it is handled once.</summary>
		public static void ResetType()
		{
			Current.saved = -1;
		}
	}
}
