/*
 * Fills each sprite slot from the shared static historyList, newest entry first, and hides any
 * slot that has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class HistoryWindow : MonoBehaviour
{
	public enum Roll
	{
		his_t, his_b, his_p
	}
	public static List<Roll> historyList = new List<Roll>();
	public List<UISprite> historyListSprite = new List<UISprite>();

	// Update is called once per frame
	void Update ()
	{
		for(int i = 0; i < historyListSprite.Count; i++)
		{
			if(historyList.Count - 1 < i)
			{
				historyListSprite[i].enabled = false;
			}
			else
			{
				historyListSprite[i].enabled = true;
				// Slot 0 shows the last entry, using the enum name such as "his_t" as the sprite
				// name.
				historyListSprite[i].spriteName = historyList[historyList.Count - 1 - i].ToString();
			}
		}
	}
}
