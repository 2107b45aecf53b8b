/*
 * The stages that players have posted, as the server lists them (newest first): one UserStage for
 * each, copied from the base item of the list, drawn from its stage text. Its Play opens the ready
 * window for that stage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class UserStageList : MonoBehaviour
{
	[Serializable]
	public class PostingStage
	{
		public int psId;
		public string user_name;
		public string stage_data;
	}

	[Serializable]
	public class PostingStageList
	{
		public List<PostingStage> list;
	}

	public UserStage userStageBase;
	public float offsetY = 200f;

	void Start()
	{
		JsonOperation json = JsonManager.Create(URL.LosdPostingStageList, LoadSuccess, null, null, "device_id", Global.deviceId);
		json.Start();
	}

	private void LoadSuccess(JsonOperation jo)
	{
		PostingStageList response = jo.GetJson<PostingStageList>();
		if (response == null || response.list == null) {
			return;
		}
		for (int i = 0; i < response.list.Count; i++) {
			UserStage userStage = (UserStage)Instantiate(userStageBase);
			userStage.name = "UserStage" + (i + 1);
			userStage.transform.parent = transform;
			userStage.transform.localPosition = userStageBase.transform.localPosition + Vector3.down * offsetY * i;
			userStage.id = response.list[i].psId;
			userStage.userName = response.list[i].user_name;
			userStage.data = response.list[i].stage_data;
			userStage.Init();
		}
	}
}
