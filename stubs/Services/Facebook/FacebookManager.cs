/*
 * Stands in for the Facebook wrapper (Cross.FacebookManager, FacebookResult, FBResultCustom).
 * Login signs in the local user of this device (its id is the device id); the friends are the ones
 * the environment setting GAME_FACEBOOK_FRIENDS lists ("id:name,id:name", none unless set) and the
 * ones a test adds to Friends; an app request reports sent to every friend named; a score post goes
 * nowhere. Every answer comes on a later frame.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Cross.Android;

namespace Cross
{
	/// <summary>
	/// Service state lives per device through Device.Get; the friend list is read from
	/// GAME_FACEBOOK_FRIENDS once per device, each entry split at its first colon, so "a:Ann,b"
	/// gives a/Ann and b/b. Every answer but Logout and PostScore runs on a later frame; answers
	/// are serialized to JSON with fields included, which FBResultCustom.Deserialize reads back,
	/// and calls made while logged out get the error "not logged in". GetFriends stops at limit and
	/// leaves first_name null unless that field is asked for.
	/// </summary>
	public class FacebookManager : MonoBehaviour
	{
		public enum Fields { first_name }

		public enum PictureType { large }

		private class State
		{
			public bool initialized;
			public readonly List<FacebookResult.Friend> friends = EnvironmentFriends();
		}

		private static List<FacebookResult.Friend> EnvironmentFriends()
		{
			List<FacebookResult.Friend> friends = new List<FacebookResult.Friend>();
			foreach (string friend in (Environment.GetEnvironmentVariable("GAME_FACEBOOK_FRIENDS") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] idName = friend.Split(new[] { ':' }, 2);
				friends.Add(new FacebookResult.Friend { id = idName[0].Trim(), first_name = idName.Length > 1 ? idName[1].Trim() : idName[0].Trim() });
			}
			return friends;
		}

		private static State Current
		{
			get { return Device.Get<State>(); }
		}

		public static bool Initialized
		{
			get { return Current.initialized; }
		}

		/// <summary>The local user's friends (host side: the host or a test adds them).</summary>
		public static List<FacebookResult.Friend> Friends
		{
			get { return Current.friends; }
		}

		public void Initialize()
		{
			Device.Later(() => Current.initialized = true);
		}

		public static void Login(Action<FBResult> callback = null)
		{
			Device.Later(() =>
			{
				FB.Current.loggedIn = true;
				FB.Current.userId = UserData.DeviceId;
				Answer(callback, new FacebookResult { id = FB.UserId });
			});
		}

		public static void Logout()
		{
			FB.Current.loggedIn = false;
		}

		public static void PostScore(int score)
		{
		}

		public static void GetFriends(int limit, Action<FBResult> callback, params Fields[] fields)
		{
			Device.Later(() =>
			{
				if (!FB.IsLoggedIn)
				{
					Fail(callback);
					return;
				}
				bool firstName = Array.IndexOf(fields, Fields.first_name) >= 0;
				List<FacebookResult.Friend> data = new List<FacebookResult.Friend>();
				for (int i = 0; i < Current.friends.Count && i < limit; i++)
				{
					data.Add(new FacebookResult.Friend { id = Current.friends[i].id, first_name = firstName ? Current.friends[i].first_name : null });
				}
				Answer(callback, new FacebookResult { id = FB.UserId, friends = new FacebookResult.Friends { data = data.ToArray() } });
			});
		}

		public static void AppRequest(string title, string message, Action<FBResult> callback, string[] to)
		{
			Device.Later(() =>
			{
				if (!FB.IsLoggedIn)
				{
					Fail(callback);
					return;
				}
				Debug.Log("Facebook app request \"" + title + "\" sent to " + string.Join(",", to));
				Answer(callback, new FacebookResult { id = FB.UserId, to = (string[])to.Clone() });
			});
		}

		public static void GetPicture(string userId, PictureType type, Action<string, FBResult> callback)
		{
			Device.Later(() =>
			{
				if (callback != null)
					callback(userId, new FBResult(null, null, new Texture2D(200, 200)));
			});
		}

		private static void Answer(Action<FBResult> callback, FacebookResult result)
		{
			if (callback != null)
				callback(new FBResult(FBResultCustom.Serialize(result)));
		}

		private static void Fail(Action<FBResult> callback)
		{
			if (callback != null)
				callback(new FBResult(null, "not logged in"));
		}
	}

	public class FacebookResult
	{
		public class Friend
		{
			public string id;
			public string first_name;
		}

		public class Friends
		{
			public Friend[] data;
		}

		public string id;
		public string[] to;
		public Friends friends;
	}

	public static class FBResultCustom
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static FacebookResult Deserialize(FBResult result)
		{
			if (result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.Text))
				return null;
			return JsonSerializer.Deserialize<FacebookResult>(result.Text, Options);
		}

		internal static string Serialize(FacebookResult result)
		{
			return JsonSerializer.Serialize(result, Options);
		}
	}
}
