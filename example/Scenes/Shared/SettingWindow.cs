// The settings window (Setting): sound, notices, push tag, name display, the text and button languages, the privacy
// link, the name input and the contact ID; SettingButton opens it. It holds the device takeover (DeviceChangeCode).
using System.Collections.Generic;
using UnityEngine;

public static class SettingWindow
{
	/// <summary>
	/// Builds the Setting node with its window, the name input and the device takeover under it,
	/// and returns the Setting; nearly every button sends its method to this node.
	/// </summary>
	public static Setting Build(GameObject parent)
	{
		var root = Make.Node("Setting", parent);
		var setting = root.AddComponent<Setting>();
		// SettingButton goes under parent, outside the window, and sends Open with the menu_jp
		// sprite.
		Windows.Send("SettingButton", parent, root, "Open", null, "menu_jp");
		setting.Filter = Make.Node("Filter", root, false);
		setting.window = Make.Window("SettingWindow", root);
		var body = setting.window.window;
		// CloseBy swaps the first target of the window's Close button for Setting's own Close; it
		// needs Make.Window to have made a Close child with a TouchMessage, or Find returns null
		// and the call throws.
		Windows.CloseBy(setting.window, root, "Close");
		setting.settingLogo = Make.Sprite("Logo", body, "logo_30_jp");

		// Each Toggle returns the check mark; the BGM button's text sprite is kept by no field,
		// while the next ones are found again through Label.
		setting.SoundCheckSprite = Toggle("BgmButton", body, root, "ToggleMute", "logo_1_jp");
		setting.SECheckSprite = Toggle("SeButton", body, root, "ToggleMuteSE", "logo_13_jp");
		// Label must run after the Toggle of the same name, since it looks up the Label child that
		// Toggle made, e.g. SeButton/Label.
		setting.seLabel = Label(body, "SeButton");
		setting.lifeNotificationCheckSprite = Toggle("NotificationButton", body, root, "ToggleNotification", "logo_33_jp");
		setting.lifeNotificationLabel = Label(body, "NotificationButton");
		setting.babyNotificationCheckSprite = Toggle("BabyNotificationButton", body, root, "ToggleBabyNotification", "logo_34_jp");
		setting.babyNotificationLabel = Label(body, "BabyNotificationButton");
		setting.pushNotificationCheckSprite = Toggle("PushButton", body, root, "TogglePushNotification", "logo_36_jp");
		setting.pushNotificationLabel = Label(body, "PushButton");
		setting.nameDispCheckSprite = Toggle("NameDispButton", body, root, "ToggleNameDisp", "logo_37_jp");
		setting.catNameLabel = Label(body, "NameDispButton");

		setting.languageLabel = Make.Sprite("LanguageLabel", body, "logo_14_jp");
		// The two language rows each have a Jp and an En toggle with jp or en sprites: one pair
		// for text, one for buttons.
		setting.LanguageJpCheckSprite = Toggle("LanguageJpButton", body, root, "SetJpLanguage", "jp");
		setting.LanguageEnCheckSprite = Toggle("LanguageEnButton", body, root, "SetEnLanguage", "en");
		setting.buttonLanguageLabel = Make.Sprite("ButtonLanguageLabel", body, "logo_15_jp");
		setting.ButtonLanguageJpCheckSprite = Toggle("ButtonLanguageJpButton", body, root, "SetJpButtonLanguage", "jp");
		setting.ButtonLanguageEnCheckSprite = Toggle("ButtonLanguageEnButton", body, root, "SetEnButtonLanguage", "en");

		Windows.Send("PolicyButton", body, root, "OpenPlivacyPolicy", null, "logo_24_jp");
		setting.helpLabel = Make.Sprite("HelpLabel", body, "logo_40_jp");
		// NameInputButton sends OpenNameInputWindow to the Setting node; the window it opens is
		// built by NameInput under that node.
		var nameButton = Windows.Send("NameInputButton", body, root, "OpenNameInputWindow");
		setting.nameInputButtonLabel = Make.Label("Label", nameButton);
		setting.nameInputLabel = Make.Sprite("NameInputLabel", body, "logo_20_jp");
		setting.nameInputWindow = NameInput(root);

		Make.Set(setting, "desLabel", Make.Label("ContactLabel", body));
		Make.Set(setting, "contactIDLabel", Make.Label("ContactID", body));

		// DeviceChange runs first because the Issue and Enter buttons below send to its object,
		// not to the Setting node.
		var change = DeviceChange(root);
		setting.deviceChangeCodeTitleLabel = Make.Label("DeviceChangeTitle", body);
		setting.deviceChangeCodeDesLabel = Make.Label("DeviceChangeDescription", body);
		Windows.Send("IssueCodeButton", body, change.gameObject, "DeviceLoadChangeCode", null, "bt_issue_code");
		Windows.Send("EnterCodeButton", body, change.gameObject, "OpenChangeWindow", null, "bt_enter_code");
		return setting;
	}

