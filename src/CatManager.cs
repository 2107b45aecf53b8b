/*
 * Drives one cat, or an icon copy of one, inside a cage scene. A motion table maps each MotionType
 * to sprite frames, frame timing, a duration and a follow-up motion. Each frame, Update advances
 * the sprite animation, runs the current motion's move delegate, fades the stroke heart and steps
 * the hurdle jump; icons and held cats take shorter paths. Every state change goes through
 * ChangeMotion, then Init and SetMoveAction, which reset the timers, rewrite the flags other cats
 * read and bind the move delegate. When an idle motion ends, the cat tries the bowl, bed, water,
 * hurdle and toy in turn before falling back to a random idle motion. Touch handlers grab, release
 * or stroke the cat, and strokes and meals update saved counters, achievements and love state
 * through CageManager, SaveData and AchieveManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 猫ちゃんの情報を管理
/// </summary>
public class CatManager : MonoBehaviour
{
    /// <summary>
    /// 猫ちゃんの行動状態
    /// </summary>
    public enum MotionType
    {
        /// <summary>
        /// Each value doubles as the index into catMotion, so the order here must match the list
        /// entries one for one; Stroke through Dig cover indices 0 to 20. Max and RandomType have
        /// no entry and must never become motionType: Max only bounds the random and step-through
        /// picks, and RandomType only appears as a nextMotionType marker.
        /// </summary>
        Stroke = 0,
        Eat,
        WakeUp,
        StrokeStomach,
        DrinkWater,
        Stroll,
        Angry,
        TouchWalk,
        TouchRun,
        SeeToy,
        ChaseToy,
        Hurdle,
        Catch,
        None,
        Look,
        Walk,
        Run,
        Sleep,
        FaceDown,
        Scratch,
        Dig,
        Max,
        RandomType,
    }
    
    /// <summary>
    /// 猫ちゃんの行動設定
    /// </summary>
    [System.Serializable]
    public class Motion
    {
        public string motionName;
        /// <summary>
        /// Seconds each sprite frame stays on screen before UpdateMotion moves to the next one.
        /// </summary>
        public float changeTime;
        /// <summary>
        /// Base seconds before UpdateMotionTime leaves this motion; entries that set none default
        /// to 0.
        /// </summary>
        public float motionTime;
        /// <summary>
        /// When set, SetMoveAction stretches motionTime by a random extra of up to half, so 2
        /// becomes anything from 2 to 3.
        /// </summary>
        public bool motionTimeRandom;
        /// <summary>
        /// Looping motions wrap back to their first frame; the others stop on their last frame
        /// until a different motion starts.
        /// </summary>
        public bool loop;
        /// <summary>
        /// Motion entered when motionTime runs out; RandomType instead makes the cat look for an
        /// item or pick a random idle motion. Entries that leave it unset get Stroke, the enum's
        /// zero value.
        /// </summary>
        public MotionType nextMotionType;
        public List<string> spriteNameList;
        /// <summary>
        /// Per-frame movement delegate, rebound by SetMoveAction on every motion change; UpdateMove
        /// neither runs it nor advances motionTimer while it is null.
        /// </summary>
        public System.Action MoveAction;
    }
    
    public const int CatMax = 18;
    
    /// <summary>ユーザーが疲れるまでの撫で回数</summary>
    public const int StrokeTiredNum = 500;
    
    /// <summary>
    /// Shared by all cats rather than kept per instance. Each counted stroke or meal increments the
    /// matching total before the total is checked against achievements. Both begin at -1.
    /// </summary>
    public static int StrokeNum = -1;
    public static int EatNum = -1;
    /// <summary>
    /// Number of cats whose love has reached its maximum; CheckLove raises it and passes the new
    /// count to the love achievement check.
    /// </summary>
    public static int LoveMaxNum;
    
    /// <summary>
    /// Stroke and meal counts this cat needs before CheckLoveMax reports full love; ChangeInfo
    /// replaces these defaults.
    /// </summary>
    public int strokeLoveNum = 10000;
    public int eatLoveNum = 500;
    
    /// <summary>
    /// When this is null the cat is never grabbed, stroked, fed, bedded, watered, jumped or given
    /// the toy, because every one of those checks returns early.
    /// </summary>
    public CageManager cageManager;
    /// <summary>
    /// Also the index into catMotion, so it must stay within Stroke..Dig.
    /// </summary>
    public MotionType motionType = MotionType.None;
    public UISprite catSprite;
    public UISprite heartSprite;
    public UnityEngine.BoxCollider boxCollider;
    public Camera camera;
    [SerializeField]
    private GameObject catScale;
    
    /// <summary>
    /// Marks an icon copy of a cat. Update only animates it, Start leaves its setup to
    /// InitOnEnable, and a long press opens the status window instead of grabbing it.
    /// </summary>
    public bool iconFlag = false;
    /// <summary>
    /// When set, the scale and random-motion setup is skipped, InitOnEnable does not release a
    /// grab, and UpdateMove leaves the depth alone.
    /// </summary>
    public bool moveIconFlag = false;
    /// <summary>
    /// When set, Update puts the cat back where it stood at the start of the frame, undoing that
    /// frame's movement.
    /// </summary>
    public bool posStopFlag = false;
    
    /// <summary>
    /// catNo selects the atlas and the sprite prefix; together with identityNo it identifies the
    /// saved cat for counters and love checks.
    /// </summary>
    public int catNo = 3;
    public int identityNo = 3;
    /// <summary>
    /// Saved per-cat totals, refreshed from the value the save layer returns after each increment.
    /// </summary>
    public int thisStrokeNum = 0;
    public int thisEatNum = 0;
    /// <summary>
    /// Latched once reached; CheckLove only reacts to the change from false to true.
    /// </summary>
    public bool loveMax = false;
    /// <summary>
    /// Copied from chancePoint when a stroke begins; HeartTweenStart shows no heart while it is
    /// false.
    /// </summary>
    private bool userLife = false;
    
    /// <summary>
    /// Current frame within the motion's spriteNameList; ChangeSprite indexes with it, so it must
    /// stay below that list's count.
    /// </summary>
    public int spriteIndex = 0;
    /// <summary>
    /// Cleared by UpdateHurdle to hold the current frame during parts of the jump; Init and
    /// InitHurdle set it again.
    /// </summary>
    private bool animeFlag = true;
    /// <summary>
    /// motionTime is this run's duration after the random stretch. motionTimer counts up from 0 in
    /// UpdateMove, and prevMotionTimer keeps its value from the frame before. motionDeltaTimer
    /// paces sub-steps such as UpdateLook's turning, and changeTimer times the sprite frames.
    /// </summary>
    public float motionTime = 0;
    public float motionTimer = 0;
    public float motionDeltaTimer = 0;
    public float prevMotionTimer = 0;
    public float changeTimer = 0;
    
    /// <summary>
    /// Local-space movement per second for the walking, running and chasing motions.
    /// </summary>
    public Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Per-instance motion table indexed by MotionType. SetTouchVelocity and SetTouchVelocityToy
    /// rewrite some entries at run time, and those changes stay in place for later uses of the same
    /// motion.
    /// </summary>
    private List<Motion> catMotion = new List<Motion>()
    { 
        new Motion(){ motionName = "なでなで",             changeTime = 0.25f, motionTime = 1f,    loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_4",  "_5", } },
        new Motion(){ motionName = "食べる",               changeTime = 0.25f, motionTime = 2.5f,  motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_8",  "_9", } },
        new Motion(){ motionName = "起きる",               changeTime = 0.5f,  motionTime = 0.5f,  motionTimeRandom = true,   loop = false, nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_12",  } },
        new Motion(){ motionName = "お腹なでなで",         changeTime = 0.25f, motionTime = 1f,    loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_13", "_14", } },
        new Motion(){ motionName = "水飲み",               changeTime = 0.25f, motionTime = 2.5f,  motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_15", "_16", } },
        new Motion(){ motionName = "お散歩",               changeTime = 0.25f, motionTime = 2f,    loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_23", "_24", } },
        new Motion(){ motionName = "怒る",                 changeTime = 0.5f,  motionTime = 1f,    motionTimeRandom = true,   loop = false, nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_19",  } },
        new Motion(){ motionName = "タッチされた場所へ歩く", changeTime = 0.5f, motionTime = 1.5f,  loop = true,  spriteNameList = new List<string>(){ "_2",  "_3", } },
        new Motion(){ motionName = "タッチされた場所へ走る", changeTime = 0.125f,motionTime = 1.5f, loop = true,  spriteNameList = new List<string>(){ "_6",  "_7", } },
        new Motion(){ motionName = "おもちゃを見てる",     changeTime = 0.5f,  motionTime = 2f,    loop = true,  nextMotionType = MotionType.SeeToy,     spriteNameList = new List<string>(){ "_17", "_18", } },
        new Motion(){ motionName = "おもちゃを追いかける", changeTime = 0.125f,motionTime = 1.5f,  loop = true,  nextMotionType = MotionType.Stroll,     spriteNameList = new List<string>(){ "_6",  "_7", } },
        new Motion(){ motionName = "ハードルを飛び越える", changeTime = 0.125f,motionTime = 9999f, loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_7",  "_6", } },
        new Motion(){ motionName = "掴まれとる",           changeTime = 1f,                        loop = false, nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_20",  } },
        new Motion(){ motionName = "立ち姿",               changeTime = 1f,    motionTime = 2f,    motionTimeRandom = true,   loop = false, nextMotionType = MotionType.RandomType,spriteNameList = new List<string>(){ "_1",  } },
        new Motion(){ motionName = "きょろきょろ",         changeTime = 1f,    motionTime = 2f,    motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_2",  } },
        new Motion(){ motionName = "歩く",                 changeTime = 0.5f,  motionTime = 1f,    motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_2",  "_3", } },
        new Motion(){ motionName = "走る",                 changeTime = 0.125f,motionTime = 1f,    motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_6",  "_7", } },

        new Motion(){ motionName = "眠る",                 changeTime = 0.75f, motionTime = 9,     motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.WakeUp,     spriteNameList = new List<string>(){ "_10", "_11", } },
        new Motion(){ motionName = "伏せ",                 changeTime = 0.5f,  motionTime = 2,     motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_17", "_18", } },
        new Motion(){ motionName = "かきかき",             changeTime = 0.5f,  motionTime = 2,     motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_21", "_22", } },
        new Motion(){ motionName = "ほりほり",             changeTime = 0.4f,  motionTime = 2,     motionTimeRandom = true,   loop = true,  nextMotionType = MotionType.None,       spriteNameList = new List<string>(){ "_25", "_26", } },
    };
    /// <summary>
    /// Exposes the live list, so changes made through it alter this cat's behaviour.
    /// </summary>
    public List<Motion> CatMotion { get { return catMotion; } }
    /// <summary>
    /// Uniform size factor. The lower-case property stores it and reapplies scaling at once;
    /// writing this field directly does not rescale.
    /// </summary>
    public float Scale = 1;
    public float scale
    {
        get{ return Scale; }
        set
        {
            Scale = value;
            SetDefaultScale();
        }
    }
    
    /// <summary>
    /// Position at the start of the frame, restored when posStopFlag is set.
    /// </summary>
    private Vector3 beforePos;
    public bool catchFlag = false;
    /// <summary>
    /// True while this cat lies on the bed. SetMoveAction clears it once the motion is neither
    /// Sleep nor WakeUp, and CheckBedSleepCat reads it across the cage to offset a second sleeper.
    /// </summary>
    public bool bedSleepFlag = false;
    
    /// <summary>
    /// toyFlag marks swinging the toy (Stroll), toySeeFlag marks watching or chasing it, and
    /// hurdleFlag marks a jump. SetMoveAction rewrites all three on every motion change, and other
    /// cats read them so that they do not join in.
    /// </summary>
    public bool toyFlag = false;
    public bool toySeeFlag = false;
    public bool hurdleFlag = false;
    public float dangleJumpTimer = 0;
    
    /// <summary>
    /// Set while drinking; CheckDrinkWaterCat counts these flags across the cage so that at most
    /// two cats drink at once.
    /// </summary>
    public bool drinkWaterFlag = false;

    /// <summary>
    /// Base depth from SetDefaultPosZ; UpdateMove adds an offset that depends on y, and UpdateCatch
    /// doubles the base while the cat is held.
    /// </summary>
    public float catPosZ = 0;
    /// <summary>
    /// catDefaultScaleX is the sprite width, read once by the first SetDefaultScale and kept
    /// unscaled; catScaleX copies it to place the heart.
    /// </summary>
    private float catScaleX = 0;
    private float catDefaultScaleX = 0;
    
    /// <summary>
    /// Joins the prefix, cat number and image number, so catNo 3 and imageNo 4 give "dog_3_4".
    /// </summary>
    public static string GetImageName(int catNo, int imageNo)
    {
        return ImageName + catNo + "_" + imageNo;
    }
    
    /// <summary>
    /// Object that SetDefaultScale scales. When none is assigned it falls back to this cat's own
    /// object and remembers that choice.
    /// </summary>
    public GameObject CatScale
    {
        get
        {
            if(catScale == null)
            {
                catScale = gameObject;
            }
            return catScale;
        }
    }
    
    /// <summary>
    /// Shared scratch vector that many methods overwrite, so its value never carries over from one
    /// call to the next.
    /// </summary>
    private Vector3 pos = Vector3.zero;
    private Vector3 scl= Vector3.zero;
    private Touch touch;
    
    /// <summary>
    /// Half extents of the play area and vertical margins used by CheckCollisionWall; the defaults
    /// equal the public constants, and InitWall can replace them.
    /// </summary>
    private float wallX = 240;
    private float wallY = 400;
    private float wallYTopGap = 100;
    private float wallYUnderGap = 100;
    /// <summary>
    /// Half the scaled sprite width, the margin kept between the cat's centre and a side wall.
    /// </summary>
    public float catScaleHalf = 0;
    /// <summary>
    /// Turns wall clamping off entirely.
    /// </summary>
    public bool nonWall = false;

    public const string ImageName = "dog_";
    private const float RandomMotionTimeRatio = 0.5f;
    private const float MaxSpeedX = 25.0f;
    private const float MaxSpeedY = 25.0f;
    private const float MinSpeedX = 25.0f;
    private const float MinSpeedY = 25.0f;
    /// <summary>
    /// A touch target farther away than this many units makes the cat run instead of walk.
    /// </summary>
    private const float DistanceRun = 300;
    /// <summary>
    /// Number of left-right turns UpdateLook spreads over one Look motion.
    /// </summary>
    private const float LookNum = 4;
    /// <summary>
    /// Depth range spread across the full height of the play area in UpdateMove.
    /// </summary>
    public const float DepthMax = 100f;
    public const float WallX = 240; // 横の限定
    public const float WallY = 400; // 縦の限定
    public const float WallYTopGap = 100;
    public const float WallYUnderGap = 100;
    
    /// <summary>
    /// Seconds a press has to stay on the cat before TouchEventStationary grabs it.
    /// </summary>
    private const float CatchLimit = 0.5f;

    /// <summary>
    /// The heart starts at alpha 1.2 and fades by 0.5 over HeartTime seconds while rising
    /// HeartMoveY units.
    /// </summary>
    private const float HeartAlphaInit = 1.2f;
    private const float HeartAlphaMinus = 0.5f;
    private const float HeartTime = 0.8f;
    private const float HeartMoveY = 20;
    
    /// <summary>
    /// Each chance is out of HurdlePercentage, which is 100, so 50 means half of the rolls succeed.
    /// </summary>
    private const int EatPercentage = 50;
    
    private const int SleepPercentage = 50;
    /// <summary>
    /// Offset range for a second cat on the bed; the upper bound is excluded, so each axis moves by
    /// 10 to 29 units.
    /// </summary>
    private const int SleepDisplacePosXMin = 10;
    private const int SleepDisplacePosYMin = 10;
    
    private const int SleepDisplacePosXMax = 30;
    private const int SleepDisplacePosYMax = 30;
    

    private const int ToyPercentage = 50;
    /// <summary>
    /// Gap kept from the toy when the cat reaches it, scaled down for smaller cats through GetGap.
    /// </summary>
    private const float ToyDisplacePosX = 30;
    private const float ToyDisplacePosY = 50;
    
    /// <summary>
    /// The offsets below are applied as they are for the first drinker, and with x mirrored for the
    /// second, so the two cats stand on opposite sides of the pool.
    /// </summary>
    private const int DrinkWaterPercentage = 50;
    private const float DrinkWaterDisplacePosX = -50; // 後で右側に入れるのでマイナス限定でいい
    private const float DrinkWaterDisplacePosY = -20; // 後で右側に入れるのでマイナス限定でいい
    
    
    private float count = 0;
    private bool heartFlag = false;
    private float heartTimer = 0;
    private float percentage;
    
    /// <summary>
    /// Upper bound of every random roll in the item checks; because the hurdle's own chance equals
    /// this bound, the hurdle roll always passes.
    /// </summary>
    private const int HurdlePercentage = 100;
    /// <summary>
    /// Exclamation mark shown above a cat that spots the toy, with an optional tween that replays
    /// each time it appears.
    /// </summary>
    public UISprite exclamationSprite;
    public TweenPosition exclamationTweenPosition;
    [SerializeField]
    private Animator hurdleAnimator;
    /// <summary>
    /// Cached state of the hurdle Animator's base layer, refreshed each frame during a jump.
    /// </summary>
    private AnimatorStateInfo hurdleAnimInfo;
    
    
    private void Awake()
    {
    }
    /// <summary>
    /// OnEnable runs before Start, so InitOnEnable has already released a cage cat into None and
    /// fully set up an icon. That is why icons return here at once. Cage cats then load their
    /// atlas, scale and a random idle motion, get their walls and are clamped inside them.
    /// </summary>
    private void Start()
    {
        if(iconFlag == true)		    { return; }
        
        ChangeAtlas(catNo, identityNo);
        if(moveIconFlag == false)
        {
            SetDefaultScale();
            motionType = MotionType.None;
            ChangeMotionRandom();
        }

        // InitWall derives catScaleHalf from the width captured by SetDefaultScale, so it has to
        // come after it.
        InitWall();
        CheckCollisionWall();
    }
    
    private void OnEnable()
    {
        InitOnEnable();
    }
    /// <summary>
    /// Each time the object is enabled, an icon reloads its atlas and picks a fresh random motion,
    /// while a cage cat is released from any grab. Both then reset the depth base.
    /// </summary>
    public void InitOnEnable()
    {
        if(iconFlag == true)
        {
            ChangeAtlas(catNo, identityNo);
            if(moveIconFlag == false)
            {
                SetDefaultScale();
                ChangeMotionRandom();
            }
        }
        else
        {
            if(moveIconFlag == false)
            {
                InitStationary();
            }
        }
        
        SetDefaultPosZ();
    }
    
    private void SetDefaultPosZ()
{
        // Cats in a cage share the depth of its catBase; a cat without a cage keeps its own depth.
        if(cageManager != null)
        {
            catPosZ = cageManager.catBase.transform.localPosition.z;
        }
        else
        {
            catPosZ = gameObject.transform.localPosition.z;
        }
    }
    
    public void SetDefaultScale()
    {
        // A width of 0 means the width has not been captured yet. It is captured only once, so
        // later changes to the sprite width are ignored.
        if(catDefaultScaleX == 0)
        {
            catDefaultScaleX = catSprite.width;
        }
        catScaleX = catDefaultScaleX;
        scl = Vector3.one * scale;
        CatScale.transform.localScale = scl;
        // Worked example: width 120 at scale 0.8 gives a half width of 48.
        catScaleHalf = catDefaultScaleX * scale * 0.5f;
        
        if(boxCollider != null && iconFlag == true)
        {
            // An icon's collider is the width divided by the scale, with z flattened; width 120 at
            // scale 0.8 gives 150 by 150.
            scl = Vector3.one * (catDefaultScaleX / scale);
            scl.z = 0;
            boxCollider.size = scl;
        }
    }
    
    private void Init(bool differentMotion)
    {
        // タイマーなどの初期化
        motionTimer = 0;
        animeFlag = true;
        
        // 表示スプライト初期化
        if(differentMotion == true)
        {
            spriteIndex = 0;
            changeTimer = 0;
        }
        ChangeSprite();
        
        // 動作設定
        SetMoveAction();
    }
    
    private void Update ()
    {
        // Saved before anything moves, for the posStopFlag restore at the end.
        beforePos = transform.localPosition;
        
        if(iconFlag == true)
        {
            UpdateMotion();
            return;
        }
        
        // 捕まった時
        if(catchFlag == true)
        {
            // A held cat only follows the finger; its motion, heart and hurdle updates pause until
            // it is released.
            UpdateCatch();
            return;
        }
        
        // アニメーション更新
        UpdateMotion();
        
        // 移動
        UpdateMove();
        
        // ハート
        UpdateHeart();
        
        // ハードル
        UpdateHurdle();
        
        // Placed after all movement so that the whole frame's change is undone, including the
        // depth written by UpdateMove.
        if(posStopFlag == true)
        {
            transform.localPosition = beforePos;
        }
    }
    
    private void UpdateMotion()
    {
        int nMotionIndex = (int)motionType;
        // Frames advance only while the timer is below changeTime. A finished non-looping motion
        // parks the timer at changeTime, which stops it there.
        if(animeFlag == true && changeTimer < catMotion[nMotionIndex].changeTime)
        {
            // 画像更新チェック
            changeTimer += Time.deltaTime;
            
            if(changeTimer >= catMotion[nMotionIndex].changeTime)
            {
                spriteIndex++;
                changeTimer = 0;
                
                // Looping example: Stroke shows "_4" and "_5" for 0.25 s each, so spriteIndex goes
                // 0, 1, 0, 1 every quarter second.
                if(spriteIndex >= catMotion[nMotionIndex].spriteNameList.Count)
                {
                    if(catMotion[nMotionIndex].loop == true)
                    {
                        spriteIndex = 0;
                    }
                    else
                    {
                        // Non-looping example: WakeUp has the single frame "_12" with changeTime
                        // 0.5. After 0.5 s spriteIndex becomes 1, is clamped back to 0 and the
                        // timer is parked, so the frame never changes again.
                        spriteIndex = catMotion[nMotionIndex].spriteNameList.Count - 1;
                        changeTimer = catMotion[nMotionIndex].changeTime;
                    }
                }
                ChangeSprite();
            }
        }
    }
    
    /// <summary>
    /// 現在のモーションを再設定する時に呼び出されるfunc
    /// </summary>
    public void ChangeMotion()
    {
        // Re-runs the current motion: its timer, duration and move delegate are reset, while the
        // frame it is on is kept.
        Init(false);
    }
    /// <summary>
    /// 新規のモーションを設定する時に呼び出されるfunc
    /// </summary>
    public void ChangeMotion(MotionType motionType)
    {
        // The comparison must be made before the field is overwritten, because it decides whether
        // Init restarts the animation frames.
        bool differentMotion = (this.motionType != motionType);
        this.motionType = motionType;
        Init(differentMotion);
    }
    /// <summary>
    /// アトラスをスプライトで管理しているので変わったらここで入れ替える必要あり
    /// </summary>
    public void ChangeAtlas(int catNo, int identityNo)
    {
        this.catNo = catNo;
        this.identityNo = identityNo;
        // The atlas comes from MainManager by cat number, and the sprite name is refreshed because
        // it also contains catNo.
        catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(catNo);
        
        ChangeSprite();
    }
    public void ChangeInfo(int strokeNum, int eatNum, int needStrokeNum, int needEatNum)
    {
        // Replaces the counters and thresholds and recomputes loveMax directly, without the
        // achievement and icon side effects that CheckLove has.
        thisStrokeNum = strokeNum;
        thisEatNum = eatNum;
        strokeLoveNum = needStrokeNum;
        eatLoveNum = needEatNum;
        loveMax = CheckLoveMax(thisStrokeNum, thisEatNum,
            catNo, identityNo, strokeLoveNum, eatLoveNum);
    }
    
    
    /// <summary>
    /// 空いているケージに猫ちゃんを入れる
    /// </summary>
    public bool ChangeCatCage()
    {
        // Cat 1 with identity 0 is the fallback when cage 0 is empty; CheckLoveMax treats that
        // pair as always at full love.
        int nUseNum = 1;
        int identityNo = 0;
        
        List<Tbl_User_Item> cageCatList = CageManager.GetCageCats(0);
        int cageCatCount = cageCatList.Count;
        if(cageCatCount > 0)
        {
            // The integer Random.Range excludes its upper bound, so any index from 0 to count-1
            // can come up.
            int n = Random.Range(0, cageCatCount);
            // With change false, SetCat only copies the numbers and scale; the ChangeAtlas below
            // applies the atlas.
            SetCat(cageCatList[n], false);
            nUseNum = this.catNo;
            identityNo = this.identityNo;
        }
        
        ChangeAtlas(nUseNum, identityNo);

        return cageCatCount > 0;
    }
    
    /// <summary>
    /// 猫ちゃんがいるかどうか確認する
    /// </summary>
    public static bool CheckCageCat(int cageNo, int catNo, int identityNo)
    {
        // Linear scan of that cage's list that skips null entries and matches item_id against
        // catNo and state03 against identityNo.
        List<Tbl_User_Item> cageCatList = CageManager.GetCageCats(cageNo);
        int cageCatCount = cageCatList.Count;
        
        for(int i = 0; i < cageCatCount; i++)
        {
            if(cageCatList[i] == null)				{ continue; }
            if(cageCatList[i].item_id == catNo &&
               cageCatList[i].state03 == identityNo)	{ return true; }
        }
        
        return false;
    }
    
    /// <summary>
    /// 猫ちゃんの詳細情報を設定
    /// </summary>
    public void SetCat(Tbl_User_Item item, bool change)
    {
        // Saved item fields map as item_id to catNo, state03 to identityNo and state04 to a scale
        // percentage.
        catNo = item.item_id;
        identityNo = item.state03;
        
        // A percentage of 80 becomes 0.8, and zero or negative becomes 1.0; writing through the
        // property rescales the cat at once.
        if(item.state04 > 0)		{ scale = item.state04 / 100.0f; }
        else						{ scale = 1.0f; }
        
        if(change == true)
        {
            ChangeAtlas(catNo, identityNo);
            SetDefaultScale();
        }
    }
    
    /// <summary>
    /// 猫ちゃんの見た目の変更
    /// </summary>
    public void ChangeSprite()
    {
        // Example: catNo 3 in Stroke on spriteIndex 1 gives "dog_3" plus "_5", that is "dog_3_5".
        catSprite.spriteName = ImageName + catNo +
            catMotion[(int)motionType].spriteNameList[spriteIndex];
    }
    /// <summary>
    /// モーションのランダム
    /// </summary>
    public void ChangeMotionRandom()
    {
        // The upper bound is excluded, so this picks one of None, Look, Walk, Run, Sleep,
        // FaceDown, Scratch or Dig. Drawing the current motion again keeps its frame.
        MotionType type = (MotionType)Random.Range((int)MotionType.None, (int)MotionType.Max);
        ChangeMotion(type);
    }
    public void ChangeMotionNext()
    {
        int nextNum = (int)motionType + 1;
        // Steps to the next value, and the step after Dig wraps to None, so Max is never entered.
        if(nextNum >= (int)MotionType.Max)			{ nextNum = (int)MotionType.None; }
        ChangeMotion((MotionType)(nextNum));
    }
    
    // =============================================================================================
    // 猫ちゃん肉球マークの移動処理　ここから---------------------------------------------
    
    /// <summary>
    /// 移動の更新
    /// </summary>
    private void UpdateMove()
    {
        int nMotionIndex = (int)motionType;
        // 移動する
        if(catMotion[nMotionIndex].MoveAction != null)
        {
            // The previous timer value is kept so that UpdateWalkRun can cut the final step down
            // to the time left.
            prevMotionTimer = motionTimer;
            motionTimer += Time.deltaTime;
            catMotion[nMotionIndex].MoveAction();
        }
        
        if(moveIconFlag == false)
        {
            // 奥行きの設定
            pos = gameObject.transform.localPosition;
            pos.z = catPosZ;
            // Depth example with catPosZ 0: y 400 gives z 0, y 0 gives -50 and y -400 gives -100,
            // so the lower a cat stands the lower its z.
            pos.z += (pos.y - WallY) / (WallY * 2) * DepthMax;
            gameObject.transform.localPosition = pos;
        }
    }
    
    public void SetMoveAction()
    {
        int nMotionIndex = (int)motionType;
        motionTime = catMotion[nMotionIndex].motionTime;
        if(catMotion[nMotionIndex].motionTimeRandom == true)
        {
            // Example: Sleep's 9 seconds become anything from 9 to 13.5.
            motionTime += Random.Range(0, motionTime * .5f);
        }
        toyFlag = (motionType == MotionType.Stroll);
        toySeeFlag = (motionType == MotionType.SeeToy || motionType == MotionType.ChaseToy);
        hurdleFlag = (motionType == MotionType.Hurdle);
        
        drinkWaterFlag = (motionType == MotionType.DrinkWater);
        
        
        // Leaving the Sleep/WakeUp pair frees the bed for a later sleeper to take the centre spot.
        if(bedSleepFlag == true &&
            motionType != MotionType.Sleep &&
            motionType != MotionType.WakeUp)                { bedSleepFlag   = false; }
        
        // Motions with a fixed duration only count time. Catch and any other value not listed fall
        // to default and get no delegate, so their timer never runs.
        switch(motionType)
        {
            case MotionType.WakeUp:
            case MotionType.Stroll:
            case MotionType.Angry:
            case MotionType.SeeToy:
            case MotionType.Hurdle:
            case MotionType.None:
            case MotionType.Sleep:
            case MotionType.FaceDown:
            case MotionType.Scratch:
            case MotionType.Dig:
                catMotion[nMotionIndex].MoveAction = UpdateMotionTime;
                break;

            // 撫でる動作
            case MotionType.Stroke:
            case MotionType.StrokeStomach:
                // Runs before the delegate is bound; it relies on SetStroke having set userLife
                // before calling ChangeMotion.
                HeartTweenStart();
                catMotion[nMotionIndex].MoveAction = UpdateMotionTime;
                break;

            // 食べ物食べてる時
            case MotionType.Eat:
                catMotion[nMotionIndex].MoveAction = UpdateEat;
                break;
                
            case MotionType.DrinkWater:
                catMotion[nMotionIndex].MoveAction = UpdateDrinkWater;
                break;
            
            // 見渡す
            case MotionType.Look:
                catMotion[nMotionIndex].MoveAction = UpdateLook;
                break;
            
            // お散歩歩く
            case MotionType.Walk:
                catMotion[nMotionIndex].MoveAction = UpdateWalkRun;
                // Walking uses speed multiplier 1 and running uses 4; SetRandomVelocity scales
                // both by the cat's size.
                SetRandomVelocity(1);
                break;
            
            // お散歩走る
            case MotionType.Run:
                catMotion[nMotionIndex].MoveAction = UpdateWalkRun;
                SetRandomVelocity(4);
                break;
            
            // These keep the velocity that SetTouchVelocity or SetTouchVelocityToy worked out
            // before calling ChangeMotion.
            case MotionType.TouchWalk:
            case MotionType.TouchRun:
            case MotionType.ChaseToy:
                catMotion[nMotionIndex].MoveAction = UpdateWalkRun;
                break;
            
            default:
                catMotion[nMotionIndex].MoveAction = null;
                break;
        }
    }
    private void SetRandomVelocity(float multiple)
    {
        // スピードを決める
        velocity = new Vector3(
            Random.Range(-MinSpeedX, MinSpeedX),
            Random.Range(-MinSpeedY, MinSpeedY),
            0
        );
        
        // 速度を加算
        if(velocity.x > 0)          { velocity.x += MinSpeedX; }
        else if(velocity.x < 0)     { velocity.x -= MinSpeedX; }
        // Each axis starts between -25 and 25 and is pushed 25 further from zero, so its size ends
        // between 25 and 50; an exact zero stays zero. Run at scale 1 then gives 100 to 200 units
        // per second.
        if(velocity.y > 0)          { velocity.y += MinSpeedY; }
        else if(velocity.y < 0)     { velocity.y -= MinSpeedY; }
        
        // 速度の倍率
        velocity *= multiple * scale;
        // The facing follows the horizontal sign of the new velocity.
        SetDirection(velocity.x);
    }
    
    public void SetTouchVelocity(Vector3 touchPos, bool checkLoveMax = false)
    {
        // Matching z makes the distance and the offset ignore depth.
        touchPos.z = gameObject.transform.localPosition.z;
        
        MotionType motionType;
        float distance = Vector3.Distance(touchPos, gameObject.transform.localPosition);
        pos = touchPos - gameObject.transform.localPosition;
        
        // 走る距離なら
        if(distance > DistanceRun)              { motionType = MotionType.TouchRun; }
        else                                    { motionType = MotionType.TouchWalk; }
        
        // Rewrites the next motion stored in the table entry, so the choice sticks for later touch
        // walks that do not set it; full love leads to StrokeStomach.
        if(checkLoveMax == true)                { catMotion[(int)motionType].nextMotionType = (loveMax == true) ? MotionType.StrokeStomach : MotionType.Stroke; }
        
        // Velocity is the offset divided by the 1.5 s duration. An offset of (150, -60) gives
        // (100, -40) per second, and the cat arrives after exactly 1.5 s because UpdateWalkRun
        // trims the last step.
        velocity = pos / catMotion[(int)motionType].motionTime;
        
        SetDirection(velocity.x);
        ChangeMotion(motionType);
    }
    
    public void SetTouchVelocityToy(Vector3 touchPos)
    {
        touchPos.z = gameObject.transform.localPosition.z;
        
        MotionType motionType;
        float direction = (touchPos.x - transform.localPosition.x > 0) ? 1.0f : -1.0f;
        // GetGap at scale 0.6 gives 0.8, so the target backs off 24 units from the toy along the
        // approach and sits 40 units higher.
        touchPos.x -= ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * direction;
        touchPos.y += ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);
        
        float distance = Vector3.Distance(touchPos, gameObject.transform.localPosition);
        pos = touchPos - gameObject.transform.localPosition;
        
        // おもちゃ追いかけ
        motionType = MotionType.ChaseToy;
        catMotion[(int)motionType].nextMotionType = MotionType.Stroll;
        // Sets the ChaseToy duration to 0.3 s for good, so the cat covers the whole offset in 0.3
        // s and then switches to Stroll.
        catMotion[(int)motionType].motionTime = 0.3f;
        
        velocity = pos / catMotion[(int)motionType].motionTime;
        
        SetDirection(direction);
        ChangeMotion(motionType);
        
        // The mark that SetToy showed is hidden once the chase begins.
        SetExclamationLabel(false);
    }
    public void SetDirection(float velX)
    {
        // A positive x faces the sprite by flipping it; zero or a negative x leaves it unflipped.
        if(velX > 0)          { catSprite.flip = UIBasicSprite.Flip.Horizontally; }
        else                  { catSprite.flip = UIBasicSprite.Flip.Nothing; }
    }
    
    private void UpdateMotionTime()
    {
        int nMotionIndex = (int)motionType;
        if(motionTimer >= motionTime)
        {
            // Only None leads here. The checks run in a fixed order, and && stops at the first
            // check that starts its motion, so eating wins over sleeping and so on; a random idle
            // motion is chosen only if every check declines. Each check rolls its own chance.
            if(catMotion[nMotionIndex].nextMotionType == MotionType.RandomType)
            {
                // お散歩始める
                if(CheckEat() == false && CheckSleep() == false && CheckDrinkWater() == false && CheckHurdle() == false && CheckDangleToy() == false)
                {
                    ChangeMotionRandom();
                }
            }
            else
            {
                // Other motions go straight to their stored follow-up; SeeToy names itself, so
                // watching repeats until a chase replaces it.
                ChangeMotion(catMotion[nMotionIndex].nextMotionType);
            }
        }
    }
    private void UpdateLook()
    {
        // 左右反転 見渡してる所
        motionDeltaTimer += Time.deltaTime;
        // Example: a Look stretched to 2.6 s turns every 0.65 s.
        if(motionDeltaTimer >= motionTime / LookNum)
        {
            if(catSprite.flip == UIBasicSprite.Flip.Nothing)
            {
                catSprite.flip = UIBasicSprite.Flip.Horizontally;
            }
            else
            {
                catSprite.flip = UIBasicSprite.Flip.Nothing;
            }
            motionDeltaTimer = 0;
        }
        UpdateMotionTime();
    }
    private void UpdateWalkRun()
    {
        // 移動する
        pos = gameObject.transform.localPosition;
        float duration = Time.deltaTime;
        // Trims the final step. With motionTime 1.5, prevMotionTimer 1.48 and motionTimer 1.51,
        // duration becomes 0.02, so the total travel equals the velocity times 1.5.
        if(motionTimer >= motionTime)               { duration = motionTime - prevMotionTimer; }
        
        pos += velocity * duration;
        gameObject.transform.localPosition = pos;
        
        // 壁判定
        CheckCollisionWall();
        
        UpdateMotionTime();
    }
    private void UpdateEat()
    {
        motionDeltaTimer += Time.deltaTime;
        if(motionDeltaTimer >= 0.6f)
        {
            motionDeltaTimer = 0;
        }
        
        // 食器を持ったら怒る
        if(cageManager != null && cageManager.bowl != null && cageManager.bowl.stationaryMove != null && cageManager.bowl.stationaryMove.catchFlag == true)
        {
            // Lifting the bowl while the cat eats cuts the meal short with Angry, and the normal
            // timed end is skipped.
            ChangeMotion(MotionType.Angry);
            return;
        }
        
        UpdateMotionTime();
    }
    private void UpdateDrinkWater()
    {
        motionDeltaTimer += Time.deltaTime;
        if(motionDeltaTimer >= 0.6f)
        {
            motionDeltaTimer = 0;
        }
        
        // 水を持ったら怒る
        if(cageManager != null && cageManager.pool != null && cageManager.pool.stationaryMove != null && cageManager.pool.stationaryMove.catchFlag == true)
        {
            // Lifting the pool interrupts drinking the same way.
            ChangeMotion(MotionType.Angry);
            return;
        }
        
        UpdateMotionTime();
    }
    
    private void UpdateCatch()
    {
        pos = Vector3.zero;
        bool touchFlag = false;
        if(Input.touchCount > 0)
        {
            // Only the first touch is followed.
            touch = Input.GetTouch(0);
            pos = touch.position;
            touchFlag = true;
        }
        
        if(touchFlag == true)
        {
            // The screen point becomes a world position through the assigned camera; the local z
            // is then replaced with the doubled depth base.
            gameObject.transform.position = camera.ScreenToWorldPoint(pos);
            pos = gameObject.transform.localPosition;
            pos.z = catPosZ * 2;
            gameObject.transform.localPosition = pos;
        }
        else
        {
            // Once no finger is down, the cat is released into None.
            InitStationary();
        }
        
        CheckCollisionWall();
    }
    
    private void InitWall()
    {
        // Only the scene named "Cage" gets the constant walls here; elsewhere they stay at the
        // field defaults unless InitWall is called with explicit values.
        if(Application.loadedLevelName == "Cage")
        {
            InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
        }
    }
    public void InitWall(float wallX, float wallY, float wallYTopGap, float wallYUnderGap)
    {
        this.wallX = wallX;
        this.wallY = wallY;
        this.wallYTopGap = wallYTopGap;
        this.wallYUnderGap = wallYUnderGap;
        catScaleHalf = catDefaultScaleX * scale * 0.5f;
        // Small cats get a bigger top margin: a gap of 100 at scale 0.8 becomes 116.
        if(wallYTopGap != 0 && scale < 1) { this.wallYTopGap += 16; }
    }
    
    public void CheckCollisionWall()
    {
        if(nonWall == true)					{ return; }

        // 壁判定
        pos = gameObject.transform.localPosition;
        // Example: wallX 240 with a half width of 48 keeps x within -192 to 192.
        if(pos.x <= -wallX + catScaleHalf)		        { pos.x = -wallX + catScaleHalf; }
        else if(pos.x >= wallX - catScaleHalf)	        { pos.x = wallX - catScaleHalf; }

        // The floor is -400 + 48 + 100 = -252 with the default walls and a half width of 48.
        if(pos.y <= -wallY + catScaleHalf + wallYUnderGap)   { pos.y = -wallY + catScaleHalf + wallYUnderGap; }
        else if(wallYTopGap != 0)
        {
            // With a top gap, the ceiling uses the unscaled half width: width 120 with a gap of
            // 100 gives 400 - 60 - 100 = 240.
            if(pos.y >= wallY - catDefaultScaleX / 2 - wallYTopGap)            { pos.y = wallY - catDefaultScaleX / 2 - wallYTopGap; }
        }
        else if(pos.y >= wallY - catScaleHalf)      { pos.y = wallY - catScaleHalf; }
        gameObject.transform.localPosition = pos;
    }
    
    // =============================================================================================
    // 猫ちゃん肉球マークの移動処理　ここまで---------------------------------------------
    
    
    
    
    // =============================================================================================
    // 以下「撫でる」処理　ここから-----------------------------------------------------------
    
	/// <summary>
	/// 停止状態の時の処理
	/// </summary>
	private void TouchEventStationary()
	{
        // 猫ちゃんキャッチ
        if(catchFlag == true ||
            CheckCatchAll() == true ||
            cageManager == null ||
           cageManager.CheckEmptyCollisionCatch() == true ||
           cageManager.CheckItemCatch() == true ||
           CheckCatSelectWindowOpen() == true ||
           hurdleFlag == true)
        {
			// Any blocking condition resets the count, so the press has to last 0.5 s without a
			// break.
			count = 0;
        }
        else
        {
			count += Time.deltaTime;
	        // At 60 frames per second that is about 30 frames of holding.
	        if(count >= CatchLimit)
	        {
	            SetStationary();
	        }
        }
	}

    /// <summary>
    /// 猫ちゃんアイコンが押せるかどうか判別
    /// </summary>
    private bool CheckCatSelectWindowOpen()
    {
        // Icons stay pressable while the window is open; only cage cats are blocked.
        return cageManager.CheckWindowOpen() && iconFlag == false;
    }

	
	/// <summary>
	/// つかむ処理
	/// </summary>
	private void SetStationary()
	{
		count = 0;
		
		if(iconFlag == true)
		{
            // Unity's bool conversion is false both for a null reference and for a destroyed
            // object.
            if((bool)cageManager)		{ cageManager.OpenCatStatusWindow(catNo, identityNo, scale); }
		}
		else
		{
	        catchFlag = true;
	        // A held cat turns half transparent until it is released or stroked.
	        catSprite.alpha = 0.5f;
	        ChangeMotion(MotionType.Catch);
		}
	}
	
	/// <summary>
	/// 停止を解除
	/// </summary>
	private void InitStationary()
	{
		// An icon has no grab state, so only the hold count is cleared.
		if(iconFlag == true)
		{
			count = 0;
		}
		else
		{
			count = 0;
	        catchFlag = false;
	        catSprite.alpha = 1.0f;
	        ChangeMotion(MotionType.None);
		}
	}
	

	/// <summary>
	/// 停止を解除した後、撫でる処理をする
	/// </summary>
	private void CancelStationary()
	{
		// Clears the hold count so that a stroke does not also count toward a grab.
		count = 0;
		if(iconFlag == false)
		{
			SetStroke();
		}
	}

    private void OnDisable()
    {
        // InitHurdle has to come first: for a cage cat, InitStationary's ChangeMotion(None) clears
        // hurdleFlag, after which InitHurdle would skip its reset.
        InitHurdle();
        InitStationary();
    }
	
	/// <summary>
	/// 猫ちゃんを押した時
	/// </summary>
	private void TouchEventDown()
	{
        // 猫ちゃんキャッチ
        if(CheckStroke() == true ||
            cageManager == null ||
           cageManager.CheckEmptyCollisionCatch() == true ||
           CheckCatSelectWindowOpen() == true)
        {
            // A press during a stroke-like motion, without a cage, on empty space or while the
            // select window is open does nothing.
            return;
        }
		CancelStationary();
	}
	
	/// <summary>
	/// 猫ちゃんを押してたら
	/// </summary>
	private void TouchEventMove()
	{
        // 猫ちゃんキャッチ
        if(CheckCatchAll() == true ||
           CheckStroke() == true ||
            cageManager == null ||
           cageManager.CheckEmptyCollisionCatch() == true ||
           cageManager.CheckItemCatch() == true ||
           CheckCatSelectWindowOpen() == true)
        {
            // Also blocked while any cat or item is held.
            return;
        }
		CancelStationary();
	}
	
	/// <summary>
	/// 猫ちゃんから指を離した時
	/// </summary>
	private void TouchEventUp()
	{
        // 猫ちゃんキャッチ
        if(CheckStroke() == true ||
            cageManager == null ||
           cageManager.CheckEmptyCollisionCatch() == true ||
           cageManager.CheckWindowOpen() == true)
        {
            // Uses CheckWindowOpen directly, so with the window open the release is blocked for
            // icons as well.
            return;
        }
		InitStationary();
	}

    public bool CheckCatchAll()
    {
        if(cageManager == null)     { return false; }
        // Expects catList to hold at least CreateCatMax entries; this cat is included in the scan.
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
                cageManager.catList[i].catchFlag == true)
            {
                return true;
            }
        }
        return false;
    }


	/// <summary>
	/// ニャー吉を撫でる
	/// </summary>
	private void SetStroke()
	{
        if(cageManager != null)
        {
            cageManager.InitStationaryNotCat();
        }
        catchFlag = false;
        catSprite.alpha = 1.0f;
        // A sleeping cat wakes, an eating or drinking cat gets angry, a cat already in Stroke is
        // left alone, and any other cat starts a stroke.
        if(motionType == MotionType.Sleep)
        {
            ChangeMotion(MotionType.WakeUp);
        }
        else if(motionType == MotionType.Eat)
        {
            ChangeMotion(MotionType.Angry);
        }
        else if(motionType == MotionType.DrinkWater)
        {
            ChangeMotion(MotionType.Angry);
        }
        else if(motionType != MotionType.Stroke)
        {
            // Read before ChangeMotion because SetMoveAction starts the heart only when userLife
            // is true.
            userLife = (SaveData.instance.data.chancePoint > 0);
            ChangeMotion(MotionType.Stroke);
            
            // In visit mode a stroke only adds to the friend's value; no save, counter or
            // achievement is touched.
            if(VisitManager.VisitMode == true)
            {
                VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Stroke);
            }
            else
            {
                if(userLife)
                {
                    // Three counters move together: the shared total, the per-cat total returned
                    // by the save layer and the per-login count.
                    StrokeNum++;
                    AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Stroke, StrokeNum);
                    thisStrokeNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)State.StrokeNum, 1);
                    SaveData.instance.loginStrokeNum++;
                    
                    Debug.Log("猫ちゃんの撫で総数" + StrokeNum);
                    CheckAchieve(achieve);
                    CheckLove();
                    CheckUserStroke();
                    cageManager.PlayStrokeNum();
                    
                    Cross.GooglePlayGamesInitialize.CheckAchieveStroke();
                }
                else
                {
                    // ユーザーの体力0によるメッセージウィンドウOPEN
                    cageManager.OpenUserTiredMaxWindow();
                }
            }
        }
	}

    private bool CheckStroke()
    {
        // True for the motions during which a touch must not start a new stroke.
        if(motionType == MotionType.Stroke ||
        motionType == MotionType.StrokeStomach ||
        motionType == MotionType.Angry ||
        motionType == MotionType.WakeUp ||
        motionType == MotionType.Hurdle)
        {
            return true;
        }
        return false;
    }
    public bool CheckDoubleTouchCome()
    {
        // True only when the cat is in none of these busy motions; every item check returns early
        // otherwise.
        if(motionType == MotionType.Stroke ||
        motionType == MotionType.StrokeStomach ||
        motionType == MotionType.Angry ||
        motionType == MotionType.WakeUp ||
        motionType == MotionType.Sleep ||
        motionType == MotionType.Eat ||
        motionType == MotionType.DrinkWater ||
        motionType == MotionType.Hurdle)
        {
            return false;
        }
        return true;
    }
	
    private void HeartTweenStart()
    {
        // Only one heart at a time, and none for a user with no chance points.
        if(heartFlag == true || userLife == false)      { return; }
        heartFlag = true;
		heartTimer = 0;
		heartSprite.alpha = 1.0f;
        pos.x = 0;
        // The heart starts half the unscaled width above the cat's centre.
        pos.y = catScaleX / 2;
        pos.z = heartSprite.gameObject.transform.localPosition.z;
		heartSprite.gameObject.transform.localPosition = pos;
		// iTween calls HeartTweenEnd by name on this object when the move ends, so that method's
		// name must stay the same.
		iTween.MoveTo(heartSprite.gameObject,
                      iTween.Hash("y", heartSprite.gameObject.transform.localPosition.y + HeartMoveY,
                                  "time", HeartTime,
                                  "easeType", iTween.EaseType.easeOutBack,
                                  "oncomplete", "HeartTweenEnd",
                                  "oncompletetarget", gameObject,
                                  "islocal", true));
    }
    private void HeartTweenEnd()
    {
        heartFlag = false;
        heartSprite.alpha = 0;
    }
    
    private void UpdateHeart()
    {
        if(heartFlag == true)
        {
            heartTimer += Time.deltaTime;
            // Example: alpha is 1.2 at 0 s, 0.95 at 0.4 s and 0.7 at 0.8 s, and then HeartTweenEnd
            // sets it to 0.
            percentage = HeartAlphaInit - heartTimer / HeartTime * 0.5f;
            heartSprite.alpha = percentage;
        }
    }
    
    private bool CheckEat()
    {
        // ドラッグ中のCheckEatバグ直し
        if(CheckDoubleTouchCome() == false)     { return false; }

        // ニャー吉がお皿に触りながら食事してたら食事完了
        if(cageManager == null ||
            cageManager.bowl.stationaryMove.catchFlag == true ||
            cageManager.bowl.CanEat() == false)         { return false; }

        // Needs a visible bowl that overlaps the cat's collider, plus a 50 out of 100 roll.
        if(cageManager.bowl.itemSprite.gameObject.activeSelf == true &&
            CheckCollisionRect(gameObject.transform.localPosition, (Vector2)boxCollider.size, cageManager.bowl.gameObject.transform.localPosition, (Vector2)cageManager.bowl.boxCollider.size) &&
            UnityEngine.Random.Range(0, HurdlePercentage) < EatPercentage)
        {
            // The sign of the x gap makes the cat face the bowl.
            SetDirection(cageManager.bowl.gameObject.transform.localPosition.x - gameObject.transform.localPosition.x);
            ChangeMotion(MotionType.Eat);
            cageManager.bowl.EatFood();

            if(VisitManager.VisitMode == true)
            {
                VisitManager.AddFriendStrokeValue(VisitManager.StrokeType.Eat);
            }
            else
            {
                // Same counter, achievement and love updates as a stroke, except that meals do not
                // use up user stamina.
                EatNum++;
                AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Eat, EatNum);
                thisEatNum = SaveData.instance.oRMAccess.AddDataState(ORMAccess.CategoryType.Cat, catNo, identityNo, (int)State.EatNum, 1);
                SaveData.instance.loginEatNum++;
                
                Debug.Log("猫ちゃんの食事総数" + EatNum);
                CheckAchieve(achieve);
                CheckLove();

                Cross.GooglePlayGamesInitialize.CheckAchieveEat();
            }
            return true;
        }
        return false;
    }

    private bool CheckCollisionRect(Vector3 pos1, Vector2 scl1, Vector3 pos2, Vector2 scl2)
    {
        // Overlap test on centred boxes, where touching edges count as a hit. Boxes 100 wide
        // centred at x 0 and x 100 share the edge at 50, so the result is true.
        if(pos1.x + scl1.x / 2 < pos2.x - scl2.x / 2 ||
           pos1.x - scl1.x / 2 > pos2.x + scl2.x / 2 ||
           pos1.y + scl1.y / 2 < pos2.y - scl2.y / 2 ||
           pos1.y - scl1.y / 2 > pos2.y + scl2.y / 2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    
    private bool CheckSleep()
    {
        // ドラッグ中のCheckSleepバグ直し
        if(CheckDoubleTouchCome() == false)         { return false; }
        
        // なでられてる時は寝ない
        if(cageManager == null ||
            cageManager.bed.stationaryMove.catchFlag == true || CheckStroke() == true)        { return false; }

        // Needs a visible bed that overlaps the cat, plus a 50 out of 100 roll; the cat then snaps
        // onto the bed's position.
        if(cageManager.bed.itemSprite.gameObject.activeSelf == true &&
            CheckCollisionRect(gameObject.transform.localPosition, (Vector2)boxCollider.size, cageManager.bed.gameObject.transform.localPosition, (Vector2)cageManager.bed.boxCollider.size) &&
            UnityEngine.Random.Range(0, HurdlePercentage) < SleepPercentage)
        {
            pos = gameObject.transform.localPosition;
            pos.x = cageManager.bed.gameObject.transform.localPosition.x;
            pos.y = cageManager.bed.gameObject.transform.localPosition.y;
            // This cat's own flag is already false, since SetMoveAction cleared it when the None
            // motion started, so only another sleeper moves this cat off the centre.
            if(CheckBedSleepCat() == true)
            {
                pos.x += Random.Range(SleepDisplacePosXMin, SleepDisplacePosXMax);
                pos.y += Random.Range(SleepDisplacePosYMin, SleepDisplacePosYMax);
            }
            gameObject.transform.localPosition = pos;
            ChangeMotion(MotionType.Sleep);
            bedSleepFlag = true;
            
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 別の猫ちゃんがベッドで寝ているか
    /// </summary>
    private bool CheckBedSleepCat()
    {
        if(cageManager == null)     { return false; }
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
                cageManager.catList[i].bedSleepFlag == true)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 猫ちゃんの位置を動かす
    /// </summary>
    public void SetItemPos(Vector3 movePos)
    {
        // Moves the cat by an offset, for example when it is carried along with an item.
        gameObject.transform.localPosition += movePos;
    }
    
    /// <summary>
    /// おもちゃ振る
    /// </summary>
    private bool CheckDangleToy()
    {
        // ドラッグ中のCheckDangleToyバグ直し
        if(CheckDoubleTouchCome() == false)         { return false; }
        
        // ニャー吉がおもちゃの近くに居て、距離確認OK、撫でられてる時じゃない、別のニャー吉がすでにおもちゃで遊んでる時じゃないなら
        if(cageManager == null ||
            CheckStroke() == true ||
            CheckToyCat() == true ||
            CheckSeeToyCat() != null ||
            cageManager.toy.stationaryMove.catchFlag == true)   { return false; }

        // Needs a visible toy that overlaps the cat, plus a 50 out of 100 roll, and no other cat
        // swinging, watching or chasing it.
        if(cageManager.toy.gameObject.activeSelf == true &&
            CheckCollisionRect(gameObject.transform.localPosition, (Vector2)boxCollider.size, cageManager.toy.gameObject.transform.localPosition, (Vector2)cageManager.toy.boxCollider.size) &&
            UnityEngine.Random.Range(0, HurdlePercentage) < ToyPercentage)
        {
            pos = gameObject.transform.localPosition;
            float direction = (cageManager.toy.transform.localPosition.x - transform.localPosition.x > 0) ? 1.0f : -1.0f;
            // Same offset formula as SetTouchVelocityToy: at scale 0.6 the cat stands 24 units
            // beside the toy and 40 units above it.
            float displaceX = ToyDisplacePosX * GetGap(CatScale.transform.localScale.x, 0.5f) * direction;
            float displaceY = ToyDisplacePosY * GetGap(CatScale.transform.localScale.y, 0.5f);
            pos.x = cageManager.toy.gameObject.transform.localPosition.x - displaceX;
            pos.y = cageManager.toy.gameObject.transform.localPosition.y + displaceY;
            gameObject.transform.localPosition = pos;
            // Entering Stroll sets toyFlag, which keeps every other cat from taking the toy.
            ChangeMotion(MotionType.Stroll);
            SetDirection(direction);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// スケールによる差を計算する
    /// </summary>
    public float GetScaleGap()
    {
        float multiple = 0.5f;
        // Example: width 120 at scale 0.8 gives (120 - 96) * 0.5 = 12.
        return (catDefaultScaleX - catDefaultScaleX * CatScale.transform.localScale.x) * multiple;
    }
    
    private float GetGap(float data, float multiple)
    {
        // With a multiple of 0.5 this returns the midpoint between the value and 1, so 0.6 gives
        // 0.8 and 1 stays 1.
        return (1.0f - data) * multiple + data;
    }
    
    /// <summary>
    /// 別の猫ちゃんがおもちゃを振り回して遊んでいるか確認
    /// </summary>
    private bool CheckToyCat()
    {
        if(cageManager == null)     { return false; }
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
                cageManager.catList[i].toyFlag == true)
            {
                return true;
            }
        }
        return false;
    }
    

    public void SetToy(Vector3 toyPos)
    {
        // The cat always turns toward the toy, but a cat already watching or chasing does not
        // restart its motion or the mark.
        SetDirection(toyPos.x - transform.localPosition.x);
        
        if(toySeeFlag == true)          { return; }
        
        ChangeMotion(MotionType.SeeToy);
        SetExclamationLabel(true);
    }
    
    /// <summary>
    /// おもちゃを見場所である猫ちゃんがいるか確認
    /// </summary>
    public CatManager CheckSeeToyCat()
    {
        // Returns the first active cat that is watching or chasing, or null when there is none.
        if(cageManager == null)     { return null; }
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
                cageManager.catList[i].toySeeFlag == true)
            {
                return cageManager.catList[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// お水チェック
    /// </summary>
    private bool CheckDrinkWater()
    {
        // 少なくても1匹はお水の場所を僅かながら空けておく
        int drinkWaterCatNum = CheckDrinkWaterCat();
        
        // ドラッグ中のCheckToyCat()バグ直し
        if(CheckDoubleTouchCome() == false)         { return false; }
        
        // The count includes this cat, whose own flag is false while it is idle; two drinkers
        // already at the pool block a third.
        if(cageManager == null ||
        drinkWaterCatNum >= 2 ||
            cageManager.pool.stationaryMove.catchFlag == true ||
            CheckStroke() == true)                  { return false; }

        if(cageManager.pool.itemSprite.gameObject.activeSelf == true &&
            CheckCollisionRect(gameObject.transform.localPosition, (Vector2)boxCollider.size, cageManager.pool.gameObject.transform.localPosition, (Vector2)cageManager.pool.boxCollider.size) &&
            UnityEngine.Random.Range(0, HurdlePercentage) < DrinkWaterPercentage)
        {
            // The first drinker stands 50 units left of the pool, facing right (a flipped sprite).
            // The second stands 50 units right, facing left.
            float direction = (drinkWaterCatNum == 0) ? 1.0f : -1.0f;
            pos = gameObject.transform.localPosition;
            pos.x = cageManager.pool.gameObject.transform.localPosition.x + DrinkWaterDisplacePosX * direction;
            pos.y = cageManager.pool.gameObject.transform.localPosition.y + DrinkWaterDisplacePosY;
            gameObject.transform.localPosition = pos;
            SetDirection(direction);
            ChangeMotion(MotionType.DrinkWater);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 水飲む場所にいる猫ちゃんの数をチェック
    /// </summary>
    private int CheckDrinkWaterCat()
    {
        // Counts the active cats whose drinkWaterFlag is set, from 0 up to CreateCatMax.
        if(cageManager == null)     { return 0; }
        
        int drinkWaterCatNum = 0;
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
                cageManager.catList[i].drinkWaterFlag == true)
            {
                drinkWaterCatNum++;
            }
        }
        return drinkWaterCatNum;
    }
    
    /// <summary>
    /// ハードルチェック
    /// </summary>
    private bool CheckHurdle()
    {
        // ドラッグ中のハードル処理バグ直し
        if(CheckDoubleTouchCome() == false)         { return false; }
        
        if(cageManager == null ||
           CheckHurdleCat() == true ||
        CheckStroke() == true ||
            cageManager.hurdle.stationaryMove.catchFlag == true)    { return false; }
        
        if(cageManager.hurdle.itemSprite.gameObject.activeSelf == true)
        {
            // A jump only starts when the hurdle is to the cat's left and overlaps it.
            if(cageManager.hurdle.transform.localPosition.x < transform.localPosition.x &&
            CheckCollisionRect(gameObject.transform.localPosition, (Vector2)boxCollider.size, cageManager.hurdle.gameObject.transform.localPosition, (Vector2)cageManager.hurdle.boxCollider.size) &&
            UnityEngine.Random.Range(0, HurdlePercentage) < HurdlePercentage)
            {
                pos = gameObject.transform.localPosition;
                pos.x = cageManager.hurdle.gameObject.transform.localPosition.x;
                // The y is raised by 1 here, and UpdateHurdle takes 1 away again when placing the
                // cat.
                pos.y = cageManager.hurdle.gameObject.transform.localPosition.y + 1;
                gameObject.transform.localPosition = pos;
                // Faces left, the direction of the jump.
                SetDirection(-1);
                ChangeMotion(MotionType.Hurdle);
                PlayHurdleAnimation();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// ハードル飛んでる猫ちゃんの有無
    /// </summary>
    private bool CheckHurdleCat()
    {
        if(cageManager == null)     { return false; }
        for(int i = 0; i < CageManager.CreateCatMax; i++)
        {
            if(cageManager.catList[i].gameObject.activeSelf == true &&
               cageManager.catList[i].hurdleFlag == true)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// おもちゃ検知した猫ちゃんが出すビックリマーク
    /// </summary>
    public void SetExclamationLabel(bool disp)
    {
        // Without an assigned sprite the mark is skipped entirely.
        if(exclamationSprite == null)                           { return; }
        if(disp == true)
        {
            if(exclamationTweenPosition != null)
            {
                exclamationTweenPosition.ResetToBeginning();
                exclamationTweenPosition.PlayForward();
            }
            exclamationSprite.alpha = 1;
        }
        else
        {
            exclamationSprite.alpha = 0;
        }
    }
    
    /// <summary>
    /// 猫ちゃんがハードル飛び越えるアニメーション再生開始
    /// </summary>
    private void PlayHurdleAnimation()
    {
        // Takes the controller from the cage's own hurdle animator, and disables the hurdle's
        // stationaryMove for the length of the jump.
        hurdleAnimator.runtimeAnimatorController = null;
        hurdleAnimator.runtimeAnimatorController = cageManager.hurdleAnimator.runtimeAnimatorController;
        
        hurdleAnimator.enabled = true;
        cageManager.hurdle.stationaryMove.enabled = false;
    }
    
    /// <summary>
    /// 猫ちゃんがハードル飛び越えるアニメーション初期化
    /// </summary>
    private void InitHurdle()
    {
        // Only acts during a jump: it resets the animator object's transform, resumes frame
        // changes and re-enables the hurdle's stationaryMove.
        if(hurdleFlag == true)
        {
            hurdleAnimator.enabled = false;
            hurdleAnimator.transform.localPosition = Vector3.zero;
            hurdleAnimator.transform.localScale = Vector3.one;
            hurdleAnimator.transform.localEulerAngles = Vector3.zero;
            animeFlag = true;
            
            cageManager.hurdle.stationaryMove.enabled = true;
        }
    }
    private void UpdateHurdle()
    {
        if(hurdleFlag == false)             { return; }
        
        if(hurdleAnimator.runtimeAnimatorController != null)
        {
            hurdleAnimInfo = hurdleAnimator.GetCurrentAnimatorStateInfo(0);
            // Phases by normalised time: before 0.136 (34/250) the frames animate; up to 0.4 the
            // frame is frozen on the last one; from 0.4 to 0.7 the cat is pinned to the hurdle;
            // after 0.7 the frames run again; at 1 the jump ends.
            if(hurdleAnimInfo.normalizedTime >= 1.0f)
            {
                pos = transform.localPosition;
                // The landing spot is the animator object's offset added to the hurdle's position.
                // InitHurdle runs while hurdleFlag is still true, and only then does Stroke
                // replace the jump.
                pos.x = hurdleAnimator.transform.localPosition.x + cageManager.hurdle.transform.localPosition.x;
                pos.y = hurdleAnimator.transform.localPosition.y + cageManager.hurdle.transform.localPosition.y - 1;
                transform.localPosition = pos;
                InitHurdle();
                ChangeMotion(MotionType.Stroke);
            }
            else if(hurdleAnimInfo.normalizedTime >= 0.7f)
            {
                animeFlag = true;
            }
            else if(hurdleAnimInfo.normalizedTime >= 0.4f)
            {
                pos = transform.localPosition;
                pos.x = cageManager.hurdle.transform.localPosition.x;
                pos.y = cageManager.hurdle.transform.localPosition.y - 1;
                transform.localPosition = pos;
                animeFlag = false;
            }
            else if(hurdleAnimInfo.normalizedTime >= 34.0f / 250.0f)
            {
                // The Hurdle list is "_7", "_6", so this freezes the cat on "_6".
                spriteIndex = catMotion[(int)motionType].spriteNameList.Count - 1;
                ChangeSprite();
                animeFlag = false;
            }
            else
            {
                animeFlag = true;
            }
        }
    }

    private void CheckAchieve(AchieveManager.Achieve achieve)
    {
        if(achieve != null && achieve.itemNum > 0 && cageManager != null)
        {
            // A result with no item count, or a cat without a cage, unlocks nothing.
            cageManager.unlockManager.UnlockAchieve(achieve.itemCategory, achieve.itemId, achieve.itemNum);
        }
    }

    private void CheckLove()
    {
        // Only the first time love becomes full raises LoveMaxNum, checks the love achievement,
        // shows the heart mark on matching icons and plays the cage effect.
        if(loveMax == false)
        {
            loveMax = CheckLoveMax(thisStrokeNum, thisEatNum, catNo, identityNo, strokeLoveNum, eatLoveNum);
            
            if(loveMax == true)
            {
                Debug.Log("愛情度がMAXになった！ " +  LoveMaxNum + " → " + (LoveMaxNum + 1));
                LoveMaxNum++;
                AchieveManager.Achieve achieve = AchieveManager.CheckAchieve(AchieveManager.AchieveType.Love, LoveMaxNum);
                CheckAchieve(achieve);
                
                for(int i = 0, len = cageManager.catSelectWindow.catIconList.Count; i < len; i++)
                {
                    // Empty icon slots are skipped; every icon whose cat matches both numbers gets
                    // its love sprite shown.
                    if(cageManager.catSelectWindow.catIconList[i] == null)      { continue; }
                    if(cageManager.catSelectWindow.catIconList[i].catManager.catNo == catNo &&
                       cageManager.catSelectWindow.catIconList[i].catManager.identityNo == identityNo)
                    {
                        cageManager.catSelectWindow.catIconList[i].loveSprite.gameObject.SetActive(true);
                    }
                }
                cageManager.PlayLoveMax(catNo, identityNo);
            }
        }
    }
    
    /// <summary>
    /// ニャー吉が満足しているか（お世話し尽くしたか）
    /// </summary>
    /// <param name="strokeNum">撫でられた回数</param>
    /// <param name="eatNum">ごはん回数</param>
    /// <param name="catNo">ニャー吉No</param>
    /// <param name="identityNo">見た目no</param>
    /// <returns></returns>
    public static bool CheckLoveMax(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum)
    {
        // Cat 1 with identity 0 always counts as full love; any other cat needs both thresholds
        // met, so 10000 strokes with 499 of 500 meals is still false.
        if(catNo == 1 && identityNo == 0)				{ return true; }
        return (strokeNum >= loveNeedStrokeNum && eatNum >= loveNeedEatNum);
    }
    /// <summary>
    /// どれくらい猫ちゃんが信頼してくれたか
    /// </summary>
    /// <param name="strokeNum">撫でられた回数</param>
    /// <param name="eatNum">ごはん回数</param>
    /// <param name="catNo">ニャー吉No</param>
    /// <param name="identityNo">見た目No</param>
    /// <returns></returns>
    public static float CheckLoveFillAmount(int strokeNum, int eatNum, int catNo, int identityNo, int loveNeedStrokeNum, int loveNeedEatNum)
    {
        // Each half of the gauge is capped at its share. With 5000 of 10000 strokes and 600 of 500
        // meals the result is 0.25 + 0.5 = 0.75, and a threshold of zero or below fills its half
        // outright.
        if(catNo == 1 && identityNo == 0)				{ return 1.0f; }

        float percentage = 0.0f;
        if(strokeNum > loveNeedStrokeNum)               { strokeNum = loveNeedStrokeNum; }
        if(eatNum > loveNeedEatNum)                     { eatNum = loveNeedEatNum; }
        
        if(loveNeedStrokeNum <= 0)      { percentage += 0.5f; }
        else                            { percentage += (float)strokeNum / (float)loveNeedStrokeNum * 0.5f; }
        
        if(loveNeedEatNum <= 0)         { percentage += 0.5f; }
        else                            { percentage += (float)eatNum / (float)loveNeedEatNum * 0.5f; }
        
        return percentage;
    }
    
    public void CheckUserStroke()
    { 
        // Every 500 counted strokes use up one chance point: a count of 499 reaches 500, drops
        // back to 0, chancePoint falls by one and the tired window opens.
        SaveData.instance.data.strokeNum++;
        if(SaveData.instance.data.strokeNum >= StrokeTiredNum)
        {
            SaveData.instance.data.strokeNum -= StrokeTiredNum;
            SaveData.instance.data.chancePoint--;
            cageManager.OpenUserTiredWindow();
        }
    }
    
    // 以下「撫でる」処理　ここまで-----------------------------------------------------------
    // =============================================================================================
}
