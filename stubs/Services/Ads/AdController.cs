/*
 * Stands in for the native ad wrapper (Cross.Android.Ad.AdController, AdManager, Cross.AdSetting):
 * the ad network is always loaded, and every banner or interstitial reports itself shown to the
 * end (true) on a later frame.
 */
using System;
using UnityEngine;

namespace Cross
{
	/// <summary>The ad placement; the game adds an index to RewardInterstitial, so the order stays.</summary>
	public enum AdSetting
	{
		RewardInterstitial,
	}
}

namespace Cross.Android.Ad
{
	public static class AdManager
	{
		public static bool IsLoaded
		{
			get { return true; }
		}
	}

	public class AdController : MonoBehaviour
	{
		public Cross.AdSetting adSetting;

		public void Load()
		{
		}

		public void Play(Action<bool> result = null)
		{
			Show(result);
		}

		public void Show(Action<bool> result = null)
		{
			Debug.Log("Ad shown: " + adSetting);
			Device.Later(() =>
			{
				if (result != null)
					result(true);
			});
		}

		public void Close()
		{
		}
	}
}
