/*
 * Maps a one-based cat number to its atlas, eight cats per atlas, falling back to the first atlas
 * when out of range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CatAtlasList : MonoBehaviour {

	const int AtlasInCatNum = 8;

	public UIAtlas shopAtlas;
	public UISprite normalSprite;
	public List<UIAtlas> catAtlasList = new List<UIAtlas> ();

	public UIAtlas GetAtlas(int catNo) {

		if (catAtlasList == null || catAtlasList.Count <= 0) {
			return null;
		}

		catNo--;
		// Cats 1 to 8 give index 0, and cat 9 gives (9-1)/8 = 1.
		catNo /= CatAtlasList.AtlasInCatNum;

		if (catNo < 0 || catNo >= catAtlasList.Count) {
			return catAtlasList[0];
		}

		return catAtlasList[catNo];
	}
}
