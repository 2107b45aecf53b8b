/*
 * Keeps a pool of balls, the live-ball count and a blinking-camera effect. Update turns the camera
 * off outside the Game and BossGameBoss modes, and runs a 7 second blink after BallFlush. AddBall
 * fills inactive pool slots from active balls. Destroy lowers the count and ends the game at zero.
 * The speed and strong helpers pass the call to each active ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallManager : MonoBehaviour
{

	public List<Ball> ballList;

	public Ball ballBase;

	public int ballNum = 1;

	/// <summary>
	/// flashFlag marks a running blink, flashOnFlag is the hidden phase, flashTimer measures the
	/// whole blink and flashOnTimer the current phase.
	/// </summary>
	private bool flashFlag;
	private bool flashOnFlag;
	private float flashTimer;
	private float flashOnTimer;

	public Camera camera;

	public BallManager()
	{
	}
	

	public void Start()
	{
		// Resets the live count to one on start, whatever the inspector held.
		ballNum = 1;
	}
	
	// Update is called once per frame
	void Update()
	{
        // Returning here also stops the blink timers, so a blink pauses while not in play.
        if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game &&
            NewStageModeManager.gameMode !=
            NewStageModeManager.GameMode.BossGameBoss)
        {
            camera.enabled=false;
            return;
        }
        camera.enabled =true;

		if (flashFlag == true)
		{
            

			flashTimer += Time.deltaTime;
			flashOnTimer += Time.deltaTime;


			// The phase flips every 0.5 s, so over 7 s the camera hides and shows about fourteen
			// times.
			if (flashOnTimer > 0.5f)
			{
				flashOnTimer = 0.0f;
				flashOnFlag = !flashOnFlag;
			}

			if (flashOnFlag)
			{
				camera.enabled = false;
			}
			else
			{
				camera.enabled = true;
			}

			
			// flashOnFlag is not reset here; the else branch turns the camera back on from the
			// next frame.
			if (flashTimer >= 7.0f)
			{
				flashFlag = false;
				flashTimer = 0.0f;
			}
		}
		else
		{
			camera.enabled = true;
		}
	}

	/// <summary>
	/// ballsToAdd is taken from ballNum before the loop, so one call at most doubles the live
	/// balls. For each active ball in list order, the first inactive slot gets its position, a
	/// mirrored moveX and moveY 5. For example, two active balls and free slots give four. Balls
	/// stop being added once no inactive slot is left.
	/// </summary>
	public void AddBall()
	{
		int ballsToAdd = ballNum;

		for (int i = 0; i < ballList.Count; i++)
		{
			if (ballsToAdd > 0)
			{
				if (ballList[i].gameObject.activeSelf == true)
				{
					for (int j = 0; j < ballList.Count; j++)
					{
						if (ballList[j].gameObject.activeSelf == false)
						{
							ballList[j].transform.localPosition = ballList[i].transform.localPosition;
							ballList[j].moveX = -ballList[i].moveX;
							ballList[j].moveY = 5.0f;
							ballList[j].gameObject.SetActive(true);
                            ballNum++;
							ballsToAdd--;
							break;
						}
					}
				}
			}
		}

	}

	public void BallSpeedUp()
	{
		for (int i = 0; i < ballList.Count; i++)
		{
			if (ballList[i].gameObject.activeSelf == true)
			{
                ballList[i].SpeedUp();
			}
		}
	}

	public void BallSpeedDown()
	{
        for (int i = 0; i < ballList.Count; i++)
		{
			if (ballList[i].gameObject.activeSelf == true)
			{
				ballList[i].SpeedDown();
			}
		}
	}

	public void BallFlush()
	{
		this.flashFlag = true;
		this.flashTimer = 0.0f;
	}

	public void StrongBall()
	{
        for (int i = 0; i < ballList.Count; i++)
		{
			if (ballList[i].gameObject.activeSelf == true)
			{
				ballList[i].Strong();
			}
		}
	}

	public void Destroy()
	{
		// When the count reaches zero or below, the game mode switches to End.
		ballNum--;

		if (ballNum <= 0)
		{
			NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
		}
	}
}
