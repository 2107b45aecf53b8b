/*
 * Builds a records tab and a trophies tab from save data and switches between them. Start first
 * stores the drag collider's default height, then selects the record tab, then fills each list by
 * cloning a hidden template row, stacking the clones downward and stretching that tab's drag
 * collider to fit. Trophies are shown lit or dimmed by comparing play time, login count and
 * cleared-stage count with fixed thresholds. Each frame the first record row is rewritten with the
 * running play time.
 */
using UnityEngine;
using ZDatabase;
using System;
using System.Collections.Generic;

public class RecordManager : MonoBehaviour {

	/// <summary>
	/// 仮座標
	/// </summary>
	private Vector3 tempVec;

	/// <summary>
	/// カメラ本体
	/// </summary>
	public Camera draggableCamera;
	/// <summary>
	/// レコードタブフィルター
	/// </summary>
	public GameObject recordTabFilter;
	/// <summary>
	/// トロフィータブフィルター
	/// </summary>
	public GameObject trophyTabFilter;

	/// <summary>
	/// レコードウィンドウ
	/// </summary>
	public GameObject recordWindow;
	/// <summary>
	/// トロフィーウィンドウ
	/// </summary>
	public GameObject trophyWindow;

	/// <summary>
	/// レコードウィンドウ
	/// </summary>
	private bool recordWindowFlag;

	/// <summary>
	/// レコードランキング
	/// </summary>
	private List<RecordIndex> recordIndexList = new List<RecordIndex> ();
	/// <summary>
	/// レコードランキング見本
	/// </summary>
	public RecordIndex recordIndexOriginal;
	/// <summary>
	/// ランキングランキングインターバル
	/// </summary>
	public float recordIndexHeight;

	/// <summary>
	/// トロフィーランキング
	/// </summary>
	private List<TrophyIndex> trophyIndexList = new List<TrophyIndex> ();
	/// <summary>
	/// トロフィーランキング見本
	/// </summary>
	public TrophyIndex trophyIndexOriginal;
	/// <summary>
	/// トロフィーランキングインターバル
	/// </summary>
	public float trophyIndexHeight;

	/// <summary>
	/// カメラドラッグ用コライダー(記録)
	/// </summary>
	public UIDragCamera cameraDragCollider_record;
	/// <summary>
	/// カメラドラッグ用コライダー(トロフィー)
	/// </summary>
	public UIDragCamera cameraDragCollider_trophy;

	/// <summary>
	/// Base y scale for both drag colliders, read from the record collider in
	/// InitCameraDragCollider.
	/// </summary>
	private float cameraDragColliderDefHeight;

	#region Unity

	/// <summary>
	/// 起動時
	/// </summary>
	private void Awake(){
		// Called before Start clones any label rows.
		MainManager.instance.AllSpriteTranslationInit ();
	}

	/// <summary>
	/// InitCameraDragCollider must run first because InitRecord and InitTrophy add to the default
	/// height it stores. InitRecord creates row 0, which Update rewrites every frame.
	/// </summary>
	private void Start(){
		InitCameraDragCollider ();
		InitTab ();
		InitRecord ();
		InitTrophy ();
	}

	private void Update(){
		UpdateRecord ();
	}

	#endregion

	#region タブ

	/// <summary>
	/// タブ初期化
	/// </summary>
	private void InitTab(){
		// recordWindowFlag starts false, so this first call gets past the early return and sets up
		// the record tab.
		SwitchTab ("Record");
	}

