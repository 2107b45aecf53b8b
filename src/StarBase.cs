/*
 * Animates one star of a result display for StarManager, which sets its flags and calls it.
 * SetParticle bounce-scales the star sprite, while SetNewStartParticle slides the object toward
 * moveTarget and then, through iTween's oncomplete callback by method name, runs
 * FinishNewStarTween to spin and shrink it. When last is set and both onCompleteTarget and a
 * non-empty onComplete are given, the final tween of either path sends onComplete to
 * onCompleteTarget.
 */
using UnityEngine;

public class StarBase : MonoBehaviour {
	/// <summary>
	/// Both scales are 0.44, so SetParticle reaches the same local size whether or not center is
	/// true.
	/// </summary>
	private const float defaultScale = 0.44f;
	private const float defaultScaleCenter = 0.44f;
	/// <summary>
	/// 星のスプライト
	/// </summary>
	public UISprite star;	
	/// <summary>
	/// 星マネージャー
	/// </summary>
	public StarManager starManager;
	/// <summary>
	/// 拡縮させオブジェクト
	/// </summary>
	public GameObject scaleObject;
	/// <summary>
	/// 回転させオブジェクト
	/// </summary>
	public GameObject rotateObject;
	/// <summary>
	/// 移動先オブジェクト
	/// </summary>
	public GameObject moveTarget;
	/// <summary>
	/// 終了先オブジェクト
	/// </summary>
	public GameObject onCompleteTarget;
	/// <summary>
	/// 戻先関数名
	/// </summary>
	public string onComplete;
	/// <summary>
	/// 星獲得パーティクル
	/// </summary>
	public ParticleSystem bonusParticle;
	/// <summary>
	/// ハートパーティクル
	/// </summary>
	public ParticleSystem heartParticle;
	/// <summary>
	/// 三つ目かどうか
	/// </summary>
	[HideInInspector]
	public bool last;
	/// <summary>
	/// 新しい星かどうか
	/// </summary>
	[HideInInspector]
	public bool newStar;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// 星のパーティクル
	/// </summary>
	/// <param name='center'>
	/// センター倍率かどうか
	/// </param>
	public void SetParticle(bool center){
		// 三つ目かつ終了関数が設定されていたら終了
		if(last && onCompleteTarget != null && onComplete != null && onComplete !=string.Empty){
			// In this case the 1.2 second bounce ends by invoking onComplete on onCompleteTarget,
			// so only a star flagged last reports completion.
			iTween.ScaleTo(star.gameObject, iTween.Hash(
				"x", center ? defaultScaleCenter : defaultScale, 
				"y", center ? defaultScaleCenter : defaultScale, 
				"islocal", true, 
				"time", (float)1.2, 
				"easetype", iTween.EaseType.easeOutBounce,
				"oncompletetarget",onCompleteTarget,
				"oncomplete", onComplete
				));
		}else{
			iTween.ScaleTo(star.gameObject, iTween.Hash(
				"x", center ? defaultScaleCenter : defaultScale, 
				"y", center ? defaultScaleCenter : defaultScale, 
				"islocal", true, 
				"time", (float)1.2, 
				"easetype", iTween.EaseType.easeOutBounce
				));
		}
	}
	
	/// <summary>
	/// 新しい星のパーティクル開始
	/// </summary>
	public void SetNewStartParticle(){
		if(moveTarget!=null){
			// The destination is the target's local position minus the manager's; for example, a
			// target at (200, 50) and a manager at (0, -100) give (200, 150). The string
			// FinishNewStarTween must keep matching that method's name.
			iTween.MoveTo(gameObject, iTween.Hash(
				"x", moveTarget.transform.localPosition.x-starManager.transform.localPosition.x, 
				"y", moveTarget.transform.localPosition.y-starManager.transform.localPosition.y, 
				"time", (float)0.75, 
				"islocal", true, 
				"easetype", iTween.EaseType.easeInOutCubic,
				"oncompletetarget",gameObject,
				"oncomplete", "FinishNewStarTween"
				));
		}
	}
	
	/// <summary>
	/// 星のパーティクル終了
	/// </summary>
	public void FinishNewStarTween(){
		// Hides the bonus particle; the heart particle plays only alongside the completion
		// callback below.
		bonusParticle.gameObject.SetActive(false);
		if(last && onCompleteTarget != null && onComplete != null && onComplete !=string.Empty){
			iTween.RotateTo(rotateObject, iTween.Hash(
				"z", 720, 
				"time", (float)0.3, 
				"oncompletetarget",onCompleteTarget,
				"oncomplete", onComplete
				));
			heartParticle.gameObject.SetActive(true);
			heartParticle.Play();
		}else{
			iTween.RotateTo(rotateObject, iTween.Hash(
				"z", 720, 
				"time", (float)0.3
				));
		}
		iTween.ScaleTo(scaleObject, iTween.Hash(
			"x", 0, 
			"y", 0, 
			"z", 0, 
			"time", (float)1.5
			));
	}
}
