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
}
