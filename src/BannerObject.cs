/*
 * Counts the banner objects that have started and keeps the latest one's AdController in a static
 * field shared by all of them.
 */
using UnityEngine;

public class BannerObject : MonoBehaviour {
	
	public static int bannerviewCount;
	public static Cross.Android.Ad.AdController controller;
	// Use this for initialization
	void Start () {
		bannerviewCount++;
		controller = gameObject.GetComponent<Cross.Android.Ad.AdController>();
	}
}
