/*
 * Specializes the LINE send-message button. It is deactivated for non-Japanese language, and a
 * click shows an error when the LINE app is absent; otherwise the click goes to the base button.
 * LineResult, when invoked, reports the send to LineService with the device id and type.
 * LineSuccess then grants the type's incentive if the returned count lies between 1 and limit.
 * Every entry point returns early outside play mode.
 */
using UnityEngine;

public class LineSendMessageButtonCustom : Cross.Android.LineSendMessageButton
{
    /// <summary>
    /// Upper bound for rewarded counts. With the default 0, the range 1..0 is empty, so no
    /// incentive is ever given.
    /// </summary>
    [SerializeField]
    private int limit = 0;
    [SerializeField]
    private int type = 0;
    public UILabel buttonLabel = null;
    public MessageWindow errorWindow = null;
    public UILabel errorLabel = null;

    private void Start()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if(!MainManager.instance.GetLanguageIsJapanese())
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // Relabels on every frame.
        buttonLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "トーク" : "Talk";
    }

    private void OnClick()
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if (!Cross.Android.LineManager.IsExistApplication)
        {
            errorLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "インストールしてないよ！" : "Not installed!";
            errorWindow.openFlag = true;
            return;
        }

        base.OnClick();
    }

    private void LineResult(string result)
    {
        Cross.LineService.SendMessage(
            Global.deviceId,
            type,
            LineSuccess
        );
    }

    private void LineSuccess(Cross.JsonOperation jo)
    {
        if(jo == null)
        {
            return;
        }

        var json = jo.GetJson<Cross.UtilityJsonObject>();
        if(json == null)
        {
            return;
        }

        
        // With limit 3, counts 1, 2 and 3 are rewarded, while 0 and 4 are not.
        if(json.count <= limit && json.count >= 1)
        {
            PresentIncentive();
        }
    }

    private void PresentIncentive()
    {
        // Only type 0 has an incentive, one chance point saved immediately; other types grant
        // nothing.
        switch(type)
        {
            case 0:
                SaveData.instance.data.chancePoint++;
                SaveData.instance.Save();
                break;
        }
    }
}
