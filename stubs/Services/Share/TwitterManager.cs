/*
 * Stands in for the Twitter share plug-in (Cross.Android.TwitterManager): the app is installed, and
 * a tweet is posted; the plug-in answers on a later frame by sending the method named by the caller
 * to its object, with "success".
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android
{
	public static class TwitterManager
	{
		private class State
		{
			public readonly List<string> sent = new List<string>();
		}

		/// <summary>The tweets posted (host side).</summary>
		public static IList<string> Sent
		{
			get { return Device.Get<State>().sent.AsReadOnly(); }
		}

		public static bool IsExistApplication
		{
			get { return true; }
		}

		public static void Tweet(string text, GameObject callbackObject, string methodName)
		{
			Device.Get<State>().sent.Add(text);
			Device.Later(() => Device.Send(callbackObject, methodName, "success"));
		}
	}
}
