/*
 * Runs a falling pickup. While the game mode is Game, it moves down 3 units per frame, hides below
 * y -400, and checks each frame for overlap with the paddle. On contact it applies the effect
 * chosen by itemNum through the ball or paddle manager or by adding score, plays a power-up sound,
 * and deactivates itself.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	
	public int itemNum ;  // 아이템 번호
	public UISprite sprite ;

	public UISprite paddle ;
	public PaddleManager paddleManager;
	public BallManager ballManager;
	
	public GetItemLabel itemGetLabel;	// 아이템
	public GetItemLabel itemGetLabel2;

	private int hitFlag ;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// This runs before the Game-mode check so a miss hides every falling item even though the
		// rest of Update is skipped.
		if(NewStageModeManager.gameMode==NewStageModeManager.GameMode.Miss) this.gameObject.SetActive(false);

		if(NewStageModeManager.gameMode!=NewStageModeManager.GameMode.Game) return ;

		if(this.gameObject.activeSelf==false)  return ;

		sprite.spriteName = "item"+itemNum ;
		this.transform.localPosition += Vector3.down * 3 ;
		if(this.transform.localPosition.y<=-400) {
			this.gameObject.SetActive(false);
		}
		

		hitFlag= hitRectRect( this.transform.localPosition.x, this.transform.localPosition.y, sprite.width, sprite.height, paddle.transform.localPosition.x, paddle.transform.localPosition.y,paddle.width,paddle.height);
		
		if(hitFlag>0) {
			hitFlag=0 ;
			GetItem();
			MainManager.instance.PlaySound(MainManager.SoundType.PowerUp);
		}

	}


	private void GetItem() {

		// Any itemNum outside 1 to 11 matches no case and the item is simply deactivated.
		switch(itemNum) {
			case 1 :
			  ballManager.AddBall();
			break ;

			case 2 :
			  ballManager.StrongBall();
			break;

			case 3 :
			  paddleManager.PaddleBig();
			break ;

			case 4 :
			  paddleManager.PaddleSmall();
			break ;

			case 5 :
			  do {
				// The integer Random.Range(1,9) yields 1 to 8, and 5 is rerolled. The recursive
				// call applies the new number and deactivates the item, so this case returns.
				itemNum = Random.Range(1,9);
			  } while(itemNum==5); GetItem();
			return ;

			case 6 :
			 ballManager.BallFlush();
			break ;

			case 7 :
			 ballManager.BallSpeedUp();
			break ;

			case 8 :
			 ballManager.BallSpeedDown();
			break ;

			case 9 :
			  ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue +=100;
			  PlayItemLabel("+100");
			break ;

			case 10 :
			  ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue +=300;
			  PlayItemLabel("+300");
			break ;

			case 11 :
			 ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue +=500;
			 PlayItemLabel("+500");
			break ;



		}
		this.gameObject.SetActive(false);
		


	}

	/// <summary>
	/// If both labels are already playing, no text is shown, but the score was still added.
	/// </summary>
	private void PlayItemLabel(string str) {
		if (!itemGetLabel.playFlag){
			itemGetLabel.label.text	= str;
			itemGetLabel.Play(this.transform.localPosition.x);	 // x 값을 전달해줬음
		} else {
			if (!itemGetLabel2.playFlag){
				itemGetLabel2.label.text	= str;
				itemGetLabel2.Play(this.transform.localPosition.x);	
			}
		}
	} // PlayItemLabel
	

	
	static int hitRectRect (
		float x1, float y1, float w1, float h1
		, float x2, float y2, float w2, float h2 ) {
  			// The edges use strict comparisons, so rectangles that only touch do not count: x1=0,
  			// w1=10, x2=10 fails because 10>10 is false.
  			if (x1<x2+w2 && x1+w1>x2 && y1<y2+h2 && y1+h1>y2) {
    			return 1;
    		} else {
    			return -1;
    		}
   	} // hitRectRect
} // Item
