/*
 * Drives the dog-selection window: it builds a grid of icons for dog ids 1 to 18, showing owned
 * dogs with their name, size and state and unowned dogs as tinted locks. It then switches the same
 * window between a normal browsing layout and a pairing layout. Closing one mode schedules the
 * other through the window's close-finish callback list and a two-frame countdown in Update. The
 * two-slot couplingCatList is shared state across the pairing flow. Starting a pairing marks both
 * dogs in progress, removes them from the cage and logs the pair to the server. Finishing a
 * pairing draws the puppy's kind by weighted chance and its size at random, restores both parents,
 * and saves the puppy with its size as a percent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatSelectWindow : MonoBehaviour
{

    /// <summary>
    /// The name hint is shown while the stored view count is below this limit, so it appears on at
    /// most three openings that call SetDesLabel.
    /// </summary>
    private const int DesLimit = 3;

    private const string CatSelectDesKey = "CatSelectDesKey";

    /// <summary>
    /// Icons per grid row; each icon's column is its index modulo this and its row is its index
    /// divided by this.
    /// </summary>
    private const int Row = 3;

    /// <summary>
    /// Target icon width in panel units; the base icon is scaled so its sprite width becomes this
    /// value.
    /// </summary>
    private const int ScaleX = 100;
    private const int ScaleY = 100;
    private const float DistanceX = 130;
    private const float DistanceY = 130;

    /// <summary>
    /// Player level that header.CheckLevel must accept before either pairing entry point goes on.
    /// </summary>
    private const int MixOkLevel = 5;

    /// <summary>
    /// Puppy size is BabyCatScaleMin plus a random step count times BabyCatScaleDistance, so it
    /// lands on 0.5, 0.6, 0.7, 0.8 or 0.9.
    /// </summary>
    private const float BabyCatScaleMin = 0.5f;
    private const float BabyCatScaleDistance = 0.1f;
    private const int BabyCatScaleMaxNum = 5;

    /// <summary>
    /// Size floor applied only to puppy kinds listed in smallCatNoList.
    /// </summary>
    private const float SpecialBabyCatScaleMin = 0.8f;

    public CageManager cageManager;
    public Header header;

    /// <summary>
    /// True while the panel has its normal layout; Open and OpenCoupling check it so the layout
    /// shift is applied or undone only once.
    /// </summary>
    private bool normalOpen = true;
    /// <summary>
    /// Height in panel units taken from the scroll area in pairing mode to make room for the pair
    /// display; half of it moves the centre.
    /// </summary>
    private float specialDistance = 150;

    // 猫アイコン生成の元
    public CatIcon catIconBase;

    // 猫アイコン管理リスト
    public List<CatIcon> catIconList = new List<CatIcon>();

    // 猫選択ウィンドウ
    public MessageWindow catSelectWindow;

    // メニューボタン
    public UISprite newFilterBuff;


    //ドラッグ可能パネル
    public UIPanel catDraggablePanel;

    //フィルター
    public GameObject dragFillter;

    // 総数オーバー・ゲット時の戻るボタン
    public GameObject catOverBackButton;

    // 子猫生成のボタン
    public GameObject babyButton;
    public GameObject babyBackButton;
    public BuyDiamondButton button;

    // 購入完了ボタン
    public Cross.Android.BillingControllerCustom catBuyButton;
    public GameObject catBuyButtonObject;
    public UILabel valueLabel;

    // タイプ選択ボタン
    public GameObject selectButtonObject;
    public UILabel selectButtonLabel;

    // タイトル
    public UILabel titleLabel;

    // 説明
    public UILabel desLabel;

    // 組み合わせ説明
    public UILabel menuCouplingTitle;
    public UILabel menuCouplingDes;
    public UILabel menuCouplingUpperLimit;

    // 組み合わせ確認ウィンドウ
    public CouplingCheckWindow couplingCheckWindow;

    // 組み合わせボタン
    public GameObject couplingButton;
    public UILabel couplingLabel;
    /// <summary>
    /// Update shows the pairing button only when this is true and both pair slots are filled.
    /// </summary>
    public bool couplingFlag = false;

    // 組み合わせ欄
    public GameObject coupleInfo;

    // 猫左側の表示
    public GameObject catLeftObject;

    // 猫右側の表示
    public GameObject catRightObject;

    // 猫表示
    public CatManager catLeftIcon;
    public CatManager catRightIcon;

    // 猫名表示
    public UILabel catLeftName;
    public UILabel catRightName;

    // ハート
    public CatIcon[] couplingCatList = new CatIcon[2];
    /// <summary>
    /// Drives a sine pulse for heartScale; the timer wraps every heartTime seconds.
    /// </summary>
    public float heartTimer = 0.0f;
    public float heartTime = 4.0f;
    public Vector3 heartScale;
    public float sclAmplitude = 0.1f;

    /// <summary>
    /// Clip region captured in CreateCatIcon, before any pairing-mode change, so Open can restore
    /// it.
    /// </summary>
    private Vector4 defaultClipRange;

    private Vector3 pos;
    private Vector3 scl;

    public BuyDiamondButton diamondButton;

    [SerializeField]
    private UILabel diamondValueLavel;

    /// <summary>
    /// Nothing is added to this list here, so the size floor applies only if entries are put in
    /// elsewhere.
    /// </summary>
    private readonly List<int> smallCatNoList = new List<int>();

    /** 猫選択ウィンドウ起動フラグ */
    public static bool CatSelectOpenFlag = false;

    /** 猫選択時説明読み込みフラグ */
    public static bool CatSelectDesFlag
    {
        // Reads the view count saved in PlayerPrefs, defaulting to 0, so a fresh install shows the
        // hint.
        get
        {
            return PlayerPrefs.GetInt(CatSelectDesKey, 0) < DesLimit;
        }
        set
        {
            // Setting true adds one view, capped at DesLimit; setting false changes nothing.
            if (value)
            {
                int i = PlayerPrefs.GetInt(CatSelectDesKey, 0);
                if (i < DesLimit)
                {
                    i++;
                    PlayerPrefs.SetInt(CatSelectDesKey, i);
                }
            }
        }
    }

    private bool catselectOpenInit = false;

    private void Awake()
    {
    }

    /// <summary>
    /// Only raises a flag, so the check for a pending open runs on the first Update, after all
    /// objects have started.
    /// </summary>
    private void Start()
    {
        catselectOpenInit = true;
        CreateCatIcon();
    }

    private void Update()
    {

        // Consumed once: if the static open flag was set before the scene loaded, for example by
        // ReloadScene, the window opens by itself when help and tutorial allow it.
        if (catselectOpenInit)
        {
            catselectOpenInit = false;
            if (CatSelectOpenFlag)
            {
                CatSelectOpenFlag = false;
                if (cageManager.catHelpManager.HelpFlag && CageManager.CatTutorialFlag)
                {
                    Open();
                }
            }
        }

        // ハートUIの変化
        heartTimer += Time.deltaTime;
        // The pulse runs from -sclAmplitude to +sclAmplitude; with heartTime 4, at one second
        // sin(π/2) = 1 gives a scale of 0.1.
        heartScale = Vector3.one * (float)Math.Sin(heartTimer / heartTime * 2 * Math.PI) * sclAmplitude;
        // Subtracting instead of zeroing keeps the leftover time, so the phase does not drift.
        if (heartTimer >= heartTime) heartTimer -= heartTime;

        // マグネットUIの表示判定
        couplingButton.SetActive((couplingCatList[0] != null) && (couplingCatList[1] != null) && couplingFlag);
        couplingLabel.text = (MainManager.instance.GetLanguageIsJapanese(true)) ? "ミックス" : "OK";

        bool newFilterBuffActive = false;

        // The countdown is set to 2 by a close callback, so the target mode opens on the second
        // frame after the close finishes: 2→1, then 1→0 calls OpenCoupling.
        if (openCouplingReserve > 0)
        {
            openCouplingReserve--;
            if (openCouplingReserve <= 0)
            {
                openCouplingReserve = 0;
                OpenCoupling();
            }

            if (catSelectWindow.fillter != null)
            {
                newFilterBuffActive = !catSelectWindow.fillter.activeSelf;
            }
        }

        // Same two-frame countdown as above, returning to normal mode.
        if (openNormalReserve > 0)
        {
            openNormalReserve--;
            if (openNormalReserve <= 0)
            {
                openNormalReserve = 0;
                Open();
            }

            if (catSelectWindow.fillter != null)
            {
                newFilterBuffActive = !catSelectWindow.fillter.activeSelf;
            }
        }

        // While a reopen is pending, the button follows the inverse of the window filter's
        // visibility; otherwise it is hidden.
        if (newFilterBuff != null)
        {
            newFilterBuff.gameObject.SetActive(newFilterBuffActive);
        }

        // Keeps the menu's pairing text and the used/capacity count current while the menu is
        // open.
        if (cageManager.menuWindow.openFlag)
        {
            menuCouplingDes.text = MainManager.Japanese() ? "わんこを組み合わせると\nこどもが生まれるよ！" : "Combining two Dogs will produce a puppy!";
            menuCouplingUpperLimit.text = SaveData.instance.GetBabyCatNum().ToString() + "/" + SaveData.instance.data.babyCatCapacityCurrent;
        }

        UpdateDiamondButton();
    }

    // 猫アイコン生成
    public void CreateCatIcon()
    {
        // A fresh two-slot array drops any selection from before.
        couplingCatList = new CatIcon[2];

        // Must be captured before OpenCoupling changes the clip region, because Open restores this
        // saved value.
        defaultClipRange = catDraggablePanel.baseClipRegion;
        catIconList.Clear();

        CatIcon copy = null;

        float iconStartX = -DistanceX;
        float iconStartY = catIconBase.transform.localPosition.y;

        // For example, a sprite width of 200 gives 100/200 = 0.5; this multiplies the base's
        // existing scale, and each copy takes it over.
        float iconScale = ScaleX / (float)catIconBase.iconSprite.width;

        // The base is shown only while it is cloned, so copies start active, and it is hidden
        // again at the end.
        catIconBase.transform.localScale *= iconScale;

        catIconBase.gameObject.SetActive(true);

        // 猫データを全て保持する
        List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);
        Tbl_User_Item tbl_cat = null;
        bool catFound = false;

        // Walks dog ids 1 through 18 in order, so the grid order follows id order.
        for (int i = 0, max = CatManager.CatMax; i < max; i++)
        {
            catFound = false;
            tbl_cat = null;

            // Not stopped at the first match: every owned record with this id gets its own icon,
            // so duplicates of one kind all appear.
            for (int j = 0, jMax = dataItemList.Count; j < jMax; j++)
            {
                if (dataItemList[j] == null) continue;

                if (dataItemList[j].item_id == i + 1)
                {
                    // 開放
                    tbl_cat = dataItemList[j];
                    catFound = true;
                    CheckAddCatIconList(copy, tbl_cat, i + 1, true, iconStartX, iconStartY);
                }
            }
            // An id with no record gets a single locked icon.
            if (!catFound)
            {
                // 閉鎖
                CheckAddCatIconList(copy, null, i + 1, false, iconStartX, iconStartY);
            }
        }

        // The template stays in the scene but hidden, so it is never mistaken for a real icon.
        catIconBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes one icon and places it at the next grid slot, which is based on how many icons exist
    /// so far. Skipped cases take no slot, so the later icons close the gap.
    /// </summary>
    private void CheckAddCatIconList(CatIcon copy, Tbl_User_Item tbl_cat, int catNo, bool openFlag, float iconStartX, float iconStartY)
    {
        // ミックスで生まれた猫は表示しない
        bool isCatAdd = true;

        int stageNo = -1;
        Mst_Cat mstCat = null;

        if (tbl_cat != null)
        {
            // Records flagged deleted get no icon.
            if (tbl_cat.use_flag == (int)ORMAccess.UseFlagType.Delete)
            {
                return;
            }
        }

        for (int i = 0, Max = SaveData.instance.mst_catList.Count; i < Max; i++)
        {
            if (SaveData.instance.mst_catList[i].id == catNo)
            {
                // Dogs whose master stage_no equals ObtainMagupu are listed only once owned; while
                // locked they are left out.
                if (SaveData.instance.mst_catList[i].stage_no == (int)ORMAccess.UseFlagType.ObtainMagupu)
                {
                    if (!openFlag)
                    {
                        isCatAdd = false;
                    }
                    else
                    {
                        isCatAdd = true;
                    }
                }

                stageNo = SaveData.instance.mst_catList[i].stage_no;
                mstCat = SaveData.instance.mst_catList[i];
                break;
            }
        }

        if (!isCatAdd)
        {
            return;
        }

        // The copy parameter is overwritten, so the value passed in is ignored.
        copy = (CatIcon)Instantiate(catIconBase);

        copy.transform.name = "CatIcon" + catNo;
        copy.transform.parent = catIconBase.transform.parent;
        copy.transform.localScale = catIconBase.transform.localScale;
        copy.transform.localEulerAngles = catIconBase.transform.localEulerAngles;

        pos = catIconBase.transform.localPosition;

        // For example, with 4 icons already made: x = -130 + 130 × (4 % 3) = 0 and y = startY -
        // 130 × (4 / 3) = startY - 130, so this is the middle of the second row.
        pos.x = iconStartX + DistanceX * (catIconList.Count % Row);
        pos.y = iconStartY - DistanceY * (catIconList.Count / Row);
        copy.transform.localPosition = pos;

        copy.catManager.catNo = catNo;

        copy.catManager.iconFlag = true;

        copy.nameLabel.text = string.Empty;

        if (openFlag)
        {
            // state03 identifies this owned instance; GetCatIcon matches on it together with
            // catNo.
            copy.catManager.identityNo = tbl_cat.state03;

            copy.transform.name += "_" + copy.catManager.identityNo;

            // 保持中の猫のスケールをアイコンに反映する
            if (tbl_cat.state04 > 0)
            {
                // state04 holds size as a percent, so 70 becomes 0.7; 0 keeps the manager's
                // existing scale.
                copy.catManager.scale = tbl_cat.state04 / 100.0f;
            }
            copy.useFlag = tbl_cat.use_flag;
            // A pending Coupling flag is shown as plainly owned; only the in-progress and finished
            // states get the heart mark in SetCheckMark.
            if (copy.useFlag == (int)ORMAccess.UseFlagType.Coupling)
            {
                copy.useFlag = (int)ORMAccess.UseFlagType.Get;
            }

            copy.nameLabel.text = tbl_cat.name;

            // 小猫表示
            if (tbl_cat.state04 != 0 && tbl_cat.state04 < 100)
            {
                // The baby badge appears for sizes from 1 to 99 percent, so full-size dogs and
                // records with no size get none.
                copy.babySprite.gameObject.SetActive(true);
            }

            // マックス表示
            if (CatManager.CheckLoveMax(tbl_cat.state01, tbl_cat.state02, tbl_cat.item_id, tbl_cat.state03, mstCat.need_stroke, mstCat.need_eat))
            {
                // The love-max badge depends on the master's need_stroke and need_eat values, so
                // mstCat must have been found for this id.
                copy.loveSprite.gameObject.SetActive(true);
            }

            copy.item = tbl_cat;
            copy.mstCat = mstCat;
        }
        else
        {
            // defaultのスケールは1
            copy.catManager.identityNo = 0;
            copy.catManager.scale = 1.0f;

            copy.iconSprite.color = Color.black;
            copy.lockSprite.gameObject.SetActive(true);

            // The lock colour or sprite shows how the dog is unlocked, based on its master
            // stage_no; the event and OWL badges are resized after MakePixelPerfect to 70% and 50%
            // of their natural size.
            if (stageNo == (int)ORMAccess.UseFlagType.ObtainAchievement)
                copy.lockSprite.color = Color.green;
            else if (stageNo == (int)ORMAccess.UseFlagType.ObtainItemCollection)
                copy.lockSprite.color = new Color(1.0f, 0.4f, 0.0f, 1.0f);
            else if (stageNo == (int)ORMAccess.UseFlagType.ObtainWeekly || stageNo == (int)ORMAccess.UseFlagType.ObtainDaily)
                copy.lockSprite.color = new Color(0.0f, 0.4f, 1.0f, 1.0f);
            else if (stageNo == (int)ORMAccess.UseFlagType.ObtainEvent)
            {
                copy.lockSprite.spriteName = "event_badge";
                copy.lockSprite.MakePixelPerfect();
                copy.lockSprite.SetDimensions((int)(copy.lockSprite.width * 0.7f), (int)(copy.lockSprite.height * 0.7f));
            }
            else if (stageNo == (int)ORMAccess.UseFlagType.ObtainOWL)
            {
                copy.lockSprite.spriteName = "add_life";
                copy.lockSprite.MakePixelPerfect();
                copy.lockSprite.SetDimensions((int)(copy.lockSprite.width * 0.5f), (int)(copy.lockSprite.height * 0.5f));
            }

            copy.mstCat = mstCat;//ヒント表示用
        }
        copy.gameObject.SetActive(true);

        catIconList.Add(copy);
    }

    /// <summary>
    /// Check marks go on icons for dogs that are active in the cage. Dogs in a pairing then swap
    /// the check for a heart, and name labels follow the global setting.
    /// </summary>
    public void SetCheckMark()
    {
        CatIcon catIcon = null;

        // Only the first 12 cage slots are looked at, so cageManager.catList must hold at least
        // that many.
        for (int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if (cageManager.catList[i].gameObject.activeSelf)
            {
                catIcon = GetCatIcon(cageManager.catList[i].catNo, cageManager.catList[i].identityNo);
                if (catIcon != null)
                {
                    catIcon.checkSprite.gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0, max = catIconList.Count; i < max; i++)
        {
            if (catIconList[i] == null) continue;

            // Runs after the check pass, so a pairing dog that is still in the cage ends up with a
            // heart and no check.
            if (catIconList[i].useFlag == (int)ORMAccess.UseFlagType.CouplingInProgress || catIconList[i].useFlag == (int)ORMAccess.UseFlagType.CouplingFinished)
            {
                catIconList[i].checkSprite.gameObject.SetActive(false);
                catIconList[i].heartSprite.gameObject.SetActive(true);
            }
        }


        bool nameDisp = Setting.SettingNameDispFlag;

        for (int i = 0, max = catIconList.Count; i < max; i++)
        {
            catIconList[i].nameLabel.gameObject.SetActive(nameDisp);
        }
    }

    /// <summary>
    /// Shows the result of trying to get a dog; a negative catNo means the request failed.
    /// </summary>
    public void SetUseFlag(int catNo)
    {
        catOverBackButton.SetActive(true);

        // Any negative value takes the error message, and no icon is changed.
        if (catNo < 0)
        {
            cageManager.catOverWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "通信が失敗してるよ。" : "Connection Error.";
        }
        else
        {
            cageManager.catOverWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "わんこゲットしたよ。" : "Get new Cat!";

            for (int i = 0, Max = catIconList.Count; i < Max; i++)
            {
                if (catIconList[i].catManager.catNo == catNo)
                {
                    for (int j = 0, jMax = SaveData.instance.tbl_user_catList.Count; j < jMax; j++)
                    {
                        if (SaveData.instance.tbl_user_catList[j].item_id == catNo)
                        {
                            catIconList[i].useFlag = (int)ORMAccess.UseFlagType.Get;
                            catIconList[i].iconSprite.color = Color.white;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search on the kind and instance number; it returns null if no icon matches, so
    /// callers test for that.
    /// </summary>
    public CatIcon GetCatIcon(int catNo, int identityNo)
    {
        for (int i = 0, max = catIconList.Count; i < max; i++)
        {
            if (catIconList[i].catManager.catNo == catNo && catIconList[i].catManager.identityNo == identityNo)
            {
                return catIconList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Opens normal browsing mode: it resets the close callbacks, undoes the pairing layout if it
    /// is active, clears any pair selection and refreshes the marks.
    /// </summary>
    public void Open()
    {
        // Clearing first drops any pending mode switch left over from before, so only the cage
        // refresh runs when this window closes.
        catSelectWindow.closeFinishMethodList.Clear();
        catSelectWindow.closeFinishMethodList.Add(new Cross.CallMethod(cageManager.gameObject, "CheckCatDisp"));

        babyButton.SetActive(true && CageManager.CatTutorialFlag);
        babyBackButton.SetActive(false);

        // This is the exact reverse of the shift in OpenCoupling: the filter moves up by 75 and
        // grows by 150.
        if (!normalOpen)
        {
            normalOpen = true;

            catDraggablePanel.baseClipRegion = defaultClipRange;
            catDraggablePanel.clipOffset = Vector3.zero;
            catDraggablePanel.transform.localPosition = Vector3.zero;

            pos = dragFillter.transform.localPosition;
            pos.y += specialDistance / 2;
            dragFillter.transform.localPosition = pos;

            pos = dragFillter.transform.localScale;
            pos.y += specialDistance;
            dragFillter.transform.localScale = pos;
        }

        // Clears both pair slots and their hearts, and turns off the pairing button.
        SetCouplingFlag(false);

        titleLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "わんこ選択" : "Dog Select";

        // Reading the flag does not change the count; only SetDesLabel uses a view up.
        if (CatSelectDesFlag)
        {
            desLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "わんこ長押しで名前をつけよう！" : "Long press to appear \nname input screen";
            desLabel.gameObject.SetActive(true);
        }
        else
        {
            desLabel.gameObject.SetActive(false);
        }

        coupleInfo.SetActive(false);

        SetCheckMark();
        catSelectWindow.Open();
    }


    /// <summary>
    /// Leaves normal mode for pairing mode only when the level check passes and there is room for
    /// another puppy.
    /// </summary>
    private void CloseNormalAndOpenCoupling()
    {
        if (!header.CheckLevel(MixOkLevel))
        {
            return;
        }

        // A full capacity shows a message or a purchase offer instead, and the window stays open.
        if (CheckBabyCapacity())
        {
            return;
        }

        // Added after the cage refresh, so when the close finishes the callback starts the
        // two-frame countdown that calls OpenCoupling.
        catSelectWindow.closeFinishMethodList.Add(new Cross.CallMethod(gameObject, "OpenCouplingReserve"));
        catSelectWindow.Close();
    }
    private void CloseCouplingAndOpenNormal()
    {
        catSelectWindow.closeFinishMethodList.Add(new Cross.CallMethod(gameObject, "OpenNormalReserve"));
        catSelectWindow.Close();
    }

    /// <summary>
    /// Frame countdowns used by Update; 0 means nothing is pending.
    /// </summary>
    private int openCouplingReserve = 0;
    private int openNormalReserve = 0;

    /// <summary>
    /// If a pair is already in progress or finished, the confirmation window for that pair opens
    /// instead. Otherwise the panel switches to the pairing layout for choosing two dogs.
    /// </summary>
    public void OpenCoupling()
    {
        if (!header.CheckLevel(MixOkLevel))
        {
            return;
        }

        catSelectWindow.closeFinishMethodList.Clear();
        catSelectWindow.closeFinishMethodList.Add(new Cross.CallMethod(cageManager.gameObject, "CheckCatDisp"));

        babyButton.SetActive(false);
        babyBackButton.SetActive(true && CageManager.CatTutorialFlag);

        // This fills couplingCatList from icon states, so the check window gets both parents.
        if (CheckCoupling())
        {
            couplingCheckWindow.Open(
                    couplingCatList[0].catManager.catNo,
                    couplingCatList[0].catManager.identityNo,
                    couplingCatList[0].catManager.scale,
                    couplingCatList[1].catManager.catNo,
                    couplingCatList[1].catManager.identityNo,
                    couplingCatList[1].catManager.scale,
                    false);
        }
        else
        {
            if (CheckBabyCapacity())
            {
                return;
            }

            // Shifts the layout only once; for example, a clip region with y = 0 and w = 600
            // becomes y = 75 and w = 450, and the panel moves 150 down.
            if (normalOpen)
            {
                normalOpen = false;

                // Starts from the saved default, not the current region, so repeated calls cannot
                // pile up the shift.
                Vector4 clipRange = defaultClipRange;
                clipRange.y += specialDistance / 2;
                clipRange.w -= specialDistance;
                catDraggablePanel.baseClipRegion = clipRange;
                catDraggablePanel.clipOffset = Vector3.zero;
                catDraggablePanel.transform.localPosition = Vector3.down * specialDistance;

                pos = dragFillter.transform.localPosition;
                pos.y -= specialDistance / 2;
                dragFillter.transform.localPosition = pos;

                pos = dragFillter.transform.localScale;
                pos.y -= specialDistance;
                dragFillter.transform.localScale = pos;
            }

            // Clears any earlier selection, so the player chooses both dogs fresh in this mode.
            SetCouplingFlag(true);

            titleLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "わんこ選択" : "Dog Select";
            desLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "ミックスさせるわんこを選んでね" : "Please choose a dog to be mix";
            desLabel.gameObject.SetActive(true);

            coupleInfo.SetActive(true);

            catLeftObject.SetActive(couplingCatList[0] != null);
            catRightObject.SetActive(couplingCatList[1] != null);

            SetCheckMark();
            catSelectWindow.Open();
        }


    }

    /// <summary>
    /// Returns true when the puppy count has reached the current capacity. Below 30 it offers to
    /// buy more room; at 30 or more it shows only a message that the limit cannot be raised.
    /// </summary>
    private bool CheckBabyCapacity()
    {
        int babyCatNum = SaveData.instance.GetBabyCatNum();

        if (babyCatNum >= SaveData.instance.data.babyCatCapacityCurrent)
        {
            if(babyCatNum >= 30)
            {
                cageManager.BabyCatMaxOpenDescription(MainManager.instance.GetLanguageIsJapanese() ? "こどもがいっぱいです。\nこれ以上拡張出来ません。" : "Infant is full!");
            }
            else
            {
                button.itemType = BuyDiamondButton.ItemType.BabyCapacity;
                button.OpenBuyWindow();
            }

            // Callers stop on true, so no pairing starts while full.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Set by CheckCoupling when any icon is in the finished state.
    /// </summary>
    public bool couplingEnd = false;

    // 選択された猫を配列に保持
    public bool CheckCoupling()
    {
        // 組み合わせ中猫を要チェック
        bool couplingFlag = false;

        // Reset on each call, so it reflects only the current icon states.
        couplingEnd = false;

        for (int i = 0, max = catIconList.Count; i < max; i++)
        {
            if (catIconList[i] == null) continue;

            // 組み合わせ中
            if (catIconList[i].useFlag == (int)ORMAccess.UseFlagType.CouplingInProgress)
            {
                couplingFlag = true;
                AddCouplingCatArray(catIconList[i]);
            }
            // 組み合わせ完了
            else if (catIconList[i].useFlag == (int)ORMAccess.UseFlagType.CouplingFinished)
            {
                couplingFlag = true;
                couplingEnd = true;
                AddCouplingCatArray(catIconList[i]);
            }
        }

        // True only when some dog is pairing and both slots are filled; slots are not cleared
        // first, so earlier entries stay.
        return couplingFlag && (couplingCatList != null && couplingCatList[0] != null && couplingCatList[1] != null);
    }

    /// <summary>
    /// Puts the icon in the first empty slot, with slot 0 shown on the left and slot 1 on the
    /// right; if both are full, nothing happens.
    /// </summary>
    public void AddCouplingCatArray(CatIcon catIcon)
    {
        for (int i = 0, max = couplingCatList.Length; i < max; i++)
        {
            if (couplingCatList[i] == null)
            {
                couplingCatList[i] = catIcon;

                // The display manager copies the dog's kind and size, then InitOnEnable rebuilds
                // its look with them.
                if (i == 0)
                {
                    catLeftObject.SetActive(true);
                    catLeftIcon.catNo = catIcon.catManager.catNo;
                    catLeftIcon.scale = catIcon.catManager.scale;
                    catLeftIcon.InitOnEnable();
                    catLeftName.text = catIcon.nameLabel.text;
                }
                else
                {
                    catRightObject.SetActive(true);
                    catRightIcon.catNo = catIcon.catManager.catNo;
                    catRightIcon.scale = catIcon.catManager.scale;
                    catRightIcon.InitOnEnable();
                    catRightName.text = catIcon.nameLabel.text;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Empties whichever slot holds this icon and hides that side; an icon that is not selected
    /// changes nothing.
    /// </summary>
    public void RemoveCouplingCatArray(CatIcon catIcon)
    {
        for (int i = 0, max = couplingCatList.Length; i < max; i++)
        {
            if (couplingCatList[i] == null)
            {
                continue;
            }

            if (couplingCatList[i] == catIcon)
            {
                couplingCatList[i] = null;

                if (i == 0)
                {
                    catLeftObject.SetActive(false);
                }
                else
                {
                    catRightObject.SetActive(false);
                }

                break;
            }
        }
    }

    /// <summary>
    /// 一旦保留
    /// </summary>
    /// <param name="couplingFlag"></param>
    private void SetCouplingFlag(bool couplingFlag)
    {
        // Turns the pairing button condition on or off in Update, and in both cases clears the
        // selection and its hearts.
        this.couplingFlag = couplingFlag;

        for (int i = 0, max = couplingCatList.Length; i < max; i++)
        {
            if (couplingCatList[i] == null) continue;

            couplingCatList[i].heartSprite.gameObject.SetActive(false);
        }

        // Cleared after the hearts are hidden, because the loop needs the references.
        couplingCatList[0] = null;

        couplingCatList[1] = null;
    }

    // 説明表示
    private void OpenCouplingDes()
    {
        // Opens the confirmation window for a full pair with its last argument set to true; with
        // fewer than two dogs it does nothing.
        if ((couplingCatList != null && couplingCatList[0] != null && couplingCatList[1] != null))
        {
            couplingCheckWindow.Open(
                couplingCatList[0].catManager.catNo,
                couplingCatList[0].catManager.identityNo,
                couplingCatList[0].catManager.scale,
                couplingCatList[1].catManager.catNo,
                couplingCatList[1].catManager.identityNo,
                couplingCatList[1].catManager.scale,
                true);
        }
    }

    // 組み合わせ開始
    private void StartCoupling()
    {
        // Each parent gets a rest time of 24 × 60 × 60 / 2 = 43200 seconds and the Coupling flag
        // in storage, while the icon is marked in progress.
        for (int i = 0, max = couplingCatList.Length; i < max; i++)
        {
            if (couplingCatList[i] == null) continue;

            SaveData.instance.oRMAccess.UpdateRestTime(
                    ORMAccess.CategoryType.Cat,
                    couplingCatList[i].catManager.catNo,
                    couplingCatList[i].catManager.identityNo,
                    24 * 60 * 60 / 2,
                    ORMAccess.UseFlagType.Coupling);

            // The icon flag must be set before the cage loop below, which finds pairing dogs by
            // this value.
            couplingCatList[i].useFlag = (int)ORMAccess.UseFlagType.CouplingInProgress;
        }

        // ユーザー猫情報ロード
        SaveData.instance.LoadUserCat();

        // 組み合わせ猫情報ロード
        SaveData.instance.LoadCouplingCat();

        CatIcon checkCat = null;

        // 現在飼っている猫のうち組み合わせ中になっている猫をカゴから取り除く
        for (int i = 0; i < CageManager.CreateCatMax; i++)
        {
            // Only the first 12 cage slots are walked, and the dog count drops by one for each dog
            // removed.
            if (cageManager.catList[i].gameObject.activeSelf)
            {
                checkCat = GetCatIcon(cageManager.catList[i].catNo, cageManager.catList[i].identityNo);

                if (checkCat != null && checkCat.useFlag == (int)ORMAccess.UseFlagType.CouplingInProgress)
                {
                    cageManager.catList[i].gameObject.SetActive(false);
                    CageManager.catNum--;
                }
            }
        }

        // Once the check window has closed, pairing mode reopens through the two-frame countdown.
        couplingCheckWindow.window.closeFinishMethodList.Add(new Cross.CallMethod(gameObject, "OpenCouplingReserve"));

        // 確認ウィンドウを閉じる
        couplingCheckWindow.window.Close();

        // 猫選択ウィンドウを閉じる
        catSelectWindow.Close();

        //サーバー
        ObveZa.MonoBehaviour.WWW.Json.JsonOperation jsonOperation;

        // Logs the pair with the device id and both dog kind numbers; both slots must still be
        // filled here.
        jsonOperation = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(
            "https://api.example/HittingBall_2Web/rest/history/insertUserAction",
            new string[]{
                        "device_id", Global.deviceId,
                        "action_state01", couplingCatList[0].catManager.catNo.ToString(),
                        "action_state02", couplingCatList[1].catManager.catNo.ToString(),
                        "action_category", "100",
                        "app_ver", "1"
            });

        jsonOperation.Start();
    }

    /// <summary>
    /// Runs from a close-finish callback; the value 2 makes Update reopen pairing mode two frames
    /// later.
    /// </summary>
    private void OpenCouplingReserve()
    {
        // Counting from 2 leaves one full frame after the close before the window reopens.
        openCouplingReserve = 2;

        SetNewFilterBuff();
    }

    /// <summary>
    /// Same two-frame delay as above, reopening normal mode.
    /// </summary>
    private void OpenNormalReserve()
    {
        openNormalReserve = 2;

        SetNewFilterBuff();
    }

    private void SetNewFilterBuff()
    {
        if (newFilterBuff != null && catSelectWindow.fillter != null)
        {
            newFilterBuff.gameObject.SetActive(!catSelectWindow.fillter.activeSelf);
        }
    }

    /// <summary>
    /// Picks an unowned dog whose master condition is ObtainKeepCount. Each one gets a percent
    /// roll, the first hit is returned, and -1 means none was picked.
    /// </summary>
    private int CheckNewCat()
    {
        // 猫データを全て保持する
        List<Tbl_User_Item> dataItemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Cat);

        bool containFlag = false;

        // condition_patterns1 is used as the roll's percent chance.
        List<Mst_Cat> mstCatList = SaveData.instance.oRMAccessMst.GetMstCatStageConditionAll(ORMAccess.UseFlagType.ObtainKeepCount);
        CatSelectWindow.MixCat[] newCatList = new CatSelectWindow.MixCat[mstCatList.Count];

        //現在持っているかのチェック データは確定
        for (int i = 0, Max = mstCatList.Count; i < Max; i++)
        {
            if (mstCatList[i] == null) continue;
            newCatList[i] = new CatSelectWindow.MixCat(mstCatList[i].id, mstCatList[i].condition_patterns1);
        }

        // The order matters: earlier entries roll first, so a hit stops the rest from rolling.
        for (int i = 0, Max = newCatList.Length; i < Max; i++)
        {
            if (newCatList[i] == null) continue;

            containFlag = false;

            for (int j = 0, Max2 = dataItemList.Count; j < Max2; j++)
            {
                if (dataItemList[j] == null)
                {
                    continue;
                }

                if (newCatList[i].catNo == dataItemList[j].item_id)
                {
                    containFlag = true;
                    break;
                }
            }

            // 持っていない猫で
            if (!containFlag)
            {
                // 抽選に当たれば
                if (UnityEngine.Random.Range(0, 100) < newCatList[i].percentage)
                {
                    // Random.Range(0, 100) on ints returns 0 to 99, so a percentage of 25 wins on
                    // rolls 0 to 24, a 25% chance.
                    return newCatList[i].catNo;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// A dog kind number together with its percent chance of being picked.
    /// </summary>
    public class MixCat
    {
        public int catNo;
        public int percentage;

        public MixCat(int catNo, int percentage)
        {
            this.catNo = catNo;
            this.percentage = percentage;
        }
    }


    /// <summary>
    /// Decides the puppy's kind and size, plays the birth animation, returns both parents to owned,
    /// and saves the puppy with its size as a percent.
    /// </summary>
    private void FinishCoupling()
    {
        int newCat = -1;

        float scale = 0.0f;
        //新種猫があるか判定
        //未登録の場合、GODにする
        if (SaveData.instance.mixList == null || SaveData.instance.mixList.Count <= 0)
        {
            // With no mix table loaded, the puppy is always the Good kind.
            newCat = (int)MainManager.MixCatNum.Good;
        }
        else
        {
            // Both parents default to Good and are overwritten from the master list, where the
            // entry at index catNo - 1 is taken as that dog's entry.
            List<int> couplingIdPatterrn = new List<int>();
            couplingIdPatterrn.Add((int)MainManager.MixCatNum.Good);
            couplingIdPatterrn.Add((int)MainManager.MixCatNum.Good);

            for (int i = 0, Max = SaveData.instance.mst_catList.Count; i < Max; i++)
            {
                if (SaveData.instance.mst_catList[i] == null)
                {
                    continue;
                }
                // パターンIDを取得
                if (i == couplingCatList[0].catManager.catNo - 1)
                {
                    // The pattern id becomes a 1-based index into mixList below.
                    couplingIdPatterrn[0] = SaveData.instance.mst_catList[i].pattern_id;
                }
                if (i == couplingCatList[1].catManager.catNo - 1)
                {
                    couplingIdPatterrn[1] = SaveData.instance.mst_catList[i].pattern_id;
                }

            }

            // A missing or zero pattern falls back to Good, so every parent has a usable index.
            if (couplingIdPatterrn[0] <= 0)
            {
                couplingIdPatterrn[0] = (int)MainManager.MixCatNum.Good;
            }

            if (couplingIdPatterrn[1] <= 0)
            {
                couplingIdPatterrn[1] = (int)MainManager.MixCatNum.Good;
            }


            //ペア情報取得
            SaveData.Mix allMixInfo = new SaveData.Mix();

            if (SaveData.instance.mixList != null)
            {
                // Indexes outside mixList are skipped; for example, pattern 3 reads mixList[2]
                // only if the list has at least 3 entries.
                for (int i = 0, Max = couplingIdPatterrn.Count; i < Max; i++)
                {
                    if (SaveData.instance.mixList.Count <= couplingIdPatterrn[i] - 1 || couplingIdPatterrn[i] - 1 < 0)
                    {
                        continue;
                    }

                    allMixInfo.Add(SaveData.instance.mixList[couplingIdPatterrn[i] - 1]);
                }
            }

            //確率計算
            int sumPercentage = 0;

            // The total weight of all outcomes becomes the first draw's range.
            for (int i = 0, Max = allMixInfo.born.Count; i < Max; i++)
            {
                if (allMixInfo.born[i] == null)
                {
                    continue;
                }
                sumPercentage += allMixInfo.born[i].probability;
            }

            int rnd = 0;

            // Each outcome is tested against the weight that remains. With weights 60, 30 and 10,
            // the first wins on 0 to 59 of 100 (60%). Otherwise the second wins on 0 to 29 of 40
            // (30% overall), and the last takes the remaining 10%.
            for (int i = 0, Max = allMixInfo.born.Count; i < Max; i++)
            {
                if (allMixInfo.born[i] == null)
                {
                    continue;
                }

                // The draw is made again for each outcome over the weight that remains; when all
                // weights are zero, nothing is picked.
                rnd = UnityEngine.Random.Range(0, sumPercentage);

                //当たり
                if (rnd < allMixInfo.born[i].probability)
                {
                    newCat = allMixInfo.born[i].born_id;
                    break;
                }
                //外れ 生まれやすさの幅
                else
                {
                    sumPercentage -= allMixInfo.born[i].probability;
                }
            }
        }

        // Any result outside 1 to 18, including the -1 from no pick, becomes Good.
        if (newCat <= 0 || newCat > CatManager.CatMax)
        {
            newCat = (int)MainManager.MixCatNum.Good;
        }
        int newCatSkinNo = MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Cat, newCat);
        // A skin number of 0 marks a hidden birth, which keeps full size.
        bool hideFlag = newCatSkinNo == 0 ? true : false;


        if (hideFlag)
        {
            // Full size, so a hidden puppy is saved at 100 and gets no baby badge.
            scale = 1;
        }
        else
        {
            // スケール変更
            scale = BabyCatScaleMin + UnityEngine.Random.Range(0, BabyCatScaleMaxNum) * BabyCatScaleDistance;
        }


        // Listed kinds are raised to at least 0.8; for example, a roll of 0.6 becomes 0.8.
        for (int i = 0, Max = smallCatNoList.Count; i < Max; i++)
        {
            if (newCat == smallCatNoList[i])
            {
                if (scale < SpecialBabyCatScaleMin) scale = SpecialBabyCatScaleMin;
                break;
            }
        }

        // The parents are passed before their slots are changed, so the animation can show them.
        couplingCheckWindow.StartBabyAnimation(newCat, newCatSkinNo, scale, couplingCatList[0], couplingCatList[1], hideFlag);

        // Rest time 0 and the Get flag free both parents, so CheckCoupling no longer finds a pair.
        for (int i = 0, max = couplingCatList.Length; i < max; i++)
        {
            if (couplingCatList[i] == null) continue;

            SaveData.instance.oRMAccess.UpdateRestTime(
                    ORMAccess.CategoryType.Cat,
                    couplingCatList[i].catManager.catNo,
                    couplingCatList[i].catManager.identityNo,
                    0,
                    ORMAccess.UseFlagType.Get);

            couplingCatList[i].useFlag = (int)ORMAccess.UseFlagType.Get;
        }

        // Size is stored as a whole percent, for example 0.7 becomes 70, which CheckAddCatIconList
        // reads back as state04 and shows as a baby because it is under 100.
        BuyDiamondWindow.GetItem(BuyDiamondWindow.Category.Cat, newCat, 1, (int)(scale * 100f), false);

        // Reloads after the grant, so the saved lists include the puppy and the freed parents.
        SaveData.instance.LoadUserCat();
        SaveData.instance.LoadCouplingCat();
    }

    // 購入完了時の組み合わせ処理
    private void BuySuccessCoupling()
    {
        // 情報設定
        SaveData.instance.InitCouplingCat(60 * 60 * 12, true);
    }

    /// <summary>
    /// Uses up one view of the hint and hides it once the limit is reached; for example, a count of
    /// 2 becomes 3, the getter then returns false, and the label hides.
    /// </summary>
    public void SetDesLabel()
    {
        CatSelectDesFlag = true;

        // Checked after the increment, so the label hides on the call that reaches the limit.
        if (!CatSelectDesFlag)
        {
            desLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the shown price every frame, but only while the purchase button is visible.
    /// </summary>
    private void UpdateDiamondButton()
    {
        if (!catBuyButtonObject.activeSelf) return;
        diamondValueLavel.text = "x" + BuyDiamondButton.GetPrice(diamondButton.itemType).ToString();
    }

    /// <summary>
    /// Reloads the current scene with the open flag set, so Update reopens this window after the
    /// load.
    /// </summary>
    private void ReloadScene()
    {
        // Static, so it survives the scene reload that rebuilds this component.
        CatSelectOpenFlag = true;
        SceneManager2.instance.Load(Application.loadedLevelName);
    }
}
