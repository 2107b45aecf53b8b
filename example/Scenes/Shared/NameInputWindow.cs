// The name entry window (NameInputWindow): a title, a text field and an OK button that saves the name.
using UnityEngine;

public static class NameInputWindowBuilder
{
	/// A name entry window under parent: NAME (the popup, closed at first), NAME/Window/Title, NAME/Window/Input (the
	/// text field, for `type`), NAME/Window/OkButton; its NameInputWindow is on NAMEInput. catNameFlag: a dog's name;
	/// babyCatNameFlag: a newborn puppy's.
	public static NameInputWindow Build(string name, GameObject parent, bool catNameFlag, bool babyCatNameFlag)
	{
		var component = Make.Add<NameInputWindow>(name + "Input", parent);
		component.catNameFlag = catNameFlag;
		component.babyCatNameFlag = babyCatNameFlag;
		component.window = CageMake.Window(name, parent, out GameObject body);
		component.titleText = Make.Label("Title", body);
		var input = Make.Add<UIInput>("Input", body);
		input.label = Make.Label("Text", input.gameObject);
		input.gameObject.AddComponent<BoxCollider>();
		component.inputName = input;
		CageMake.ButtonTo("OkButton", body, component.gameObject, "SaveUserName", "OK");
		return component;
	}
}
