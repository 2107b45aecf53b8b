// The name entry window (NameInputWindow): a title, a text field and an OK button that saves the name.
using UnityEngine;

public static class NameInputWindowBuilder
{
	/// A name entry window under parent: NAME (the popup, closed at first), NAME/Window/Title, NAME/Window/Input (the
	/// text field, for `type`), NAME/Window/OkButton; its NameInputWindow is on NAMEInput. catNameFlag: a dog's name;
	/// babyCatNameFlag: a newborn puppy's. Only OK leaves it.
	public static NameInputWindow Build(string name, GameObject parent, bool catNameFlag, bool babyCatNameFlag)
	{
		var nameInput = Make.Add<NameInputWindow>(name + "Input", parent);
		nameInput.catNameFlag = catNameFlag;
		nameInput.babyCatNameFlag = babyCatNameFlag;
		nameInput.window = Make.Window(name, parent);
		var body = nameInput.window.window;
		Object.Destroy(body.transform.Find("Close").gameObject);
		nameInput.titleText = Make.Label("Title", body);
		var input = Make.Add<UIInput>("Input", body);
		input.label = Make.Label("Text", input.gameObject);
		input.gameObject.AddComponent<BoxCollider>();
		nameInput.inputName = input;
		var ok = Make.Button("OkButton", body, "bt_ok");
		Make.Touch(ok, nameInput.gameObject, "SaveUserName");
		Make.Label("Label", ok, "OK");
		return nameInput;
	}
}
