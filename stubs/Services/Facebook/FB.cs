/*
 * Stands in for the Facebook SDK's FB and FBResult: the session of the local user that
 * Cross.FacebookManager logs in, and the answer the SDK hands to a callback (JSON text, an error,
 * or a picture).
 */
using UnityEngine;
using Cross.Android;

public static class FB
{
	internal class Session
	{
		public bool loggedIn;
		public string userId;
	}

	internal static Session Current
	{
		get { return Device.Get<Session>(); }
	}

	public static bool IsLoggedIn
	{
		get { return Current.loggedIn; }
	}

	public static string UserId
	{
		get { return Current.loggedIn ? Current.userId : string.Empty; }
	}
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }

	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}
}
