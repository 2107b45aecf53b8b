/*
 * Drives a device-transfer screen that both issues a takeover code for this device and redeems
 * codes from another device. Issuing first saves user status to the server, then requests a code
 * for Global.deviceId. On success it shows that code with the locally stored registered id and its
 * expiry. Redeeming sends the typed invitation and takeover codes and, on success, forces
 * MainManager to reload data. The load and execute flags block repeated requests until the chain's
 * success or failure callback clears them. All visible text is chosen as Japanese or English
 * through MainManager's language check.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

public class DeviceChangeCode : MonoBehaviour
{
    /// <summary>
    /// Shape of the code response; both string fields must be non-empty for the fetch to count as a
    /// success.
    /// </summary>
    public class ChangeCode
    {
        public string newDeviceChangeCode;
        public string expirationDatetime;
        public bool eof;
    }

    [SerializeField] public UIInput uiInputChangeCode;
    [SerializeField] public UIInput uiInputInvitationCode;
    [SerializeField] public MessageWindow changeWindow;
    [SerializeField] public MessageWindow codeWindow;
    [SerializeField] public MessageWindow errorWindow;
    [SerializeField] public UILabel changeCodeLabel;
    [SerializeField] public UILabel invitationCodeLabel;
    [SerializeField] public UILabel expirationDateLabel;
    [SerializeField] public UILabel errorLabel;
    [SerializeField] public List<UILabel> changeDesLabelList;
    [SerializeField] public List<UILabel> invitaionDesLabelList;
    [SerializeField] public UILabel exampleChangeLabel;
    [SerializeField] public UILabel exampleInvitationLabel;
    [SerializeField] public UILabel expirationDateDesLabel;

    /// <summary>
    /// Guards the save-then-fetch chain; set before the save request and reset by every callback
    /// that ends that chain.
    /// </summary>
    private bool load = false;
    /// <summary>
    /// Guards the redeem request; reset by both redeem callbacks.
    /// </summary>
    private bool execute = false;

    // Use this for initialization
    void Start()
    {
        // Labels are localized once here; a later language change does not update them.
        expirationDateDesLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "有効期限" : "Expiration date";

        for (int i = 0, j = changeDesLabelList.Count; i < j; i++)
        {
            changeDesLabelList[i].text = MainManager.instance.GetLanguageIsJapanese() ? "引き継ぎコード" : "Takeover code";
        }
        for (int i = 0, j = invitaionDesLabelList.Count; i < j; i++)
        {
            invitaionDesLabelList[i].text = MainManager.instance.GetLanguageIsJapanese() ? "招待コード" : "Invitation Code";
        }

        exampleChangeLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "例：123456789" : "e.g.：123456789";
        exampleInvitationLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "例：987654321" : "e.g.：987654321";
    }

    void OpenChangeWindow()
    {
        changeWindow.Open();
    }

    void OpenCodeWindow()
    {
        codeWindow.Open();
    }

    public void DeviceLoadChangeCode()
    {
        if (load)
            return;
        load = true;

        // The code request is sent only from the save success callback, so a failed save ends the
        // chain without asking for a code.
        MainManager.instance.SaveUserStatus(SaveUserStatusSuccess, SaveUserStatusFailure);
    }

    private void SaveUserStatusSuccess(JsonOperation jo)
    {
        MainManager.instance.SaveUserStatusFinish(jo);

        // Second step of the chain, sent after MainManager has processed the save result.
        Service.DeviceLoadChangeCode(DeviceLoadChangeCodeSuccess, DeviceLoadChangeCodeFailure, null, Global.deviceId);
    }

    private void SaveUserStatusFailure(JsonOperation jo)
    {
        MainManager.instance.SaveUserStatusFailure(jo);

        Debug.Log("セーブ失敗");
        load = false;
    }

    private void DeviceLoadChangeCodeSuccess(JsonOperation jo)
    {
        var obj = jo.GetJson<ChangeCode>();
        // A response missing either field is handed to the failure handler, which shows the error
        // window.
        if (obj != null && !string.IsNullOrEmpty(obj.newDeviceChangeCode) && !string.IsNullOrEmpty(obj.expirationDatetime))
        {
            Debug.Log("引き継ぎコード取得成功 = ");
            Debug.Log("引き継ぎコード = " + obj.newDeviceChangeCode);
            Debug.Log("有効期限 = " + obj.expirationDatetime);
            changeCodeLabel.text = obj.newDeviceChangeCode;
            // The invitation code shown comes from local save data, not from this response.
            invitationCodeLabel.text = SaveData.instance.data.resisteredId;
            expirationDateLabel.text = obj.expirationDatetime;

            codeWindow.Open();
        }
        else
        {
            DeviceLoadChangeCodeFailure(jo);
        }
        load = false;
    }

    private void DeviceLoadChangeCodeFailure(JsonOperation jo)
    {
        Debug.Log("引き継ぎコード取得失敗");
        errorLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "引き継ぎコード取得に失敗しました。" : "Code acquisition failure.";
        errorWindow.Open();
        load = false;
    }

    public void DeviceExecuteDeviceChange()
    {
        if (execute)
            return;

        // Both inputs must hold text; otherwise it returns silently and execute stays false, so
        // the user can retry.
        if (uiInputInvitationCode == null || string.IsNullOrEmpty(uiInputInvitationCode.text) || uiInputChangeCode == null || string.IsNullOrEmpty(uiInputChangeCode.text))
            return;

        execute = true;
        Service.DeviceExecuteDeviceChange(DeviceExecuteDeviceChangeSuccess, DeviceExecuteDeviceChangeFailure, null, Global.deviceId, uiInputInvitationCode.text, uiInputChangeCode.text);
    }

    /// <summary>
    /// Shape of the redeem response.
    /// </summary>
    public class IsComplete
    {
        public bool isComplete;
        public int errorCode;
        public bool eof;
    }

    private void DeviceExecuteDeviceChangeSuccess(JsonOperation jo)
    {
        var obj = jo.GetJson<IsComplete>();
        // Success needs isComplete true and an errorCode of 0 or below. For example, isComplete
        // true with errorCode 1 still falls through to the error branch.
        if (obj != null && obj.isComplete && obj.errorCode <= 0)
        {
            Debug.Log("き引継ぎ成功");
            MainManager.instance.LoadDataForcing();
        }
        else
        {
            Debug.Log("引き継ぎ失敗");
            // Only errorCode 2 gets the expired-code message. A null response maps to 0, so it
            // shows the invalid-code text like every other code.
            switch (obj != null ? obj.errorCode : 0)
            {
                case 2:
                    errorLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "期限の過ぎたコードです。" : "The code expired.";
                    break;
                default:
                    errorLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "無効なコードです。" : "Invalid code.";
                    break;
            }
            errorWindow.Open();
        }
        execute = false;
    }

    private void DeviceExecuteDeviceChangeFailure(JsonOperation jo)
    {
        Debug.Log("引き継ぎ失敗");
        // Transport-level failure gets its own message, distinct from the server's invalid or
        // expired replies.
        errorLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "引き継ぎに失敗しました。" : "Device change failure.";
        errorWindow.Open();
        execute = false;
    }
}
