/*
 * Builds requests for the game server's REST endpoints and starts each one at once through
 * JsonManager, returning the JsonOperation. Parameters go as a flat sequence of alternating name
 * and value strings, and numbers are turned into text first. The success, failure and finally
 * callbacks are handed straight to JsonManager.Create.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public static class Service
{
    /// <summary>
    /// Sends the player's whole progress record. Optional fields are left out rather than sent
    /// empty: user_name when it is null or empty, user_state08 when eventId is 0 or less, and
    /// icon_id or user_level when catId or bedId is 0 or less.
    /// </summary>
    public static JsonOperation UpdateUserStatus( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, 
		string	        appVer      , string deviceId   , string        country    ,string userName    ,
        int             stage       , double playTime   , int   eventstar  , int   star        , int     level      , int tapPoints   , int   eventId     , int diamondNum  , int coinNum,
        string          userAchieve , string userEvent  , string        userDifficult, string userItems, bool notificationFlag   , string comment     ,int catId, int bedId)
    {
        // Each key is added right before its value, because the list is flattened into one array
        // of alternating names and values.
        var parameter = new List<string>();
		parameter.Add("app_ver");parameter.Add(			                appVer);
		parameter.Add("device_id");parameter.Add(			                deviceId);
		parameter.Add("country_code");parameter.Add(			                country);
		if(!string.IsNullOrEmpty(userName)){parameter.Add("user_name");parameter.Add(			                userName);}
		parameter.Add("user_state01");parameter.Add(			                stage.ToString());
		// The int cast drops the fraction, so 12.9 is sent as "12".
		parameter.Add("user_state02");parameter.Add(			                ((int)playTime).ToString());
		parameter.Add("user_state03");parameter.Add(			                eventstar.ToString());
		parameter.Add("user_state04");parameter.Add(			                star.ToString());
		parameter.Add("user_state05");parameter.Add(			                level.ToString());
		// user_state06 is "1" only when the stored oldAppKey equals 2, and a missing key reads as
		// 0 and sends "0".
		var old = PlayerPrefs.GetInt("oldAppKey",0) == 2?"1":"0";
		parameter.Add("user_state06");parameter.Add(			                old);
		parameter.Add("user_state07");parameter.Add(			                tapPoints.ToString());
		if(eventId > 0){parameter.Add("user_state08");parameter.Add(			                eventId.ToString());}
		parameter.Add("user_state10");parameter.Add(			                diamondNum.ToString());
		parameter.Add("user_state11");parameter.Add(			                coinNum.ToString());
		parameter.Add("user_achieve");parameter.Add(			                userAchieve);
		parameter.Add("user_event");parameter.Add(			                userEvent);
		parameter.Add("user_difficult");parameter.Add(userDifficult);
		parameter.Add("user_items");parameter.Add(userItems);
		parameter.Add("push_flag");parameter.Add(notificationFlag ? "1" : "0");
		parameter.Add("comment");parameter.Add(comment);
		if(catId > 0){
			parameter.Add("icon_id");parameter.Add(catId.ToString());
		}
		if(bedId > 0){
			// bedId is sent under the name user_level, while the level argument goes as
			// user_state05.
			parameter.Add("user_level");parameter.Add(bedId.ToString());
		}
		var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/user/updateUserStatus", success, failure, @finally,  parameter.ToArray()); 
        // The returned operation has already been started.
        operation.Start();
        return operation;
    }
	//390 ユーザ状態取得(jewel12d)リクエスト
	public static JsonOperation LoadUserStatusJewel12( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, 
		string	        deviceId)
    {
        var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/user/loadUserStatusJewel12d", success, failure, @finally,
		                                   					 "device_id"        , deviceId                                                       ); 
        operation.Start();
        return operation;
    }
	
    /// <summary>
    /// Passes no callbacks to JsonManager.Create, so a caller can only act on the returned
    /// operation.
    /// </summary>
    public static JsonOperation InsertFacebook(		
			string facebookId,
			string requestId,
			int int01,
			int int02,
			int int03,
			int int04,
			int int05,
			string string01,
			string string02,
			string string03,
			string string04,
			string string05)
	{
        var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/facebook/insertFacebook",
		                                   					 "facebook_id"        , facebookId,
			"request_id"        ,  requestId,
			"int01"        , int01.ToString(),
			"int02"        , int02.ToString(),
			"int03"        , int03.ToString(),
			"int04"        , int04.ToString(),
			"int05"        , int05.ToString(),
			"string01"        , string01,
			"string02"        , string02,
			"string03"        , string03,
			"string04"        , string04,
			"string05"        , string05); 
        operation.Start();
        return operation;
	}

	/**
	 * Facebookを使用する場合、常に呼び出すこと
	 */
    public static JsonOperation UpdateFacebookUser()
	{
		// Sends the current FB.UserId with an empty request id and no callbacks.
		return UpdateFacebookUser(FB.UserId,string.Empty,null,null,null);
	}

    /**
     * Facebookを使用する場合、常に呼び出すこと
     */
    public static JsonOperation UpdateFacebookUser( string        facebookId,
		string        requestId        , Action<JsonOperation> success    , Action<JsonOperation> failure    , Action<JsonOperation> @finally)
    {
        var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/facebook/updateFacebookUser"  , success, failure, @finally,
		                                   "facebook_id"        , facebookId,
			"request_id"        , requestId); 
        operation.Start();
        return operation;
    }
	
	//501 デバイス変更用データ取得(rsp3)リクエスト
	public static JsonOperation DeviceLoadChangeCode( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, 
		string	        deviceId)
    {
        // Fetches the device-change data by device id alone, and the result arrives through the
        // callbacks.
        var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/device/loadChangeCode", success, failure, @finally,
		                                   					 "device_id"        , deviceId                                                       ); 
        operation.Start();
        return operation;
    }
	
	//502 デバイス変更、データ引継実行(rsp3)リクエスト
	public static JsonOperation DeviceExecuteDeviceChange( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, 
		string        deviceId, 
		string        invitationCode, 
		string        changeCode)
    {
        // Sends the device id together with the invitation code and the change code in a single
        // request.
        var operation = JsonManager.Create( 
            "https://api.service.example/HittingBall_2Web/rest/device/executeDeviceChange"   , success, failure, @finally, 
			"device_id"        ,  deviceId,
			"invitation_code"        ,  invitationCode,
			"change_code"        , changeCode); 
        operation.Start();
        return operation;
    }

	/// <summary>
	/// Posts to the same updateUserStatus endpoint as UpdateUserStatus, but with only device_id and
	/// delete_flg set to "0".
	/// </summary>
	public static JsonOperation UpdateUserStatusDeleteFlg( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, 
		string	        deviceId)
    {
        var operation = JsonManager.Create( "https://api.service.example/HittingBall_2Web/rest/user/updateUserStatus", success, failure, @finally,
		                                   					 "device_id"        , deviceId, "delete_flg", "0"); 
        operation.Start();
        return operation;
    }
}
