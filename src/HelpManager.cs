using UnityEngine;

/// <summary>
/// The dog house's manual (the paper read on the first visit). OpenHelp shows it; closing it sets
/// HelpFlag, kept in PlayerPrefs, and calls endCallMethod (the house's EndPaper).
/// </summary>
public class HelpManager : MonoBehaviour
{
	private const string HelpFlagKey = "HelpFlagKey";

	//!< 説明書ウィンドウ
	public MessageWindow helpWindow;
	//!< 読み終わったときに呼ぶメソッド
	public Cross.CallMethod endCallMethod;

	/// <summary>
	/// The manual has been read once.
	/// </summary>
	public bool HelpFlag
	{
		get {
			return PlayerPrefs.GetInt(HelpFlagKey, 0) == 1;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt(HelpFlagKey, 1);
			}
		}
	}

	public void OpenHelp()
	{
		helpWindow.Open();
	}

	/// <summary>
	/// The manual's close button.
	/// </summary>
	private void CloseHelp()
	{
		helpWindow.Close();
		HelpFlag = true;
		endCallMethod.Send();
	}
}
