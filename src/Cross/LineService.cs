using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	public static class LineService
	{
		private const string SendMessageURL = URL.Main + "/line/sendMessage";

		/// <summary>
		/// Tells the game server that a LINE message of this type was sent; the reply's count is
		/// how many the device has sent today, this one included.
		/// </summary>
		public static void SendMessage(string deviceId, int type, Action<JsonOperation> success)
		{
			new JsonOperation(SendMessageURL, success,
				Post.DeviceID, deviceId,
				Post.TypeId, type.ToString()).Start();
		}
	}
}