	/// A button with its text sprite and its check mark; returns the check mark.
	static UISprite Toggle(string name, GameObject body, GameObject target, string methodName, string labelSprite)
	{
		// The button uses the check_box sprite; its Label and Check children carry the names that
		// Label looks for.
		var button = Windows.Send(name, body, target, methodName, null, "check_box");
		Make.Sprite("Label", button, labelSprite);
		return Make.Sprite("Check", button, "check");
	}

	static UISprite Label(GameObject body, string button)
	{
		// Finds by path under body, so the button must be a direct child of body.
		return body.transform.Find(button + "/Label").GetComponent<UISprite>();
	}

	/// The player's name input, opened by the settings.
	static NameInputWindow NameInput(GameObject parent)
	{
		// Unlike NameInputWindowBuilder.Build, this leaves the name flags unset, keeps the Close
		// button and adds no BoxCollider to the field.
		var nameInput = Make.Add<NameInputWindow>("NameInput", parent);
		nameInput.window = Make.Window("NameInputWindow", nameInput.gameObject);
		var body = nameInput.window.window;
		nameInput.titleText = Make.Label("Title", body);
		nameInput.inputName = Make.Add<UIInput>("NameField", body);
		nameInput.inputName.label = Make.Label("Label", nameInput.inputName.gameObject);
		Windows.Send("OkButton", body, nameInput.gameObject, "SaveUserName", null, "bt_ok");
		return nameInput;
	}

	/// The device takeover: one device issues a change code (shown with its invitation code in CodeWindow), another
	/// enters both in ChangeWindow.
	static DeviceChangeCode DeviceChange(GameObject parent)
	{
		// ChangeWindow and CodeWindow each add one label to both lists, so each list ends with two
		// labels, the ChangeWindow one first.
		var change = Make.Add<DeviceChangeCode>("DeviceChange", parent);
		var root = change.gameObject;
		change.changeDesLabelList = new List<UILabel>();
		change.invitaionDesLabelList = new List<UILabel>();

		change.changeWindow = Make.Window("ChangeWindow", root);
		var body = change.changeWindow.window;
		change.invitaionDesLabelList.Add(Make.Label("InvitationTitle", body));
		change.uiInputInvitationCode = Input("InvitationCode", body);
		change.exampleInvitationLabel = Make.Label("InvitationExample", body);
		change.changeDesLabelList.Add(Make.Label("ChangeTitle", body));
		change.uiInputChangeCode = Input("ChangeCode", body);
		change.exampleChangeLabel = Make.Label("ChangeExample", body);
		// Execute sends to the DeviceChange node, which holds both code inputs above.
		Windows.Send("ExecuteButton", body, root, "DeviceExecuteDeviceChange");

		change.codeWindow = Make.Window("CodeWindow", root);
		body = change.codeWindow.window;
		change.invitaionDesLabelList.Add(Make.Label("InvitationTitle", body));
		change.invitationCodeLabel = Make.Label("InvitationCode", body);
		change.changeDesLabelList.Add(Make.Label("ChangeTitle", body));
		change.changeCodeLabel = Make.Label("ChangeCode", body);
		change.expirationDateDesLabel = Make.Label("ExpirationTitle", body);
		change.expirationDateLabel = Make.Label("Expiration", body);

		change.errorWindow = Make.Window("ErrorWindow", root);
		change.errorLabel = Make.Label("Error", change.errorWindow.window);
		return change;
	}

	static UIInput Input(string name, GameObject parent)
	{
		// A text field whose Label child serves as its label.
		var input = Make.Add<UIInput>(name, parent);
		input.label = Make.Label("Label", input.gameObject);
		return input;
	}
}