	private void SwitchTab(string tabName){
		// The camera is reset to the top even when the requested tab is already open and the
		// method returns early.
		draggableCamera.transform.localPosition = Vector3.zero;

		// Unknown tab names change no state but still reapply the filter and window visibility
		// below.
		switch (tabName) {
		case "Record":
			if (recordWindowFlag) {
				return;
			}
			recordWindowFlag = true;
			break;
		case "Trophy":
			if (!recordWindowFlag) {
				return;
			}
			recordWindowFlag = false;
			break;
		}

		// The filter is active over the tab that is not selected, and only the selected tab's
		// window is visible.
		if (recordWindowFlag) {
			if (recordTabFilter.activeSelf) {
				recordTabFilter.SetActive (false);
			}
			if (!trophyTabFilter.activeSelf) {
				trophyTabFilter.SetActive (true);
			}
		} else {
			if (!recordTabFilter.activeSelf) {
				recordTabFilter.SetActive (true);
			}
			if (trophyTabFilter.activeSelf) {
				trophyTabFilter.SetActive (false);
			}
		}

		if (!recordWindowFlag) {
			if (recordWindow.activeSelf) {
				recordWindow.SetActive (false);
			}
			if (!trophyWindow.activeSelf) {
				trophyWindow.SetActive (true);
			}
		} else {
			if (!recordWindow.activeSelf) {
				recordWindow.SetActive (true);
			}
			if (trophyWindow.activeSelf) {
				trophyWindow.SetActive (false);
			}
		}
	}

	#endregion

	#region レコード

	/// <summary>
	/// レコード初期化
	/// </summary>
	private void InitRecord(){
		// The template is activated so that the clones made by AddRecordIndex start active, and it
		// is hidden again once the four rows exist. Play time must stay the first row because
		// UpdateRecord writes to index 0.
		if (!recordIndexOriginal.gameObject.activeSelf) {
			recordIndexOriginal.gameObject.SetActive (true);
		}

		//プレイ時間
		AddRecordIndex ("Play time", TimeSpan.FromSeconds ((int)SaveData.instance.data.playTime).ToString ());
		//ログイン回数
		AddRecordIndex ("Logins", SaveData.instance.data.loginTotal.ToString ());
		//クリアしたステージ数
		AddRecordIndex ("Clear stage", SaveData.instance.data.stageStars.Count.ToString ());
		//エンドレスで稼いだポイント
		AddRecordIndex ("Endless score", SaveData.instance.data.endressScore.ToString ());

		if (recordIndexOriginal.gameObject.activeSelf) {
			recordIndexOriginal.gameObject.SetActive (false);
		}

		// Row i sits i × recordIndexHeight below the template; with a height of 80, the third row
		// (i = 2) is 160 units lower.
		for (int i = 0; i < recordIndexList.Count; i++) {
			tempVec = recordIndexList [i].transform.localPosition;
			tempVec.y = recordIndexOriginal.transform.localPosition.y - (i * recordIndexHeight);
			recordIndexList [i].transform.localPosition = tempVec;
		}

		// Grows the record tab's drag area to cover the rows just added.
		UpdateCameraDragColliderHeight (recordIndexList.Count, true);
	}

	/// <summary>
	/// レコード更新
	/// </summary>
	private void UpdateRecord(){
		// Overwrites row 0 every frame with MainManager's running total instead of the saved value
		// used at build time. TimeSpan prints whole seconds as hh:mm:ss, with a day count once
		// past 24 hours: 3725 shows as 01:02:05 and 90061 as 1.01:01:01.
		recordIndexList [0].valueText.text = TimeSpan.FromSeconds ((int)MainManager.instance.playTimeTotal).ToString ();
	}

	/// <summary>
	/// レコードインデックスを追加
	/// </summary>
	/// <param name="titleText">Title text.</param>
	/// <param name="valueText">Value text.</param>
	private void AddRecordIndex(string titleText, string valueText){
		// The clone is reparented beside the template and then given the template's local position
		// and scale, because reparenting keeps the world placement; InitRecord moves it to its
		// final y afterward.
		GameObject indexClone = Instantiate (recordIndexOriginal.gameObject) as GameObject;
		RecordIndex recordIndex = indexClone.GetComponent<RecordIndex> ();
		recordIndex.transform.parent = recordIndexOriginal.transform.parent;
		recordIndex.transform.localPosition = recordIndexOriginal.transform.localPosition;
		recordIndex.transform.localScale = recordIndexOriginal.transform.localScale;

		//名前・値設定
		recordIndex.titleText.text = titleText;
		recordIndex.valueText.text = valueText;

		//マネージャーに登録
		recordIndexList.Add (recordIndex);
	}

