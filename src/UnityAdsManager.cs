/*
 * Wraps Unity Ads in one persistent instance that initializes the service and plays ads on
 * request. Show stores the caller's result callback and a deferred play action. If an ad is ready,
 * it plays at once. Otherwise Update polls each frame until an ad is ready, or reports Failed
 * after timeLimit seconds. All request state is static, so only one request can be pending at a
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Networking;

public class UnityAdsManager : MonoBehaviour
{
	[SerializeField]
	protected string appId = string.Empty;

	[SerializeField]
	protected bool testMode = false;

	[SerializeField]
	protected float timeLimit = 3f;

	/// <summary>
	/// 結果を受け取る Action 型の存在.
	/// </summary>
	protected static System.Action< ShowResult > showResult = null;

	/// <summary>
	/// 動画が利用出来る状態かどうか.
	/// </summary>
	public static bool IsReady { get { return Advertisement.isReady(); } }

	/// <summary>
	/// 自クラスのインスタンス.
	/// </summary>
	protected static UnityAdsManager Instance { get; private set; }

	/// <summary>
	/// 利用出来る状態にあるかどうか.
	/// </summary>
	protected static bool IsExist { get { return Instance != null; } }

	/// <summary>
	/// 動画再生開始を待つ待ち時間.
	/// </summary>
	public static float TimeLimit { get { return Instance == null ? 0f : Instance.timeLimit; } }

	/// <summary>
	/// 動画を流す際に実行する処理の内容.
	/// </summary>
	protected static System.Action onShow = null;

	/// <summary>
	/// 待ち時間計測用の変数.
	/// </summary>
	protected static float time = 0f;

	/// <summary>
	/// 初期処理.
	/// </summary>
	protected void Awake()
	{
		// The first instance becomes the singleton and survives scene loads; later copies are
		// deactivated and renamed rather than used.
		if (Instance == null == true)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			onShow = null;
			Initialize();
		}
		else
		{
			gameObject.SetActive(false);
            name = "___DestroyGameObject";
            transform.parent = null;
            transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	protected void Update()
	{
		// Only the singleton polls, and only while a show request is pending.
		if (this == null == true || Instance != this || onShow == null) { return; }
		if (IsReady == true)
		{
			onShow();
			onShow = null;
		}
		else if (timeLimit > 0f)
		{
			// A timeLimit of zero or less waits without limit; with 3 and 60 frames per second,
			// about 180 frames pass before giving up.
			time += Time.deltaTime;
			Debug.Log("time : " + time);
			if (timeLimit <= time)
			{
				time = 0f;
				ShowCancel();
				// The callback runs once and is cleared, so the caller gets exactly one result for
				// the timed-out request.
				if (showResult != null) { showResult(ShowResult.Failed); showResult = null; }
			}
		}
	}

	/// <summary>
	/// 初期設定.
	/// </summary>
	protected void Initialize()
	{
		Advertisement.Initialize(appId, testMode);
	}

    /// <summary>
    /// 動画を再生する.
    /// </summary>
    /// <param name="showResult"></param>
    public static void Show(System.Action< ShowResult > showResult)
	{
		if (IsExist != true == true) { return; }
		// A request made while another is pending or an ad is playing is ignored, and its callback
		// never runs.
		if (onShow != null || Advertisement.isShowing == true) { return; }
		if (Advertisement.isInitialized != true)
		{
            if (Instance == null == true) { return; }
            Instance.Initialize();
        }

		// Resetting here gives each request a full wait.
		time = 0f;

        UnityAdsManager.showResult = showResult;
        onShow = () =>
		{
			var options = new ShowOptions();
			options.pause = true;
			options.resultCallback = ResultCallback;
			Advertisement.Show(options:options);
		};
		// If no ad is ready yet, Update runs the deferred action later.
		if (IsReady == true) { onShow(); onShow = null; }
	}

	/// <summary>
	/// 再生をキャンセルする.
	/// </summary>
	public static void ShowCancel()
	{
		if (IsExist != true) { return; }
		onShow = null;
	}

	/// <summary>
	/// 広告の再生が終了した際に使われる処理.
	/// </summary>
	/// <param name="showResult"></param>
	protected static void ResultCallback(ShowResult showResult)
	{
		Debug.Log("ResultCallback : " + showResult);
        // Clearing after the call keeps a repeated callback from reaching the caller twice.
        if (UnityAdsManager.showResult != null) { UnityAdsManager.showResult(showResult); UnityAdsManager.showResult=null; }
    }
}
