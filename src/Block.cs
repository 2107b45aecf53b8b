/*
 * A single brick that picks its sprite from its mode each frame. It takes damage from ball hits
 * (HIT) and laser hits (LazerHIT). When life runs out, it scores, may drop an item and ends the
 * stage once no countable blocks remain. Bomb blocks play a short animation and then HIT their
 * eight neighbours, so neighbouring bombs chain. After a damaging HIT, hitFrameConbo blocks
 * further hits until NONHIT clears it.
 */
using UnityEngine;


public class Block : MonoBehaviour
{

	public UISprite					sprite;
	public int						life = 1;

	public bool						strongFlag									= false;
	public UnityEngine.ParticleSystem particle;

	public int						indexX;
	public int						indexY;
	/// <summary>
	/// Counts laser hits left before one point of life is lost; it is refilled to lazerlifeMAX,
	/// which is 3.
	/// </summary>
	private int						lazerlife;
	private int						lazerlifeMAX								= 3;

	public BlockManager				blockmanager;
	public NewStageModeManager		stagemodeManager							= null;

	public Item						itemBase;
	public Item						itemBase2;

	public bool						hitFrameConbo								= false;

	public int						directionNum;


	public UISprite					bombSprite;

	/// <summary>
	/// Bomb animation state: the frame number advances once every 0.05 s while bomAnimation is set.
	/// </summary>
	bool							bomAnimation								= false;
	int								bomAnimationNum 							= 0;
	float							bomAnimationTime;



	public enum Mode
	{
		Normal = 0,
		Bomb,
		Hard,
		Bumper,
		Warp,
		Direction,
		BottomHard
	};

	public Mode blockmode = Mode.Normal;
	

	// Use this for initialization
	void Start()
	{
        lazerlife = lazerlifeMAX;
		if (blockmode == Mode.Normal)
		{
			sprite.spriteName = "block_"+life.ToString();
		}

	}
	
	// Update is called once per frame
	void Update()
	{
		switch (blockmode)
		{
			case Mode.Normal:
				// Rebuilt every frame from life, so a block at life 2 shows "block_2".
				sprite.spriteName = "block_" + life.ToString();
				break;
			case Mode.BottomHard:
				sprite.spriteName = "block_" + life.ToString()+"_3";
				break;
			case Mode.Bomb:
				sprite.spriteName = "bom";
				break;
			case Mode.Hard:
				sprite.spriteName = "block_h";
				break;
			case Mode.Bumper:
				sprite.spriteName = "bumper";
				break;
			case Mode.Warp:
				sprite.spriteName = "warp";
				break;
			case Mode.Direction:
				sprite.spriteName = "block_arrow_2";
				
				// directionNum comes from the stage arrows: 1 keeps 0°, 2 turns 180°, 3 turns +90°
				// and 4 turns −90° about z. Any other value leaves the rotation as it is.
				if (directionNum == 1)
				{
					transform.eulerAngles = Vector3.zero;
				}
				else if (directionNum == 2)
				{
					transform.eulerAngles = Vector3.forward * 180;
				}
				else if (directionNum == 3)
				{
					transform.eulerAngles = Vector3.forward * 90;
				}
				else if (directionNum == 4)
				{
					transform.eulerAngles = Vector3.back * 90;
				}

				break;
		}

		if (bomAnimation == true)
		{
			bomAnimationTime += Time.deltaTime;

			// Frames 1–8 show as "ef_ball5_N" and frame 9 hides the effect, about 0.45 s in all.
			// Frame 3 sets off the blast.
			if (bomAnimationTime > 0.05f)
			{
				bombSprite.gameObject.SetActive(true);
				bomAnimationTime = 0;
				bomAnimationNum++;

				if (bomAnimationNum >= 9)
				{
					bomAnimation = false;
					bombSprite.gameObject.SetActive(false);
				}
				else
				{
					if (bomAnimationNum == 3)Bomb();
					bombSprite.spriteName = "ef_ball5_"+bomAnimationNum;
				}
			}
		}
	}
	public void HIT()
	{
		// Further hits are ignored until NONHIT clears the flag.
		if (hitFrameConbo == true)
		{
			return;
		}
		if (blockmode == Mode.Normal || blockmode == Mode.BottomHard)
		{
			hitFrameConbo = true;
            this.life--;
            if (this.life <= 0)
			{
				particle.Play();
				this.sprite.enabled = false;
				blockmanager.numBlock--;
				// Adds 100 plus 10 per combo, so a combo of 3 gives 130.
				stagemodeManager.score.currentValue += 100 + 10 * Ball.combo;
				MainManager.instance.PlaySound(MainManager.SoundType.SE2);

				// 10% drop chance, placed in the first inactive item slot. The int Random.Range
				// excludes its upper bound, so itemBase gets 1–11 and itemBase2 gets 1–8.
				if (Random.Range(0, 100) < 10)
				{
					if (itemBase.gameObject.activeSelf == false)
					{
						itemBase.itemNum = Random.Range(1,12);
						itemBase.transform.localPosition = transform.localPosition;
						itemBase.gameObject.SetActive(true);
					}
					else if (itemBase2.gameObject.activeSelf == false)
					{
						itemBase2.itemNum = Random.Range(1,9);
						itemBase2.transform.localPosition = transform.localPosition;
						itemBase2.gameObject.SetActive(true);
					}
				}

                if (blockmanager.numBlock <= 0)
				{
					stagemodeManager.clearCondition = true;
                    NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
				}
			}

            // Plays on every damaging hit, also alongside SE2 when the block is destroyed.
            MainManager.instance.PlaySound(MainManager.SoundType.SE1);
		}
		else if (blockmode == Mode.Bomb)
		{
			
			// The blast comes later from Update. Hiding the sprite makes Bomb's sprite.enabled
			// check skip this block, so it is not set off again.
			bomAnimation = true;
			sprite.enabled = false;

		}
	}

