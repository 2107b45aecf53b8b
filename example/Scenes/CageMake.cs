// Helpers of the dog house's builders: popups, buttons that send a message, fields a scene sets that code keeps private.
using System.Reflection;
using UnityEngine;

public static class CageMake
{
	/// A popup (MessageWindow) named name, closed at first: its body is name/Window, with a Text label.
	public static MessageWindow Window(string name, GameObject parent, out GameObject body)
	{
		var go = Make.Node(name, parent, false);
		var window = go.AddComponent<MessageWindow>();
		body = Make.Node("Window", go, false);
		window.window = body;
		window.textMesh = Make.Label("Text", body);
		return window;
	}

	/// A button that sends method (with param) to target when tapped; label, when given, shows on it.
	public static GameObject ButtonTo(string name, GameObject parent, GameObject target, string method, string label = null, string param = null)
	{
		var button = Make.Button(name, parent);
		var touch = button.AddComponent<TouchMessage>();
		touch.sendObjects.Add(new CountDown.SendObject { sendObject = target, methodName = method, stringParam = param });
		if (label != null)
			Make.Label("Label", button, label);
		return button;
	}

	/// Sets a field that the scene holds and the code keeps private ([SerializeField]).
	public static void Set(object target, string field, object value)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (info == null) continue;
			info.SetValue(target, value);
			return;
		}
		throw new System.MissingFieldException(target.GetType().Name, field);
	}
}
