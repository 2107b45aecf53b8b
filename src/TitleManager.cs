/*
 * Sets up the title screen: it starts the map music, copies progress from a previous app into save
 * data once, and shows or hides the legacy-game and more buttons. Each frame it picks which exit
 * dialog is visible and, when enabled, plays an interstitial once on the back key.
 */
using UnityEngine;
using ZDatabase;
using System.Collections.Generic;

public class TitleManager : MonoBehaviour {

	public const string oldAppKey = "oldAppKey";

    private bool alreadyInitFlag;

	public GameObject oldGameButton;
	public GameObject adExitDialog;
	public GameObject adExitDialogReferrer;
	public GameObject exitDialog;

	private bool exitInterstitialStartFlag;
	private bool exitInterstitialEndFlag;

	public GameObject androidMoreButton;
	public GameObject iOSMoreButton;

	private void Awake(){
		MainManager.instance.SetBGM(MainManager.BgmType.BgmMap);
	}

	// Use this for initialization
	private void Start () {
		// The oldAppKey preference makes this run once: 0 means never checked, 1 means checked
		// with no old progress, and 2 means progress was imported. An old stage of 4 saves two
		// stars for stages 0, 1 and 2 and sets stageStars to [2, 2, 2].
		if (PlayerPrefs.GetInt (oldAppKey, 0) == 0) {
			PlayerPrefs.SetInt(oldAppKey, 1);
			int oldStage = SaveData2.instance.oRMAccess.GetStage();
			Debug.Log("aaaaaa:" + oldStage);
			List<int> list = new List<int>();
			if (oldStage > 0) {
				PlayerPrefs.SetInt(oldAppKey, 2);
				for (int i = 0; i < oldStage - 1; i++) {
					list.Add(2);
					SaveData.instance.StageSave(0, i, 2);
				}
				SaveData.instance.data.stageStars = list;
			}
		}

		MainManager.instance.AllSpriteTranslationInit ();

		TapjoyPlugin.GetTapPoints ();

        InitMoreButton();

		if (oldGameButton != null) {
			// An oldGameFlag of 0 always hides the button; 1 hides it unless
			// MainManager.oldappflag is set; other values leave it as placed.
			if (DiamondShop.oldGameFlag == 0) {
				oldGameButton.SetActive(false);
			}
			if (DiamondShop.oldGameFlag == 1 && MainManager.oldappflag == false) {
				oldGameButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// フレーム毎・更新
	/// </summary>
	private void Update () {
        if (!alreadyInitFlag && MainManager.instance.adList != null)
        {
			alreadyInitFlag = true;
        }

		UpdateAdExitDialog ();
	}

	/// <summary>
	/// タッチしたらSTARTシーンに遷移
	/// </summary>
	private void TouchToStart(){
	}

	/// <summary>
	/// 広告退出ダイアログを初期化
	/// </summary>
	private void InitAdExitDialog(){
	}

	/// <summary>
	/// 広告退出ダイアログを更新
	/// </summary>
	private void UpdateAdExitDialog(){
		// The referrer dialog appears only after the interstitial callback has run;
		// exitInterstitialStartFlag stops the Escape key from starting the interstitial a second
		// time.
		adExitDialog.SetActive(!MainManager.instance.adReferrerFlag);
		if (MainManager.instance.adReferrerFlag) {
			adExitDialogReferrer.SetActive(exitInterstitialEndFlag);

			if (MainManager.instance.backbuttonAdFlag && Input.GetKeyUp(KeyCode.Escape) && !exitInterstitialStartFlag) {
				exitInterstitialStartFlag = true;
				MainManager.instance.referrerInterstitial.Play(delegate(bool result) {
					exitInterstitialEndFlag = true;
					MainManager.instance.ReferrerInterstitialResult(result);
				});
			}
		} else {
			adExitDialogReferrer.SetActive(false);
		}
	}

	/// <summary>
	/// ポジティブ・終了
	/// </summary>
	private void Positive(){
		MainManager.instance.Finish ();
	}

    /// <summary>
    /// もっと見るボタン初期化
    /// </summary>
    private void InitMoreButton() {
		// palyFlag is fixed at true, so the Android button shows and the iOS one is hidden; the
		// null checks allow scenes without either button.
		bool palyFlag = true;
		if (androidMoreButton != null) {
			androidMoreButton.SetActive(palyFlag);
		}
		if (iOSMoreButton != null) {
			iOSMoreButton.SetActive(!palyFlag);
		}
    }
}
