/*
 * Stands in for the LINE share plug-in (Cross.Android.LineManager, LineSendMessageButton): the app
 * is installed, and a message is sent; the plug-in answers on a later frame by sending the method
 * named by the caller to its object, with "success".
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android
{
	public static class LineManager
	{
		private class State
		{
			public readonly List<string> sent = new List<string>();
		}

		/// <summary>The messages sent (host side).</summary>
		public static IList<string> Sent
		{
			get { return Device.Get<State>().sent.AsReadOnly(); }
		}

		public static bool IsExistApplication
		{
			get { return true; }
		}

		public static void SendMessage(string text, GameObject callbackObject, string methodName)
		{
			Device.Get<State>().sent.Add(text);
			Device.Later(() => Device.Send(callbackObject, methodName, "success"));
		}
	}

	/// <summary>A button that sends its message by LINE and takes the answer in LineResult(string).</summary>
	public class LineSendMessageButton : MonoBehaviour
	{
		public string message = string.Empty;

		protected void OnClick()
		{
			LineManager.SendMessage(message, gameObject, "LineResult");
		}
	}
}
