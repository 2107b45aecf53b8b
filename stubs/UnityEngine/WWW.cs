// Stands in for UnityEngine.WWW (Unity 4): no network. Each request is handed to the in-process
// game-server stand-in (GameServer.Server) when it is made, and completes on a later frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private readonly int frame;
		private readonly string answer;
		private readonly string answerError;

		public WWW(string url) : this(url, null) {}

		public WWW(string url, WWWForm form)
		{
			frame = Time.frameCount;
			answer = GameServer.Server.Answer(url, form == null ? new Dictionary<string, string>() : form.fields, out answerError);
		}

		public bool isDone { get { return Time.frameCount > frame; } }

		public string error { get { return isDone ? answerError : null; } }

		public string text { get { return isDone ? answer : string.Empty; } }

		/// <summary>A blank texture once a request has succeeded; the server sends no images.</summary>
		public Texture2D textureNonReadable { get { return isDone && answerError == null ? new Texture2D(1, 1) : null; } }

		public override bool keepWaiting { get { return !isDone; } }
	}
}
