/*
 * Picks the two cloud sprites for the stage select screen from the current world mode: Normal uses
 * the base names, Difficult the _2 variants, and every other mode the _3 variants.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class StageSelectObjects : MonoBehaviour {

	public UISprite cloud1 = null;
	public UISprite cloud2 = null;

	public List<UISprite> birds = new List<UISprite>();
	public List<Vector3> birdMoves = new List<Vector3>();

	void Start()
	{
		switch ( WorldManager.worldMode ) {
			case WorldManager.Mode.Normal:
				cloud1.spriteName = "object_1";
				cloud2.spriteName = "object_2";
				break;
			case WorldManager.Mode.Difficult:
				cloud1.spriteName = "object_1_2";
				cloud2.spriteName = "object_2_2";
				break;
			default:
				cloud1.spriteName = "object_1_3";
				cloud2.spriteName = "object_2_3";
				break;
		}
	}

	private bool lateInitFinish = false;
	
	void Update()
	{
		if (lateInitFinish == false) {
			lateInitFinish = true;
		}
	}

	void InitFriendIcons()
	{

	}

}
