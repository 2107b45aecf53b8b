/*
 * Stands in for the Android install referrer (Cross.Android.InstallReferrer): the referrer type that
 * the install broadcast saves (-1 while none came). No store installs the app here, so none comes
 * unless the host hands one to Receive.
 */
using System;

namespace Cross.Android
{
	public static class InstallReferrer
	{
		private class State
		{
			public int saved = -1;
			public int type = -1;
			public Action<int> saveEvent;
		}

		private static State Current
		{
			get { return Device.Get<State>(); }
		}

		public static event Action<int> SaveEvent
		{
			add { Current.saveEvent += value; }
			remove { Current.saveEvent -= value; }
		}

		/// <summary>The type last loaded or received; it stays after ResetType.</summary>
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

		/// <summary>The install broadcast (host side): saves the type and tells the listeners.</summary>
		public static void Receive(int type)
		{
			Current.saved = type;
			Current.type = type;
			if (Current.saveEvent != null)
				Current.saveEvent(type);
		}
	}
}
