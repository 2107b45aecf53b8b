/*
 * Stands in for Google Play Games (Cross.GooglePlayGamesManager): Login signs in the local user on
 * a later frame; unlocked achievements are kept by id; the achievements UI shows nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross.Android;

namespace Cross
{
	public static class GooglePlayGamesManager
	{
		private class State
		{
			public bool loggedIn;
			public readonly HashSet<string> unlocked = new HashSet<string>();
		}

		private static State Current
		{
			get { return Device.Get<State>(); }
		}

		public static bool IsLoggedIn
		{
			get { return Current.loggedIn; }
		}

		/// <summary>The ids of the achievements unlocked (host side).</summary>
		public static ICollection<string> Unlocked
		{
			get { return Current.unlocked; }
		}

		public static void Login(Action<bool> callback)
		{
			Device.Later(() =>
			{
				Current.loggedIn = true;
				if (callback != null)
					callback(true);
			});
		}

		public static void UnlockAchievement(string id)
		{
			if (!Current.loggedIn || string.IsNullOrEmpty(id))
				return;
			if (Current.unlocked.Add(id))
				Debug.Log("Google Play Games achievement unlocked: " + id);
		}

		public static void ShowAchievementsUI()
		{
		}
	}
}