	public void NONHIT()
	{
		hitFrameConbo = false;
	}

    /// <summary>
    /// Does not check blockmode or hitFrameConbo. Every third call removes one life, and item
    /// numbers here are 1–8 for both slots.
    /// </summary>
    public void LazerHIT()
	{
		lazerlife--;

		if (lazerlife <= 0)
		{
			lazerlife = lazerlifeMAX;
			this.life--;
			if (this.life <= 0)
			{
				particle.Play();
				this.sprite.enabled = false;
				blockmanager.numBlock--;
				stagemodeManager.score.currentValue += 100 + 10*Ball.combo;
				MainManager.instance.PlaySound(MainManager.SoundType.SE2);

				if (Random.Range(0, 100) < 10)
				{
					if (itemBase.gameObject.activeSelf == false)
					{
						itemBase.itemNum = Random.Range(1, 9);
						itemBase.transform.localPosition = transform.localPosition;
						itemBase.gameObject.SetActive(true);
					}
					else if (itemBase2.gameObject.activeSelf == false)
					{
						itemBase2.itemNum = Random.Range(1, 9);
						itemBase2.transform.localPosition = transform.localPosition;
						itemBase2.gameObject.SetActive(true);
					}
				}

				if (blockmanager.numBlock <= 0)
				{
					stagemodeManager.clearCondition = true;
					NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
				}
			}

			MainManager.instance.PlaySound(MainManager.SoundType.SE1);
		}
	}

	/// <summary>
	/// Scans the whole grid for visible blocks whose indexX and indexY each differ from this
	/// block's by at most one, excluding this block itself. Each one found is sent HIT, which
	/// damages Normal and BottomHard blocks and starts other bombs.
	/// </summary>
	public void Bomb()
	{
		for (int i = 0; i < blockmanager.numY; i++)
		{
			for (int j = 0; j < blockmanager.numX; j++)
			{
				if (blockmanager.blocks[i, j] != null)
				{
					if (blockmanager.blocks[i, j].sprite.enabled == true)
					{
						bool indexFlag = false;

						if(blockmanager.blocks[i, j].indexX == indexX+1 && blockmanager.blocks[i, j].indexY == indexY - 1)
						{
							indexFlag = true;
						}
						else if(blockmanager.blocks[i, j].indexX == indexX+1 && blockmanager.blocks[i, j].indexY == indexY)
						{
							indexFlag = true;
						}
						else if(blockmanager.blocks[i, j].indexX == indexX+1 && blockmanager.blocks[i, j].indexY == indexY + 1)
						{
							indexFlag = true;
						}
						else if(blockmanager.blocks[i, j].indexX == indexX && blockmanager.blocks[i, j].indexY == indexY - 1)
						{
							indexFlag = true;
						}
						else if (blockmanager.blocks[i, j].indexX == indexX && blockmanager.blocks[i, j].indexY == indexY + 1)
						{
							indexFlag = true;
						}
						else if (blockmanager.blocks[i, j].indexX == indexX-1 && blockmanager.blocks[i, j].indexY == indexY - 1)
						{
							indexFlag = true;
						}
						else if (blockmanager.blocks[i, j].indexX == indexX - 1 && blockmanager.blocks[i, j].indexY == indexY)
						{
							indexFlag = true;
						}
						else if (blockmanager.blocks[i, j].indexX == indexX - 1 && blockmanager.blocks[i, j].indexY == indexY + 1)
						{
							indexFlag = true;
						}


						if (indexFlag)
						{
							blockmanager.blocks[i, j].HIT();
						}
					}
				}
			}
		}

	}
}
