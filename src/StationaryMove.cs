using System;
using UnityEngine;

/// <summary>
/// Lets the player move a piece of furniture: holding a finger still on it for CatchLimit seconds picks it
/// up, it then follows the finger inside the room's walls, and lifting the finger puts it down there.
/// While it is held, catchAction gets each frame's move and, when it moved, throwAction gets its place
/// (z: its move across); stopAction gets its place when it is put down, and its place is saved.
/// </summary>
public class StationaryMove : MonoBehaviour
{
	//!< 持ち上げるまでの長押し時間
	private const float CatchLimit = 0.5f;

	public CageManager cageManager;

	//!< 持ち上げ中
	public bool catchFlag;

	public Action<Vector3> catchAction;
	public Action<Vector3> throwAction;
	public Action<Vector3> stopAction;

	private bool touchFlag;
	private float count;
	private Vector3 pos;
	private Vector3 half;

	/// <summary>
	/// Takes the item's half size, which keeps it inside the walls.
	/// </summary>
	public void InitWall()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		half = (box != null) ? Vector3.Scale(box.size, transform.localScale) * 0.5f : Vector3.zero;
	}

	/// <summary>
	/// Puts the item back inside the walls.
	/// </summary>
	public void CheckCollisionWall()
	{
		pos = transform.localPosition;
		if (pos.x < -CatManager.WallX + half.x)									{ pos.x = -CatManager.WallX + half.x; }
		else if (pos.x > CatManager.WallX - half.x)								{ pos.x = CatManager.WallX - half.x; }
		if (pos.y < -CatManager.WallY + CatManager.WallYUnderGap + half.y)		{ pos.y = -CatManager.WallY + CatManager.WallYUnderGap + half.y; }
		else if (pos.y > CatManager.WallY - CatManager.WallYTopGap - half.y)	{ pos.y = CatManager.WallY - CatManager.WallYTopGap - half.y; }
		transform.localPosition = pos;
	}

	void Update()
	{
		if (!catchFlag) {
			return;
		}
		if (Input.touchCount <= 0) {
			Release();
			return;
		}
		Vector3 before = transform.localPosition;
		pos = cageManager.catCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
		pos.z = transform.position.z;
		transform.position = pos;
		CheckCollisionWall();
		Vector3 move = transform.localPosition - before;
		if (catchAction != null) {
			catchAction(move);
		}
		if (move != Vector3.zero && throwAction != null) {
			throwAction(new Vector3(transform.localPosition.x, transform.localPosition.y, move.x));
		}
		if (Input.GetTouch(0).phase == TouchPhase.Ended) {
			Release();
		}
	}

	void TouchEventDown()
	{
		touchFlag = true;
		count = 0;
	}

	void TouchEventStationary()
	{
		if (!touchFlag || catchFlag || !enabled || cageManager == null ||
			cageManager.CheckWindowOpen() || cageManager.CheckCatsCatch() || cageManager.CheckItemCatch() || cageManager.CheckEmptyCollisionCatch()) {
			count = 0;
			return;
		}
		count += Time.deltaTime;
		if (count >= CatchLimit) {
			catchFlag = true;
		}
	}

	void TouchEventUp()
	{
		touchFlag = false;
		if (catchFlag) {
			Release();
		}
	}

	private void Release()
	{
		touchFlag = false;
		catchFlag = false;
		count = 0;
		if (stopAction != null) {
			stopAction(transform.localPosition);
		}
		SendMessage("UpdatePositionDatabase", SendMessageOptions.DontRequireReceiver);
	}
}
