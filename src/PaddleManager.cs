/*
 * Controls the paddle and the ball launch. In Before mode a drag aims the ball, and releasing
 * launches it and switches the mode to Game. In Game mode a drag moves the paddle, and while
 * ballflag is set the ball rides along. SetItem toggles the static item flags, Start charges them
 * once to SaveData, and Update reads them for the barrier sprite and the timed laser pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaddleManager : MonoBehaviour
{
	public NewStageModeManager stagemodeManager;
	public enum Type
	{
		Lazer, Barrier, Big, Total
	};

	public int num;
	public UISprite paddleSprite;
	public new Camera camera;
	public Ball ball;
	public UISprite barrierSprite;
	public List<Lazer> lazerList;
	private bool bTouch  = false;
	private bool bTouchup = false;
	private Vector3 touchWorld;
	public static bool itemBarrier = false;
	public static bool itemBig = false;
	public static bool itemLazer = false;

	private int paddleSize = 2;
	private bool ballflag = true;

	private Vector3 touchPos = Vector3.zero;

	private float lazerTimer;
	private float lazerTime = 0.5f;
	private float lazerStartY = -240f;

	private const int rayBubbleMax = 5;

	// Use this for initialization
	void Start ()
	{
		// Each item selected before the stage is deducted once from the saved counts.
		if (itemBig) {
			paddleSize = 3;
			PaddleSizeChange ();
			SaveData.instance.data.bigItem--;
		}
		if (itemLazer) {
			SaveData.instance.data.lazerItem--;
		}
		if (itemBarrier) {
			SaveData.instance.data.barrierItem--;
		}
		// エイム用ボールの初期化
		rayBubbles = null;

		// UISpriteの最大数だけ作成（Instantiate）
		// 普通は配列に入っていないかもしれないからnula判定してみる
		if (rayBubbles == null) {
			// rayBubbles is always null here, so each slot is filled with a clone of the ball. The
			// clones are parented beside it, parked at x = -200, hidden and stripped of their
			// SphereCollider.
			rayBubbles = new UISprite[rayBubbleMax]; 
		}

		Vector3 initpos = new Vector3 (-200f, 0, 0);

		for (int i = 0; i < rayBubbleMax; ++i) {
			if (rayBubbles [i] == null) {
				rayBubbles [i] = ((GameObject)Instantiate (ball.gameObject)).GetComponent<UISprite>();
				rayBubbles [i].gameObject.transform.parent = ball.transform.parent;
				rayBubbles [i].gameObject.name = "RayBubble_" + i; // ゲームオブジェクト名
			}
			rayBubbles [i].gameObject.transform.localPosition = initpos;
			rayBubbles [i].gameObject.transform.localScale = Vector3.one;
			rayBubbles [i].gameObject.transform.localEulerAngles = Vector3.zero;
			rayBubbles [i].gameObject.transform.localScale = ball.sprite.transform.localScale * (rayBubbleScaleMax_Min + rayBubbleScaleMin);
			if (rayBubbles [i].gameObject.activeSelf)
			{
				rayBubbles [i].gameObject.SetActive(false);
			}
			Destroy(rayBubbles[i].gameObject.GetComponent<SphereCollider>());
		}
		// 初期角度
		angleArchery = Mathf.PI / 2;
	}

	// Update is called once per frame
	void Update ()
	{
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game && NewStageModeManager.gameMode != NewStageModeManager.GameMode.Before) {
			for (int i = 0; i < lazerList.Count; i++){
				lazerList [i].gameObject.SetActive (false);
			}
			return;
		}

		// Continue sets this to 1, so the frame right after it skips input and lasers.
		if(stopflame > 0)
		{
			stopflame --;
			return;
		}

		barrierSprite.gameObject.SetActive (itemBarrier);

		if (NewStageModeManager.gameMode == NewStageModeManager.GameMode.Game) {
			if (itemLazer) {
				lazerTimer += Time.deltaTime;
				// Every 0.5 seconds the first inactive laser is placed at the paddle's x and y =
				// -240 and activated. If all lasers are active, none fires and the timer still
				// restarts.
				if (lazerTimer >= lazerTime) {
					lazerTimer = 0;
					for (int i = 0; i < lazerList.Count; i++) {
						if (lazerList [i].gameObject.activeSelf == false) {
							lazerList [i].transform.localPosition = new Vector3 (transform.localPosition.x, lazerStartY, 0);
							lazerList [i].gameObject.SetActive (true);
							break;
						}
					}
				}
			}
		}

		bTouch  = false;
		bTouchup = false;

		// The release frame sets both flags; a held button sets only bTouch.
		if (Input.GetMouseButtonUp (0)) { // 1回
			touchPos = Input.mousePosition;
			bTouchup = true;
			bTouch = true;
		} else if (Input.GetMouseButton (0)) { // ずっと
			bTouch = true;
			touchPos = Input.mousePosition;
		}

		// Input is ignored while the shop window is open, after the laser step has already run.
		if (stagemodeManager.itemShopWindow.window.activeSelf) {
			return;
		}

		if (bTouch) {  // タッチしていたら

			if(NewStageModeManager.gameMode == NewStageModeManager.GameMode.Before)
			{
				arrows.SetActive(true);

				// タッチ位置にあるワールド座標を取得
				touchWorld = camera.ScreenToWorldPoint (touchPos);
				// ワールド座標をローカル座標に変換
				Vector3 touchLocal = transform.parent.InverseTransformPoint (touchWorld);

				//マウスクリック、アイム
				direction = new Vector2 (touchLocal.x - ball.transform.localPosition.x, touchLocal.y-ball.transform.localPosition.y).normalized;
				angle = Mathf.Atan2 (direction.y, direction.x);
				// atan2 gives radians with 0 pointing right. Aims within 0.125π (22.5 degrees) of
				// horizontal, or pointing downward, are rejected. The arrow then hides, bTouch
				// clears so a release does not launch, and angleArchery keeps the last valid aim;
				// 0.25π passes.
				if ((angle <= Mathf.PI * unforgiveAngle) || (angle >= Mathf.PI * (1f - unforgiveAngle)) )
				{
					bTouch  = false;
					angle = Mathf.PI / 2;
					
					arrows.gameObject.SetActive(false);
				}
				else
				{
					angleArchery = angle;
				}

				// Subtracting 90 degrees leaves a straight-up aim (π/2) unrotated.
				arrows.transform.eulerAngles = Vector3.forward * (180f*angleArchery/Mathf.PI - 90f);
				
			}
			else
			{

				//パドルだけ移動させる。

				//Transform型の値を取り出す(たっちさせないよ)
				Vector3 p = transform.localPosition;

				// タッチ位置にあるワールド座標を取得
				touchWorld = camera.ScreenToWorldPoint (touchPos);
				// ワールド座標をローカル座標に変換
				Vector3 touchLocal = transform.parent.InverseTransformPoint (touchWorld);

				// タッチ座標格納
				p.x = touchLocal.x;

				// パドルの可動範囲によってクランプしとくか。
				if (p.x > 215f) {
					// Paddle centre stays within x = ±215.
					p.x = 215f;
				} else if (p.x < -215f) {
					p.x = -215f;
				}

				// 画面内に収まるようにクランプしとくよ！(ボールの画面内に収まるようにしていた)
				//座標を設定(パドルで移動させる)
				transform.localPosition = p;

				if (ballflag) {
					ball.transform.localPosition = new Vector3 (p.x, ball.transform.localPosition.y, 0);
				}
			}
		}

		if (bTouchup) // 離したらボールに力を加える
		{
			// Launches along this frame's direction, which passed the angle check, scaled so
			// |moveX| + |moveY| = 8. Direction (0.6, 0.8) gives rate ≈ 5.71, so moveX ≈ 3.43 and
			// moveY ≈ 4.57.
			if(bTouch && ballflag == true){
				NewStageModeManager.gameMode = NewStageModeManager.GameMode.Game;

				ballflag = false;
				float speed = 8f;
				float rate = speed/(Mathf.Abs(direction.x) + Mathf.Abs(direction.y));
				ball.moveX = direction.x * rate;
				ball.moveY = direction.y * rate;

				arrows.SetActive(false);
			}
		}
	}

	public void Continue()
	{
		// Centres the paddle and stops the ball at y = -305. It then resets the size to 2 and
		// reactivates the ball; ballflag lets the ball follow the paddle again.
		transform.localPosition = new Vector3(0,transform.localPosition.y,transform.localPosition.z);
		stopflame = 1;
		ballflag = true;
		ball.moveX = 0;
		ball.moveY = 0;
		ball.transform.localPosition = new Vector3(transform.localPosition.x, -305, 0);
		paddleSize = 2;
		PaddleSizeChange();
		ball.gameObject.SetActive(true);
	}

	public void PaddleBig ()
	{
		// Size steps are clamped to 1..3.
		paddleSize += 1;
		if (paddleSize > 3)
		{
			paddleSize = 3;
		}
		PaddleSizeChange();
	}

	public void PaddleSmall ()
	{
		paddleSize -= 1;
		if (paddleSize < 1)
		{
			paddleSize = 1;
		}
		PaddleSizeChange();
	}

	private void PaddleSizeChange ()
	{
		// Steps 1, 2 and 3 give widths 65, 90 and 115 at height 22; other values leave the sprite
		// as is.
		switch (paddleSize)
		{
		case 1:
			paddleSprite.SetDimensions(65,22);
			break;

		case 2:
			paddleSprite.SetDimensions(90,22);
			break;

		case 3:
			paddleSprite.SetDimensions(115,22);
			break;

		default:
			break;
		}
	}

	/**trueは既にアイテムが選択された 。逆にfalseがまだ未選択*/
	public static bool SetItem(PaddleManager.Type itemtype)
	{
		// Toggles a static flag and returns its new state; Total returns false.
		switch (itemtype)
		{
		case Type.Barrier:
			itemBarrier = !itemBarrier; return itemBarrier;
		case Type.Lazer:
			itemLazer = !itemLazer; return itemLazer;
		case Type.Big:
			itemBig = !itemBig; return itemBig;
		default:
			return false;
		}
	}
	
	public bool SetItemInGame(PaddleManager.Type itemtype)
	{
		switch (itemtype)
		{
		case Type.Barrier:
			itemBarrier = !itemBarrier;
			return itemBarrier;
			
		case Type.Lazer:
			itemLazer = !itemLazer;
			return itemLazer;
			
		case Type.Big:
			// In game, Big resizes at once: size 3 when turned on, 2 when turned off.
			itemBig = !itemBig;
			if(itemBig == true)
			{
				paddleSize = 3;
				PaddleSizeChange();
			}else{
				paddleSize = 2;
				PaddleSizeChange();
			}
			return itemBig;
		}
		return false;
	}

	public float rayBubbleOffset = 0f; // 傾斜の許容量
	public float rayBubbleScaleMax_Min = 0f; // ボールサイズMax - 比較対象のMin
	public float rayBubbleScaleMin = 0f;
	public float angleArchery = 0f;
	public GameObject arrows;

	[HideInInspector] public UISprite[] rayBubbles = null; // 新スプライト配列

	private Vector2 direction = new Vector2();
	private float angle = 0f;
	private int stopflame = 0;

	// ボール射出点(パドルと合わせないとづれる)から一番遠い角度(弧度法)
	private float unforgiveAngle = 0.125f;

	void updateRayBubble()
	{
	}
}
