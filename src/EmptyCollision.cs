/*
 * Turns taps and holds on empty space into room actions. A touch-down opens a 0.5 second window
 * that Update counts down, and a second touch-down inside it is sent to the cage as a double tap,
 * in panel-local coordinates. SetStationary starts a drag: it dims the stationary sprites, and
 * each frame UpdateTouch slides every panel sideways by the finger's movement. InitStationary ends
 * the drag on touch-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmptyCollision : MonoBehaviour {

	// 変数 ====================== >>

	private const float DoubleTouchForgiveTime	= 0.5f;		// ダブルタッチと認識される時間

	private const float Speed = 4f;

	private const float CatchLimit = 0.6f;

	public CageManager cageManager;

	public Camera						camera;						// センターカメラ

	public List<UIPanel>				panelList;

	public List<UISprite>				stationarySpriteList;

	private bool						touchFlag;					// タッチしたか

	private float						noneTouchTime;				// ノータッチだった時間

	private Vector3						pos;

	private Touch						touch;

	public bool							catchFlag;

	private float count	= 0;

	private Vector3 catchPos;
	private Vector3 touchPos;

	// <<============================ 変数



	// 処理 ============================ >>

	// Use this for initialization
	void Start () {
		Init( false );
	}

	/// <summary>
	/// 初期化(touchFlag true:タッチモード　false:触っていないモード)
	/// </summary>
	void Init( bool touchFlag ) {
		this.touchFlag		= touchFlag;
		noneTouchTime		= 0;
	}
	
	// Update is called once per frame
	void Update () {
		// ダブルタッチの時間外であれば初期値に戻す
		if( touchFlag ) {
			noneTouchTime += Time.deltaTime;
			// For example, a second tap 0.3 s after the first still finds touchFlag set. A tap at
			// 0.6 s comes after this reset and only opens a new window.
			if( noneTouchTime >= DoubleTouchForgiveTime ) {
				Init( false );
			}
		}

		UpdateTouch();
	}

	void UpdateTouch() {
		if( !catchFlag ) {
			return;
		}

		touchPos = Vector3.zero;

		if (0 < Input.touchCount) {
			touch = Input.GetTouch (0);
			touchPos = touch.position;
		}

		// Only the horizontal change since the last frame is used, scaled by Speed, so a finger
		// moving 10 px right shifts each panel 40 units.
		pos = ( touchPos - catchPos ) * Speed;
		pos.y = 0f;
		pos.z = 0f;

		Vector3 p = Vector3.zero;

		float limitX = 240f;

		for (int i = 0, max = panelList.Count; i < max; ++i) {
			
			if( panelList [i] == null ) {
				continue;
			}

			panelList [i].transform.localPosition += pos;
		
			// Each panel is clamped to ±240 on x on its own, so a panel at 220 moved by 40 stops
			// at 240.
			if (panelList [i].transform.localPosition.x > limitX) {
				p = panelList [i].transform.localPosition;
				p.x = limitX;
				panelList [i].transform.localPosition = p;
			} else if (panelList [i].transform.localPosition.x < -limitX) {
				p = panelList [i].transform.localPosition;
				p.x = -limitX;
				panelList [i].transform.localPosition = p;
			}
		}

		Debug.Log( "違い = " + pos );

		// Storing this frame's touch makes the next offset measure only the movement since this
		// frame, not since the drag began.
		catchPos = touchPos;
	}

	/// <summary>
	/// TouchEventDown処理
	/// </summary>
	void TouchEventDown() {
		if (cageManager.CheckWindowOpen ()) {
			return;
		}

		if( touchFlag ) {
			// スクリーン座標取得
			pos = Vector3.zero;

			if (0 < Input.touchCount) {
				touch = Input.GetTouch (0);
				pos = touch.position;
			}

			// スクリーン座標上の座標
			pos.z = 10f;
			// ワールド座標に変換
			pos = camera.ScreenToWorldPoint( pos );

			// Camera-local coordinates, minus the first panel's drag offset, give the tap in the
			// panels' own space, so the spot is right however far the panels have slid.
			pos = camera.transform.InverseTransformPoint( pos );

			if (panelList != null && panelList.Count > 0) {
				pos -= panelList [0].transform.localPosition;
			}

			pos.z = 0f;

			// ダブルタッチ処理
			cageManager.DoubleTouch(pos);

			// 初期化
			Init( false );
		} else {
			// 初期化
			Init( true );
		}
	}

	/// <summary>
	/// TouchEventMove処理
	/// </summary>
	void TouchEventMove() {
	}

	/// <summary>
	/// TouchEventUp処理
	/// </summary>
	void TouchEventUp() {
		InitStationary ();
	}

	void TouchEventStationary() {
		if (!catchFlag && !cageManager.CheckWindowOpen ()) {
			cageManager.CheckCatsCatch ();
		}

		count = 0;
	}

	void SetStationary() {
		count = 0;

		catchFlag = true;

		for (int i = 0, max = stationarySpriteList.Count; i < max; ++i) {
			if (stationarySpriteList [i] == null) {
				continue;
			}

			stationarySpriteList [i].alpha = 0.5f;
		}

		catchPos = Vector3.zero;

		if (0 < Input.touchCount) {
			touch = Input.GetTouch (0);
			catchPos = touchPos = touch.position;
		}
	}

	public void InitStationary() {
		count = 0;

		catchFlag = false;

		for (int i = 0, max = stationarySpriteList.Count; i < max; ++i) {
			if (stationarySpriteList [i] == null) {
				continue;
			}

			stationarySpriteList [i].alpha = 1f;
		}
	}

	// <<============================ 処理
}
