/*
 * Builds and runs a three-star rating display. InitStar clones starBase, newStarBase and
 * starFrameBase three times, places the copies left, centre and right, marks the final earned star
 * and the newly earned ones, and starts their tweens. Update then reveals earned stars one by one
 * on a timer and shows the frame, while StartNewStarTween switches on the new-star copies when it
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarManager : MonoBehaviour {
	/// <summary>
	/// 星物
	/// </summary>
	public StarBase starBase;
	/// <summary>
	/// 新な星
	/// </summary>
	public StarBase newStarBase;
	/// <summary>
	/// 星のわく
	/// </summary>
	public GameObject starFrame;
	/// <summary>
	/// わくのスプライト
	/// </summary>
	public UISprite starFrameBase;

	/// <summary>
	/// The same index in all three lists refers to the same slot position.
	/// </summary>
	private List<StarBase> starList = new List<StarBase>();
	private List<UISprite> starFrameList = new List<UISprite>();
	private List<StarBase> newStarList = new List<StarBase>();

	private Vector3 pos;
	private Vector3 rot;
	/// <summary>
	/// 星を出す間隔
	/// </summary>
	private float starDiray;
	private float starTimer;
	private float wakuTimer;
	/// <summary>
	/// 星獲得数。0から3まで
	/// </summary>
	[HideInInspector]
	public int starTotal;
	/// <summary>
	/// 前獲得した星数。3に戻る場合がある
	/// </summary>
	[HideInInspector]
	public int prevStarTotal;
	private int starCount;
	public bool newStarFlag;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		UpdateStar();
	}

	/// <summary>
	/// 初期化。プレビューを乗る場合もあるので、OnEnable()は使わない方がいい
	/// </summary>
	/// <param name='starTotal'>
	/// 星獲得数
	/// </param>
	/// <param name='prevStarTotal'>
	/// 前の獲得数
	/// </param>
	public void InitStar(int starTotal, int prevStarTotal){
		this.starTotal = starTotal;
		this.prevStarTotal = prevStarTotal;
		starTimer = 0;
		starCount = 0;
		// 星を出す間隔
		starDiray = 1f;
		
		// The templates are hidden before cloning, so each star copy starts inactive and stays
		// hidden until UpdateStar turns it on; starFrameBase is hidden only after the loop, so its
		// copies start active.
		starBase.gameObject.SetActive(false);
		starFrame.SetActive(false);
		
		for (int i = 0; i < 3; i++) {
			// 星物の生成
			starList.Add(Instantiate(starBase) as StarBase);
			pos = starBase.transform.localPosition;
			// This offsets each slot from the template's x: i = 0 keeps x, i = 1 gives 0 (the
			// centre), and i = 2 gives -x.
			pos.x *= 1-i;
			starList[i].transform.parent = starBase.transform.parent;
			starList[i].transform.localScale = starBase.transform.localScale;
			starList[i].transform.localEulerAngles = Vector3.zero;
			starList[i].transform.localPosition = pos;
			starList[i].name = "Star_"+(i+1);
			// 新な星の生成
			newStarList.Add(Instantiate(newStarBase) as StarBase);
			newStarList[i].transform.parent = newStarBase.transform.parent;
			newStarList[i].transform.localScale = newStarBase.transform.localScale;
			newStarList[i].transform.localEulerAngles = rot;
			newStarList[i].transform.localPosition = pos;
			newStarList[i].name = "NewStar_"+(i+1);
			// 三つの星のわく
			starFrameList.Add(Instantiate(starFrameBase) as UISprite);
			starFrameList[i].transform.parent = starFrameBase.transform.parent;
			starFrameList[i].transform.localScale = starFrameBase.transform.localScale;
			starFrameList[i].transform.localEulerAngles = rot;
			starFrameList[i].transform.localPosition = pos;
			starFrameList[i].name = "StarFrame_"+(i+1);
		}
		starFrameBase.gameObject.SetActive(false);

		SetStarParticle();
	}

	void SetStarParticle(){
		for (int i = 0, max = starList.Count; i < max; i++) {
			// Only index starTotal - 1 gets last, so just the final earned star fires the
			// completion callback; with starTotal 0, no star is marked.
			if(i == starTotal-1){
				starList[i].last = true;
			}
			// Index 1 is the centre slot.
			starList[i].SetParticle(i==1);
		}
		for (int i = 0, max = newStarList.Count; i < max; i++) {
			if(i == starTotal-1){
				newStarList[i].last = true;
			}
			// A slot is new when it is earned now but was not earned before; for example,
			// starTotal 3 and prevStarTotal 1 mark indices 1 and 2, which are tinted cyan.
			if(i < starTotal && (i+1) > prevStarTotal){
				newStarList[i].newStar = true;
				newStarList[i].star.color = Color.cyan;
				newStarFlag = true;
			}
			newStarList[i].SetNewStartParticle();
		}
		SetStarWakuTween();
	}

	/// <summary>
	/// 新な星始動
	/// </summary>
	public void StartNewStarTween(){
		for (int i = 0, max = newStarList.Count; i < max; i++) {
			if(newStarList[i].newStar){
				newStarList[i].gameObject.SetActive(true);
			}
		}
		MainManager.instance.PlaySound(MainManager.SoundType.GetExp);
	}

	/// <summary>
	/// 星枠始動
	/// </summary>
	private void SetStarWakuTween(){
		iTween.ScaleTo(starFrame, iTween.Hash(
			"x", 1, 
			"y", 1, 
			"islocal", true, 
			"time", (float)0.5, 
			"easetype", iTween.EaseType.easeOutBounce
			));
	}

	/// <summary>
	/// 星更新
	/// </summary>
	void UpdateStar(){
		// 星
		if(starCount<starTotal){
			starTimer += Time.deltaTime;
			// With starDiray at 1, stars appear at about 1, 2 and 3 seconds, each with a sound,
			// and stop once starCount reaches starTotal.
			if(starTimer>starDiray){
				starList[starCount].gameObject.SetActive(true);
				MainManager.instance.PlaySound(MainManager.SoundType.Star);
				starCount++;
				starTimer = 0;
			}
		}
		// 星枠
		if(!starFrame.activeSelf){
			wakuTimer += Time.deltaTime;
			// The frame waits the same one-second interval before it is shown.
			if(wakuTimer>starDiray){
				starFrame.SetActive(true);
			}
		}
	}
}
