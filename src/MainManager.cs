/*
 * Acts as the game-wide hub that plays music and sound effects, regenerates chance points over
 * time, tracks play time, syncs the player's save with the server and drives the incentive dialog,
 * notification, language and ad features. Awake claims the static instance. Start then runs a
 * fixed chain of Init calls, Update advances the per-frame timers, and OnApplicationPause saves
 * and uploads on pause and catches timers up on resume. Server sync runs in two phases: while
 * LoadUserStatusFirst is true, the server copy is pulled and merged into SaveData by
 * LoadUserStatusSuccess, then InitData clears the flag and uploads. After that, SaveUserStatus
 * uploads and SaveUserStatusFinish reconciles the device identity. Most state lives in
 * SaveData.instance and PlayerPrefs, and the private save and overwrite fields carry state between
 * the merge methods.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour;
using ObveZa.MonoBehaviour.WWW;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// Other scripts reach this component through the static instance. A second copy created later
/// destroys itself in InitInstance, so only the first one stays live.
/// </summary>
public class MainManager : MonoBehaviour {

	//------------------------------------
	//					Values
	//------------------------------------
	public enum BgmType
	{
		/// <summary>
		/// The numeric value of each entry is used as an index into bgmList, so the inspector list
		/// must keep this order.
		/// </summary>
		BgmMap,
		BgmGame,
		BgmNewGame,
	}

	/// <summary>
	/// Each value indexes soundList. Max is the count that StopSoundAll loops to, so new sounds
	/// must be added before Max.
	/// </summary>
	public enum SoundType
	{
		HeatSound,
		Star,
		TouchSound,
		StageClear,
		GameOver,
		GetDiamond,
		BuyItem,
		StageOpen,
		StageLockOpen,
		Dialog,
		BookFlip,
		GetExp,
		LevelUp,
		RestTouchBonus,
		CardEnter,
		CardTurn,
		Roll,
		MAXBet,
		Bet,
		NextButton,
		PowerUp,
		SE1,
		SE2,
		Max
    }
    /// <summary>
    /// These values are sent as disp_type and also index incentiveMessageEndFlags, which has four
    /// slots, matching Max = 4. Adding a type means growing that array.
    /// </summary>
    public enum IncentiveParamsType
    {
        TitleRate,
        StageStartRate,
        StageResultRate,
        TitleVerCheck,
        Max
    }

    public enum MixCatNum
    {
        Good = 1
    }

    public enum CatStatusType
    {
        Name,
        Stroke,
        Eat,
        Max
    }


    /// <summary>
    /// Filled either from the existsUser reply or from the cached OldAppflag preference. It stays
    /// false until one of them supplies a value.
    /// </summary>
    public static bool oldappflag = false;

    /// <summary>
    /// Optional reference; Start initializes it only when it is assigned.
    /// </summary>
    [SerializeField] protected Cross.FacebookManager facebookManager;
    
    //===============================================

    private const string loadUserStatusJewel12Key = "LoadUserStatusJewel12Key";
	private const long PlayNowTime = 259200000;//日本時間で日付が変わるまであと3日
	private const long MorePlayNowTime = 604800000;//PlayNowTimeから1週間後
    /// <summary>
    /// Seconds the waiting overlay stays up before UpdateDisplayFillter hides it on its own.
    /// </summary>
    private const float DisplayFillterTime = 3f;

	//------------------------------------
	//					Fields
	//------------------------------------
	public AudioSource bgm;
    /// <summary>
    /// Gates restoring cats and furniture from the server, and deleting local user items when a
    /// forced overwrite runs.
    /// </summary>
    public bool catFlag = true;
    public CatAtlasList catAtlasList;
    public GameObject tapJoyMessageObject;
	public MessageWindow tapJoyMessageWindow;
	public UILabel tapJoyMessageWindowTitle;
    //=================================================
    private bool appEnd = false;
	/// <summary>
	/// Raised while server data is merged. When it is still true at the end of the merge, the level
	/// is recomputed from stars and SaveData is persisted.
	/// </summary>
	private bool save = false;
	/// <summary>
	/// Set by LoadDataForcing. The next load success wipes local stage and item data before
	/// merging, then clears the server delete flag instead of calling InitData directly.
	/// </summary>
	private bool overwrite = false;
	//===============================================
	public List<AudioSource> bgmList = new List<AudioSource>();
	public List<AudioSource> soundList = new List<AudioSource>();
	/// <summary>
	/// Row index equals the language constant: row 0 (languageJapanese) holds Japanese sprite names
	/// and row 1 (languageEnglish) holds the English ones. Columns pair the same sprite across
	/// languages.
	/// </summary>
	private string[,] spriteTable = new string[,] {{"logo_30_jp", "title_logo_jp"},
																	{"logo_30", "title_logo"}};
	/// <summary>
	/// Same layout as spriteTable, but for button sprites. ChangeSprite uses it when buttonFlag is
	/// true.
	/// </summary>
	private string[,] spriteButtonTable = new string[,] {{"achieve_jp", "event_jp", "event_explanation_jp", "event_present_jp", "event_ranking_jp", "go_home_jp", "go_out_jp", "logo_1_jp", "logo_3_jp", "logo_4_jp", "logo_13_jp", "logo_14_jp", "logo_15_jp", "logo_20_jp", "logo_24_jp", "logo_32_jp", "logo_33_jp", "logo_34_jp", "logo_36_jp", "logo_37_jp", "logo_40_jp", "menu_jp", "shop_jp", "achieve_jp", "goods_shop_jp", "bt_visit_jp", "dog_ranking_jp"},
																	{"achieve", "event", "event_explanation", "event_present", "event_ranking", "go_home", "go_out", "logo_1", "logo_3", "logo_4", "logo_13", "logo_14", "logo_15", "logo_20", "logo_24", "logo_32", "logo_33", "logo_34", "logo_36", "logo_37", "logo_40", "menu", "shop", "achieve", "goods_shop", "bt_visit", "dog_ranking"}};

    /// <summary>
    /// The text/logo language and the button language are stored under separate keys, so they can
    /// differ.
    /// </summary>
    public static readonly string settingLanguageKey = "Setting_Language_Key";
    public static readonly string settingButtonLanguageKey = "Setting_Language_Button_Key";
    public static readonly string BackGroundKey = "Setting_Background_Key";
    public static readonly int backGround1 = 0;
    public static readonly int backGround2 = 1;
    public static readonly int languageJapanese = 0;
    public static readonly int languageEnglish = 1;
    /// <summary>
    /// One-shot per session: the score is posted on the first frame FB.IsLoggedIn is true, then
    /// never again until restart.
    /// </summary>
    private bool facebookInit = true;
    public static bool sendTimePlayUnlockFlag = false;
    public TouchMessage positiveMessage;
    public TouchMessage positiveMessageVerCheck;
    /// <summary>
    /// PlayerPrefs key holding the first BGM volume seen. The half and normal volume methods scale
    /// from this baseline rather than from the current volume.
    /// </summary>
    private string BGMVolumeSaveKeys = "BGMVolumeSaveKeys";
    //ランダム広告終了チェック用
    public Cross.Android.Ad.AdController referrerInterstitial;
    /// <summary>
    /// Raised when the referrer interstitial starts. ReferrerInterstitialResult clears it again if
    /// the ad fails.
    /// </summary>
    public bool adReferrerFlag = false;
    public bool backbuttonAdFlag = false;

    [SerializeField] private GameObject displayFillter;
    private float displayFillterTimer;

    [SerializeField] private Cross.Android.Ad.AdController specialAd;
    /// <summary>
    /// Request flag set by PlaySpecialAd. UpdateSpecialAd consumes it once the ad manager reports
    /// loaded, so a request made before loading is deferred, not lost.
    /// </summary>
    private bool specialAdPlay;

    /// <summary>
    /// One flag per IncentiveParamsType value. Once a display type has been requested, later
    /// requests for it in this session return early.
    /// </summary>
    private bool[] incentiveMessageEndFlags = new bool[4];

    /// <summary>
    /// When true, the next SaveUserStatus sends a caged cat id and a bed id, and
    /// UpdateUserOuchiInfo uploads furniture data; the upload then resets it to false.
    /// </summary>
    public bool updateUserOuchiInfo = false;

    public FacebookInviteManager facebookInviteManager;

    public UnityAdsManager unityAdsManager;
    /// <summary>
    /// Index 0 is the Japanese energy-recovered message and index 1 the English one.
    /// SetNotification picks between them by WorldManager.PushParamIndex and the text language.
    /// </summary>
    private readonly Cross.Android.Notification.Parameter[] Parameters = new Cross.Android.Notification.Parameter[] {
        new Cross.Android.Notification.Parameter(0, "エナジーが全回復したよ！", "HittingBall", "エナジーが全回復したよブロックを壊しに行こう！", 0),
        new Cross.Android.Notification.Parameter(0, "Enargy was all recovered.", "HittingBall", "Enargy was all recovered.", 0),
    };
    //────────────────────────────────────────────



    public static MainManager instance { get; private set; }

	//------------------------------------
	//				Life cycle
	//------------------------------------
	private void Awake() {
		// Awake runs before any Start, so instance is set before Start's init chain and other
		// scripts read MainManager.instance.
		InitInstance();
	}

	// Use this for initialization
	private void Start () {
        // The order matters. Chance points and play time are restored before status is uploaded,
        // and InitInformationDailog records the button positions before the first incentive reply
        // can move the buttons.
        InitBGM();
		InitChancePoint();
		InitPlayTime();
		InitUserStatus();
		InitAdvertisement();
		InitInformationDailog();
        // Requests the version-check dialog first. If it is not shown, CheckLatestVersion falls
        // back to requesting the TitleRate dialog.
        OpenInformationDialog((int)IncentiveParamsType.TitleVerCheck);
        InitFirstLogin();
		InitUserLogin();
		InitStagePlayLockTimer();
		if(facebookManager != null) {
			facebookManager.Initialize();
		}
		InitNotification();

        // 5がつ
        DiamondShop.LoadProductInfo();

        // 29.09 random ad
        InitReferrerAd();

        // Runs last and independently; its server reply only touches oldappflag and the OldAppflag
        // preference.
        InitOldappflag();
    }

    private void InitOldappflag()
    {
        // Preference value 0 means unknown, 1 means the user existed and 2 means they did not. The
        // server is asked only while the value is 0.
        if (PlayerPrefs.GetInt("OldAppflag", 0) == 0)
        {
            JsonOperation jsonObj = JsonManager.Create("https://app4.game-api.example:8080/b/rest/user/existUserStatus", ExistStatusFinish, ExistStatusFailure, null,
                "device_id", Global.deviceId);
            jsonObj.Start();
        }
        else
        {
            // Only 1 maps to true; a stored 2 gives false without a server call.
            oldappflag = PlayerPrefs.GetInt("OldAppflag", 0) == 1 ? true : false;
        }
    }

    private void ExistStatusFinish(JsonOperation jo)
    {
        // A null reply leaves the preference at 0, so the existence check is sent again on the
        // next launch.
        if (jo.GetJson<ExistUser>() != null)
        {
            oldappflag = jo.GetJson<ExistUser>().existUser;
            PlayerPrefs.SetInt("OldAppflag", oldappflag ? 1 : 2);
        }
    }

    /// <summary>
    /// Failure also leaves the preference at 0, which makes the next launch retry the check.
    /// </summary>
    private void ExistStatusFailure(JsonOperation jo)
    {
        //ユーザー存在チェックができない時の対応
    }
	
	/// <summary>
	/// Per-frame ticks: play time, chance-point regeneration, the delayed dialog open, the overlay
	/// timeout and the deferred special ad.
	/// </summary>
	private void Update () {
		UpdatePlayTime();
		UpdateChancePoint();
		UpdateInformationDialog();
		UpdateStagePlayLockTimer();
        UpdateDisplayFillter();
        UpdateSpecialAd();
        if (FB.IsLoggedIn && facebookInit) {
            facebookInit = false;
            // Posts the number of entries in stageStars (stages with a record), not the total of
            // their star values.
            Cross.FacebookManager.PostScore(SaveData.instance.data.stageStars.Count);
        }
        UpdateUnityAdsManager();
	}

	private void LateUpdate() {
	}

	private void FixedUpdate() {
	}

	private void OnDestroy() {
	}

	private void OnEnable() {
	}

	private void OnDisable() {
	}

	private void OnApplicationPause(bool pause) {
		// Pausing persists the session length and logout time, uploads status, then schedules
		// notifications based on the current chance points and timers.
		if(pause) {
			SaveUserLogin();
			SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
			SetNotification();
        } else {
			// SaveUserLogin already counted time up to the pause. Moving startTime to now keeps
			// the paused span out of the next playTime addition.
			startTime = (int)Time.realtimeSinceStartup;
			InitPlayTime();
			// Re-running the init step applies the time spent away (from logoutTime) to the chance
			// timer, cats and skill cooldowns. InitNotification then cancels what was scheduled on
			// pause.
			InitChancePoint();
            InitNotification();
            TapjoyPlugin.GetTapPoints();
		}
	}
	
	private void OnApplicationFocus(bool focus)
	{
	}
	
	private void OnApplicationQuit() {
	}

	private void InitInstance() {
		if(instance != null) {
			// Destroy takes effect at the end of the frame, so the duplicate is deactivated first
			// to keep it from running this frame.
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	private void InitBGM()
	{
        SetBGM(BgmType.BgmMap);
	}

	public void SetBGM(BgmType bgmType)
	{
		// Example: BgmType.BgmGame is 1, so bgmList[1] is used.
		int index = (int)bgmType;

		// An out-of-range index or an empty slot leaves the current track playing unchanged.
		if(index >= MainManager.instance.bgmList.Count || index < 0 || MainManager.instance.bgmList[index] == null) {
			return;
		}
		// Requesting the track already assigned does not restart it. When muted, the reference
		// still switches but Play is not called.
		if(bgm != MainManager.instance.bgmList[index]) {
			if(bgm != null)bgm.Stop();
            bgm = MainManager.instance.bgmList[index];
            if(!SaveData.instance.data.muteFlag)bgm.Play();
        }
        // SetNormalVolumeBGM acts only on a playing source, so a muted track keeps its inspector
        // volume.
        SetNormalVolumeBGM();
    }

    /// <summary>
    /// Divides the baseline by 4, not 2. Example: baseline 0.8 gives 0.2.
    /// </summary>
    public void SetHalfVolumeBGM()
    {
        AudioSource bg = bgm;
        if (bg != null && bg.isPlaying)
        {
            // The first call on a device stores the current volume as the baseline. Later calls
            // read that stored value, so repeated calls do not keep shrinking the volume.
            if (!PlayerPrefs.HasKey(BGMVolumeSaveKeys))
            {
                PlayerPrefs.SetFloat(BGMVolumeSaveKeys, bg.volume);
            }
            bg.volume = PlayerPrefs.GetFloat(BGMVolumeSaveKeys,bg.volume) / 4;
        }
    }

    /// <summary>
    /// Restores the stored baseline. If no baseline exists yet, the current volume is saved as the
    /// baseline first.
    /// </summary>
    public void SetNormalVolumeBGM()
    {
        AudioSource bg = bgm;
        if (bg != null && bg.isPlaying)
        {
            if (!PlayerPrefs.HasKey(BGMVolumeSaveKeys))
            {
                PlayerPrefs.SetFloat(BGMVolumeSaveKeys, bg.volume);
            }
            bg.volume = PlayerPrefs.GetFloat(BGMVolumeSaveKeys, bg.volume);
        }
    }

    public void PlaySound(SoundType soundType)
	{
		int index = (int)soundType;
		// Invalid indexes or empty slots are ignored silently.
		if(!CheckSoundExist(index)) {
			return;
		}
        if (!SaveData.instance.data.muteSEFlag)
        {
            instance.soundList[index].Play();
        }
	}

    /// <summary>
    /// The pitch is written to the shared AudioSource and stays there for later PlaySound calls on
    /// the same sound until changed again.
    /// </summary>
    public void PlayDelaydSound(SoundType soundType, float pitch, float delay)
    {
        int index = (int)soundType;
        if (!CheckSoundExist(index))
        {
            return;
        }
        if (!SaveData.instance.data.muteSEFlag)
        {
            instance.soundList[index].pitch = pitch;
            instance.soundList[index].PlayDelayed(delay);
        }
    }

    public void PlaySound(SoundType soundType, bool checkIsPlay)
	{
		int index = (int)soundType;
		if(!CheckSoundExist(index)) {
			return;
		}
		// With checkIsPlay set, a sound that is already playing is left alone instead of being
		// restarted from the beginning.
		if(checkIsPlay && instance.soundList[index].isPlaying) {
			return;
        }
        if (!SaveData.instance.data.muteSEFlag)
        {
            instance.soundList[index].Play();
        }
	}

	public void StopSound(SoundType soundType)
	{
		int index = (int)soundType;
		if(!CheckSoundExist(index)) {
			return;
		}
        // Stopping ignores the mute flag, so it also works on sounds started before muting.
        instance.soundList[index].Stop();
	}

	public void StopSoundAll()
	{
		// Walks every SoundType below Max. StopSound skips values that have no AudioSource.
		for(int i = 0, max = (int)SoundType.Max; i < max; i++) {
			StopSound((SoundType)i);
		}
	}

	private bool CheckSoundExist(int index) {
		if(index >= MainManager.instance.soundList.Count || index < 0 || MainManager.instance.soundList[index] == null) {
			return false;
		}
		return true;
	}

    public void ApplicationQuit() {
        // Set before anything else so a status reply that arrives during shutdown is dropped by
        // SaveUserStatusFinish.
        appEnd = true;
        SaveUserLogin();
		SaveUserStatus();
		SetNotification();
        Application.Quit();
    }

	private void InitChancePoint() {
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds since logout.
		// The long division truncates before the conversion to float.
		float timeStamp = (System.DateTime.Now.Ticks - SaveData.instance.data.logoutTime) / 10000000;
		// Zero or negative elapsed time (for example a clock set backwards) skips the catch-up
		// entirely.
		if(timeStamp > 0) {
			SaveData.instance.data.addChanceTimer -= timeStamp;
            SaveData.instance.InitCouplingCat(timeStamp, false);
            SaveData.instance.InitSkillCoolTimeCat(timeStamp, false);
        }
		// Each 1800 s of debt grants one point until the cap of 5 + addChance. Example: cap 5,
		// chance 2, timer 600, away 3600 s. The timer becomes -3000, then chance 3 / timer -1200,
		// then chance 4 / timer 600, and the loop stops.
		while(SaveData.instance.data.addChanceTimer < 0) {
			if(SaveData.instance.data.chancePoint < 5 + SaveData.instance.data.addChance) {
				SaveData.instance.data.chancePoint++;
				SaveData.instance.data.addChanceTimer += 1800f;
			} else {
				// At the cap, leftover time is discarded and the timer restarts at a full 1800 s.
				SaveData.instance.data.addChanceTimer = 1800f;
				break;
			}
		}
	}

	private void UpdateChancePoint() {
		// Below the cap, the timer counts down in real seconds. On reaching zero it resets to 1800
		// instead of adding, so the frame's overshoot is dropped.
		if(SaveData.instance.data.chancePoint < 5 + SaveData.instance.data.addChance) {
			SaveData.instance.data.addChanceTimer -= Time.deltaTime;
			if(SaveData.instance.data.addChanceTimer < 0) {
				SaveData.instance.data.chancePoint++;
				SaveData.instance.data.addChanceTimer = 1800f;
			}
		} else {
			// At the cap the timer is held at 1800, so the countdown starts fresh as soon as a
			// point is spent.
			SaveData.instance.data.addChanceTimer = 1800f;
		}
	}

	private void InitPlayTime() {
		// Starts from the saved total. Per-frame growth then tracks the session, while SaveData's
		// playTime itself only grows in SaveUserLogin.
		playTimeTotal = SaveData.instance.data.playTime;
	}

	private void UpdatePlayTime() {
		playTimeTotal += Time.deltaTime;
	}

	public double playTimeTotal { get; private set; }

    public bool LoadUserStatusFirst
    {
        // A missing key reads as 0, which means the server copy has not been loaded on this device
        // yet.
        get { return PlayerPrefs.GetInt(loadUserStatusJewel12Key, 0) == 0; }
        // The setter inverts the flag: true stores 0 and false stores 1.
        set { PlayerPrefs.SetInt(loadUserStatusJewel12Key, value ? 0 : 1); }
    }

    public void InitUserStatus()
    {
        // The first run pulls and merges the server save, and that path ends by uploading through
        // InitData. Later runs upload directly.
        if (LoadUserStatusFirst){
            LoadUserStatus();
        }else{
            SaveUserStatus();
        }
    }

    private void LoadUserStatus()
    {
        // The reply is handled by LoadUserStatusSuccess or LoadUserStatusFailure.
        Service.LoadUserStatusJewel12(LoadUserStatusSuccess, LoadUserStatusFailure, null, Global.deviceId);
    }

    /// <summary>
    /// JSON shape of the load reply. The star strings hold one digit per stage, userItems is
    /// '_'-separated, and each furniture category has an array of server use flags plus optional x,
    /// y and f values shared by its items.
    /// </summary>
    public class UserStatusItems{
        public string userAchieve;
        public string userItems;
        public string userEvent;
        public string userDifficult;
        public bool status;

        /// <summary>
        /// st01 to st07 feed LoadCatAsServer as stroke count, eat count, identity, scale, couple
        /// time, skill time and skill unlock, in that order.
        /// </summary>
        public class CatState {
            public string name;
            public int st01;
            public int st02;
            public int st03;
            public int st04;
            public int st05;
            public int st06;
            public int st07;
            public int no;
            public int useFlag;
        }
        public CatState[] userCats;
        public string[] c1Array;
        public int[] c2Array;
        public int[] c3Array;

        public int[] h1Array;
        public int h1x;
        public int h1y;
        public int h1f;
        public int[] b1Array;
        public int b1x;
        public int b1y;
        public int b1f;
        public int[] t1Array;
        public int t1x;
        public int t1y;
        public int t1f;
        public int[] f1Array;

        public int[] ct1Array;
        public int[] fd1Array;
        public int[] w1Array;
        public int[] wd1Array;
        public int[] m1Array;
        public int m1x;
        public int m1y;
        public int m1f;
        public int[] d1Array;
        public int d1x;
        public int d1y;
        public int d1f;
        public int[] to1Array;

        public bool eof;
    }

    private void LoadUserStatusFailure(JsonOperation jo) {
        // Only logs. LoadUserStatusFirst stays true and InitData is not reached, so nothing is
        // uploaded and the load is retried next launch.
        Debug.Log("ロード失敗");
    }
    
    private void LoadUserStatusSuccess(JsonOperation jo)
    {
        UserStatusItems useritems = jo.GetJson<UserStatusItems>();
        // A null or status=false reply skips the merge but still reaches the overwrite/InitData
        // step at the end.
        if (useritems != null && useritems.status)  {
            //搬入終了チェック
            if (!useritems.eof) {
                // An incomplete reply returns before InitData, keeping LoadUserStatusFirst true so
                // the load repeats next launch.
                return;
            }

            //データベースチェック
            if (SaveData.instance.oRMAccessMst == null || SaveData.instance.oRMAccessMst.dbManager == null) {
                // Without a ready database, the method also returns early with the first-load flag
                // still set.
                return;
            }

            save = false;
            // Under a forced overwrite, local stages and items are cleared so the server values
            // replace them instead of being max-merged.
            if (overwrite) {
                //ステージデータ
                SaveData.instance.oRMAccess.DeleteStage();
                //ユーザーアイテムデータ
                if (catFlag) {
                    SaveData.instance.oRMAccess.DeleteUserItem();
                }
                SaveData.instance.data.stageStars.Clear();
                SaveData.instance.stageStarsData.eventStage1.Clear();
                SaveData.instance.stageStarsData.difficult.Clear();
                // Emptying deviceId makes the next SaveUserStatusFinish treat the reply as a
                // device change and rewrite the user fields.
                SaveData.instance.data.deviceId = string.Empty;
                save = true;
            }

            int data;
            bool changed;
            int targetType;
            // Each character is one stage's star count, and the larger of the local and server
            // values wins. Example: local [3,1] and server "231" keep 3, raise 1 to 3, and append
            // 1 as stage 3. int.Parse throws on a non-digit character.
            if (!string.IsNullOrEmpty(useritems.userAchieve)) {
                data = 1;
                changed = false;
                targetType = 0;
                for (int i = 0, max = useritems.userAchieve.Length; i < max; i++) {
                    data = int.Parse(useritems.userAchieve[i].ToString());
                    changed = false;
                    if (SaveData.instance.data.stageStars.Count < i + 1) {
                        SaveData.instance.data.stageStars.Add(data);
                        changed = true;
                    } else if (SaveData.instance.data.stageStars[i] < data) {
                        SaveData.instance.data.stageStars[i] = data;
                        changed = true;
                    }
                    if (changed) {
                        // StageSave receives a 1-based stage number. Target type 0 is used for
                        // normal stars, 2 for event stars and 1 for the difficult set.
                        SaveData.instance.StageSave(targetType, i + 1, SaveData.instance.data.stageStars[i]);
                    }
                }
                save = true;
            }
            

            // Same max-merge as above, but for the eventStage1 list.
            if (!string.IsNullOrEmpty(useritems.userEvent)) {
                data = 1;
                changed = false;
                targetType = 2;
                for (int i = 0, max = useritems.userEvent.Length; i < max; i++) {
                    data = int.Parse(useritems.userEvent[i].ToString());
                    changed = false;
                    if (SaveData.instance.stageStarsData.eventStage1.Count < i + 1) {
                        SaveData.instance.stageStarsData.eventStage1.Add(data);
                        changed = true;
                    } else if (SaveData.instance.stageStarsData.eventStage1[i] < data) {
                        SaveData.instance.stageStarsData.eventStage1[i] = data;
                        changed = true;
                    }
                    if (changed) {
                        SaveData.instance.StageSave(targetType, i + 1, SaveData.instance.stageStarsData.eventStage1[i]);
                    }
                }
                save = true;
            }
            
            // Same max-merge again, this time for the difficult list.
            if (!string.IsNullOrEmpty(useritems.userDifficult)) {
                data = 1;
                changed = false;
                targetType = 1;
                for (int i = 0, max = useritems.userDifficult.Length; i < max; i++) {
                    data = int.Parse(useritems.userDifficult[i].ToString());
                    changed = false;
                    if (SaveData.instance.stageStarsData.difficult.Count < i + 1) {
                        SaveData.instance.stageStarsData.difficult.Add(data);
                        changed = true;
                    } else if (SaveData.instance.stageStarsData.difficult[i] < data) {
                        SaveData.instance.stageStarsData.difficult[i] = data;
                        changed = true;
                    }
                    if (changed) {
                        SaveData.instance.StageSave(targetType, i + 1, SaveData.instance.stageStarsData.difficult[i]);
                    }
                }
                save = true;
            }

            //ユーザアイテム
            if (!string.IsNullOrEmpty(useritems.userItems)) {
                // Slot i receives the i-th '_'-separated number. Example: "3_0_5" sets slots 0, 1
                // and 2 to 3, 0 and 5.
                string[] useritem = useritems.userItems.Split('_');
                for (int i = 0, max = useritem.Length; i < max; i++) {
                    SaveData.instance.SetUserItems(i, int.Parse(useritem[i]));
                }
                save = true;
            }

            int itemNo;
            if (catFlag) {
                //猫データ
                if (useritems.userCats != null) {
                    for (int i = 0, max = useritems.userCats.Length; i < max; i++) {
                        if (useritems.userCats[i] == null) {
                            continue;
                        }
                        // Each non-null cat entry is merged into the database. The in-memory cat,
                        // coupling and cooldown lists are then reloaded, so they reflect the
                        // merged rows.
                        LoadCatAsServer(useritems.userCats[i].name, useritems.userCats[i].st01, useritems.userCats[i].st02, 
                                        useritems.userCats[i].st03, useritems.userCats[i].st04, useritems.userCats[i].st05, 
                                        useritems.userCats[i].st06, useritems.userCats[i].st07, useritems.userCats[i].no, useritems.userCats[i].useFlag);
                    }
                    SaveData.instance.LoadUserCat();
                    SaveData.instance.LoadCouplingCat();
                    SaveData.instance.LoadSkillCoolTimeCat();
                }

                //ベッドデータ
                if (useritems.h1Array != null) {
                    for (int i = 0, max = useritems.h1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        // Item numbers are 1-based array positions. The category's x, y and f
                        // values are passed to every item, and LoadItemAsServer keeps f only for
                        // the one that qualifies.
                        LoadItemAsServer(itemNo, useritems.h1Array[i], ORMAccess.CategoryType.Bed, useritems.h1x, useritems.h1y, useritems.h1f);
                    }
                }
                
                //ボウルデータ
                if (useritems.b1Array != null) {
                    for (int i = 0, max = useritems.b1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.b1Array[i], ORMAccess.CategoryType.Bowl, useritems.b1x, useritems.b1y, useritems.b1f);
                    }
                }

                //トリマーデータ
                if (useritems.t1Array != null) {
                    for (int i = 0, max = useritems.t1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.t1Array[i], ORMAccess.CategoryType.Pool, useritems.t1x, useritems.t1y, useritems.t1f);
                    }
                }

                //床データ
                if (useritems.f1Array != null) {
                    for (int i = 0, max = useritems.f1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        // Categories without placement data pass 0 for x, y and f.
                        LoadItemAsServer(itemNo, useritems.f1Array[i], ORMAccess.CategoryType.Ground, 0, 0, 0);
                    }
                }

                //ご飯データ
                if (useritems.fd1Array != null) {
                    for (int i = 0, max = useritems.fd1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.fd1Array[i], ORMAccess.CategoryType.Food, 0, 0, 0);
                    }
                }

                //背景データ
                if (useritems.w1Array != null) {
                    for (int i = 0, max = useritems.w1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.w1Array[i], ORMAccess.CategoryType.BackGround, 0, 0, 0);
                    }
                }

                //窓データ
                if (useritems.wd1Array != null) {
                    for (int i = 0, max = useritems.wd1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.wd1Array[i], ORMAccess.CategoryType.Fence, 0, 0, 0);
                    }
                }

                //マットデータ
                if (useritems.m1Array != null) {
                    for (int i = 0, max = useritems.m1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.m1Array[i], ORMAccess.CategoryType.Hurdle, useritems.m1x, useritems.m1y, useritems.m1f);
                    }
                }

                //おもちゃデータ
                if (useritems.d1Array != null) {
                    for (int i = 0, max = useritems.d1Array.Length; i < max; i++) {
                        itemNo = i + 1;
                        LoadItemAsServer(itemNo, useritems.d1Array[i], ORMAccess.CategoryType.Toy, useritems.d1x, useritems.d1y, useritems.d1f);
                    }
                }
            }

            if (save) {
                // Runs only when something was merged: level is recomputed from the stars, then
                // saved.
                SaveData.instance.SetLevelFromStar(true);
                SaveData.instance.Save();
            }
        }
        // After an overwrite, the server delete flag is cleared first and InitData runs from that
        // request's success callback. Otherwise the upload starts right away.
        if (overwrite) {
            overwrite = false;
            InitDeleteFlg();
        } else {
            InitData();
        }
    }
    
    private void InitData(){
        // The flag must be cleared before SaveUserStatus, which does nothing while
        // LoadUserStatusFirst is true.
        LoadUserStatusFirst = false;
        SaveUserStatus();
    }

    private void InitDeleteFlg(){
        // InitData is chained only on success. With no failure handler, a failed request leaves
        // the first-load flag set.
        Service.UpdateUserStatusDeleteFlg((jo) => { InitData(); }, null, null, Global.deviceId);
    }

	private void LoadCatAsServer(string name, int strokeNum, int eatNum, int identityNo, int scale, int coupleTime, int skillTime, int skillUnlock, int catNo, int useFlag)
    {
        // Any positive unlock value is treated as 1.
        skillUnlock = skillUnlock > 0 ? 1 : 0;

        // Cat numbers outside 1..CatMax are ignored, and save stays unchanged for them.
        if (catNo > 0 && catNo <= CatManager.CatMax) {
            Tbl_User_Item data = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
            if (data == null) {
                // A missing row is created only when the server stroke count is non-negative.
                if (strokeNum >= 0) {
                    SaveData.instance.oRMAccess.InsertDataItem(ORMAccess.CategoryType.Cat, catNo, strokeNum, eatNum, identityNo, scale, coupleTime, skillTime, skillUnlock, 0, 0, 0, (ORMAccess.UseFlagType)useFlag);
                }
            } else {
                //なでられた数が、増えていれば更新
                if (strokeNum > data.state01) {
                    // Stroke count moves only upward. The eat count goes through AddDataState
                    // rather than a plain overwrite.
                    SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 1, strokeNum);
                }
                //ごはんをあげた数が、増えていれば加算
                if (eatNum > data.state02) {
                    SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 2, eatNum);
                }
                //スケール
                SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 4, scale);
                //合体時間
                SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 5, coupleTime);
                SaveData.instance.oRMAccess.UpdateDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, 6, skillTime);
                //スキル解放
                if (skillUnlock > 0)
                {
                    // Skill unlock can only be switched on here, never off.
                    SaveData.instance.oRMAccess.UnlockSkill(ORMAccess.CategoryType.Cat, catNo, identityNo);
                }
            }
            //名前
            if (!string.IsNullOrEmpty(name)) {
                // The name is applied to new and existing rows, but only when it is not empty.
                SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, name);
            }
            save = true;
        }
	}
	
	private void LoadItemAsServer(int itemNo, int useFlagType, ORMAccess.CategoryType categoryType, int x, int y, int f) {
        // Maps the database category onto BuyDiamondWindow.Category by offset from Bed, so both
        // enums rely on matching order.
        int itemMax = BuyDiamondWindow.GetItemNum(BuyDiamondWindow.Category.Bed + (int)categoryType - 1);
        // f survives only in two cases: f=1 on an item whose server flag is 1, or f=2 on item 1.
        // Example: f=1 for item 3 with server flag 2 becomes 0.
        if(f == 1 && useFlagType - 1 == 0) {
        } else if(f == 2 && itemNo == 1) {
        } else {
            f = 0;
        }
        if (itemNo > 0 && itemNo <= itemMax) {
			Tbl_User_Item data = SaveData.instance.oRMAccess.GetDataItemOne(categoryType, itemNo, 0);
			if (data == null) {
				if (useFlagType >= 0) {
					// Server use flags are one higher than stored ones. Stored flag = server - 1,
					// which mirrors the +1 that UpdateItemStatus adds when sending. A server value
					// of "-1" for an unowned item is not inserted.
					SaveData.instance.oRMAccess.InsertDataItem(categoryType, itemNo, x, y, 0, 0, f, 0, 0, 0, 0, 0, (ORMAccess.UseFlagType)(useFlagType - 1));
				}
			} else {
                SaveData.instance.oRMAccess.UpdateDataItem(categoryType, itemNo, 0, (ORMAccess.UseFlagType)(useFlagType - 1), x, y, f);
            }
			save = true;
		}
	}

	//表示していない子猫のセットを行う
	public void GetCatGift(ORMAccess.CategoryType category, int itemNo, int scale) {
		// Adds one more copy in Waiting state. Its identity is one above the highest state03 so
		// far. Example: existing identities 0 and 2 give 3.
		int itemNum = BuyDiamondWindow.GetItemNum(BuyDiamondWindow.Category.Bed + (int)category - 1);
		if(category == ORMAccess.CategoryType.Cat) {
			// Cats are bounded by CatManager.CatMax instead of the shop item count.
			itemNum = CatManager.CatMax;
		}
		if(itemNo > 0 && itemNo <= itemNum) {
			List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);
			if(list == null || list.Count <= 0) {
				SaveData.instance.oRMAccess.InsertDataItem(category, itemNo, 0, 0, 0, scale, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Waiting);
				// The first copy of an item gets identity 0, and here the report is sent with
				// scale 0.
				SaveData.instance.SendGetCatData(itemNo, 0, 0, category);
			} else {
				int identityNo = 0;
				for(int i = 0, max = list.Count; i < max; i++) {
					if(list[i] == null) {
						continue;
					}
					if(identityNo <= list[i].state03) {
						identityNo = list[i].state03 + 1;
					}
				}
				SaveData.instance.oRMAccess.InsertDataItem(category, itemNo, 0, 0, identityNo, scale, 0, 0, 0, 0, 0, 0, ORMAccess.UseFlagType.Waiting);
				SaveData.instance.SendGetCatData(itemNo, identityNo, scale, category);
			}
		}
	}

	/// <summary>
	/// Same identity calculation as GetCatGift, without inserting. Returns 0 when the item is out
	/// of range or has no rows.
	/// </summary>
	public int GetIdentityNo(ORMAccess.CategoryType category, int itemNo) {
		int identityNo = 0;
		
		int itemNum = BuyDiamondWindow.GetItemNum(BuyDiamondWindow.Category.Bed + (int)category - 1);
		if(category == ORMAccess.CategoryType.Cat) {
			itemNum = CatManager.CatMax;
		}
		if(itemNo > 0 && itemNo <= itemNum) {
			List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(category, itemNo);
			if(list != null && list.Count > 0) {
				for(int i = 0, max = list.Count; i < max; i++) {
					if(list[i] == null) {
						continue;
					}
					if(identityNo <= list[i].state03) {
						identityNo = list[i].state03 + 1;
					}
				}
			}
		}

		return identityNo;
	}
	
	public void SaveUserStatus() {
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
	}

    public void SaveUserStatus(System.Action<JsonOperation> success, System.Action<JsonOperation> failure)
	{
		// Star totals are read from WorldManager. The debug user reports 0 achievements.
		int achieveAll = WorldManager.getStageStarsNumAll();
		int goldstar = WorldManager.getStageStarsNum(WorldManager.Mode.Event1);
        if (WorldManager.DebugUser)
        {
            achieveAll = 0;
        }
        // Nothing is uploaded until the first load has finished (InitData clears the flag). A
        // device that has not loaded yet never sends its local state over the server copy.
        if (!LoadUserStatusFirst) {
            // The last two arguments are -1 unless updateUserOuchiInfo is set, in which case they
            // carry a random caged cat id and the caged bed id.
            Service.UpdateUserStatus(success, failure, null, "1", Global.deviceId, Global.country, SaveData.instance.data.userName, SaveData.instance.data.stageStars.Count, SaveData.instance.data.playTime, goldstar, achieveAll, SaveData.instance.data.level, SaveData.instance.data.tapJoyPoints, 0, SaveData.instance.data.diamondPoint, SaveData.instance.data.coinNum, SaveData.instance.JoinNormalStageStars(), SaveData.instance.JoinEventStageStars(), SaveData.instance.JoinDifficultStageStars(), SaveData.instance.JoinUserItems(), SaveData.instance.data.pushNotificationFlag, Utility.CountryCodeSim, updateUserOuchiInfo ? SaveData.instance.oRMAccess.GetDataItemRandomOneId(ORMAccess.CategoryType.Cat, ORMAccess.UseFlagType.Cage1) : -1, updateUserOuchiInfo ? SaveData.instance.oRMAccess.GetDataItemOneId(ORMAccess.CategoryType.Bed, ORMAccess.UseFlagType.Cage1) : -1);
            // The flag read for the arguments above is cleared inside UpdateUserOuchiInfo, so this
            // call order keeps both uploads in agreement.
            UpdateCatStatus();
            UpdateUserOuchiInfo();
        }
	}

    [System.Serializable]
    public class ExistUser {
        /// <summary>
        /// Reply of the existence check; existUser becomes oldappflag.
        /// </summary>
        public bool existUser;
        public bool eof;
    }

    //login json
    [System.Serializable]
    public class UserStatus {
        /// <summary>
        /// Reply to the status update. isFirst 1 marks a newly registered user, delete_flg 1 means
        /// the server copy must be reloaded, and user_state09 carries the badge count.
        /// </summary>
        public int user_id;
        public string deviceId;
        public string user_name;
        public string user_state01;
        public string user_state02;
        public string user_state03;
        public string user_state04;
        public string user_state05;
        public int user_state09;
        public string resistered_id;
        public int delete_flg;
        public int isFirst;
        public int isSpAd;
        public bool status;
        public bool eof;
    }

	public void SaveUserStatusFinish(JsonOperation jo) {
		// Replies that arrive after ApplicationQuit are ignored.
		if(appEnd) { return; }
		UserStatus data = jo.GetJson<UserStatus>();
		if (data != null) {
            SaveData.instance.data.badgeNum = data.user_state09;
            //ユーザー登録されているかどうか
            if (data.isFirst == 1) {
                GrowthPush.TrackEvent("Register");
                SaveData.instance.data.newUser = 1;
                if(data.isSpAd > 0) {
                    SaveData.instance.data.adUser = data.isSpAd;
                }
            }
            //データの引継ぎチェック
            if(string.IsNullOrEmpty(SaveData.instance.data.deviceId) || SaveData.instance.data.deviceId != data.deviceId){
                SaveUserData(data);
			}
            //サーバにあるデータが消え去っていた時
			if(data.delete_flg == 1) {
				SaveUserData(data);
				LoadDataForcing();
            }
            // Keeps the separate device-id table in step with the server's id on every successful
            // reply.
            SaveDeviceId(data);
		}
	}
    //SaveUserを行う
    private void SaveUserData(UserStatus userStatus){
        // Copies the server identity into SaveData and persists it.
        SaveData.instance.data.user_id = userStatus.user_id;
        SaveData.instance.data.deviceId = userStatus.deviceId;
        SaveData.instance.data.resisteredId = userStatus.resistered_id;
        SaveData.instance.data.userName = userStatus.user_name;
        // Later requests take Global.deviceId, so they switch to the server's id immediately.
        Global.deviceId = SaveData.instance.data.deviceId;
        SaveData.instance.Save();
    }
    //deviceIdを取得
    private void SaveDeviceId(UserStatus userStatus){
        string deviceId = SaveData.instance.oRMAccessDeviceId.GetDeviceId();
        // An empty table gets an insert, a differing id gets an update, and a matching id is left
        // alone.
        if(string.IsNullOrEmpty(deviceId)){
            SaveData.instance.oRMAccessDeviceId.InsertDeviceId(userStatus.deviceId);
        }else if(deviceId != userStatus.deviceId){
            SaveData.instance.oRMAccessDeviceId.UpdateDeviceId(userStatus.deviceId);
        }
    }
    public void LoadDataForcing(){
        // Both flags are set before loading, so LoadUserStatusSuccess wipes and replaces the local
        // data.
        LoadUserStatusFirst = true;
        overwrite = true;
        LoadUserStatus();
        // Returns to the Title scene unless already on Title_old or Start.
        if (Application.loadedLevelName != "Title_old" && Application.loadedLevelName != "Start") {
            SceneManager2.instance.Load("Title");
        }
    }

	public void SaveUserStatusFailure(JsonOperation jo) {
	}

	private void SaveCatStatusFinish(JsonOperation jo) {
		
	}
	
	private void SaveCatStatusFailure(JsonOperation jo) {
	}

    private void UpdateCatStatus()
	{
		// Builds one string for all cats: ten '_'-joined fields per cat, with '&' between cats.
		// Example: two cats give "a_b_..._j&k_l_..._t".
		List<Tbl_User_Item> list = 	SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
        string name = string.Empty;
        if (list != null && list.Count > 0) {
            // Ten matches the number of WorldManager.EditCatStatus slots used below. The array is
            // reused for every cat and each slot is rewritten on every pass.
            int keyCount = 10;
			string[] value = new string[keyCount];
			string state = string.Empty;
			for(int i = 0, max = list.Count; i < max; i++) {
                if (list[i] == null) {
                    continue;
                }
				if(i != 0) {
					state += "&";
				}
                name = list[i].name;
                // The name is passed by ref through CheckIllegalReflect, and the returned value is
                // what gets sent.
                value[(int)WorldManager.EditCatStatus.sname] = UIInputCheckIllegal.CheckIllegalReflect(ref name);
                value[(int)WorldManager.EditCatStatus.stroke] = list[i].state01.ToString();
                value[(int)WorldManager.EditCatStatus.eat] = list[i].state02.ToString();
                value[(int)WorldManager.EditCatStatus.identity] = list[i].state03.ToString();
                value[(int)WorldManager.EditCatStatus.scale] = list[i].state04.ToString();
                value[(int)WorldManager.EditCatStatus.couple] = list[i].state05.ToString();
                value[(int)WorldManager.EditCatStatus.skill_strenght] = list[i].state06.ToString();
                value[(int)WorldManager.EditCatStatus.skill_unlock] = list[i].state07.ToString();
                value[(int)WorldManager.EditCatStatus.eType] = list[i].item_id.ToString();
                value[(int)WorldManager.EditCatStatus.useFlag] = list[i].use_flag.ToString();
                // The first field has no leading '_', and every later one is prefixed with it.
                for (int j = 0; j < keyCount; j++){
                    state += j == 0 ? value[j] : "_" + value[j];
                }
			}
			JsonOperation jo = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/user/updateCatStatus3",
				SaveCatStatusFinish,
				SaveCatStatusFailure,
				null,
				"device_id", Global.deviceId ,
				"cat_state", state
			);
			jo.Start();
		}
	}

    /// <summary>
    /// Sends each shop item's use flag for one category. With posUpdate, it also sends the x/y/f
    /// values of the first Cage1 item, else of the first item with state05 2, else zeros.
    /// </summary>
    private void UpdateItemStatus(ORMAccess.CategoryType categoryType, string url, bool posUpdate) {
		List<Tbl_User_Item> list = 	SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		if(list != null && list.Count > 0) {
			BuyDiamondWindow.Category buyCategory = BuyDiamondWindow.Category.Bed + (int)categoryType - 1;
			int itemNum = BuyDiamondWindow.GetItemNum(buyCategory);
			string itemPost = BuyDiamondWindow.GetItemPost(buyCategory);
			string[] itemIsUse = new string[itemNum];
			List<string> param = new List<string>();
			param.Add("device_id");
			param.Add(Global.deviceId);
			if(posUpdate) {
				bool useFlag = false;
				for(int i = 0, max = list.Count; i < max; i++) {
					if(list[i] == null) {
						continue;
					}
					if(list[i].use_flag == (int)ORMAccess.UseFlagType.Cage1) {
						param.Add("x");
						param.Add(list[i].state01.ToString());
						param.Add("y");
						param.Add(list[i].state02.ToString());
						param.Add("f");
						param.Add(list[i].state05.ToString());
						useFlag = true;
						break;
					}
				}
				if(!useFlag) {
					for(int i = 0, max = list.Count; i < max; i++) {
						if(list[i] == null) {
							continue;
						}
						if(list[i].state05 == 2) {
							param.Add("x");
							param.Add(list[i].state01.ToString());
							param.Add("y");
							param.Add(list[i].state02.ToString());
							param.Add("f");
							param.Add(list[i].state05.ToString());
							useFlag = true;
							break;
						}
					}
					if(!useFlag) {
						param.Add("x");
						param.Add("0");
						param.Add("y");
						param.Add("0");
						param.Add("f");
						param.Add("0");
					}
				}
			}

			for(int i = 0; i < itemNum; i++) {
				// Items without a row are reported as "-1".
				itemIsUse[i] = "-1";
			}
			for(int i = 0, max = itemNum; i < max; i++) {
				for(int j = 0, max2 = list.Count; j < max2; j++) {
					if(list[j] == null) {
						continue;
					}
					// Only the identity-0 copy counts. The sent value is use_flag + 1, the inverse
					// of the -1 in LoadItemAsServer. Keys look like itemPost + "3_1" for item 3.
					if(list[j].item_id == i + 1 && list[j].state03 == 0) {
						itemIsUse[i] = (list[j].use_flag + 1).ToString();
						break;
					}
				}
				param.Add(itemPost + (i + 1) + "_1");
				param.Add(itemIsUse[i]);
			}
			JsonOperation jo = JsonManager.Create(url,
				SaveCatStatusFinish,
				SaveCatStatusFailure,
				null,
				param.ToArray()
			);
			jo.Start();
		}
	}

    //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝広告＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝//
    public AdList adList;
    [HideInInspector]
    public string backButtonNeutralUrl;

    [System.Serializable]
    public class AdList
    {
        [System.Serializable]
        public class Ad
        {
            public int id;
            public int appearanceId;
            public int percentage;
            public int state01;
            public int state02;
            public int state03;
            public int state04;
            public int state05;
            public int state06;
            public string string01;
            public string string02;
        }
        /// <summary>
        /// Ad entries looked up by id through GetAdFlag.
        /// </summary>
        public Ad[] adList;
    }

    private void InitAdvertisement()
	{
        // The reply replaces adList in LoadAdvertisementFlagSuccess; failure leaves the previous
        // value.
        JsonOperation jsonObj = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/user/loadAdStatus",
            LoadAdvertisementFlagSuccess,
            LoadAdvertisementFlagFailure,
            null,
            "device_id", Global.deviceId,
            "country_code", Global.country
        );
        jsonObj.Start();
	}

	private void LoadAdvertisementFlagSuccess(JsonOperation jo) {
        // A null reply leaves adList null, and GetAdFlag then returns null.
        adList = jo.GetJson<AdList>();
	}

    /// <summary>
    /// Linear search that returns the first entry with a matching id, or null when the list is
    /// missing or has no match.
    /// </summary>
    public AdList.Ad GetAdFlag(int id){
        if (adList != null && adList.adList != null)
        {
            for (int i = 0; i < adList.adList.Length; i++)
            {
                if (adList.adList[i].id == id)
                {
                    return adList.adList[i];
                }
            }
        }
        return null;
    }

	private void LoadAdvertisementFlagFailure(JsonOperation jo) {
    }
    
    private void AndroidBackButtonNeutral()
	{
        Application.OpenURL(backButtonNeutralUrl);
	}

	private void InitFirstLogin()
	{
        // Clears the NoLifeWindow flag once at startup.
        NoLifeWindow.NoLifeFlag = false;
	}

	/// <summary>
	/// Whole seconds of realtimeSinceStartup at login or at the last resume. SaveUserLogin measures
	/// the session from here.
	/// </summary>
	public int startTime { get; private set; }
    //ログイン処理
	private void InitUserLogin()
	{
		// Counted once per Start, not on resume. The incentive interval check divides this total.
		SaveData.instance.data.loginTotal++;
		startTime = (int)Time.realtimeSinceStartup;
	}

    //ログアウト処理
	private void SaveUserLogin()
	{
		// Session seconds are truncated. Example: realtime 125.7 and startTime 20 add 105.
		SaveData.instance.data.playTime += (int)Time.realtimeSinceStartup - startTime;
		// InitChancePoint and the cat timers read this on the next start or resume to catch up the
		// elapsed time.
		SaveData.instance.data.logoutTime = System.DateTime.Now.Ticks;
		SaveData.instance.SaveCouplingCat();
		SaveData.instance.SaveSkillCoolTimeCat();
        SaveData.instance.Save();
        // Reports the same session length along with this session's stroke and eat counters. The
        // counters are then zeroed, so the next session starts from 0.
        JsonOperation jsonObj = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/history/insertUserLogin",
            SaveUserLoginSuccess,
            SaveUserLoginFailure,
            null,
            "device_id", Global.deviceId,
            "total_playtime", (((int)Time.realtimeSinceStartup) - startTime).ToString(),
            "user_value01", SaveData.instance.loginStrokeNum.ToString(),
            "user_value02", SaveData.instance.loginEatNum.ToString(),
            "app_ver", "1"
        );
        jsonObj.Start();
        SaveData.instance.loginStrokeNum = 0;
        SaveData.instance.loginEatNum = 0;
    }

    private void SaveUserLoginSuccess(JsonOperation jo) { }

    private void SaveUserLoginFailure(JsonOperation jo) { }


    /////////////////////////////
    //情報ダイアログ
    /////////////////////////////

    public MessageWindow informationDialog;
    public UILabel informationDialogTitle;
    public GameObject informationDialogPositiveObject;
    public GameObject informationDialogNegativeObject;
    public UILabel informationDialogPositiveLabel;
    public UILabel informationDialogNegativeLabel;
    /// <summary>
    /// Layout positions captured once. Each dialog restores them before possibly centring a single
    /// button.
    /// </summary>
    public Vector3 positivePos;
    public Vector3 negativePos;

	private void InitInformationDailog() {
        // Must run before any incentive reply arrives, since the reply handler resets the buttons
        // to these values.
        positivePos = informationDialogPositiveObject.transform.localPosition;
        negativePos = informationDialogNegativeObject.transform.localPosition;
    }
	
    public void OpenInformationDialog(int dispType) {
        Debug.Log("OpenInformationDialog");
        // A dispType outside 0..3 indexes past the flag array and throws.
        if (incentiveMessageEndFlags[dispType]) {
            return;
        }
        incentiveMessageEndFlags[dispType] = true;
        // Shared by every request. A later request overwrites the type that an earlier one set.
        incentiveDispType = dispType;
        JsonOperation jsonObj = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/user/loadIncentiveFlgResource",
                                                    LoadIncentiveFlagSuccess,
                                                    LoadIncentiveFlagFailure,
                                                    null,
                                                    "device_id", Global.deviceId,
                                                    "country_code", Global.country.ToLower(),
                                                    "disp_type", incentiveDispType.ToString()
                                                  );
        jsonObj.Start();
	}

    private void UpdateInformationDialog() {
		// Opens the dialog on the frame the positive countdown crosses zero. A zero or negative
		// timer does nothing.
		if (dialogOpenTimer > 0) {
            dialogOpenTimer -= Time.deltaTime;
			if (dialogOpenTimer <= 0) {
				informationDialog.Open();
			}
		}
	}

    //-----------------------------

    private IncentiveFlag incentiveFlag;
    private int incentiveDispType;
    private float dialogOpenTimer;
    /// <summary>
    /// The entry chosen by LoadIncentiveFlagSuccess. The Positive and Negative handlers read it to
    /// find the shown dialog.
    /// </summary>
    private int attributeIndex;

    /// <summary>
    /// インセンティブフラグを搬入するjson
    /// </summary>
    [System.Serializable]
    public class IncentiveFlag {
        [System.Serializable]
        public class Attribute {
            public int id;
            public int activeFlg;
            public string startDatetime;    //20140301010101
            public string endDatetime;      //20140301010101
            public int dispType;
            public int intervalType;
            public int intervalVolume;
            public int stateCode;
            public int textCode;
            public int isOneTimeOnly;
            public int incentiveType;
            public int incentiveVolume;
            public string title;
            public string message;
            public string textOk;
            public string textNg;
            public string imageName;
            public string url;  
        }
        /// <summary>
        /// When several entries are listed, only the first with activeFlg 1 is considered.
        /// </summary>
        public Attribute[] incentive_list;
    }

    /// <summary>
    /// インセンティブフラグ搬入成功時
    /// </summary>
    private void LoadIncentiveFlagSuccess(JsonOperation jo) {
        // The active entry must pass the interval, one-time, used-digit and stage/version checks,
        // in that order. Any failed check ends in CheckLatestVersion, which requests the TitleRate
        // dialog only if this was the version check.
        Debug.Log("LoadIncentiveFlagSuccess");

        incentiveFlag = jo.GetJson<IncentiveFlag>();
        if(incentiveFlag == null || incentiveFlag.incentive_list == null || incentiveFlag.incentive_list.Length <= 0) {
            return;
        }

        //複数ある場合は、最初に『1』が入っている物を表示
        attributeIndex = -1;
        for(int i = 0; i < incentiveFlag.incentive_list.Length; i++) {
            if(incentiveFlag.incentive_list[i].activeFlg == 1) {
                attributeIndex = i;
                break;
            }
        }
        if(attributeIndex == -1) {
            return;
        }

        IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];
        bool verCheck = attribute.dispType == (int)IncentiveParamsType.TitleVerCheck;

        //表示頻度が設定されてたらチェック、それ以外は毎回表示
        if(attribute.intervalVolume > 0 && SaveData.instance.data.loginTotal % attribute.intervalVolume != 0) {
            CheckLatestVersion(verCheck);
            return;
        }

        //一回のみ(ユーザー毎にローカルで見る)
        if(attribute.isOneTimeOnly == -1) {
            //『はい』を押している場合は表示しない
            if(SaveData.instance.GetDialogOkIdList(attribute.id)) {
                CheckLatestVersion(verCheck);
                return;
            }
            //『いいえ』を押している場合は表示しない
            if(SaveData.instance.GetDialogNoIdList(attribute.id)) {
                CheckLatestVersion(verCheck);
                return;
            }
        }

        if(!verCheck) {
            // incentiveParam holds one decimal digit per id, at position id - 1. Example: id 3
            // gives checkNum 100, and param 1203 / 100 = 12, so the digit is 2. A param below
            // checkNum means the digit is 0 and this check is skipped.
            int param = SaveData.instance.data.incentiveParam;
            int idCheckNum = attribute.id - 1;
            int checkNum = 1;
            if(attribute.isOneTimeOnly == -1 && idCheckNum >= 0) {
                for(int i = 0; i < idCheckNum; i++) {
                    checkNum *= 10;
                }
                if(param >= checkNum) {
                    param = param / checkNum;
                    if(param % 10 == (int)WorldManager.FlexibleFlag.Used) {
                        CheckLatestVersion(verCheck);
                        return;
                    }
                }
            }
        }

        if(verCheck) {
            // The version dialog is shown only when intervalType is above 46; otherwise it falls
            // back.
            if(46 >= attribute.intervalType) {
                CheckLatestVersion(verCheck);
                return;
            }
            // Selects which TouchMessage reacts to the positive button for this dialog kind.
            positiveMessage.onClickFlag = false;
            positiveMessageVerCheck.onClickFlag = true;
        }
        else {
            // Other dialogs require more stage records than intervalType. Example: intervalType 10
            // needs at least 11 entries in stageStars.
            if(attribute.intervalType >= SaveData.instance.data.stageStars.Count) {
                CheckLatestVersion(verCheck);
                return;
            }
            positiveMessage.onClickFlag = true;
            positiveMessageVerCheck.onClickFlag = false;
        }
        
        informationDialogTitle.text = attribute.title;
        informationDialog.text = attribute.message;
        informationDialogPositiveObject.transform.localPosition = positivePos;
        informationDialogNegativeObject.transform.localPosition = negativePos;
        // With no OK text, or a Negative-only code, the positive button is hidden and the negative
        // one is centred at x 0.
        if(string.IsNullOrEmpty(attribute.textOk) || attribute.textCode == (int)WorldManager.IncentiveCode.Negative) {
            informationDialogPositiveObject.SetActive(false);
            Vector3 temp = informationDialogNegativeObject.transform.localPosition;
            temp.x = 0;
            informationDialogNegativeObject.transform.localPosition = temp;
        } else {
            informationDialogPositiveObject.SetActive(true);
            informationDialogPositiveLabel.text = attribute.textOk;
        }
        // The mirror case: with no NG text, or a Positive-only code, the negative button is hidden
        // and the positive one is centred.
        if(string.IsNullOrEmpty(attribute.textNg) || attribute.textCode == (int)WorldManager.IncentiveCode.Positive) {
            informationDialogNegativeObject.SetActive(false);
            Vector3 temp = informationDialogPositiveObject.transform.localPosition;
            temp.x = 0;
            informationDialogPositiveObject.transform.localPosition = temp;
        } else {
            informationDialogNegativeObject.SetActive(true);
            informationDialogNegativeLabel.text = attribute.textNg;
        }
        // Opens only when at least one button remained visible.
        if((!string.IsNullOrEmpty(attribute.textOk) && attribute.textCode != (int)WorldManager.IncentiveCode.Negative)
        || (!string.IsNullOrEmpty(attribute.textNg) && attribute.textCode != (int)WorldManager.IncentiveCode.Positive)) {
            informationDialog.Open();
        }
    }

    /// <summary>
    /// インセンティブフラグ搬入失敗時
	/// </summary>
    private void LoadIncentiveFlagFailure(JsonOperation jo) {
        Debug.Log("LoadIncentiveFlagFailure");
        jo.DebugLog();
    }

    private void CheckLatestVersion(bool verCheck) {
        // Only a skipped version-check dialog falls back to requesting the TitleRate dialog; the
        // per-type flags keep that to once per session.
        if(!verCheck) {
            return;
        }
        OpenInformationDialog((int)IncentiveParamsType.TitleRate);
    }

	private void InformationDialogPositive() {
        // Relies on incentiveFlag and attributeIndex from the dialog currently shown.
        IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];

        //一回のみ(ユーザー毎にローカルで見る)
        if(attribute.isOneTimeOnly == -1) {
            SaveData.instance.SaveDialogOkIdList(attribute.id, true);
        }

        //状態を保存
        int param = SaveData.instance.data.incentiveParam;
        int idCheckNum = attribute.id - 1;
        int checkNum = 1;
        // Adds one at digit id - 1 when that digit equals NotUsed, or when param is below checkNum
        // (digit 0). Example: id 2 with param 5 becomes 15.
        if(idCheckNum >= 0) {
            for(int i = 0; i < idCheckNum; i++) {
                checkNum *= 10;
            }
            if(param >= checkNum) {
                param = param / checkNum;
                if(param % 10 == (int)WorldManager.FlexibleFlag.NotUsed) {
                    SaveData.instance.data.incentiveParam += checkNum;
                }
            } else {
                SaveData.instance.data.incentiveParam += checkNum;
            }
        }

        //インセンティブ加算
        switch(attribute.incentiveType) {
        case (int)WorldManager.IncentiveType.Food:
            SaveData.instance.data.continuePoint += attribute.incentiveVolume;
            break;
        case (int)WorldManager.IncentiveType.Hammer:
            SaveData.instance.data.hammerPoint += attribute.incentiveVolume;
            break;
        case (int)WorldManager.IncentiveType.Lightning:
            SaveData.instance.data.chancePoint += attribute.incentiveVolume;
            break;
        case (int)WorldManager.IncentiveType.Jewel:
            SaveData.instance.data.diamondPoint += attribute.incentiveVolume;
            break;
        }

        Application.OpenURL(attribute.url);
    }

	private void InformationDialogNeutral() {
    }

	private void InformationDialogNegative() {
        // Only one-time dialogs record the refusal, which keeps them from showing again.
        IncentiveFlag.Attribute attribute = incentiveFlag.incentive_list[attributeIndex];

        //一回のみ(ユーザー毎にローカルで見る)
        if(attribute.isOneTimeOnly == -1) {
            SaveData.instance.SaveDialogNoIdList(attribute.id);
        }
    }

    private void SetNotification() {
        if(Parameters == null && Parameters.Length <= 0) {
            return;
        }

        Cross.Android.Notification.Parameter param = Parameters[(int)WorldManager.PushParamIndex.Recover];
        if(instance.GetLanguageIsJapanese(false) == false && Parameters.Length >= (int)WorldManager.PushParamIndex.RecoverEnglish) {
            param = Parameters[(int)WorldManager.PushParamIndex.RecoverEnglish];
        }
		// The recovery notice is scheduled while energy is below the cap and notificationFlag is
		// false. Delay = (missing points - 1) × 1800 s + remaining timer, in ms. Example: cap 5,
		// chance 2, timer 600 gives 4200 s, or 4,200,000 ms.
		if(param != null && !SaveData.instance.data.notificationFlag && SaveData.instance.data.chancePoint < 5 + SaveData.instance.data.addChance ) {
			float timeStamp = 5 + SaveData.instance.data.addChance - SaveData.instance.data.chancePoint - 1;
			timeStamp *= 1800f;
			timeStamp += SaveData.instance.data.addChanceTimer;
            long timer = (long)(timeStamp * 1000.0f);
            Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, timer);
		}

        // Each later group runs only when Parameters is long enough for its index. The English
        // variant replaces it when the text language is not Japanese.
        if(Parameters.Length <= (int)WorldManager.PushParamIndex.RecoverToilet) {
            return;
        }
        param = Parameters[(int)WorldManager.PushParamIndex.RecoverToilet];
        if(instance.GetLanguageIsJapanese(false) == false && Parameters.Length >= ((int)WorldManager.PushParamIndex.RecoverToiletEnglish + 1)) {
            param = Parameters[(int)WorldManager.PushParamIndex.RecoverToiletEnglish];
        }
        // The toilet and mat reminders use the parameter's own when and time values and depend on
        // pushNotificationFlag.
        if(param != null && SaveData.instance.data.pushNotificationFlag) {
            Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, param.when, param.time);
        }

        if(Parameters.Length <= (int)WorldManager.PushParamIndex.RecoverMat) {
            return;
        }
        param = Parameters[(int)WorldManager.PushParamIndex.RecoverMat];
        if(instance.GetLanguageIsJapanese(false) == false && Parameters.Length >= ((int)WorldManager.PushParamIndex.RecoverMatEnglish + 1)) {
            param = Parameters[(int)WorldManager.PushParamIndex.RecoverMatEnglish];
        }
        if(param != null && SaveData.instance.data.pushNotificationFlag) {
            Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, param.when, param.time);
        }

        if(Parameters.Length <= (int)WorldManager.PushParamIndex.RecoverBaby) {
            return;
        }
        param = Parameters[(int)WorldManager.PushParamIndex.RecoverBaby];
        if(instance.GetLanguageIsJapanese(false) == false && Parameters.Length >= ((int)WorldManager.PushParamIndex.RecoverBabyEnglish + 1)) {
            param = Parameters[(int)WorldManager.PushParamIndex.RecoverBabyEnglish];
        }
        if(param != null && SaveData.instance.data.babyNotificationFlag) {
            // Coupling rest time is in seconds and converted to ms. A zero or negative value
            // schedules nothing.
            long timer = (long)(SaveData.instance.CalcCouplingRestTime() * 1000.0f);
            if(timer > 0) {
                Cross.Android.Notification.SetNotificationSchedule(param.id, param.ticker, param.title, param.text, timer);
            }
        }
    }

	private void InitNotification() {
        // Called at start and on resume, so pending reminders from the last pause are cleared
        // while the app is in front.
        Cross.Android.Notification.CancelNotificationAll();
        for(int i = 0, max = Parameters.Length; i < max; i++) {
            Cross.Android.Notification.CancelNotificationSchedule(i);
        }
	}

	private void OpenTwitter() {
	}
    
	/////////////////////////////
	//多言語のメソッド
	////////////////////////////

	private void InitPlayerPrefs()
	{
		
		// Defaults come from the country (JP means Japanese, anything else English) and are
		// written only when missing, so a chosen setting persists.
		if(!PlayerPrefs.HasKey(settingLanguageKey)) {
			if(Global.country == "JP")
			{
				PlayerPrefs.SetInt(settingLanguageKey, languageJapanese);
			}
			else
			{
				PlayerPrefs.SetInt(settingLanguageKey, languageEnglish);
			}
		}
		if(!PlayerPrefs.HasKey(settingButtonLanguageKey)) {
			if(Global.country == "JP")
			{
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageJapanese);
			}
			else
			{
				PlayerPrefs.SetInt(settingButtonLanguageKey, languageEnglish);
			}
		}
	}

	//初期読み込み時に言語に合わせたスプライトに変える
	public void AllSpriteTranslationInit() {
		
		InitPlayerPrefs();
		
		// Logos follow the text language key and buttons follow the button key.
		if(PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese)
		{
			AllSpriteTranslationJapanese(false);
		}
		else
		{
			AllSpriteTranslationEnglish(false);
		}
		
		if(PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese)
		{
			AllSpriteTranslationJapanese(true);
		}
		else
		{
			AllSpriteTranslationEnglish(true);
		}
	}

	//全ての言語スプライトを日本語に変える
	public void AllSpriteTranslationJapanese(bool buttonFlag)
	{
		InitPlayerPrefs();

		CheckAndChangeSpriteTable(languageJapanese, buttonFlag);
	}
	
	//全ての言語スプライトを英語に変える
	public void AllSpriteTranslationEnglish(bool buttonFlag)
	{
		InitPlayerPrefs();
	
		CheckAndChangeSpriteTable(languageEnglish, buttonFlag);
	}

	private void CheckAndChangeSpriteTable(int language, bool buttonFlag)
	{
		// FindObjectsOfTypeAll also returns sprites on inactive objects, so hidden UI is
		// translated too.
		UISprite[] array = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		if(array == null || array.Length <= 0) {
			return;
		}
		if(buttonFlag) {
			ChangeSprite(array, spriteButtonTable, language);
		} else {
			ChangeSprite(array, spriteTable, language);
		}
	}

	private void ChangeSprite(UISprite[] spriteList, string[,] table, int language) {
		if(spriteList == null || spriteList.Length <= 0) {
			return;
		}
		// The source row is the other language. Example: for English, a sprite named "menu_jp"
		// becomes "menu". Names already in the target language, or not in the table, stay
		// unchanged.
		int targetLanguage = language == languageEnglish ? languageJapanese : languageEnglish;
		for(int i = 0; i < spriteList.Length; i++) {
			if(spriteList[i] == null) {
				continue;
			}
			for(int j = 0, max = table.GetLength(1); j < max; j++) {
				if(spriteList[i].spriteName == table[targetLanguage, j]) {
					spriteList[i].spriteName = table[language, j];
					break;
				}
			}
		}
	}

	//日本語か
	public bool GetLanguageIsJapanese(bool buttonCheckFlag = false)
	{
		// A missing key reads as 0, which counts as Japanese.
		if(buttonCheckFlag)
		{
			return PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese ? true : false;
			
		}
		else
		{
			return PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese ? true : false;
		}
	}

	//ボタン(Facebook)の言語
	public string GetFacebookButtonLabel()
	{
		return GetLanguageIsJapanese(true) ? "友達招待" : "Invitation";
	}

	//ボタン(Twitter)の言語
	public string GetTweetButtonLabel()
	{
		return GetLanguageIsJapanese(true) ? "つぶやく" : "Tweet";
	}

    /// <summary>
    /// Static twin of GetLanguageIsJapanese, usable without the instance.
    /// </summary>
    public static bool Japanese(bool buttonCheckFlag = false)
    {
        if (buttonCheckFlag)
        {
            return PlayerPrefs.GetInt(settingButtonLanguageKey) == languageJapanese ? true : false;

        }
        else
        {
            return PlayerPrefs.GetInt(settingLanguageKey) == languageJapanese ? true : false;
        }
    }

    /////////////////////////////
    //その他
    ////////////////////////////

    private void InitStagePlayLockTimer() {
		
	}
	
	private void UpdateStagePlayLockTimer() {
		
	}

	public void Finish() {
		ApplicationQuit();
	}

	public void OpenTapJoyMessage(int tapPoints) {
    	// Shows the reward popup with the localized title and "x" plus the point count.
    	tapJoyMessageObject.SetActive(true);
    	tapJoyMessageWindowTitle.text = GetLanguageIsJapanese(false) ? "宝石をゲットしました！" : "You got Jewel!";
		tapJoyMessageWindow.text = "x" + tapPoints;
		tapJoyMessageWindow.openFlag = true;
	}

	public void FinishTapJoyMessage() {
		tapJoyMessageObject.SetActive(false);
	}

    private void InitReferrerAd() {

        int referrerType = Cross.Android.InstallReferrer.LoadType();
        // -1 means no stored referrer type yet; otherwise the request is sent now.
        if (referrerType != -1)
        {
            LoadAdReffereType(referrerType);
        }
        else
        {
            // Removing before adding keeps repeated calls from stacking duplicate handlers.
            Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
            Cross.Android.InstallReferrer.SaveEvent += LoadAdReffereType;
        }
    }

    private void LoadAdReffereType(int referrerType)
    {
        // The type argument is not sent. The reply is compared against
        // InstallReferrer.ReferrerType in the success handler.
        JsonOperation jsonObj = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/referrer/loadAdReferrerType",
            LoadAdReffereTypeSuccess,
            LoadAdReffereTypeFailure,
            null,
            "device_id", Global.deviceId
        );
        jsonObj.Start();
    }

    [System.Serializable]
    public class AdReferrerType
    {
        [System.Serializable]
        public class ReferrerTypeList
        {
            public int referrerType;
        }
        public ReferrerTypeList[] referrerTypeList;
    }

    private void LoadAdReffereTypeSuccess(JsonOperation jo)
    {
        AdReferrerType json = jo.GetJson<AdReferrerType>();

        // Unsubscribes and resets the stored type before checking, so this runs at most once per
        // stored referrer.
        Cross.Android.InstallReferrer.SaveEvent -= LoadAdReffereType;
        Cross.Android.InstallReferrer.ResetType();
        
        if (json == null || json.referrerTypeList == null || json.referrerTypeList.Length <= 0)
        {
            return;
        }

        for (int i = 0, max = json.referrerTypeList.Length; i < max; i++)
        {
            if (Cross.Android.InstallReferrer.ReferrerType == json.referrerTypeList[i].referrerType)
            {
                adReferrerFlag = true;
                referrerInterstitial.gameObject.SetActive(true);
                // Plays on the first matching type. A successful play sets backbuttonAdFlag, and a
                // failed one clears both flags through ReferrerInterstitialResult.
                referrerInterstitial.Play(result =>
                {
                    if (result)
                    {
                        backbuttonAdFlag = true;
                    }
                    ReferrerInterstitialResult(result);

                });
                break;
            }

        }

    }

    public void ReferrerInterstitialResult(bool result) {
        // Only failure changes state; success leaves the flags as they were set.
        if (!result) {
            adReferrerFlag = false;
            backbuttonAdFlag = false;
        }
    }

    private void LoadAdReffereTypeFailure(JsonOperation jo)
    {

    }



    //5がつ　通信待ち時の処理////////////////////////
    public bool DisplayFillter {
		// Write-only. true shows the overlay and arms the timeout, false hides it and disarms it.
		// A missing overlay object makes both a no-op.
		set {
			if(displayFillter == null) {
				return;
			}
			displayFillter.SetActive(value);
			if(value) {
				displayFillterTimer = DisplayFillterTime;
			} else {
				displayFillterTimer = 0;
			}
		}
	}

	private void UpdateDisplayFillter() {
		// Auto-hides the overlay DisplayFillterTime seconds after it was shown.
		if(displayFillterTimer > 0) {
			displayFillterTimer -= Time.deltaTime;
			if(displayFillterTimer <= 0) {
				DisplayFillter = false;
			}
		}
	}


    //5がつ　スペシャル広告/////////////////

    public void PlaySpecialAd(Cross.AdSetting adSetting)
    {
        // Needs at least AdDispStage - 1 stage records. Example: AdDispStage 5 requires 4 entries.
        if (SaveData.instance.data.stageStars.Count < DiamondShop.AdDispStage - 1)
        {
            return;
        }
        specialAdPlay = true;
        // Users for whom DiamondShop.AdUserCheck is true always get the reward interstitial,
        // whatever setting was requested.
        if (DiamondShop.AdUserCheck)
        {
            specialAd.adSetting = Cross.AdSetting.RewardInterstitial;
        }
        else
        {
            specialAd.adSetting = adSetting;
        }
    }

    public void PlaySpecialAd(int index)
    {
        // The index is an offset from RewardInterstitial in Cross.AdSetting.
        PlaySpecialAd(Cross.AdSetting.RewardInterstitial + index);
    }

    private void UpdateSpecialAd()
    {
        // Waits until the ad manager has loaded, then plays once and clears the request.
        if (!Cross.Android.Ad.AdManager.IsLoaded || specialAd == null || !specialAdPlay)
        {
            return;
        }
        specialAdPlay = false;
        specialAd.Play();
    }

    public void UpdateUserOuchiInfo()
    {
        if (!updateUserOuchiInfo)
        {
            return;
        }
        updateUserOuchiInfo = false;

        List<string> param = new List<string>();
        param.Add("device_id");
        param.Add(Global.deviceId);

        string petCallCard = string.Empty;
        // Each caged cat adds an item_id_scale pair, and the list is padded with "-1_-1" up to 15
        // pairs. Example: cats 4 (scale 1) and 7 (scale 2) give "4_1_7_2" followed by thirteen
        // "_-1_-1". More than 15 caged cats drive the counter negative and add no padding.
        int petCallCardNum = 15;

        // Reloads the cat list so the string reflects the current database.
        SaveData.instance.LoadUserCat();
        for(int i = 0, max = SaveData.instance.tbl_user_catList.Count; i < max; i ++) {

            if(SaveData.instance.tbl_user_catList[i] == null) {
                continue;
            }

            if(SaveData.instance.tbl_user_catList[i].use_flag == (int)ORMAccess.UseFlagType.Cage1) {
                if(!string.IsNullOrEmpty(petCallCard)) {
                    petCallCard += ("_");
                }
                petCallCard = petCallCard + SaveData.instance.tbl_user_catList[i].item_id + ("_");
                petCallCard += SaveData.instance.tbl_user_catList[i].state04;
                petCallCardNum --;
            }
        }

        for(int i = 0; i < petCallCardNum; i ++) {
            if(!string.IsNullOrEmpty(petCallCard)) {
                petCallCard += ("_");
            }
            petCallCard += "-1_-1";
        }

        param.Add("cats");
        param.Add(petCallCard);
        param.Add("bowl");
        // The second argument decides whether a position pair is appended for that category.
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Bowl, true));
        param.Add("curtain");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
        param.Add("dangle");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Toy, true));
        param.Add("floor");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Ground, false));
        param.Add("food");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Food, false));
        param.Add("house");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Bed, true));
        param.Add("mat");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Hurdle, true));
        param.Add("toy");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
        param.Add("trimmer");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Pool, true));
        param.Add("wall");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.BackGround, false));
        param.Add("window");
        param.Add(SetUseFurnitureData(ORMAccess.CategoryType.Fence, false));

        JsonOperation json = JsonManager.Create("https://lb2.game-api.example/HittingBall_2Web/rest/friend/updateUserOuchiInfo",
            null,
            null,
            null,
            param.ToArray()
        );
        json.Start();
    }

    /// <summary>
    /// Returns the first Cage1 item's id, plus its x_y when posSave is set; state05 0 substitutes
    /// -9999 for both. Example: item 3 at (10, 20) gives "3_10_20". With no item, "-1" is returned,
    /// plus "_-9999_-9999" when posSave is set.
    /// </summary>
    private string SetUseFurnitureData(ORMAccess.CategoryType category, bool posSave)
    {
        string furnitureData = string.Empty;

        bool useFlag = false;

        List<Tbl_User_Item> furnitureList = SaveData.instance.oRMAccess.GetDataItemList(category, ORMAccess.UseFlagType.Cage1);

        for(int i = 0, max = furnitureList.Count; i < max; i ++) {
            if(furnitureList[i]  == null) {
                continue;
            }

            furnitureData += furnitureList[i].item_id;
            if(posSave) {
                if(furnitureList[i].state05 == 0) {
                    furnitureData += "_-9999";
                    furnitureData += "_-9999";
                } else {
                    furnitureData += "_" + furnitureList[i].state01;
                    furnitureData += "_" + furnitureList[i].state02;
                }
            }
            useFlag = true;
            break;
        }

        if(!useFlag) {
            furnitureData += "-1";
            if(posSave) {
                furnitureData += "_-9999_-9999";
            }
        }
        return furnitureData;
    }

    private void UpdateUnityAdsManager() {
        // Checked every frame; while Unity Ads is active, the manager object is kept enabled.
        if(!DiamondShop.UnityAdsActive) {
            return;
        }
        SetUnityAdsManager();
    }

    public void SetUnityAdsManager() {
        // Activates only when inactive, so repeated calls each frame do nothing once it is on.
        if(unityAdsManager != null && !unityAdsManager.gameObject.activeSelf) {
            unityAdsManager.gameObject.SetActive(true);
        }
    }

}
