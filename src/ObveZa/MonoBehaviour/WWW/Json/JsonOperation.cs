using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One request to the game server: the name/value pairs are posted as a form through
/// UnityEngine.WWW, and on a later frame success or failure is called, then finally.
/// It stands in the global namespace so that files importing both Cross and
/// ObveZa.MonoBehaviour.WWW.Json see one JsonOperation; the two named ones derive from it.
/// </summary>
public class JsonOperation
{
	private string url;
	private string[] nameValues;
	private Action<JsonOperation> success;
	private Action<JsonOperation> failure;
	private Action<JsonOperation> @finally;
	private string error;
	private string text;

	public JsonOperation(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string[] nameValues)
	{
		this.url = url;
		this.success = success;
		this.failure = failure;
		this.@finally = @finally;
		this.nameValues = nameValues ?? new string[0];
	}

	public void Start()
	{
		var form = new UnityEngine.WWWForm();
		for (int i = 0; i + 1 < nameValues.Length; i += 2) {
			form.AddField(nameValues[i], nameValues[i + 1] ?? string.Empty);
		}
		ObveZa.MonoBehaviour.WWW.Json.JsonManager.Host.StartCoroutine(Wait(new UnityEngine.WWW(url, form)));
	}

	private IEnumerator Wait(UnityEngine.WWW www)
	{
		yield return www;
		error = www.error;
		text = www.text;
		if (string.IsNullOrEmpty(error)) {
			if (success != null) {
				success(this);
			}
		} else if (failure != null) {
			failure(this);
		}
		if (@finally != null) {
			@finally(this);
		}
	}

	/// <summary>
	/// Maps the body to T; null while there is no body, or when it is empty or not of that shape.
	/// </summary>
	public T GetJson<T>() where T : class
	{
		if (string.IsNullOrEmpty(text)) {
			return null;
		}
		try {
			return LitJson.JsonMapper.ToObject<T>(text);
		} catch (Exception) {
			return null;
		}
	}

	public void DebugLog()
	{
		Debug.Log("JsonOperation url=" + url + " params=" + string.Join(",", nameValues) + " error=" + error + " text=" + text);
	}
}

namespace ObveZa.MonoBehaviour.WWW.Json
{
	public class JsonOperation : global::JsonOperation
	{
		public JsonOperation(string url, Action<global::JsonOperation> success, Action<global::JsonOperation> failure, Action<global::JsonOperation> @finally, string[] nameValues)
			: base(url, success, failure, @finally, nameValues) {}
	}
}
