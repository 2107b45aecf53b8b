using System;

namespace Cross
{
	/// <summary>
	/// The game-server request under the name the Cross services hand to their callers.
	/// </summary>
	public class JsonOperation : global::JsonOperation
	{
		public JsonOperation(string url, Action<JsonOperation> success, params string[] nameValues)
			: base(url, success == null ? null : (Action<global::JsonOperation>)(jo => success((JsonOperation)jo)), null, null, nameValues) {}
	}
}
