/*
 * Shows a one-time Android alert asking the player to sign in to Google Play Games, in Japanese or
 * English depending on Utility.Japanese. The answer is stored in PlayerPrefs: 1 after a login
 * attempt or an existing login, -1 after declining, and 0 while unasked. The static init flag lets
 * only the first instance in the process show the dialog, and later instances destroy themselves.
 */
using UnityEngine;

public class GooglePlayGamesLoginDialog : MonoBehaviour
{
	[SerializeField]
	private Cross.Android.AlertDialog.Paramater googlePlayGameLoginDialogJp;
	[SerializeField]
	private Cross.Android.AlertDialog.Paramater googlePlayGameLoginDialogUs;

	private static bool init = true;

	private static System.Action<bool> tk;

	private void Start()
	{
		if (Cross.GooglePlayGamesManager.IsLoggedIn)
		{
			// An existing login is recorded so that the prompt never appears again.
			PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 1);
			PlayerPrefs.Save();
		}

		if (init)
		{
			init = false;

			if (!Cross.GooglePlayGamesManager.IsLoggedIn && PlayerPrefs.GetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 0) == 0)
			{
				if (Utility.Japanese)
				{
					Cross.Android.AlertDialog.Show(googlePlayGameLoginDialogJp);
				}
				else
				{
					Cross.Android.AlertDialog.Show(googlePlayGameLoginDialogUs);
				}
			}
		}
		else
		{
			Cross.GameObjectCustom.Destroy(this.gameObject);
		}
	}

	private void Positive(string value)
	{
		Loading.On();
		Cross.GooglePlayGamesManager.Login(delegate(bool result)
		{
			// The key is set to 1 whether or not the login succeeded, so the prompt is not shown
			// again either way.
			Cross.GooglePlayGamesInitialize.UpdateStatus();

			PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", 1);
			PlayerPrefs.Save();

			Loading.Off();
		});
	}
	
	private void Neutral(string value)
	{
	}
	
	private void Negative(string value)
	{
		// A value of -1 is non-zero, which suppresses the prompt in later sessions.
		PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey", -1);
		PlayerPrefs.Save();
	}
}
