using UnityEngine;

/// <summary>
/// The window of a mix (pairing) of two dogs. Open shows both parents: with checkFlag, to confirm a new
/// mix (the start button); without it, the mix under way, with its time left and the button that pays to
/// finish it now, then, once the time is up, the button that finishes it. StartBabyAnimation shows the
/// puppy growing into view, then asks for its name.
/// </summary>
public class CouplingCheckWindow : MonoBehaviour
{
	private const float BabyAnimationTime = 1f;

	public MessageWindow window;
	public CatManager leftCat;
	public CatManager rightCat;
	public UILabel leftNameLabel;
	public UILabel rightNameLabel;
	public UILabel timeLabel;
	public GameObject startButton;
	public GameObject finishButton;
	public GameObject buyButton;
	public GameObject babyScale;
	public CatManager babyCat;
	public NameInputWindow babyNameInputWindow;

	private bool checkFlag;
	private bool babyFlag;
	private bool hideFlag;

	void Update()
	{
		if (!window.openFlag) {
			return;
		}
		UpdateButton();
	}

	public void Open(int catNo1, int identityNo1, float scale1, int catNo2, int identityNo2, float scale2, bool checkFlag)
	{
		window.closeFinishMethodList.Clear();
		this.checkFlag = checkFlag;
		babyFlag = false;
		babyScale.SetActive(false);
		SetCat(leftCat, leftNameLabel, catNo1, identityNo1, scale1);
		SetCat(rightCat, rightNameLabel, catNo2, identityNo2, scale2);
		UpdateButton();
		window.Open();
	}

	private void SetCat(CatManager cat, UILabel nameLabel, int catNo, int identityNo, float scale)
	{
		cat.gameObject.SetActive(true);
		cat.catNo = catNo;
		cat.identityNo = identityNo;
		cat.scale = scale;
		cat.InitOnEnable();
		Tbl_User_Item item = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, catNo, identityNo);
		nameLabel.text = (item != null) ? item.name : string.Empty;
	}

	private void UpdateButton()
	{
		bool japanese = MainManager.instance.GetLanguageIsJapanese(false);
		float restTime = checkFlag ? 60 * 60 * 12 : SaveData.instance.CalcCouplingRestTime();
		startButton.SetActive(checkFlag);
		buyButton.SetActive(!checkFlag && !babyFlag && restTime > 0);
		finishButton.SetActive(!checkFlag && !babyFlag && restTime <= 0);
		if (babyFlag) {
			window.text = hideFlag ? (japanese ? "新しいわんこが生まれたよ！" : "A new dog was born!") : (japanese ? "こどもが生まれたよ！" : "A puppy was born!");
			timeLabel.text = string.Empty;
		} else if (checkFlag) {
			window.text = japanese ? "この2匹をミックスしますか？\n2匹は12時間お出かけします。" : "Mix these two dogs?\nThey will be away for 12 hours.";
			timeLabel.text = FormatTime(restTime);
		} else if (restTime > 0) {
			window.text = japanese ? "ミックス中です。" : "Mixing.";
			timeLabel.text = FormatTime(restTime);
		} else {
			window.text = japanese ? "ミックスが終わりました！" : "Mix finished!";
			timeLabel.text = FormatTime(0);
		}
	}

	private static string FormatTime(float time)
	{
		int seconds = (int)System.Math.Ceiling(time);
		return (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Shows the puppy born from the two parents growing into view; a new kind (hideFlag) shows black
	/// until it has grown. Then the window closes and the puppy's name is asked.
	/// </summary>
	public void StartBabyAnimation(int newCatNo, int skinNo, float scale, CatIcon parent1, CatIcon parent2, bool hideFlag)
	{
		babyFlag = true;
		this.hideFlag = hideFlag;
		leftCat.gameObject.SetActive(parent1 != null);
		rightCat.gameObject.SetActive(parent2 != null);
		babyScale.SetActive(true);
		babyCat.catNo = newCatNo;
		babyCat.identityNo = skinNo;
		babyCat.scale = scale;
		babyCat.InitOnEnable();
		babyCat.catSprite.color = hideFlag ? Color.black : Color.white;
		babyScale.transform.localScale = Vector3.zero;
		UpdateButton();
		iTween.ScaleTo(babyScale, iTween.Hash(
			"x", 1f,
			"y", 1f,
			"z", 1f,
			"islocal", true,
			"time", BabyAnimationTime,
			"easetype", iTween.EaseType.easeOutBack,
			"oncompletetarget", gameObject,
			"oncomplete", "EndBabyAnimation"));
	}

	private void EndBabyAnimation()
	{
		babyCat.catSprite.color = Color.white;
		window.Close();
		babyNameInputWindow.OpenCatName(string.Empty, babyCat.catNo, babyCat.identityNo);
	}
}
