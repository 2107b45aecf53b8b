// Small parts of several scenes: the loading spinner (Loading), the banner ad (BannerObject), the tap animation of a
// button (ButtonTapAnimation) and the face that every third tap shows (TimerFace).
using System.Collections.Generic;
using UnityEngine;

public static class MinorParts
{
	/// The spinner that Loading.On shows over everything and Loading.Off hides.
	public static Loading BuildLoading(GameObject parent)
	{
		var loading = Make.Add<Loading>("LoadingSpinner", parent);
		var root = Make.Node("Spinner", loading.gameObject, false);
		Make.Set(loading, "root", root);
		Make.Set(loading, "panel", root.AddComponent<UIPanel>());
		Make.Set(loading, "loadingSprite", Make.Sprite("Sprite", root, "loading"));
		Make.Set(loading, "backgroundSprite", Make.Sprite("Background", root, "black"));
		return loading;
	}

	/// A banner ad at the bottom of the scene.
	public static BannerObject BuildBanner(GameObject parent)
	{
		var banner = Make.Add<Cross.Android.Ad.AdController>("Banner", parent);
		return banner.gameObject.AddComponent<BannerObject>();
	}

	/// The press animation of a button: held down it plays ButtonDownAnimation, let go (or dragged out) ButtonTapAnimation.
	public static ButtonTapAnimation AddTapAnimation(GameObject button)
	{
		var tap = button.AddComponent<ButtonTapAnimation>();
		Make.Set(tap, "anim", button.AddComponent<Animator>());
		Make.Set(tap, "tapAnim", AnimationAsset("ButtonTapAnimation"));
		Make.Set(tap, "downAnim", AnimationAsset("ButtonDownAnimation"));
		return tap;
	}

	static Animator AnimationAsset(string name)
	{
		var asset = Make.Add<Animator>(name);
		asset.runtimeAnimatorController = new RuntimeAnimatorController { name = name };
		Engine.Prefab(asset.gameObject);
		return asset;
	}

	/// A timer whose every third tap shows one more face.
	public static TimerFace BuildTimerFace(GameObject parent)
	{
		var timer = Make.Button("TimerFace", parent, "timer").AddComponent<TimerFace>();
		timer.faceList = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
			timer.faceList.Add(Make.Sprite("Face" + i, timer.gameObject, "face_" + i).gameObject);
		foreach (var face in timer.faceList)
			face.SetActive(false);
		return timer;
	}
}
