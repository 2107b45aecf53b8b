/*
 * Drives a settings screen: each frame, Update copies saved flags (sound, sound effects, three
 * notification kinds, name display) onto check sprites and refreshes the contact ID label. The
 * toggle methods flip a flag in SaveData or PlayerPrefs and redraw their sprite at once. The
 * language setters write PlayerPrefs, retranslate sprites through MainManager, then rerun
 * InitSetting and their check sprites. InitSetting also lays out the rows in contentsList the
 * first time it runs, hiding some and restacking the rest. While settingLogoFade is true, every
 * sprite refresh returns early.
 */
using UnityEngine;
using System.Collections.Generic;

public class Setting : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the name display switch; when it is missing, the switch reads as on.
    /// </summary>
    private const string SettingNameDispKey = "SettingNameDispKey";

    public UISprite settingLogo;
    /// <summary>
    /// When true, every *SpriteUpdate method returns before touching its sprite, so check marks
    /// keep their current state.
    /// </summary>
    public bool settingLogoFade;

    public MessageWindow window;

    public GameObject Filter;

    //　ゲーム内ラベル切換
    public UISprite lifeNotificationLabel;
    public UISprite babyNotificationLabel;
    public UISprite pushNotificationLabel;
    public UISprite seLabel;
    public UISprite languageLabel;
    public UISprite buttonLanguageLabel;
    public UISprite nameInputLabel;
    public UILabel nameInputButtonLabel;

    public UISprite helpLabel;
    public UISprite catNameLabel;

    public NameInputWindow nameInputWindow;

    public UILabel deviceChangeCodeTitleLabel;
    public UILabel deviceChangeCodeDesLabel;


    /// <summary>
    /// Set on the first InitSetting call so row layout runs only once; later calls from the
    /// language setters refresh only the labels.
    /// </summary>
    private bool create;

    public UISprite SoundCheckSprite; //　MuteButton
    public UISprite SECheckSprite;
    public UISprite lifeNotificationCheckSprite;
    public UISprite babyNotificationCheckSprite;
    public UISprite pushNotificationCheckSprite;
    public UISprite nameDispCheckSprite;

    public UISprite LanguageJpCheckSprite;
    public UISprite LanguageEnCheckSprite;
    public UISprite ButtonLanguageJpCheckSprite;
    public UISprite ButtonLanguageEnCheckSprite;

    /// <summary>
    /// Rows of the settings list in top-to-bottom order; null entries are skipped by the layout
    /// code.
    /// </summary>
    public List<Contents> contentsList = new List<Contents>();

    [SerializeField]
    UILabel desLabel;
    [SerializeField]
    UILabel contactIDLabel;

    /// <summary>
    /// One settings row: col is the row object, and the flags decide whether InitSetting hides it.
    /// </summary>
    [System.Serializable]
    public class Contents
    {
        public GameObject col;

        public bool catOnly;

        public bool androidOnly;

        public bool delete;

        public Vector3 distance; //　１つ上のコンテンツからの距離
    }

    void Start()
    {
        InitSetting();
        InitLanguage();
        InitButtonLanguage();
    }

    /// <summary>
    /// The button label follows the button language (argument true), while the device change text
    /// follows the text language.
    /// </summary>
    private void InitSetting()
    {
        if (MainManager.instance.GetLanguageIsJapanese(true))
        {
            nameInputButtonLabel.text = "確認・変更";
        }
        else
        {
            nameInputButtonLabel.text = "Change";
        }

        InitChangeDeviceCodeText();

        if (create)
        {
            return;
        }

        create = true;
        bool android = false;
        bool delete = false;

        // Any row marked delete forces the relayout below even in cat mode.
        for (int i = 0; i < contentsList.Count; i++)
        {
            if (contentsList[i] == null)
            {
                continue;
            }
            if (contentsList[i].delete)
            {
                delete = true;
            }
        }

        //ネコモードが無効の時の削除処理
        if (!MainManager.instance.catFlag || android || delete)
        {
            // 距離の計算
            for (int i = contentsList.Count - 1; i > 0; i--)
            {
                if (contentsList[i] == null)
                {
                    continue;
                }
                if (contentsList[i - 1] != null)
                {
                    contentsList[i].distance = contentsList[i].col.transform.localPosition - contentsList[i - 1].col.transform.localPosition;
                }
            }

            // old holds the index of the last visible row; it starts at 0, so the first visible
            // row is placed where element 0 sits, which needs element 0 to be non-null.
            int old = 0;
            bool first = true;
            for (int i = 0, max = contentsList.Count; i < max; i++)
            {
                if (contentsList[i] == null)
                {
                    continue;
                }
                //　ネコ専門コンテンツでネコでなければ非表示
                if (contentsList[i].catOnly && !MainManager.instance.catFlag
                    || contentsList[i].androidOnly && android
                    || contentsList[i].delete)
                {
                    contentsList[i].col.SetActive(false);
                }
                else
                {
                    // Example: row 0 hidden, rows 1 and 2 visible. Row 1 moves to row 0's
                    // position, and row 2 goes to row 1's new position plus its own distance, so
                    // hidden rows leave no gaps.
                    if (first)
                    {
                        first = false;
                        contentsList[i].col.transform.localPosition = contentsList[old].col.transform.localPosition;  //　１番上の要素  											
                    }
                    else if (i != old && contentsList[old] != null)
                    {
                        contentsList[i].col.transform.localPosition = contentsList[old].col.transform.localPosition + contentsList[i].distance;
                    }
                    old = i;
                }
            }
        }
    }

    /// <summary>
    /// Polling each frame keeps the check sprites in line with flags changed anywhere else, at the
    /// cost of reading the flags every frame.
    /// </summary>
    void Update()
    {
        MuteButtonSpriteUpdate();
        MuteSEButtonSpriteUpdate();
        LifeNotificationSpriteUpdate();
        BabyNotificationSpriteUpdate();
        PushNotificationSpriteUpdate();
        NameDispSpriteUpdate();
        UpdateContactID();
    }

    /// <summary>
    /// The check sprite means sound is on, so it is shown when muteFlag is false; background music
    /// is started or stopped to match the new state.
    /// </summary>
    private void ToggleMute()
    {
        SaveData.instance.data.muteFlag = !SaveData.instance.data.muteFlag;
        MuteButtonSpriteUpdate();
        //　BGM
        if (!SaveData.instance.data.muteFlag)
        {
            MainManager.instance.bgm.Play();
        }
        else
        {
            MainManager.instance.bgm.Stop();
        }
    }

    private void MuteButtonSpriteUpdate()
    {
        if (settingLogoFade) { return; }

        if (!SaveData.instance.data.muteFlag)
        {
            // The activeSelf checks call SetActive only when the state actually differs.
            if (SoundCheckSprite.gameObject.activeSelf == false) { SoundCheckSprite.gameObject.SetActive(true); }
        }
        else if (SoundCheckSprite.gameObject.activeSelf == true) { SoundCheckSprite.gameObject.SetActive(false); }
    }

    /// <summary>
    /// Muting effects also stops every sound playing now; unmuting restarts nothing.
    /// </summary>
    private void ToggleMuteSE()
    {
        SaveData.instance.data.muteSEFlag = !SaveData.instance.data.muteSEFlag;
        MuteSEButtonSpriteUpdate();
        if (SaveData.instance.data.muteSEFlag)
        {
            MainManager.instance.StopSoundAll();
        }
    }

    private void MuteSEButtonSpriteUpdate()
    {
        if (settingLogoFade) { return; }

        if (!SaveData.instance.data.muteSEFlag)
        {
            if (SECheckSprite.gameObject.activeSelf == false) { SECheckSprite.gameObject.SetActive(true); }
        }
        else if (SECheckSprite.gameObject.activeSelf == true) { SECheckSprite.gameObject.SetActive(false); }
    }

    private void ToggleNotification()
    {
        SaveData.instance.data.notificationFlag = !SaveData.instance.data.notificationFlag;
        LifeNotificationSpriteUpdate();
    }

    /// <summary>
    /// This check is shown when notificationFlag is false, the reverse of the baby and push rows.
    /// </summary>
    private void LifeNotificationSpriteUpdate()
    {
        if (settingLogoFade) { return; }
        lifeNotificationCheckSprite.gameObject.SetActive(!SaveData.instance.data.notificationFlag);
    }

    private void ToggleBabyNotification()
    {
        SaveData.instance.data.babyNotificationFlag = !SaveData.instance.data.babyNotificationFlag;
        BabyNotificationSpriteUpdate();
    }

    private void BabyNotificationSpriteUpdate()
    {
        if (settingLogoFade) { return; }
        babyNotificationCheckSprite.gameObject.SetActive(SaveData.instance.data.babyNotificationFlag);
    }

    /// <summary>
    /// After the flag flips, GrowthPushComponent is told so the push side can pick up the new
    /// value.
    /// </summary>
    private void TogglePushNotification()
    {
        SaveData.instance.data.pushNotificationFlag = !SaveData.instance.data.pushNotificationFlag;
        PushNotificationSpriteUpdate();
        GrowthPushComponent.ChangeNotificationFlag();
    }

    private void PushNotificationSpriteUpdate()
    {
        if (settingLogoFade) { return; }
        pushNotificationCheckSprite.gameObject.SetActive(SaveData.instance.data.pushNotificationFlag);
    }

    /// <summary>
    /// Kept in PlayerPrefs rather than SaveData; stored as 1 or 0, and any other stored integer
    /// reads as false.
    /// </summary>
    public static bool SettingNameDispFlag
    {
        get
        {
            return 1 == PlayerPrefs.GetInt(SettingNameDispKey, 1);
        }
        set
        {
            PlayerPrefs.SetInt(SettingNameDispKey,value?1:0);
        }
    }

    private void ToggleNameDisp()
    {
        SettingNameDispFlag = !SettingNameDispFlag;
        NameDispSpriteUpdate();
    }

    private void NameDispSpriteUpdate()
    {
        if (settingLogoFade) { return; }
        nameDispCheckSprite.gameObject.SetActive(SettingNameDispFlag);
    }
        
    private void InitLanguage()
    {
        LanguageSpriteUpdate();
    }

    /// <summary>
    /// Does nothing if the text language is already Japanese. Order: save the choice, retranslate
    /// the sprites (false selects text language), refresh the labels through InitSetting, then move
    /// the check marks.
    /// </summary>
    private void SetJpLanguage()
    {
        if (MainManager.instance.GetLanguageIsJapanese(false))
        {
            return;
        }

        PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageJapanese);
        MainManager.instance.AllSpriteTranslationJapanese(false);
        InitSetting();
        LanguageSpriteUpdate();
    }

    /// <summary>
    /// Mirror of SetJpLanguage; returns early when the text language is already English.
    /// </summary>
    private void SetEnLanguage()
    {
        if (!MainManager.instance.GetLanguageIsJapanese(false))
        {
            return;
        }

        PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageEnglish);
        MainManager.instance.AllSpriteTranslationEnglish(false);
        InitSetting();
        LanguageSpriteUpdate();
    }

    private void LanguageSpriteUpdate()
    {
        if (settingLogoFade) { return; }

        if (MainManager.instance.GetLanguageIsJapanese(false))
        {
            if (!LanguageJpCheckSprite.gameObject.activeSelf) {  LanguageJpCheckSprite.gameObject.SetActive(true);  }
            if (LanguageEnCheckSprite.gameObject.activeSelf) {  LanguageEnCheckSprite.gameObject.SetActive(false);  }
        }
        else
        {
            if (LanguageJpCheckSprite.gameObject.activeSelf) { LanguageJpCheckSprite.gameObject.SetActive(false); }
            if (!LanguageEnCheckSprite.gameObject.activeSelf) { LanguageEnCheckSprite.gameObject.SetActive(true); }
        }
    }

    private void InitButtonLanguage()
    {
        ButtonLanguageSpriteUpdate();
    }

    /// <summary>
    /// The button language is separate from the text language: it uses settingButtonLanguageKey and
    /// passes true to MainManager.
    /// </summary>
    private void SetJpButtonLanguage()
    {
        if (MainManager.instance.GetLanguageIsJapanese(true))
        {
            return;
        }

        PlayerPrefs.SetInt(MainManager.settingButtonLanguageKey, MainManager.languageJapanese);
        MainManager.instance.AllSpriteTranslationJapanese(true);
        InitSetting();
        ButtonLanguageSpriteUpdate();
    }

    /// <summary>
    /// Mirror of SetJpButtonLanguage; returns early when buttons are already in English.
    /// </summary>
    private void SetEnButtonLanguage()
    {
        if (!MainManager.instance.GetLanguageIsJapanese(true))
        {
            return;
        }

        PlayerPrefs.SetInt(MainManager.settingButtonLanguageKey, MainManager.languageEnglish);
        MainManager.instance.AllSpriteTranslationEnglish(true);
        InitSetting();
        ButtonLanguageSpriteUpdate();
    }

    /// <summary>
    /// Exactly one of the two button language checks is shown, chosen by the button language
    /// setting.
    /// </summary>
    private void ButtonLanguageSpriteUpdate()
    {
        if (settingLogoFade) { return; }

        if (MainManager.instance.GetLanguageIsJapanese(true))
        {
            if (!ButtonLanguageJpCheckSprite.gameObject.activeSelf) { ButtonLanguageJpCheckSprite.gameObject.SetActive(true); }
            if (ButtonLanguageEnCheckSprite.gameObject.activeSelf) { ButtonLanguageEnCheckSprite.gameObject.SetActive(false); }
        }
        else
        {
            if (ButtonLanguageJpCheckSprite.gameObject.activeSelf) { ButtonLanguageJpCheckSprite.gameObject.SetActive(false); }
            if (!ButtonLanguageEnCheckSprite.gameObject.activeSelf) { ButtonLanguageEnCheckSprite.gameObject.SetActive(true); }
        }
    }

    /// <summary>
    /// Open and Close only set window.openFlag; the window acts on that flag itself.
    /// </summary>
    private void Open()
    {
        window.openFlag = true;
    }

    private void Close()
    {
        window.openFlag = false;
    }

    private void OpenPlivacyPolicy()
    {
        Application.OpenURL("http://policy-site.example/policy.html");
    }

    /// <summary>
    /// Uses the text language (argument false), so changing only the button language leaves this
    /// text as it is.
    /// </summary>
    private void InitChangeDeviceCodeText()
    {
        if (MainManager.instance.GetLanguageIsJapanese(false))
        {
            deviceChangeCodeTitleLabel.text = "データ引き継ぎ";
            deviceChangeCodeDesLabel.text = "機種変更を行う際に、ゲームデータを引き継いでプレイすることができます。";
        }
        else
        {
            deviceChangeCodeTitleLabel.text = "Game data at device change";
            deviceChangeCodeDesLabel.text = "Game data is preserved. User can continue playing after changing device model!";
        }
    }

    private void OpenNameInputWindow()
    {
        nameInputWindow.Open();
    }

    /// <summary>
    /// Runs every frame and checks each link in the chain for null, so it is harmless before save
    /// data loads. desLabel changes only when an ID exists; without one, only the ID text is
    /// cleared.
    /// </summary>
    private void UpdateContactID()
    {
        if (SaveData.instance != null && SaveData.instance.data != null && !string.IsNullOrEmpty(SaveData.instance.data.resisteredId))
        {
            contactIDLabel.text = SaveData.instance.data.resisteredId;
            desLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "・ お問い合わせID" : "・ Contact ID";
        }
        else
        {
            contactIDLabel.text = string.Empty;
        }
    }
}
