/*
 * Each frame turns the first non-cancelled touch into a touch event by raycasting from the
 * attached camera. It then sends the hit object a message named TouchEvent plus the event name,
 * such as TouchEventDown. GetEvent tries the judges in a fixed order, Down, Up, then Stationary,
 * and each one writes the shared hit result and admit flag. Down also stores the start position
 * that the stationary check measures from.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.Touch
{
	public class TouchEventCamera : UnityEngine.MonoBehaviour {

		public const string MethodName = "TouchEvent" ;

		/// <summary>
		/// Worked number: on a screen 1920 pixels high, a finger within 96 pixels of its down
		/// position counts as Stationary, and one farther away as Move.
		/// </summary>
		public const float StationaryAdjust = 0.05f ;													//止まっていると判定するためのディスプレイ高さとの比例定数.

		Camera targetCamera = null ;																	//イベント通知先のカメラ.
		Event eventEntity = Event.None ;																//イベントエンティティ.
		RaycastHit hit ;																				//レイヒット結果.

		/// <summary>
		/// イベント種類.
		/// </summary>
		public enum Event {
			None ,																						//無し.
			Wait ,																						//待機.
			Down ,																						//指来た.
			Stationary ,																				//止まっている.
			Move ,																						//動いている.
			Up																							//指離れた.
		}

		Vector3 oldScreenPosition = Vector3.zero ;														//前回スクリーン座標.

		Event _event = Event.None ;																		//捕捉イベント.
		bool admit = false ;																			//承認.

		UnityEngine.Touch touch ;																		//タッチ.

		//==================================================================================================
		//	メソッド.
		//==================================================================================================

		/// <summary>
		/// 開始処理.
		/// </summary>
		void Start() {
			//----	カメラコンポーネント取得	----//
			targetCamera = gameObject.GetComponent<Camera>() ;											//このカメラコンポーネント.
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		void Update() {
			eventEntity = GetEvent() ;
			if ( eventEntity != Event.None  &&  eventEntity != Event.Wait  &&  hit.collider != null  &&  hit.collider.gameObject ) {	//イベント発生した場合はヒットしたゲームオブジェクトへイベントを通知.
				// DontRequireReceiver lets objects without a matching TouchEvent method be hit
				// without an error.
				hit.collider.gameObject.SendMessage( MethodName + eventEntity , SendMessageOptions.DontRequireReceiver ) ;
			}
		}

		/// <summary>
		/// イベント取得.
		/// </summary>
		Event GetEvent() {
			//----	端末タッチ情報が取得できない場合は待機	----//
			if ( Input.touches != null  &&  Input.touches.Length > 0  &&  Input.touchCount > 0 ) {
				bool deviceTouch = false ;
				// Cancelled touches are skipped and the first other touch becomes the current one;
				// when every touch is cancelled the frame reports Wait. With no touches at all the
				// old touch is kept, but each judge then fails its touchCount check.
				for ( int i = 0 , max = Input.touches.Length ; i < max ; i ++ ) {
					if ( Input.touches[i].phase == TouchPhase.Canceled ) continue ;
					touch = Input.touches[i] ;
					deviceTouch = true ;
					break ;
				}
				if ( ! deviceTouch ) {
					return Event.Wait ;
				}
			}

			//----	カメラ無効なら待機	----//
			if ( targetCamera == null ) {																//カメラがアタッチされていなかったら待機.
				return Event.Wait ;
			}


			//----	入力判定開始	----//
			_event = JudgeDown() ;
			// A touch that begins over nothing yields None here and falls through every later
			// judge, whose phases cannot match, so the frame ends as Wait.
			if ( _event != Event.None ) {																//イベントが発生している場合は捕捉イベントを返す.
				return _event ;
			}

			_event = JudgeUp() ;
			if ( _event != Event.None ) {																//イベントが発生している場合は捕捉イベントを返す.
				return _event ;
			}

			_event = JudgeStationary() ;
			if ( _event != Event.None ) {																//イベントが発生している場合は捕捉イベントを返す.
				return _event ;
			}

			_event = JudgeMove() ;
			if ( _event != Event.None ) {																//イベントが発生している場合は捕捉イベントを返す.
				return _event ;
			}

			//----	イベント発生していない	----//
			return Event.Wait ;
		}

		/// <summary>
		/// イベント判定:下.
		/// </summary>
		Event JudgeDown() {
			// Raycast runs only after the phase test passes, so hit is refreshed only for a
			// matching touch.
			admit = ( Input.touchCount > 0  &&  touch.phase == TouchPhase.Began  &&  Physics.Raycast( targetCamera.ScreenPointToRay( touch.position ) , out hit ) ) ;
			if ( admit ) {
				oldScreenPosition = touch.position ;
			}

			return ( admit ? Event.Down : Event.None ) ;
		}

		/// <summary>
		/// イベント判定:上.
		/// </summary>
		Event JudgeUp() {
			admit = ( Input.touchCount > 0  &&  touch.phase == TouchPhase.Ended  &&  Physics.Raycast( targetCamera.ScreenPointToRay( touch.position ) , out hit ) ) ;

			return ( admit ? Event.Up : Event.None ) ;
		}

		/// <summary>
		/// イベント判定:静止中.
		/// </summary>
		Event JudgeStationary() {
			float distance = 0 ;

			// Moved touches are also taken here, so whether a moving finger reports Stationary or
			// Move depends on the distance test below.
			admit = ( Input.touchCount > 0  &&  ( touch.phase == TouchPhase.Stationary  ||  touch.phase == TouchPhase.Moved )  &&  Physics.Raycast( targetCamera.ScreenPointToRay( touch.position ) , out hit ) ) ;
			if ( admit ) {
				distance = Vector2.Distance( Input.mousePosition , oldScreenPosition ) ;
			}

			if ( admit ) {
				// Dividing the distance by screen height makes the threshold scale with
				// resolution.
				return ( Mathf.Abs( distance ) / Screen.height <= StationaryAdjust ? Event.Stationary : Event.Move ) ;
			}
			return Event.None ;
		}

		/// <summary>
		/// イベント判定:移動中.
		/// </summary>
		Event JudgeMove() {
			admit = ( Input.touchCount > 0  &&  touch.phase == TouchPhase.Moved  &&  Physics.Raycast( targetCamera.ScreenPointToRay( touch.position ) , out hit ) ) ;                                              					//タッチ中.

			return ( admit ? Event.Move : Event.None ) ;
		}
	}
}
