/*
 * Hides its own GameObject once Google Play Games reports a login, found either by the per-frame
 * check or by the login callback. The login flag blocks a second request while one is pending.
 */
using UnityEngine;

namespace Cross
{
	public class GooglePlayGamesLoginButton : MonoBehaviour
	{
		private bool login = false;

		private void Update()
		{
			if (GooglePlayGamesManager.IsLoggedIn)
			{
				this.gameObject.SetActive(false);
			}
		}

		private void OnClick()
		{
			Login();
		}

		private void Login()
		{
			if (this.login)
				return;

			this.login = true;
			GooglePlayGamesManager.Login(Callback);
		}

		private void Callback(bool result)
		{
			this.login = false;
			if (result)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
