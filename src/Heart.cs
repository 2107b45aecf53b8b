/*
 * Shows up to five life hearts cloned from a template sprite and keeps their visibility in step
 * with the saved chancePoint every frame. PlayAnimation flies a copy of the last shown heart
 * toward a target while tripling its size. When that flight ends, iTween calls PlayParticle, which
 * bursts a particle, plays a sound, spins and shrinks the copy, then calls the caller's named
 * method on the caller's object. A separate purchase path starts when the static BuyHeartAnimeFlag
 * is set: the next Update raises the buy-heart sprites one after another, and each arrival calls
 * PlaySound to count down HeartAnimeNum. Start must run before Update or PlayAnimation, because
 * both index heartList.
 */
using System.Collections.Generic;
using UnityEngine;

public class Heart : MonoBehaviour
{
	public GameObject animeFilter;

	public UISprite heartBase;
	public UISprite heartFrame;

	public UISprite heartFree;
	private GameObject fallTarget;

	public ParticleSystem heartParticle;
	public ParticleSystem heartLoopParticle;
	/// <summary>
	/// Scratch vector reused by several methods; no value in it is carried from one call to the
	/// next.
	/// </summary>
	private Vector3 pos;

	private UISprite heartFrameTemp;
	private UISprite moveHeart;

	/// <summary>
	/// Filled with five clones in Start; Update and PlayAnimation index it directly.
	/// </summary>
	private List<UISprite> heartList = new List<UISprite>();

	/// <summary>
	/// Set by Free(); while true, the first heart is kept visible and heartFree is shown.
	/// </summary>
	public bool free;

	/// <summary>
	/// Object and method name given to PlayAnimation; iTween calls targetFunc on targetObject when
	/// the spin in PlayParticle finishes.
	/// </summary>
	private GameObject targetObject;
	private string targetFunc;

//---------------------------------------------------------
	/// <summary>
	/// Heartアニメーション数（所得時に使用）
	/// </summary>
	public static int HeartAnimeNum = 0;

	/// <summary>
	/// Buyボタンのをハートをがふるアニメーションのオンオフ
	/// </summary>
	[SerializeField]
	private ParticleSystem buyHeartParticle;

	/// <summary>
	/// Heartアニメーションのスタートフラグ
	/// </summary>
	private static bool buyHeartAnimeFlag = false;

	/// <summary>
	/// Heartアニメーションのスタートフラグのセッター・ゲッター
	/// </summary>
	/// <value><c>true</c> if buy heart anime flag; otherwise, <c>false</c>.</value>
	public static bool BuyHeartAnimeFlag
	{
		get
		{
			return buyHeartAnimeFlag;
		}
		set
		{
			// A true value is accepted only when the loaded scene is "Cage" or "StageSelect000"
			// and is ignored elsewhere, while false always clears the flag.
			if(value)
			{
				bool shopSceneYes = Application.loadedLevelName == "Cage" ||
									Application.loadedLevelName == "StageSelect000";
				if(shopSceneYes)
				{
					buyHeartAnimeFlag = true;
				}
			}
			else
			{
				buyHeartAnimeFlag = false;
			}
		}
	}

	/// <summary>
	/// もらうハート画像のリスト
	/// </summary>
	[SerializeField]
	private List<UISprite> buyHeartList = new List<UISprite>();
//---------------------------------------------------------

	private void Start ()
	{
		// Each pass clones one heart and one frame at heartBase's local position. The frames stay
		// in the scene under the same parent, but the field keeps only the last one.
		for(int i = 0; i < 5; i++)
		{
			heartList.Add(Instantiate(heartBase) as UISprite);
			heartFrameTemp = Instantiate(heartFrame) as UISprite;
			pos = heartBase.transform.localPosition;

			heartList[i].transform.parent        = heartBase.transform.parent;
			heartList[i].transform.localScale    = heartBase.transform.localScale;
			heartList[i].transform.localRotation = heartBase.transform.localRotation;
			heartList[i].transform.localPosition = pos;
			heartList[i].name = "heart_" + (i + 1);

			heartFrameTemp.transform.parent        = heartBase.transform.parent;
			heartFrameTemp.transform.localScale    = heartBase.transform.localScale;
			heartFrameTemp.transform.localRotation = heartBase.transform.localRotation;
			heartFrameTemp.transform.localPosition = pos;
			heartFrameTemp.name = "heart_frame_" + (i + 1);

			// Hearts past the saved count start hidden, so a chancePoint of 3 hides heart_4 and
			// heart_5.
			if(SaveData.instance.data.chancePoint < i + 1)
			{
				heartList[i].gameObject.SetActive(false);
			}
		}

		// The templates are hidden once cloned, so only the copies show.
		heartBase.gameObject.SetActive(false);
		heartFrame.gameObject.SetActive(false);

		//もらうハート関係の初期化
		InitBuyHeart();
	}

