/*
 * Moves a laser straight up 6 local units per frame in Game mode and hides it once it reaches y =
 * 340. Each frame it tests the segment from its previous to its current position against every
 * visible block. Any edge crossing hides the laser and calls LazerHIT on that block.
 */
using UnityEngine;

public class Lazer : MonoBehaviour
{
	public BlockManager blockmanager;
	private float moveX = 0.0f;
	private float moveY = 6f;


	void Start ()
	{
	}

	void Update ()
	{
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game) {
			return;
		}

		int hitFlag = 0;

		if (transform.localPosition.y >= 340)
		{
			gameObject.SetActive (false);
		}

		for (int i = 0; i < blockmanager.numY; i++) {
			for (int j = 0; j < blockmanager.numX; j++) {
				if (blockmanager.blocks [i, j] != null && blockmanager.blocks [i, j].sprite.enabled == true) {
					// The segment starts one step back because the position advances after the
					// test; coordinates are truncated to int.
					hitFlag = hitLineRect (
						(int)transform.localPosition.x - (int)moveX, (int)transform.localPosition.y - (int)moveY, 
						(int)transform.localPosition.x, (int)transform.localPosition.y,
						(int)blockmanager.blocks [i, j].transform.localPosition.x - (blockmanager.blocks [i, j].sprite.width / 2),
						(int)blockmanager.blocks [i, j].transform.localPosition.y - (blockmanager.blocks [i, j].sprite.height / 2),
						blockmanager.blocks [i, j].sprite.width,
						blockmanager.blocks [i, j].sprite.height);

					// All four edge results are handled alike.
					if (hitFlag == 0) {
						gameObject.SetActive (false);
						blockmanager.blocks [i, j].LazerHIT ();
					} 
					else if (hitFlag == 1) {
						gameObject.SetActive (false);
						blockmanager.blocks [i, j].LazerHIT ();
					}
					else if (hitFlag == 2) {
						gameObject.SetActive (false);
						blockmanager.blocks [i, j].LazerHIT ();
					} 
					else if (hitFlag == 3) {
						gameObject.SetActive (false);
						blockmanager.blocks [i, j].LazerHIT ();
					}
				}
			}
		}

		transform.localPosition += new Vector3 (moveX, moveY, 0);
	}

#region -------- 当たり判定 ----

	// 線(x0, y0, x1, y1) vs 矩形(rx,ry,rw,rh)の当たり判定
	private int hitLineRect(int x0, int y0 ,int x1, int y1, int x2, int y2, int w2, int h2){
		//線の貫通している座標判定を取ってくる
		if(x2 <= x1 && x1 <= x2 + w2 && y2 <= y1 && y1 <= y2 + h2){
			// Edges are tested only when the segment's end lies inside the rectangle, edges
			// included. The result is 0 for the lower edge, 1 upper, 2 left, 3 right and -1 for
			// none.
			if(hitLineLine(x0,y0,x1,y1,x2,y2,x2+w2,y2)){
				return 0;
			}else if(hitLineLine(x0,y0,x1,y1,x2,y2+h2,x2+w2,y2+h2)){
				return 1;
			}else if(hitLineLine(x0,y0,x1,y1,x2,y2,x2,y2+h2)){
				return 2;
			}else if(hitLineLine(x0,y0,x1,y1,x2+w2,y2,x2+w2,y2+h2)){
				return 3;
			}
		}

		return -1;
	}

	// 線(x0, y0, x1, y1) vs 線(x2, y2, x3, y3) は交差しているか
	private bool hitLineLine(float x0, float y0,float x1, float y1,float x2, float y2, float x3, float y3) {
		// s is the crossing's position along the first segment and t along the second. Both must
		// lie in (0, 1], so the segments' start points do not count.
		float s = ((y3-y2)*(x2-x0) - (x3-x2)*(y2-y0)) / ((x1-x0)*(y3-y2) - (y1-y0)*(x3-x2));
		float t = ((y1-y0)*(x2-x0) - (x1-x0)*(y2-y0)) / ((x1-x0)*(y3-y2) - (y1-y0)*(x3-x2));
		return (0 < s && s <= 1) && (0 < t && t <= 1);
	}

#endregion
}