	#endregion

	#region トロフィー

	/// <summary>
	/// トロフィー初期化
	/// </summary>
	private void InitTrophy(){
		// Same template pattern as InitRecord: the template is activated so the clones start
		// active, and it is hidden after the last AddTrophyIndex call.
		if (!trophyIndexOriginal.gameObject.activeSelf) {
			trophyIndexOriginal.gameObject.SetActive (true);
		}

		// Each trophy is lit once its saved counter has reached the threshold. Play time is
		// compared in seconds, so 60.0 * 60.0 * 3.0 is 10800 for three hours. Rows appear in the
		// order they are added here.
		AddTrophyIndex ("1 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0));
		AddTrophyIndex ("3 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 3.0));
		AddTrophyIndex ("5 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 5.0));
		AddTrophyIndex ("7 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 7.0));
		AddTrophyIndex ("10 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 10.0));
		AddTrophyIndex ("15 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 15.0));
		AddTrophyIndex ("20 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 20.0));
		AddTrophyIndex ("30 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 30.0));
		AddTrophyIndex ("40 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 40.0));
		AddTrophyIndex ("50 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 50.0));
		AddTrophyIndex ("60 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 60.0));
		AddTrophyIndex ("75 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 75.0));
		AddTrophyIndex ("100 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 100.0));
		AddTrophyIndex ("150 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 150.0));
		AddTrophyIndex ("300 hour play", SaveData.instance.data.playTime >= (60.0 * 60.0 * 300.0));

		// Login trophies compare the saved login total; for example, a total of 25 lights 3, 5, 10
		// and 20 logins and dims the rest.
		AddTrophyIndex ("3 logins", SaveData.instance.data.loginTotal >= 3);
		AddTrophyIndex ("5 logins", SaveData.instance.data.loginTotal >= 5);
		AddTrophyIndex ("10 logins", SaveData.instance.data.loginTotal >= 10);
		AddTrophyIndex ("20 logins", SaveData.instance.data.loginTotal >= 20);
		AddTrophyIndex ("30 logins", SaveData.instance.data.loginTotal >= 30);
		AddTrophyIndex ("50 logins", SaveData.instance.data.loginTotal >= 50);
		AddTrophyIndex ("100 logins", SaveData.instance.data.loginTotal >= 100);
		AddTrophyIndex ("150 logins", SaveData.instance.data.loginTotal >= 150);
		AddTrophyIndex ("200 logins", SaveData.instance.data.loginTotal >= 200);
		AddTrophyIndex ("300 logins", SaveData.instance.data.loginTotal >= 300);
		AddTrophyIndex ("400 logins", SaveData.instance.data.loginTotal >= 400);
		AddTrophyIndex ("500 logins", SaveData.instance.data.loginTotal >= 500);
		AddTrophyIndex ("600 logins", SaveData.instance.data.loginTotal >= 600);
		AddTrophyIndex ("750 logins", SaveData.instance.data.loginTotal >= 750);
		AddTrophyIndex ("1000 logins", SaveData.instance.data.loginTotal >= 1000);

		// Stage trophies count the entries in stageStars, the same count that is shown as Clear
		// stage.
		AddTrophyIndex ("3 stage clear", SaveData.instance.data.stageStars.Count >= 3);
		AddTrophyIndex ("5 stage clear", SaveData.instance.data.stageStars.Count >= 5);
		AddTrophyIndex ("10 stage clear", SaveData.instance.data.stageStars.Count >= 10);
		AddTrophyIndex ("15 stage clear", SaveData.instance.data.stageStars.Count >= 15);
		AddTrophyIndex ("20 stage clear", SaveData.instance.data.stageStars.Count >= 20);
		AddTrophyIndex ("30 stage clear", SaveData.instance.data.stageStars.Count >= 30);
		AddTrophyIndex ("40 stage clear", SaveData.instance.data.stageStars.Count >= 40);
		AddTrophyIndex ("50 stage clear", SaveData.instance.data.stageStars.Count >= 50);
		AddTrophyIndex ("60 stage clear", SaveData.instance.data.stageStars.Count >= 60);
		AddTrophyIndex ("70 stage clear", SaveData.instance.data.stageStars.Count >= 70);
		AddTrophyIndex ("80 stage clear", SaveData.instance.data.stageStars.Count >= 80);
		AddTrophyIndex ("100 stage clear", SaveData.instance.data.stageStars.Count >= 100);
		AddTrophyIndex ("110 stage clear", SaveData.instance.data.stageStars.Count >= 110);
		AddTrophyIndex ("120 stage clear", SaveData.instance.data.stageStars.Count >= 120);
		AddTrophyIndex ("150 stage clear", SaveData.instance.data.stageStars.Count >= 150);

		if (trophyIndexOriginal.gameObject.activeSelf) {
			trophyIndexOriginal.gameObject.SetActive (false);
		}

		// Trophy rows are stacked by trophyIndexHeight in the same way as record rows.
		for (int i = 0; i < trophyIndexList.Count; i++) {
			tempVec = trophyIndexList [i].transform.localPosition;
			tempVec.y = trophyIndexOriginal.transform.localPosition.y - (i * trophyIndexHeight);
			trophyIndexList [i].transform.localPosition = tempVec;
		}

		UpdateCameraDragColliderHeight (trophyIndexList.Count, false);
	}

	/// <summary>
	/// トロフィーインデックスを追加
	/// </summary>
	/// <param name="titleText">Title text.</param>
	/// <param name="trophyFlag">Trophy flag.</param>
	private void AddTrophyIndex(string titleText, bool trophyFlag){
		GameObject indexClone = Instantiate (trophyIndexOriginal.gameObject) as GameObject;
		TrophyIndex trophyIndex = indexClone.GetComponent<TrophyIndex> ();
		trophyIndex.transform.parent = trophyIndexOriginal.transform.parent;
		trophyIndex.transform.localPosition = trophyIndexOriginal.transform.localPosition;
		trophyIndex.transform.localScale = trophyIndexOriginal.transform.localScale;

		//名前・値設定
		trophyIndex.titleText.text = titleText;
		// Earned trophies keep full color; unearned ones are drawn white at 30% opacity.
		trophyIndex.trophy.color = trophyFlag ? Color.white : new Color(1.0f, 1.0f, 1.0f, 0.3f);

		//マネージャーに登録
		trophyIndexList.Add (trophyIndex);
	}

	#endregion

	#region カメラドラッグ用コライダー

	/// <summary>
	/// カメラドラッグ用コライダー初期化
	/// </summary>
	private void InitCameraDragCollider(){
		// Only the record collider's y scale is read; the trophy collider is later sized from this
		// same base.
		cameraDragColliderDefHeight = cameraDragCollider_record.transform.localScale.y;
	}

	/// <summary>
	/// カメラドラッグ用コライダー高さ変更
	/// </summary>
	private void UpdateCameraDragColliderHeight(int indexCount, bool recordFlag){
		// The height is the base plus one template y scale per row, not recordIndexHeight or
		// trophyIndexHeight; with a base of 400, a template y scale of 80 and 4 rows, the result
		// is 720.
		if (recordFlag) {
			tempVec = cameraDragCollider_record.transform.localScale;
			tempVec.y = cameraDragColliderDefHeight + indexCount * recordIndexOriginal.transform.localScale.y;
			cameraDragCollider_record.transform.localScale = tempVec;
		} else {
			tempVec = cameraDragCollider_trophy.transform.localScale;
			tempVec.y = cameraDragColliderDefHeight + indexCount * trophyIndexOriginal.transform.localScale.y;
			cameraDragCollider_trophy.transform.localScale = tempVec;
		}
	}

	#endregion
}
