// Helpers for the scene builders: named objects, widgets and tappable buttons, as a scene holds them.
using UnityEngine;

public static class Make
{
	/// A new object at its parent's origin, as NGUI adds a child.
	public static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		var sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// A sprite that takes taps (NGUI sends OnPress and OnClick to an object with a collider).
	public static GameObject Button(string name, GameObject parent, string spriteName = "")
	{
		var button = Sprite(name, parent, spriteName).gameObject;
		button.AddComponent<BoxCollider>();
		return button;
	}

	/// A button whose TouchMessage sends the method (with its text parameter) to the target, and/or loads a scene.
	public static TouchMessage Touch(GameObject button, GameObject target, string methodName, string param = null, string nextSceneName = null)
	{
		var touch = button.GetComponent<TouchMessage>() ?? button.AddComponent<TouchMessage>();
		if (target != null)
			touch.sendObjects.Add(new CountDown.SendObject { sendObject = target, methodName = methodName, stringParam = param });
		if (nextSceneName != null)
			touch.nextSceneName = nextSceneName;
		return touch;
	}

	/// Sets a field that the scene holds but the class keeps private ([SerializeField]).
	public static void Set(object component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
			.SetValue(component, value);
	}

	/// A closed popup: the window (its content goes under .window) over a dark filter; a button named Close closes it.
	public static MessageWindow Window(string name, GameObject parent)
	{
		var go = Node(name, parent, false);
		var window = go.AddComponent<MessageWindow>();
		window.fillter = Sprite("Filter", go, "filter").gameObject;
		window.window = Node("Window", go);
		Touch(Button("Close", window.window, "bt_close"), go, "Close");
		return window;
	}
}
