/*
 * Reveals one more object from faceList on every third click, in list order, until all of them are
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class TimerFace : MonoBehaviour {
	#region MEMBER
	public	List<GameObject> faceList;
	int count = 0;
	#endregion

	#region MonoBehaviourMethod

	void OnClick()
	{
		count++;
		
		if(count % 3 == 0 && faceList != null && count / 3 <= faceList.Count)
		{
			faceList[(count / 3) - 1].SetActive(true);
		}
	}
	#endregion
}