	public void Free()
	{
		free = true;
	}

	private void Update()
	{
		// Visibility is reapplied every frame, so any change to chancePoint shows at once.
		// heartFree ends up at the x of the last visible heart.
		for(int i = 0; i < 5; i++)
		{
			if(SaveData.instance.data.chancePoint < i + 1)
			{
				heartList[i].gameObject.SetActive(false);
			}
			else
			{
				heartList[i].gameObject.SetActive(true);

				pos = heartFree.transform.localPosition;
				pos.x = heartList[i].transform.localPosition.x;

				heartFree.transform.localPosition = pos;
			}
		}
		if(free)
		{
			// Free mode shows the first heart even when chancePoint is 0.
			heartList[0].gameObject.SetActive(true);
		}

		if(heartFree != null)
		{
			heartFree.gameObject.SetActive(free);
		}

		//もらうハートアニメーション更新
		UpdateBuyHeart();
	}

	public void PlayAnimation(GameObject targetObject, string targetFunc, GameObject fallTarget, bool free)
	{
		this.targetObject = targetObject;
		this.targetFunc   = targetFunc;
		this.fallTarget   = fallTarget;

		if(!this.animeFilter.activeSelf)
		{
			this.animeFilter.SetActive(true);
		}

		// Index of the last shown heart, clamped to 0..4: a chancePoint of 0 gives 0, and 7 gives
		// 4.
		int heartNum = SaveData.instance.data.chancePoint - 1;
		if(heartNum < 0)
		{
			heartNum = 0;
		}
		else if(heartNum >= this.heartList.Count)
		{
			heartNum = this.heartList.Count - 1;
		}

		// A copy flies so the heart row itself is left in place.
		moveHeart = Instantiate(heartList[heartNum]) as UISprite;

		moveHeart.transform.parent        = heartList[heartNum].transform.parent;
		moveHeart.transform.localScale    = heartList[heartNum].transform.localScale;
		moveHeart.transform.localRotation = heartList[heartNum].transform.localRotation;
		moveHeart.transform.localPosition = heartList[heartNum].transform.localPosition;
		moveHeart.name = "heart_" + (heartNum + 1) + "_copy";

		moveHeart.gameObject.SetActive(true);

		// In free mode the copy uses the "life_0" sprite and the original stays visible; otherwise
		// the original turns transparent, so the heart looks as if it left the row.
		if(free)
		{
			moveHeart.spriteName = "life_0";
		}
		else
		{
			heartList[heartNum].alpha = 0.0f;
		}

		pos = moveHeart.transform.localPosition;
		pos.z = -500;

		// ハートアニメーションの設定
		heartLoopParticle.transform.localPosition = pos;
		// The loop particle is parented to the copy so it follows the flight.
		heartLoopParticle.transform.parent        = moveHeart.transform;

		heartLoopParticle.Play();
		moveHeart.depth = 30;

		// The copy moves in world space to fallTarget over 1.25 s, and PlayParticle runs on
		// arrival. The copy's scale triples over the same 1.25 s.
		iTween.MoveTo(moveHeart.gameObject,iTween.Hash(
			"x", fallTarget.transform.position.x,
			"y", fallTarget.transform.position.y,
			"time", 1.25f,
			"oncomplete", "PlayParticle",
			"oncompletetarget", gameObject,
			"easetype", iTween.EaseType.easeInOutCubic
		));

		iTween.ScaleTo(moveHeart.gameObject, iTween.Hash(
			"x" , moveHeart.transform.localScale.x * 3.0f,
			"y" , moveHeart.transform.localScale.y * 3.0f,
			"z" , moveHeart.transform.localScale.z * 3.0f,
			"time", 1.25f,
			"easetype"    , iTween.EaseType.easeInCubic
		));
	}

