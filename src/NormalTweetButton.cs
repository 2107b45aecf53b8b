/*
 * Shares a preset or player-edited message to Twitter or LINE when this object is clicked, and
 * shows an error window if the chosen app is not installed. When InputFlag is set, Start copies
 * the preset text into the input and the label, and the label text is what gets sent. The success
 * callback is passed by name as a string, so TweetSuccses must keep that exact name.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalTweetButton : MonoBehaviour
{
	public UILabel textLabel;
	public UIInput input;
	public string text;
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	public GameObject target;
	public string methodName;
	public bool twitterOnly;
	public bool InputFlag = true;
	public List<UISprite> socialIconList = new List<UISprite>();
	
	void Start ()
	{
		if (InputFlag)
		{
			input.value = text;
			textLabel.text = text;
		}
	}
	
	protected void OnClick ()
	{
		if (!Application.isPlaying)
			return;
		
		// Twitter is used whenever the LINE result flag is off, or when twitterOnly forces it.
		bool useTwitter = !DiamondShop.ResultSocialLineFlag || twitterOnly;
		bool installed = useTwitter ? Cross.Android.TwitterManager.IsExistApplication : Cross.Android.LineManager.IsExistApplication;
		if (!installed)
		{
			errorLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "インストールしてないよ！" : "Not installed!";
			errorWindow.openFlag = true;
			return;
		}
		
		string message = InputFlag ? textLabel.text : text;
		if (useTwitter)
			Cross.Android.TwitterManager.Tweet(message, gameObject, "TweetSuccses");
		else
			Cross.Android.LineManager.SendMessage(message, gameObject, "TweetSuccses");
	}
	
	private void TweetSuccses ()
	{
		if (target != null && methodName != string.Empty)
			target.SendMessage(methodName);
	}
}
