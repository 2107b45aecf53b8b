// Pieces the shared windows are made of.
using UnityEngine;

public static class Windows
{
	/// A closed popup (Make.Window) whose text the code sets.
	public static MessageWindow Popup(string name, GameObject parent, string text = "")
	{
		var window = Make.Window(name, parent);
		window.textMesh = Make.Label("Text", window.window, text);
		return window;
	}

	/// A button whose tap sends methodName (with param) to target.
	public static GameObject Send(string name, GameObject parent, GameObject target, string methodName, string param = null, string spriteName = "button")
	{
		return Make.Touch(Make.Button(name, parent, spriteName), target, methodName, param).gameObject;
	}

	/// A button that opens a closed popup (it takes no message while closed: NGUI's UIButtonActivate shows it).
	public static GameObject Opener(string name, GameObject parent, MessageWindow window, string spriteName)
	{
		var button = Make.Button(name, parent, spriteName);
		button.AddComponent<UIButtonActivate>().target = window.gameObject;
		return button;
	}

	/// The popup's Close button sends methodName to target instead (the code's own close method).
	public static void CloseBy(MessageWindow window, GameObject target, string methodName)
	{
		var close = window.window.transform.Find("Close").GetComponent<TouchMessage>();
		close.sendObjects[0] = new CountDown.SendObject { sendObject = target, methodName = methodName };
	}
}
