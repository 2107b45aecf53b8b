using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Builds requests to the game server; the caller starts each one. Requests come from static
	/// code, on pause and quit and right before scene loads, so they run on a coroutine host of
	/// their own that no scene load destroys.
	/// </summary>
	public static class JsonManager
	{
		private class CoroutineHost : UnityEngine.MonoBehaviour {}

		private static CoroutineHost host;

		internal static UnityEngine.MonoBehaviour Host
		{
			get {
				if (host == null) {
					var go = new UnityEngine.GameObject("JsonManager");
					UnityEngine.Object.DontDestroyOnLoad(go);
					host = go.AddComponent<CoroutineHost>();
				}
				return host;
			}
		}

		public static JsonOperation Create(string url, Action<global::JsonOperation> success, Action<global::JsonOperation> failure, Action<global::JsonOperation> @finally, params string[] nameValues)
		{
			return new JsonOperation(url, success, failure, @finally, nameValues);
		}

		public static JsonOperation Create(string url, params string[] nameValues)
		{
			return new JsonOperation(url, null, null, null, nameValues);
		}
	}
}
