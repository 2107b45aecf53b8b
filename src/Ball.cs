/*
 * Moves one ball every frame while the stage is in Game or Before mode. It bounces off the side
 * and top walls, reacts to each visible block in blockmanager's grid, and bounces off the paddle;
 * only then does it add moveX and moveY to its local position. Strong, SpeedUp, SpeedDown, Warp
 * and Direction change the same movement and strong-state fields that Update reads. The static
 * combo and warpTime are shared by every Ball. PaddleManager's static itemBarrier is read here,
 * and cleared when the ball reaches the bottom.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	/// <summary>
	/// Seconds that strong mode lasts after Strong is called; Update counts strongTimer up to it.
	/// </summary>
	public const float skillTime = 7.0f;

	public UISprite sprite;
	/// <summary>
	/// Per-frame displacement in local units. It is added once at the end of Update without
	/// Time.deltaTime, so speed is per frame rather than per second.
	/// </summary>
	public float moveX;
	public float moveY;


	public UISprite paddle;
	public BlockManager blockmanager;
	/// <summary>
	/// Cap on the speed measure used throughout, which is |moveX| + |moveY| rather than the vector
	/// length.
	/// </summary>
	private const float MaxSpeed = 20;

	public UILabel comboLabel;
	/// <summary>
	/// Blocks hit since the last paddle bounce or lost ball. It is static, so all balls add to and
	/// reset one count.
	/// </summary>
	public static int combo = 0;

	private bool strongFlag;
	private float strongTimer;

	public BallManager ballManager;
	public ParticleSystem particle;
	/// <summary>
	/// Seconds since the last warp, shared by every ball. Warp does nothing until this passes 0.5,
	/// so a ball just placed on the partner warp block is not sent straight back.
	/// </summary>
	public static float warpTime = 0;
	/// <summary>
	/// True while the ball still overlaps the paddle, so one contact bounces the ball once instead
	/// of on every overlapping frame.
	/// </summary>
	private bool paddleFrameCombo;
	private Color blue = new Color (0.023f, 0.160f, 1.0f, 0.5f);
	private Color red = new Color (1.0f, 0.023f, 0.023f, 0.5f);

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Outside Game and Before the ball is hidden and neither moves nor collides.
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game &&
			NewStageModeManager.gameMode != NewStageModeManager.GameMode.Before) {
			sprite.enabled = false;
			return;
		}
		sprite.enabled = true;

		warpTime += Time.deltaTime;
		// In strong mode the sprite and particle colour change. After skillTime seconds the flag
		// drops, and the next frame restores the normal look through the else branch.
		if (strongFlag)
		{
			strongTimer += Time.deltaTime;
			sprite.spriteName = "ball_2";
			particle.startColor = red;
			if (strongTimer >= skillTime)
			{
				strongFlag = false;
				strongTimer = 0;
			}
		}
		else
		{
			sprite.spriteName = "ball_1";
			particle.startColor = blue;
		}

		// The label appears from the second hit onward; a single hit shows nothing.
		if (combo > 1)
		{
			comboLabel.text = "Combo" + combo;
		}
		else
		{
			comboLabel.text = "";
		}

		// 横からはみ出さないように
		if (transform.localPosition.x > 240 - sprite.width/2)
		{
			// Side walls sit at x = ±240 minus half the ball width. moveX is flipped only while
			// still heading outward, so a ball past the edge that is already returning is not
			// flipped again. The sound still plays on each such frame.
			if (moveX > 0)
			{
				moveX = -1*moveX;
			}
			MainManager.instance.PlaySound (MainManager.SoundType.SE1);
		}
		if (transform.localPosition.x < -240 + sprite.width/2)
		{
			if (moveX < 0)
			{
				moveX = -1*moveX;
			}
			MainManager.instance.PlaySound (MainManager.SoundType.SE1);
		}
		// The top wall at y = 340 works the same way, but its sound plays only on the frame of the
		// flip.
		if (transform.localPosition.y > 340 - sprite.height/2)
		{
			if (moveY > 0)
			{
				moveY = -1*moveY;
				MainManager.instance.PlaySound (MainManager.SoundType.SE1);
			}
		}
		
		// With a barrier, the ball turns at y = -360 and the barrier is used up; this flip does
		// not check direction. Without one, reaching y = -400 resets combo, notifies ballManager
		// and deactivates this ball, while the rest of this frame's Update still runs.
		if (PaddleManager.itemBarrier) {
			if (transform.localPosition.y <= -360) {
				PaddleManager.itemBarrier = false;
				moveY = -1 * moveY;
			}
		} else if (transform.localPosition.y <= -400) {
			combo = 0;
			ballManager.Destroy();
			gameObject.SetActive(false);
		}

		int hitFlag = 0;
		// Every cell of the numY by numX grid is tested, skipping null cells and hidden sprites.
		// Up to four overlap tests run per block. The first match handles the block and continues
		// to the next one, which skips the later tests and NONHIT.
		for (int i=0; i<blockmanager.numY; i++)
		{
			for (int j=0; j<blockmanager.numX; j++)
			{
				if (blockmanager.blocks[i,j] != null && blockmanager.blocks[i,j].sprite.enabled == true)
				{
#region -------- Ball vs Block ----
					// Left Top vs Right Bottom
					if ((transform.localPosition.x + (sprite.width/2) < blockmanager.blocks[i,j].transform.localPosition.x - (blockmanager.blocks[i,j].sprite.width/2) + sprite.width)
					    &&  (transform.localPosition.x + (sprite.width/2) > blockmanager.blocks[i,j].transform.localPosition.x - (blockmanager.blocks[i,j].sprite.width/2)))
					{
						// Reached when the ball's right edge lies within one ball width inside the
						// block's left edge and the ball centre is between the block's bottom and
						// top, treated as a left-side hit.
						if (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y - (blockmanager.blocks[i,j].sprite.height/2))
						{
							if (transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y + (blockmanager.blocks[i,j].sprite.height/2))
							{
								// Warp and Direction blocks act on every overlapping frame without
								// the hitFrameConbo guard; Warp limits itself with warpTime.
								if (blockmanager.blocks[i,j].blockmode == Block.Mode.Warp)
								{
									Warp(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Direction)
								{
									Direction(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Bumper)
								{
									if (!blockmanager.blocks[i,j].hitFrameConbo)
									{
										// moveY flips only when the ball centre is within a sixth
										// of the ball height of the block's bottom edge while
										// rising, or of its top edge while falling.
										if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
										    (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
										{
											moveY = -moveY;
										}

										// The speed sum grows 10 percent, capped at MaxSpeed, and
										// both components scale by one rate before moveX reverses.
										// For moveX 5 and moveY -5, the sum 10 becomes 11 and rate
										// 1.1, giving -5.5 and -5.5.
										float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.1f;
										if (speed > MaxSpeed) { speed = MaxSpeed;} 
										float rate = speed/(Mathf.Abs(moveX)+Mathf.Abs(moveY));
										moveX = -moveX*rate;
										moveY = moveY*rate;
										// Marks the contact handled, so while the flag stays set,
										// later overlapping frames do nothing for this block.
										blockmanager.blocks[i,j].hitFrameConbo = true;
									}
								}
								else if (!blockmanager.blocks[i,j].hitFrameConbo)
								{
									// BottomHard blocks are not hit and add no combo but still
									// deflect the ball. In strong mode neither kind deflects, so
									// the ball passes through.
									if (blockmanager.blocks[i,j].blockmode != Block.Mode.BottomHard)
									{
										// Hit Flag!!
										blockmanager.blocks[i,j].HIT();
										combo++;

										if (!strongFlag)
										{
											// moveX is forced leftward rather than negated, so a
											// ball already moving left keeps its direction.
											if (moveX > 0) { moveX = -moveX; }

											if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
											(transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
											{
												moveY = -moveY;
											}
										}
									}
									else if (!strongFlag)
									{
										if (moveX > 0) { moveX = -moveX; }

										if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
											(transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
										{
											moveY = -moveY;
										}
									}
									blockmanager.blocks[i,j].hitFrameConbo = true;
								}
								hitFlag = 1;
								continue;
							}
						}
					}

					// Right top vs Left Bottom
					if ((transform.localPosition.x - (sprite.width/2) < blockmanager.blocks[i,j].transform.localPosition.x + (blockmanager.blocks[i,j].sprite.width/2))
					    &&  (transform.localPosition.x - (sprite.width/2) > blockmanager.blocks[i,j].transform.localPosition.x + (blockmanager.blocks[i,j].sprite.width/2) - sprite.width))
					{
						// Mirror of the first test for the ball's left edge near the block's right
						// edge, treated as a right-side hit.
						if (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2)
						{
							if (transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2)
							{
								if (blockmanager.blocks[i,j].blockmode == Block.Mode.Warp)
								{
									Warp(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Direction)
								{
									Direction(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Bumper)
								{
									if (!blockmanager.blocks[i,j].hitFrameConbo)
									{
										if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
										    (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
										{
											moveY = -moveY;
										}

										float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.1f;
										if (speed > MaxSpeed) { speed = MaxSpeed;} 
										float rate = speed/(Mathf.Abs(moveX)+Mathf.Abs(moveY));
										moveX = -moveX*rate;
										moveY = moveY*rate;
										blockmanager.blocks[i,j].hitFrameConbo = true;
									}
								}
								else if (!blockmanager.blocks[i,j].hitFrameConbo)
								{
									if (blockmanager.blocks[i,j].blockmode != Block.Mode.BottomHard)
									{
										// Hit Flag!!
										blockmanager.blocks[i,j].HIT();
										combo++;

										if (!strongFlag)
										{
											// Right-side contact forces moveX rightward.
											if (moveX < 0) { moveX = -moveX; }
	
											if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
											    (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
											{
												moveY = -moveY;
											}
										}
									}
									else if (!strongFlag)
									{
										if (moveX < 0) { moveX = -moveX; }
										
										if ((transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2 + sprite.height/6 && moveY > 0) ||
										    (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2 - sprite.height/6 && moveY < 0))
										{
											moveY = -moveY;
										}
									}
									blockmanager.blocks[i,j].hitFrameConbo = true;
								}
								hitFlag = 1;
								continue;
							}
						}
					}

					// Left bottom vs Right Top
					if ((transform.localPosition.x < blockmanager.blocks[i,j].transform.localPosition.x + (blockmanager.blocks[i,j].sprite.width/2))
					    &&  (transform.localPosition.x > blockmanager.blocks[i,j].transform.localPosition.x - (blockmanager.blocks[i,j].sprite.width/2)))
					{
						// Reached when the ball centre is within the block's horizontal span and
						// the ball's lower edge is inside the block's vertical span, which is
						// contact on the block's top face.
						if (transform.localPosition.y - sprite.height/2 > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2)
						{
							if (transform.localPosition.y - sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2)
							{
								if (blockmanager.blocks[i,j].blockmode == Block.Mode.Warp)
								{
									Warp(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Direction)
								{
									Direction(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Bumper)
								{
									if (!blockmanager.blocks[i,j].hitFrameConbo)
									{
										// On a face contact the bumper raises the speed sum by 25
										// percent, capped at MaxSpeed, and reverses only moveY.
										float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.25f;
										if (speed > MaxSpeed) { speed = MaxSpeed;} 
										float rate = speed/(Mathf.Abs(moveX)+Mathf.Abs(moveY));
										moveX = moveX*rate;
										moveY = -moveY*rate;
										blockmanager.blocks[i,j].hitFrameConbo = true;
									}
								}
								else if (!blockmanager.blocks[i,j].hitFrameConbo)
								{
									// Hit Flag!!
									blockmanager.blocks[i,j].HIT();
									// Unlike the other three tests, this top-face test has no
									// BottomHard exception, so a BottomHard block touched from
									// above is hit and counted.
									combo++;

									if (!strongFlag)
									{
										moveY = -1*moveY;
									}
									blockmanager.blocks[i,j].hitFrameConbo = true;
								}
								hitFlag = 1;
								continue;
							}
						}
					}

					// Right Bottom vs Left Top
					if ((transform.localPosition.x < blockmanager.blocks[i,j].transform.localPosition.x + (blockmanager.blocks[i,j].sprite.width/2))
					    &&  (transform.localPosition.x > blockmanager.blocks[i,j].transform.localPosition.x - (blockmanager.blocks[i,j].sprite.width/2)))
					{
						// Same span test using the ball's upper edge, which is contact on the
						// block's bottom face.
						if (transform.localPosition.y + sprite.height/2 > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2)
						{
							if (transform.localPosition.y + sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2)
							{
								if (blockmanager.blocks[i,j].blockmode == Block.Mode.Warp)
								{
									Warp(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Direction)
								{
									Direction(i,j);
								}
								else if (blockmanager.blocks[i,j].blockmode == Block.Mode.Bumper)
								{
									if (!blockmanager.blocks[i,j].hitFrameConbo)
									{
										float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.25f;
										if (speed > MaxSpeed) { speed = MaxSpeed;} 
										float rate = speed/(Mathf.Abs(moveX)+Mathf.Abs(moveY));
										moveX = moveX*rate;
										moveY = -moveY*rate;
										blockmanager.blocks[i,j].hitFrameConbo = true;
									}
								}
								else if (!blockmanager.blocks[i,j].hitFrameConbo)
								{
									if (blockmanager.blocks[i,j].blockmode != Block.Mode.BottomHard)
									{
										// Hit Flag!!
										blockmanager.blocks[i,j].HIT();
										combo++;
										
										if (!strongFlag)
										{
											moveY = -1 * moveY;
										}
									}
									else if (!strongFlag)
									{
										moveY = -1 * moveY;
									}
									blockmanager.blocks[i,j].hitFrameConbo = true;
								}
								hitFlag = 1;
								continue;
							}
						}
					}
					// Reached only when none of the four tests matched this block this frame.
					blockmanager.blocks[i,j].NONHIT();
#endregion
				}
			}
		}

#region -------- ball vs paddle ----
		// The ball rectangle starts at the ball's centre height and extends one ball height
		// upward. The paddle rectangle is the middle half of the paddle sprite's height. The
		// result is 1 on overlap and -1 otherwise.
		hitFlag = hitRectRect(transform.localPosition.x - sprite.width/2, transform.localPosition.y, sprite.width, sprite.height, paddle.transform.localPosition.x - paddle.width/2,paddle.transform.localPosition.y-(paddle.height/4),paddle.width,paddle.height/2);
		if (!paddleFrameCombo)
		{
			if (hitFlag >= 0)
			{
				paddleFrameCombo = true;

				// The sum grows 2.5 percent, capped at MaxSpeed. moveX is then rebuilt from the
				// ball's offset from the paddle centre, both components are scaled to that sum,
				// and moveY reverses. With offset 20, moveX 2 and moveY -6, the sum 8 becomes 8.2
				// and moveX becomes 3. The rate is then 8.2/9 ≈ 0.911, giving about 2.73 and 5.47.
				float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.025f;
				if (speed > MaxSpeed) { speed = MaxSpeed;} 
				// movexは、衝突位置によって変化する
				moveX = (transform.localPosition.x - paddle.transform.localPosition.x) *0.15f;
		 
				float rate = speed/(Mathf.Abs(moveX) + Mathf.Abs(moveY));
				moveX = moveX*rate;
				moveY = moveY*-rate;
				// Touching the paddle ends the current combo.
				combo = 0;
				MainManager.instance.PlaySound(MainManager.SoundType.SE1);
			}
		}
		else
		{
			if (hitFlag < 0)
			{
				paddleFrameCombo = false;
			}
		}
#endregion

		transform.localPosition += new Vector3(moveX,moveY,0);
	}

	public void SpeedUp ()
	{
		// For moveX 4 and moveY 8, the sum 12 becomes 15 and the rate 1.25, giving 5 and 10; the
		// direction is kept.
		float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))*1.25f;
		if (speed > MaxSpeed) { speed = MaxSpeed;}
		float rate = speed/(Mathf.Abs(moveX) + Mathf.Abs(moveY));
		
		moveX = moveX*rate;
		moveY = moveY*rate;
	}

	public void SpeedDown ()
	{
		// Divides the sum by 1.25 with the same scaling, so 5 and 10 become 4 and 8.
		float speed = (Mathf.Abs(moveX) + Mathf.Abs(moveY))/1.25f;
		float rate = speed/(Mathf.Abs(moveX) + Mathf.Abs(moveY));
		if (speed > MaxSpeed) { speed = MaxSpeed;}
		
		moveX = moveX*rate;
		moveY = moveY*rate;
	}

	public void Strong ()
	{
		// Calling again while strong restarts the full skillTime.
		strongFlag = true;
		strongTimer = 0;
	}

	public void Warp (int i ,int j)
	{
		// Hits within 0.5 seconds of the last warp are ignored. Past that, warpTime resets even
		// when no partner block is found.
		if(warpTime <=0.5f){
			return;
		}
		warpTime = 0;
		// If this block's indexX and indexY equal WarpIndexX1 and WarpIndexY1, the ball jumps to
		// the first grid block matching endpoint 2. Any other warp block sends it to endpoint 1.
		// Only the position changes.
		if (blockmanager.WarpIndexX1 == blockmanager.blocks[i,j].indexX &&
		    blockmanager.WarpIndexY1 == blockmanager.blocks[i,j].indexY)
		{
			for (int p=0; p<blockmanager.numY; p++)
			{
				for (int q=0; q<blockmanager.numX; q++)
				{
					if (blockmanager.blocks[p,q] != null)
					{
						if (blockmanager.WarpIndexX2 == blockmanager.blocks[p,q].indexX &&
						    blockmanager.WarpIndexY2 == blockmanager.blocks[p,q].indexY)
						{
							transform.localPosition = blockmanager.blocks[p,q].transform.localPosition;
							return;
						}
					}
				}
			}
		}
		else
		{
			for (int p=0; p<blockmanager.numY; p++)
			{
				for (int q=0; q<blockmanager.numX; q++)
				{
					if (blockmanager.blocks[p,q] != null)
					{
						if (blockmanager.WarpIndexX1 == blockmanager.blocks[p,q].indexX &&
						    blockmanager.WarpIndexY1 == blockmanager.blocks[p,q].indexY)
						{
							transform.localPosition = blockmanager.blocks[p,q].transform.localPosition;
							return;
						}
					}
				}
			}
		}
	}

	public void Direction (int i ,int j)
	{
		// directionNum 1 sends the ball toward +y, 2 toward -y, 3 toward -x and 4 toward +x. The
		// other axis is zeroed and the kept axis is raised to at least 8, so 1 with moveY -3 gives
		// 0 and 8. Other values change nothing.
		if (blockmanager.blocks[i,j].directionNum == 1)
		{
			moveX = 0;
			moveY = Mathf.Abs(moveY);
			if (Mathf.Abs(moveY) <= 8f) {
				moveY = 8f;
			}
		}
		else if (blockmanager.blocks[i,j].directionNum == 2)
		{
			moveX = 0;
			moveY = -Mathf.Abs(moveY);
			if (Mathf.Abs(moveY) <= 8f) {
				moveY = -8f;
			}
		}
		else if (blockmanager.blocks[i,j].directionNum == 3)
		{
			moveX = -Mathf.Abs(moveX);
			moveY = 0;
			if (Mathf.Abs(moveX) <= 8f) {
				moveX = -8f;
			}
		}
		else if (blockmanager.blocks[i,j].directionNum == 4)
		{
			moveX = Mathf.Abs(moveX);
			moveY = 0;
			if (Mathf.Abs(moveX) <= 8f) {
				moveX = 8f;
			}
		}
	}

	/** rect(x1, y1, w1, h1) vs rect(x2, y2, w2, h2) は交差するか */ 
	private static int hitRectRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2) {
		// The comparisons are strict, so rectangles that only share an edge do not count.
		if (x1 < x2 + w2 && x1 + w1 > x2 && y1 < y2 + h2 && y1 + h1 > y2)
		{
			return 1;
		}
		return -1;
	}


}
