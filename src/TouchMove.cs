/*
 * Pans and pinch-zooms an orthographic camera over a background by touch. Update skips touch
 * handling while any MessageWindow is active; otherwise UpdateCatch drags or zooms. CheckDisplay
 * then runs every frame to ease a zoomed-in size back toward 1 and to clamp the camera so the view
 * stays inside the background.
 */
using UnityEngine;

public class TouchMove : MonoBehaviour {
	#region　ConstMember
	/// <summary>
	/// 初期サイズ
	/// </summary>
	private const float FirstSize = 1.0f;

	/// <summary>
	/// 拡大時の初期サイズ
	/// </summary>
	private const float InitSize = 1.1f;

	/// <summary>
	/// ズームの最小値
	/// </summary>
	private const float MinSize = 1;

	/// <summary>
	/// MinSize+MinSizeMinus＝最少値
	/// </summary>
	private const float MinSizeMinus = -0.35f;

	/// <summary>
	/// 慣性
	/// </summary>
	private const float Ineritia = 0.2f;

	/// <summary>
	/// 画面のXサイズ
	/// </summary>
	private const float DisplaySizeX = 480;
	
	/// <summary>
	/// 画面のＹサイズ
	/// </summary>
	private const float DisplaySizeY = 800;
	#endregion

	#region　MEMBER
	private bool pinchFlag = false;
	private Vector3 catchPos = new Vector3();
	private Vector3 touchPos = new Vector3();
	private float distance;
	private Vector3 pos = new Vector3();
	private Touch touch;
	private Touch touch2;
	private Vector3 defaultScale;
	public Camera camera;
	public GameObject background;
	private int pinchStopFrame = 0;
	private float MaxSize;
	private MessageWindow[] messageWindowList;
	private bool prevMessageFlag = false;
	#endregion
	#region MonoBehaviourMethod

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// 背景幅
		defaultScale = background.transform.localScale;
		// 最大ズーム時初期サイズをを計算設定
		float xSize = DisplaySizeX / defaultScale.x;
		// MaxSize ends up as min(scale.x / 480, scale.y / 800); for example, a 960 by 1200
		// background gives xSize 0.5 and ySize 0.667, so MaxSize is 1.5.
		float ySize = DisplaySizeY / defaultScale.y;
		if(xSize > ySize){
			if(xSize!=0){
				MaxSize = 1.0f/xSize;
			}
		}else{
			if(ySize!=0){
				MaxSize = 1.0f/ySize;
			}
		}
		// メッセージウィンドウ所得
		messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];
		
		// 完成したステージ＞１時は最初拡大表示
		if(SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.stageStars.Count > 0){
			camera.orthographicSize = InitSize; 
		}else{
			camera.orthographicSize = FirstSize;
		}
	}

	void Update () {
		// メッセージ表示中はズーム無し
		if(messageWindowList != null){
			for (int i = 0, max =  messageWindowList.Length; i < max; i++) {
				if(messageWindowList[i] == null){
					continue;
				}
				if(messageWindowList[i].GetWindowActiveInHierarchy()){
					prevMessageFlag = true;
					CheckDisplay();
					return;
				}
			}
		}
		// ズーム処理
		UpdateCatch();
		// ズーム後の画面判定処理
		CheckDisplay();
	}
	#endregion
	#region PrivateMethod

	/// <summary>
	/// キャッチ更新
	/// </summary>
	private void UpdateCatch() {
		// タッチ位置
		touchPos = Vector3.zero;
		// マルチタップが検知されているのかのフラグ
		bool multiTapFlag = false;
		float pinchDelta = 0;
		// ズーム率
		if(Input.touchCount > 0){
			// タッチ情報取得（１本目の指）
			touch = Input.GetTouch(0);
			
			// スクリーン座標からワールド座標に変換する
			touchPos = touch.position;
			
			// This is set whenever at least one finger is down, not only when there are two.
			multiTapFlag = true;
			if(touch.phase == TouchPhase.Began){
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}
			// メッセージフラグ切り替えズームしないために
			if(prevMessageFlag){
				// On the first touch after a message window, the anchor resets to this touch and
				// two pinch frames are ignored, so the camera does not jump.
				prevMessageFlag = false;
				pinchStopFrame = 2;
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}
			
			if(Input.touchCount > 1){
				// タッチ情報取得
				touch2 = Input.GetTouch(1);
				// 指の距離
				float touchDistance = Vector2.Distance(touchPos, touch2.position);
				
				// ズーム後のタッチが次のフレームまで終了しているかをチェック
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled || 
					touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled ||
					touch.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began){
					// ズーム後の次のタッチが次のフレームに入る分が反映されるため無効にしておく
					pinchStopFrame = 2;
				}
				
				// While frames remain, pinchFlag is forced false, so this frame's delta is 0 and
				// distance is only re-measured as the new baseline.
				if(pinchStopFrame > 0){
					pinchStopFrame--;
					pinchFlag = false;
				}
				
				// ズームフラグチェック
				if(!pinchFlag){
					pinchDelta = 0;
				}else{
					// Spreading the fingers makes touchDistance larger, which gives a negative
					// delta that shrinks the size and zooms in.
					pinchDelta = distance - touchDistance;
				}
				
				distance = touchDistance;
				pinchFlag = true;
			}else{
				// 1本指のタッチ中にピンチをやめて1本指のキャッチ位置を変える
				if(pinchFlag){
					catchPos = touchPos;
				}
				pinchFlag = false;
			}
		}
		// マルチタップが検知されているかチェック
		if(multiTapFlag){
			if(pinchFlag){
				// ズーム
				if(pinchDelta != 0){
					// ズーム率値補正
					camera.orthographicSize += pinchDelta*0.0075f;
					// The size has just moved by 0.0075 per pixel of change, so fingers 100 pixels
					// further apart lower it by 0.75; it is now held between 0.65 and MaxSize.
					if(camera.orthographicSize > MaxSize){
						camera.orthographicSize = MaxSize;
					}else if(camera.orthographicSize < MinSize+MinSizeMinus){
						camera.orthographicSize = MinSize+MinSizeMinus;
					}
				}
			}else{
				// 新規キャッチ位置計算
				pos = (touchPos - catchPos) * ((camera.orthographicSize != 0) ? camera.orthographicSize : 1);
				// pos is the finger's pixel movement scaled by the current size, and subtracting
				// it makes the view follow the finger; catchPos then becomes this touch for the
				// next frame's delta.
				camera.transform.localPosition -= pos;
				catchPos = touchPos;
			}
		}else{
			pinchFlag = false;
		}
	}

	/// <summary>
	/// 画面を超えないよう判定しズームインの場合はジワジワ戻す処理
	/// </summary>
	private void CheckDisplay(){
		// ジワジワ戻す処理
		if(!pinchFlag && MinSize > camera.orthographicSize){
			// Each frame closes 20% of the gap, so from 0.65 the step is 0.07, giving 0.72; once a
			// step is below 0.00001, the size snaps to 1.
			float returnStep = (MinSize - camera.orthographicSize) * Ineritia;
			camera.orthographicSize += returnStep;
			// 0.00001で誤差
			if(0.00001f > returnStep){
				camera.orthographicSize = MinSize;
			}
		}
		pos = camera.transform.localPosition;
		// ズーム率計算
		float zoom = 1.0f / ((camera.orthographicSize != 0) ? camera.orthographicSize : 1);
		// 最大ズーム倍率を掛けた背景のサイズを最大ズーム表示高さ/幅で割って求めたサイズがXが-aからaまで移動できる
		float x = (defaultScale.x * zoom - DisplaySizeX) * 0.5f / zoom;
		float y = (defaultScale.y * zoom - DisplaySizeY) * 0.5f / zoom;
		if (pos.x < -x) {
			pos.x = -x;
		} else if (pos.x > x) {
			pos.x = x;
		}
		
		if (pos.y < -y) {
			pos.y = -y;
		} else if (pos.y > y) {
			pos.y = y;
		}
		camera.transform.localPosition = pos;
	}

	/// <summary>
	/// Test this instance.
	/// </summary>
	private void Test(){
		Debug.Log("タッチ！");
	}
	#endregion
}
