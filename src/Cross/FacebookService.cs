using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	public static class FacebookService
	{
		public delegate void Failure(global::JsonOperation json, string errorText);

		/// <summary>
		/// Asks the game server which of the friends ('_'-joined ids) this device may invite for
		/// this type: those it has not invited within timeLimit minutes, or ever when it is null.
		/// The reply is a FacebookRecceiver.FacebookInviteList.
		/// </summary>
		public static void LoadCanInvite(string deviceId, string facebookId, int type, string ids, int? timeLimit, Action<global::JsonOperation> success, Failure failure)
		{
			JsonManager.Create(URL.GetFBAlreadyInvitedIds, success, jo => { if (failure != null) failure(jo, string.Empty); }, null,
				Parameters(deviceId, type, ids, timeLimit, Post.FacebookId, facebookId)).Start();
		}

		/// <summary>
		/// Records on the game server that this device invited these friends for this type.
		/// </summary>
		public static void Invite(string deviceId, int type, string ids, int? timeLimit, Action<global::JsonOperation> success, Action<global::JsonOperation> failure)
		{
			JsonManager.Create(URL.InsertFBInvitation, success, failure, null,
				Parameters(deviceId, type, ids, timeLimit)).Start();
		}

		private static string[] Parameters(string deviceId, int type, string ids, int? timeLimit, params string[] more)
		{
			var parameter = new System.Collections.Generic.List<string>();
			parameter.Add(Post.DeviceID); parameter.Add(deviceId);
			parameter.Add(Post.TypeId); parameter.Add(type.ToString());
			parameter.Add(Post.FBIdentity); parameter.Add(ids);
			if (timeLimit != null) {
				parameter.Add(Post.UserValue1); parameter.Add(timeLimit.ToString());
			}
			parameter.AddRange(more);
			return parameter.ToArray();
		}
	}
}
