/*
 * Stands in for the ad network's exit dialog on Android: while it is active, the back key (Escape)
 * opens the scene's exit dialog (an object the scene holds, opened by its "Open"); with
 * openOnEnable it also opens the dialog when it becomes active (after an interstitial, say).
 */
using UnityEngine;

namespace Cross.Android.Ad
{
	public class AdExitDialog : MonoBehaviour
	{
		public GameObject dialog;
		public bool openOnEnable;

		private void OnEnable()
		{
			if (openOnEnable)
				Open();
		}

		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
				Open();
		}

		private void Open()
		{
			if (dialog == null)
				return;
			dialog.SetActive(true);
			dialog.SendMessage("Open", SendMessageOptions.DontRequireReceiver);
		}
	}
}
