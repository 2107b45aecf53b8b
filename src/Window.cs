using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The body of a result window: hidden by Init, shown by Open, which then runs openFinish and sends each message
/// of sendGameObjects.
/// </summary>
public class Window : MonoBehaviour
{
	[Serializable]
	public class SendGameObject : CountDown.SendObject
	{
	}

	public Action openFinish;
	public List<SendGameObject> sendGameObjects = new List<SendGameObject>();

	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
		if (openFinish != null)
			openFinish();
		for (int i = 0; i < sendGameObjects.Count; i++)
		{
			if (sendGameObjects[i].sendObject != null)
				sendGameObjects[i].sendObject.SendMessage(sendGameObjects[i].methodName, sendGameObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
		}
	}
}
