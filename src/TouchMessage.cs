using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button: a tap plays the touch sound, sends each message to its object, then loads nextSceneName through the
/// persistent loader. onClickFlag off makes the tap do nothing.
/// </summary>
public class TouchMessage : MonoBehaviour
{
	public bool onClickFlag = true;
	public string nextSceneName;
	public List<CountDown.SendObject> sendObjects = new List<CountDown.SendObject>();

	void OnClick()
	{
		if (!onClickFlag)
			return;
		if (MainManager.instance != null)
			MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
		for (int i = 0; i < sendObjects.Count; i++)
		{
			if (sendObjects[i].sendObject != null)
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
		}
		if (!string.IsNullOrEmpty(nextSceneName))
			SceneManager2.instance.Load(nextSceneName);
	}
}
