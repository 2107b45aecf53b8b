/*
 * Shows one pet's profile, love meter and skill text, lets the player rename it, and plays a
 * goodbye sequence for a young pet. Open stores the pet's keys and scale and sets babyFlag when
 * the scale is below 1. It then lays out labels in InitText and loads data in UpdateStatus. While
 * the window is open, Update reloads the record about once a second. The goodbye sequence starts
 * in StartGoodByeAnimation and chains iTween oncomplete callbacks by method name through walking,
 * looking, shrinking and a heart. It ends in BabySell, which marks the record sold, adds a diamond
 * point, reports the action and reloads the scene.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class CatStatusWindow : MonoBehaviour
{
	public CageManager cageManager;
	public CatManager iconSprite;
	public CatIcon catIcon;
	public MessageWindow catStatusWindow;
	public UILabel titleLabel;
	public UILabel catNameDesLabel;
	public UILabel strokeNumDesLabel;
	public UILabel eatNumDesLabel;
	public UILabel catNameLabel;
	public UILabel strokeNumLabel;
	public UILabel eatNumLabel;
	public NameInputWindow catNameInputWindow;
	public UILabel noNameLabel;
	public UILabel loveDesLabel;
	public UISprite loveBarSprite;
	public UILabel loveMaxLabel;
	public UILabel nameButtonLabel;
	public UISprite mixButtonSprite;
	public UILabel breedLabel;
	public UILabel skillLabel;
	public bool babyFlag;
	public UISprite babyIconSprite;
	public UISprite background;
	
	public GameObject sellButton;
	
	public UILabel desLabel;
	
	public UILabel numLabel;
	
	public MessageWindow checkWindow;
	
	public MessageWindow goodByeWindow;
	
	public GameObject babyMove;
	
	public GameObject babyScale;
	
	public CatManager babySprite;
	
	public UISprite myHouseSprite;
	
	public UISprite otherHouseSprite;
	
	public GameObject heartObject;
	
	public Vector3 babyStartPosMy;
	
	public Vector3 babyEndPosMy;
	
	public Vector3 babyStartPosOther;
	
	public Vector3 babyEndPosOther;
	
	public Vector3 heartStartPos;
	
	public Vector3 heartEndPos;
	
	public Mst_Cat catMst;
	
	public Tbl_User_Item catData;
	
	public Mst_Skill skillMst;
	
	private const int SellDiamond = 1;
	
	public float updateTimer = UpdateTime;
	
	private const float UpdateTime = 1f;
	
	/// <summary>
	/// Both house bounce-backs read this one field. HeartAnimation overwrites it with the other
	/// house's scale, long after the first restore has finished.
	/// </summary>
	private Vector3 houseScale;
	
	private const float heartScaleUp = 1.2f;
	
	private const float houseScaleTime = 0.35f;
	
	private const float scaleTime = 0.5f;
	
	private const float lookTime = 1.5f;
	
	private const float moveTime = 2f;
	
	private void Awake()
	{
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (!this.catStatusWindow.openFlag)
		{
			return;
		}
		// Counts down only while the window is open. UpdateStatus sets the timer back to 1, so
		// this becomes a once-a-second refresh.
		if (this.updateTimer > 0f)
		{
			this.updateTimer -= Time.deltaTime;
			if (this.updateTimer <= 0f)
			{
				this.UpdateStatus();
			}
		}
	}
	
	private void UpdateStatus()
	{
		this.updateTimer = UpdateTime;
		// Re-read from storage by catNo and identityNo, so changes written while the window is
		// open appear within a second.
		this.catData = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, this.iconSprite.catNo, this.iconSprite.identityNo);
		if (this.catData != null)
		{
			this.catMst = SaveData.instance.SearchCat(this.catData.item_id);
			if (this.catMst != null)
			{
				this.breedLabel.text = ((!MainManager.Japanese(false)) ? this.catMst.name_en : this.catMst.name);
				// Joins two descriptions, one for skill_id and one for skill_score_id, each passed
				// minus one. A blank line goes between them only when the first is non-empty.
				this.skillLabel.text = SaveData.instance.GetSkillDescription(this.catMst.skill_id - 1);
				if (!string.IsNullOrEmpty(this.skillLabel.text))
				{
					this.skillLabel.text += "\n\n";
				}
				this.skillLabel.text += SaveData.instance.GetSkillDescription(this.catMst.skill_score_id - 1);
			}
			else
			{
				this.breedLabel.text = string.Empty;
			}
			this.catNameLabel.text = this.catData.name;
			if (this.catIcon)
			{
				this.catIcon.nameLabel.text = this.catData.name;
			}
			if (this.catNameLabel.text == string.Empty)
			{
				this.noNameLabel.gameObject.SetActive(true);
				this.noNameLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(true)) ? ("Input Name!") : ("名前をつけよう！"));
			}
			else
			{
				this.noNameLabel.gameObject.SetActive(false);
			}
			if (this.catData.state01 > 0)
			{
				this.strokeNumLabel.text = this.catData.state01.ToString();
			}
			else
			{
				this.strokeNumLabel.text = "0";
			}
			if (this.catData.state02 > 0)
			{
				this.eatNumLabel.text = this.catData.state02.ToString();
			}
			else
			{
				this.eatNumLabel.text = "0";
			}
			// A fill of 1 or more counts as full love; it shows the max label and can enable the
			// mix button.
			float loveFill = (this.catMst != null) ? CatManager.CheckLoveFillAmount(this.catData.state01, this.catData.state02, this.catData.item_id, this.catData.state03, this.catMst.need_stroke, this.catMst.need_eat) : 0f;
			this.loveMaxLabel.gameObject.SetActive(loveFill >= 1f);
			this.loveBarSprite.fillAmount = loveFill;
			// The mix button is on only for a grown pet with full love.
			if (this.babyFlag || this.loveBarSprite.fillAmount < 1f)
			{
				this.mixButtonSprite.spriteName = "bt_mix_off";
			}
			else
			{
				this.mixButtonSprite.spriteName = "bt_mix_on";
			}
		}
	}
	
	private void InitText()
	{
		this.titleLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("・Profile") : ("プロフィール"));
		this.catNameDesLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("・Breed") : ("・犬種"));
		this.strokeNumDesLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("・Stroke") : ("・なで回数"));
		this.eatNumDesLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("・Eat") : ("・えさ回数"));
		this.loveDesLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("・Love") : ("・愛情度"));
		this.nameButtonLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("Change") : ("変更"));
		if (this.babyFlag)
		{
			// The baby layout is 612 high instead of 574, leaving room for the goodbye button with
			// its "+1" reward.
			this.background.SetDimensions(480, 612);
			this.sellButton.SetActive(true);
			this.desLabel.text = ((!MainManager.instance.GetLanguageIsJapanese(true)) ? ("Good bye") : ("お別れする"));
			this.numLabel.text = "+" + SellDiamond;
		}
		else
		{
			this.background.SetDimensions(480, 574);
			this.sellButton.SetActive(false);
		}
		this.babyIconSprite.gameObject.SetActive(this.babyFlag);
	}
	
	public void Open(int catNo, int identityNo, float scale, CatIcon catIcon)
	{
		// Any scale below 1 counts as a baby, e.g. 0.5; a scale of exactly 1 does not.
		this.babyFlag = (scale < 1f);
		this.iconSprite.catNo = catNo;
		this.iconSprite.identityNo = identityNo;
		this.iconSprite.scale = scale;
		this.catIcon = catIcon;
		this.InitText();
		this.UpdateStatus();
		this.catStatusWindow.Open();
	}
	
	private void OpenCatNameInputWindow()
	{
		this.catNameInputWindow.OpenCatName(this.catNameLabel.text, this.iconSprite.catNo, this.iconSprite.identityNo);
	}
	
	private void OpenCheckWindow()
	{
		this.checkWindow.text = ((!MainManager.instance.GetLanguageIsJapanese(false)) ? ("Are you sure?") : ("本当によろしいですか？"));
		this.checkWindow.openFlag = true;
	}
	
	private void OepnGoodByeWindow()
	{
		// Copies the pet's keys and scale so the animated sprite shows the same pet, then closes
		// the confirmation.
		this.babySprite.catNo = this.iconSprite.catNo;
		this.babySprite.identityNo = this.iconSprite.identityNo;
		this.babySprite.scale = this.iconSprite.scale;
		this.goodByeWindow.openFlag = true;
		this.checkWindow.openFlag = false;
	}
	
	private void StartGoodByeAnimation()
	{
		// The Walk and None motions get a 999-second looping time, so they keep playing through the
		// whole sequence.
		this.babySprite.CatMotion[(int)CatManager.MotionType.Walk].motionTime = 999f;
		this.babySprite.CatMotion[(int)CatManager.MotionType.Walk].loop = true;
		this.babySprite.CatMotion[(int)CatManager.MotionType.None].motionTime = 999f;
		this.babySprite.CatMotion[(int)CatManager.MotionType.None].loop = true;
		this.babySprite.ChangeMotion(CatManager.MotionType.None);
		this.babySprite.SetDirection(1f);
		// Zeroed before the offset is added, so repeated runs don't push the sprite further down
		// each time.
		this.babySprite.transform.localPosition = Vector3.zero;
		this.babySprite.transform.localPosition += Vector3.down * this.babySprite.GetScaleGap() / 2f;
		this.babySprite.iconFlag = true;
		this.babyMove.transform.localPosition = this.babyStartPosMy;
		// Starts at zero scale so the pet grows into view.
		this.babyScale.transform.localScale = Vector3.zero;
		// Growing and the move run side by side for 0.5 s; only the scale tween calls
		// MoveCenterAnimation.
		iTween.ScaleTo(this.babyScale, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"z",
			1f,
			"islocal",
			true,
			"time",
			scaleTime,
			"easetype",
			iTween.EaseType.easeOutBack,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"MoveCenterAnimation"
		}));
		iTween.MoveTo(this.babyMove, iTween.Hash(new object[]
		{
			"x",
			this.babyEndPosMy.x,
			"y",
			this.babyEndPosMy.y,
			"islocal",
			true,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeOutBack
		}));
		// Kept before scaling up by 1.2 so that MyHouseScaleEnd can return to it 0.35 s later.
		this.houseScale = this.myHouseSprite.transform.localScale;
		iTween.ScaleTo(this.myHouseSprite.gameObject, iTween.Hash(new object[]
		{
			"x",
			this.houseScale.x * 1.2f,
			"y",
			this.houseScale.y * 1.2f,
			"z",
			this.houseScale.z * 1.2f,
			"islocal",
			true,
			"time",
			houseScaleTime,
			"easetype",
			iTween.EaseType.easeOutQuart,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"MyHouseScaleEnd"
		}));
	}
	
	private void MoveCenterAnimation()
	{
		this.babySprite.ChangeMotion(CatManager.MotionType.Walk);
		this.babySprite.SetDirection(1f);
		// Only x is tweened, so the walk keeps babyEndPosMy.y and reaches x 0 after 2 s.
		iTween.MoveTo(this.babyMove, iTween.Hash(new object[]
		{
			"x",
			0,
			"islocal",
			true,
			"time",
			moveTime,
			"easetype",
			iTween.EaseType.linear,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"MoveLookAnimation"
		}));
	}
	
	private void MoveLookAnimation()
	{
		// iconFlag is false only during the look step; the other steps set it back to true.
		this.babySprite.iconFlag = false;
		this.babySprite.ChangeMotion(CatManager.MotionType.Look);
		this.babySprite.SetDirection(1f);
		this.babySprite.CatMotion[(int)CatManager.MotionType.Look].motionTime = lookTime;
		this.babySprite.CatMotion[(int)CatManager.MotionType.Look].loop = true;
		// Tweens babyMove's x scale to 1 over 1.5 s, the same length as the looping look motion,
		// then calls MoveOtherHouseAnimation; if the scale is already 1 this only delays.
		iTween.ScaleTo(this.babyMove, iTween.Hash(new object[]
		{
			"x",
			1f,
			"islocal",
			true,
			"time",
			lookTime,
			"easetype",
			iTween.EaseType.linear,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"MoveOtherHouseAnimation"
		}));
	}
	
	private void MoveOtherHouseAnimation()
	{
		this.babySprite.iconFlag = true;
		this.babySprite.ChangeMotion(CatManager.MotionType.Walk);
		this.babySprite.SetDirection(1f);
		iTween.MoveTo(this.babyMove, iTween.Hash(new object[]
		{
			"x",
			this.babyStartPosOther.x,
			"y",
			this.babyStartPosOther.y,
			"islocal",
			true,
			"time",
			moveTime,
			"easetype",
			iTween.EaseType.linear,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"ScaleAnimation"
		}));
	}
	
	private void ScaleAnimation()
	{
		this.babySprite.ChangeMotion(CatManager.MotionType.None);
		// Shrinks and moves toward babyEndPosOther together over 0.5 s; only the shrink calls
		// HeartAnimation.
		iTween.ScaleTo(this.babyScale, iTween.Hash(new object[]
		{
			"x",
			0f,
			"y",
			0f,
			"z",
			0f,
			"islocal",
			true,
			"time",
			scaleTime,
			"easetype",
			iTween.EaseType.easeInBack,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"HeartAnimation"
		}));
		iTween.MoveTo(this.babyMove, iTween.Hash(new object[]
		{
			"x",
			this.babyEndPosOther.x,
			"y",
			this.babyEndPosOther.y,
			"islocal",
			true,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeInBack
		}));
	}
	
	private void HeartAnimation()
	{
		// The heart's position and scale are reset each time, so a second run starts from the same
		// state.
		this.heartObject.SetActive(true);
		this.heartObject.transform.localPosition = this.heartStartPos;
		this.heartObject.transform.localScale = Vector3.zero;
		iTween.ScaleTo(this.heartObject, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"z",
			1f,
			"islocal",
			true,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeOutBack,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"EndAnimation"
		}));
		iTween.MoveTo(this.heartObject, iTween.Hash(new object[]
		{
			"x",
			this.heartEndPos.x,
			"y",
			this.heartEndPos.y,
			"islocal",
			true,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeOutBack
		}));
		// My house's restore ends about 0.7 s into the sequence and this runs near 6.5 s (0.5 + 2
		// + 1.5 + 2 + 0.5), so reusing houseScale doesn't disturb it.
		this.houseScale = this.otherHouseSprite.transform.localScale;
		iTween.ScaleTo(this.otherHouseSprite.gameObject, iTween.Hash(new object[]
		{
			"x",
			this.houseScale.x * 1.2f,
			"y",
			this.houseScale.y * 1.2f,
			"z",
			this.houseScale.z * 1.2f,
			"islocal",
			true,
			"time",
			houseScaleTime,
			"easetype",
			iTween.EaseType.easeOutQuart,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"OtherHouseScaleEnd"
		}));
	}
	
	private void MyHouseScaleEnd()
	{
		iTween.ScaleTo(this.myHouseSprite.gameObject, iTween.Hash(new object[]
		{
			"x",
			this.houseScale.x,
			"y",
			this.houseScale.y,
			"z",
			this.houseScale.z,
			"islocal",
			true,
			"time",
			houseScaleTime,
			"easetype",
			iTween.EaseType.easeInQuart
		}));
	}
	
	private void OtherHouseScaleEnd()
	{
		iTween.ScaleTo(this.otherHouseSprite.gameObject, iTween.Hash(new object[]
		{
			"x",
			this.houseScale.x,
			"y",
			this.houseScale.y,
			"z",
			this.houseScale.z,
			"islocal",
			true,
			"time",
			houseScaleTime,
			"easetype",
			iTween.EaseType.easeInQuart
		}));
	}
	
	private void EndAnimation()
	{
		this.BabySell();
	}
	
	private void BabySell()
	{
		// With no record loaded, nothing is sold and the scene stays as it is.
		if (this.catData == null)
		{
			return;
		}
		// The house count drops only for records whose use_flag is 0.
		if (this.catData.use_flag == 0)
		{
			CageManager.catNum--;
		}
		SaveData.instance.oRMAccess.UpdateDataItem(ORMAccess.CategoryType.Cat, this.catData.item_id, this.catData.state03, ORMAccess.UseFlagType.Sell);
		// The cat list is reloaded after the update so that memory matches the stored sale before
		// saving.
		SaveData.instance.LoadUserCat();
		SaveData.instance.data.diamondPoint++;
		SaveData.instance.Save();
		// Reports the goodbye to the web service with the device id, action_state01 1, the pet's
		// item_id and state03, and category 102.
		JsonOperation jsonOperation = JsonManager.Create("https://lb2.example/HittingBall_2Web/rest/history/insertUserAction", new string[]
		{
			"device_id",
			Global.deviceId,
			"action_state01",
			SellDiamond.ToString(),
			"action_state02",
			this.catData.item_id.ToString(),
			"action_state03",
			this.catData.state03.ToString(),
			"action_category",
			"102",
			"app_ver",
			"1"
		});
		jsonOperation.Start();
		// Reloads the current scene so every window is rebuilt from the updated save.
		SceneManager2.instance.Load(Application.loadedLevelName);
	}
}