	/// <summary>
	/// Runs only as the iTween callback, so it relies on the moveHeart set by PlayAnimation.
	/// </summary>
	public void PlayParticle()
	{
		StartParticle(moveHeart.gameObject);

		// SEスタート
		MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
		// A 720-degree spin in 0.3 s hands control back to the caller, while the 1.5 s shrink to
		// zero keeps running.
		iTween.RotateTo(moveHeart.gameObject,iTween.Hash(
			"z", 720,
			"time", 0.3f,
			"oncomplete", targetFunc,
			"oncompletetarget", targetObject
		));

		iTween.ScaleTo(moveHeart.gameObject, iTween.Hash(
			"x"   , 0,
			"y"   , 0,
			"z"   , 0,
			"time", 1.5f
		));
	}

	private void StartParticle(GameObject target)
	{
		// The burst is moved under the copy's parent and to the copy's position at z -500, the
		// same depth used for the loop particle.
		heartParticle.transform.parent = target.transform.parent;

		pos = target.transform.localPosition;
		pos.z = -500;

		heartParticle.transform.localPosition = pos;
		heartParticle.Play();
	}

//---------------------------------------------------------------------
	/// <summary>
	/// もらうハートの初期化
	/// </summary>
	private void InitBuyHeart()
	{
		//ハートアニメーション更新
		HeartAnimeNum = 0;

		// Hides every buy heart and skips null entries.
		for(int i = 0, listCount = this.buyHeartList.Count; i < listCount; i++)
		{
			if(this.buyHeartList[i] == null) continue;
			this.buyHeartList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// もらうハートアニメーションの更新処理
	/// </summary>
	private void UpdateBuyHeart()
	{
		if(BuyHeartAnimeFlag)
		{
			// The flag is cleared before launching, so each set plays the animation once.
			BuyHeartAnimeFlag = false;
			BuyHeartAnime();
		}
	}

//---------------------------------------------------------------------

	/// <summary>
	/// 課金
	/// Buyボタン下からハートを生やして
	/// ハート獲得画面のハート数の更新
	/// </summary>
	private void BuyHeartAnime()
	{
		// HeartAnimeNum starts at the bought amount, and each PlaySound callback lowers it by one.
		int addHeartNum = BuyDiamondButton.itemList[1].addNum;
		HeartAnimeNum   = addHeartNum;

		for(int i = 0, listCount = addHeartNum; i < listCount; i++)
		{
			//missing obj アクセスしないように追加
			if(buyHeartList.Count <= i || this.buyHeartList[i] == null) continue;

			this.buyHeartList[i].gameObject.SetActive(true);
			// Each sprite starts (i + 1) heart heights below heartBase: i = 0 starts one height
			// below, and i = 2 starts three below.
			this.pos = this.heartBase.transform.localPosition;
			this.pos.y -= heartBase.height * (i + 1);

			this.buyHeartList[i].gameObject.transform.localPosition = this.pos;

			// Each sprite rises to local y 0 over 0.5 s, with start delays of 0, 0.2 and 0.4 s for
			// i = 0, 1 and 2.
			iTween.MoveTo(this.buyHeartList[i].gameObject, iTween.Hash(
				"y"			, 0f,
				"islocal"	, true,
				"time"		, 0.5f,
				"delay"		, i * 0.2f,
				"easetype"	, iTween.EaseType.easeInCirc,
				"oncomplete", "PlaySound",
				"oncompletetarget", gameObject
			));
		}
	}

	/// <summary>
	/// もらうハートアニメーションのサウンド再生
	/// </summary>
	private void PlaySound()
	{
		MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
		this.buyHeartParticle.Clear();
		this.buyHeartParticle.Play();

		// The count never goes below zero.
		HeartAnimeNum--;

		if(HeartAnimeNum <= 0)
		{
			HeartAnimeNum = 0;
		}
	}
}
