/*
 * The part of SaveData that works with the rest of the game: the device id for the server
 * requests, the report of a dog obtained, and the skill texts in the player's language.
 */
using System;
using ObveZa.MonoBehaviour.WWW.Json;

public partial class SaveData
{
	private bool sendGetCatDataFlag;

	/// <summary>
	/// Gives the server requests a device id and a country from the first frame: the id the
	/// server gave, else the one kept apart from the save, else this device's own.
	/// </summary>
	partial void InitDeviceId()
	{
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = data.deviceId;
		}
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = oRMAccessDeviceId.GetDeviceId();
		}
		if (string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = Utility.DeviceId;
		}
		if (string.IsNullOrEmpty(Global.country)) {
			Global.country = Utility.CountryCode;
		}
	}

	/// <summary>
	/// Reports a dog or item that waits for the server (UseFlagType.Waiting). When the server
	/// takes it, it becomes owned (Get) and onDone gets its number; when the request fails, onDone
	/// gets -1. False while another report is on its way.
	/// </summary>
	public bool SendGetCatData(int catNo, int identityNo, int scale, ORMAccess.CategoryType category, Action<int> onDone = null)
	{
		if (sendGetCatDataFlag) {
			return false;
		}
		sendGetCatDataFlag = true;
		JsonManager.Create(URL.InsertUserItems,
			jo => {
				sendGetCatDataFlag = false;
				oRMAccess.UpdateDataItem(category, catNo, identityNo, ORMAccess.UseFlagType.Get);
				LoadUserCat();
				if (onDone != null) {
					onDone(catNo);
				}
			},
			jo => {
				sendGetCatDataFlag = false;
				if (onDone != null) {
					onDone(-1);
				}
			},
			null,
			"device_id", Global.deviceId,
			"item_category", ((int)category + 40).ToString(),
			"item_id", catNo.ToString(),
			"user_state01", identityNo.ToString(),
			"user_state02", scale.ToString(),
			"app_ver", "1"
		).Start();
		return true;
	}

	/// <summary>
	/// The skill text of a 0-based skill index in the player's language, or "".
	/// </summary>
	public string GetSkillDescription(int index)
	{
		if (index < 0 || index >= mst_skillList.Count) {
			return string.Empty;
		}
		return MainManager.Japanese(false) ? mst_skillList[index].description : mst_skillList[index].description_en;
	}
}
